/*
 * Event data holding one settable Uri, which stays null until the raiser assigns it.
 */
using System;

namespace AdReporting
{
    internal class TargetUriEventArgs : EventArgs
    {
        public Uri Uri { get; set; }

        public TargetUriEventArgs()
        {
        }

        protected internal TargetUriEventArgs(nuint dummy)
        {
        }
    }
}
