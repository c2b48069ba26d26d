/*
 * Event data holding a settable Uri, which stays null until the raiser assigns it.
 */
using System;

namespace AdReporting
{
    internal class UriEventArgs : EventArgs
    {
        public Uri Uri { get; set; }

        public UriEventArgs()
        {
        }

        protected internal UriEventArgs(nuint dummy)
        {
        }
    }
}
