/*
 * Event data holding one settable string Value, null until the raiser assigns it.
 */
namespace AdReporting
{
    using System;

    internal class TextEventArgs : EventArgs
    {
        public string Value { get; set; }

        public TextEventArgs()
        {
        }

        protected internal TextEventArgs(nuint dummy)
        {
        }
    }
}
