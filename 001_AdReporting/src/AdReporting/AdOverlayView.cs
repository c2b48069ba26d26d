namespace AdReporting
{
    using System;

    /// <summary>
    /// View model of the full-screen ad page (DebugPage): the ad and the web view that shows it. The
    /// page calls RaiseShow when it is navigated to and RaiseHide when it is left; a hide that follows
    /// a show raises Hidden once.
    /// </summary>
    internal class AdOverlayView : ObservableBase
    {
        private AdResponse adInformation;

        private ScriptBrowser webView;

        private bool isShown;

        public event EventHandler Hidden;

        public AdResponse AdInformation
        {
            get { return adInformation; }
            set
            {
                adInformation = value;
                RaisePropertyChanged(() => AdInformation);
            }
        }

        public ScriptBrowser WebView
        {
            get { return webView; }
            set
            {
                webView = value;
                RaisePropertyChanged(() => WebView);
            }
        }

        /// <summary>
        /// Starts Hidden with an empty handler, so raising it needs no null check.
        /// </summary>
        public void WireEvents()
        {
            Hidden = delegate { };
        }

        public void RaiseShow()
        {
            isShown = true;
        }

        public void RaiseHide()
        {
            if (!isShown)
            {
                return;
            }
            isShown = false;
            EventHandler handler = Hidden;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
