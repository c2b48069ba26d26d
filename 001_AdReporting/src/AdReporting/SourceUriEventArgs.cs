/*
 * Event data holding one settable Uri, which stays null until the raiser assigns it.
 */
using System;

namespace AdReporting
{
    internal class SourceUriEventArgs : EventArgs
    {
        public Uri Uri { get; set; }

        public SourceUriEventArgs()
        {
        }

        protected internal SourceUriEventArgs(nuint dummy)
        {
        }
    }
}
