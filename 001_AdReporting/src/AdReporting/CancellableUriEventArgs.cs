using System;

namespace AdReporting
{
    /// <summary>
    /// Event data for a navigation to Uri that a handler may cancel by setting Cancel.
    /// </summary>
    internal class CancellableUriEventArgs : EventArgs
    {
        private readonly Func<bool> getCancel;

        private readonly Action<bool> setCancel;

        /// <summary>
        /// Keeps the cancel flag in a private holder, so the flag starts false and lives with this
        /// instance.
        /// </summary>
        public CancellableUriEventArgs()
        {
            var state = new CancelState();
            getCancel = () => state.Cancel;
            setCancel = value => state.Cancel = value;
        }

        /// <summary>
        /// Routes the cancel flag through the given delegates, so setting Cancel writes straight
        /// to the caller's own state.
        /// </summary>
        public CancellableUriEventArgs(Func<bool> getCancel, Action<bool> setCancel)
        {
            this.getCancel = getCancel;
            this.setCancel = setCancel;
        }

        protected internal CancellableUriEventArgs(nuint dummy)
        {
        }

        public Uri Uri { get; set; }

        public bool Cancel
        {
            get { return getCancel(); }
            set { setCancel(value); }
        }

        private class CancelState
        {
            public bool Cancel { get; set; }
        }
    }
}
