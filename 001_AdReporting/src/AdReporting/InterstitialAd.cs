/*
 * Loads and displays an interstitial ad in a script browser, forwarding load results to the
 * wrapped ad object. `SetBrowser` attaches the browser and the ad's listeners. `ShowAd` shows the
 * ad at most once per `hasBeenShown` gate: it subscribes to navigation and pings impressions,
 * wraps the browser in an overlay, and stores that overlay in `SharedDictionary` under a fresh
 * GUID key. It then navigates the phone frame to a URI that carries the key. The static `Invoke*`
 * and `Get`/`Set` functions let native code drive these steps through GC handles.
 */
using System;
using System.Windows;
using Microsoft.Phone.Controls;
namespace AdReporting
{
    /// <summary>
    /// Adds a request timeout to `AdResponse`, with a default read from the resource data.
    /// </summary>
    internal class RequestOptions : AdResponse
    {
        private int requestTimeout;
        public RequestOptions()
        {
            RequestTimeout = ResourceData.ReadInt32(588);
        }

        public int RequestTimeout
        {
            get
            {
                return requestTimeout;
            }

            set
            {
                requestTimeout = value;
            }
        }

        protected internal RequestOptions(System.UIntPtr dummy) : base(dummy) {
        }

        public static unsafe long GetRequestTimeout(long instance, long* args) {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(((AdReporting.RequestOptions)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).RequestTimeout);
        }

        /// <summary>
        /// The slot is read as a raw 64-bit number and cast to `Int32`, so only its low 32 bits are
        /// kept.
        /// </summary>
        public static unsafe long SetRequestTimeout(long instance, long* args) {
            ((AdReporting.RequestOptions)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).RequestTimeout = ((global::System.Int32)(*args));
            return -1;
        }
    }

    /// <summary>
    /// The base loader is built on an `InterstitialTimeoutLoader` that wraps a
    /// `CacheBypassHandler`.
    /// </summary>
    internal class InterstitialAdWebClient : WebAdLoader<AdReporting.RequestOptions>
    {
        private readonly GoogleAds.InterstitialAd interstitialAd;
        /// <summary>
        /// Gate checked by `ShowAd`; its starting value comes from the resource data.
        /// </summary>
        private bool hasBeenShown;
        internal InterstitialAdWebClient(GoogleAds.InterstitialAd interstitialAd) : base(new InterstitialTimeoutLoader(new CacheBypassHandler())) {
            this.interstitialAd = interstitialAd;
            hasBeenShown = ResourceData.ReadInt32(616) != 0;
        }

        /// <summary>
        /// Nothing happens unless both `browser` and `ad` are non-null. The base setup runs before
        /// the ad's listeners are attached.
        /// </summary>
        protected override void SetBrowser(ScriptBrowser browser, AdReporting.RequestOptions ad)
        {
            if (null != browser)
            {
                if (null != ad)
                {
                    base.SetBrowser(browser, ad);
                    interstitialAd.AttachListeners(browser, ad);
                }
            }
        }

        /// <summary>
        /// The priority and error code pass unchanged to the wrapped ad's `RaiseAdEvent`.
        /// </summary>
        public override void NotifyLoadResult(Priority priority, global::GoogleAds.AdErrorCode errorCode)
        {
            interstitialAd.RaiseAdEvent(priority, errorCode);
        }

        /// <summary>
        /// Each call adds another `Navigating` handler. If both `InvokeSubscribeNavigation` and
        /// `ShowAd` call this, `OnNavigating` runs twice per navigation and impressions are pinged
        /// again.
        /// </summary>
        protected internal override void OnReady()
        {
            Browser.Navigating += new global::System.EventHandler<CancellableUriEventArgs>(OnNavigating);
            PingImpressionUrls();
        }

        /// <summary>
        /// Pings the tracking URLs first, then calls `BeginLoad`.
        /// </summary>
        protected virtual void OnNavigating(object sender, CancellableUriEventArgs e)
        {
            PingTrackingUrls();
            BeginLoad();
        }

        /// <summary>
        /// Does nothing in this class, so `InvokeOnNavigated` and `OnNavigating` cause no loading
        /// here.
        /// </summary>
        protected override void BeginLoad()
        {
        }

        internal override void LoadHtml(string html)
        {
            Browser.LoadHtml(html);
        }

        /// <summary>
        /// When `hasBeenShown` is set, a fixed result from the resource data is reported and
        /// nothing is shown.
        /// </summary>
        internal void ShowAd()
        {
            if (hasBeenShown)
            {
                NotifyLoadResult(
                    (Priority)ResourceData.ReadInt32(592),
                    (global::GoogleAds.AdErrorCode)ResourceData.ReadInt32(596));
                return;
            }

            OnReady();

            // The overlay's events are wired before it gets the browser and before the dismissal
            // handler is subscribed.
            AdOverlayView overlay = new AdOverlayView
                {
                    AdInformation = Ad,
                };
            overlay.WireEvents();
            overlay.WebView = Browser;
            overlay.Hidden += OnInterstitialDismissed;

            Microsoft.Phone.Controls.PhoneApplicationFrame frame;
            // If the root visual is not a phone frame, the overlay is built but never stored or
            // shown, no result is reported, and `hasBeenShown` stays unchanged.
            if (null !=
                (frame =
                 PhoneApplicationFrameBridge.AsPhoneFrame(Application.Current.RootVisual)))
            {
                hasBeenShown = ResourceData.ReadInt32(600) != 0;
                NotifyLoadResult(
                    (Priority)ResourceData.ReadInt32(604),
                    (global::GoogleAds.AdErrorCode)ResourceData.ReadInt32(608));
                PingImpressionUrls();

                // A new GUID per call keeps keys distinct, so the overlay can be found under this
                // key after the navigation below.
                var key = System.Guid.NewGuid().ToString(ResourceStrings.ReadString(940));
                SharedDictionary.Instance[key] = overlay;

                // The target URI combines a resource format string, a resource page part and the
                // key; its `UriKind` also comes from the resource data.
                frame.Navigate(
                    new System.Uri(
                        string.Format(
                            ResourceStrings.ReadString(943),
                            ResourceStrings.ReadString(1038),
                            key),
                        (System.UriKind)ResourceData.ReadInt32(612)));
            }
        }

        protected internal InterstitialAdWebClient(System.UIntPtr dummy) : base(dummy) {
        }

        /// <summary>
        /// `args[0]` holds the browser handle and `args[1]` the options handle; both go through the
        /// null checks in `SetBrowser`.
        /// </summary>
        public static unsafe long InvokeOnPageLoaded(long instance, long* args) {
            ((AdReporting.InterstitialAdWebClient)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).SetBrowser(((AdReporting.ScriptBrowser)WinRTBridge.GCHandledObjects.GCHandleToObject(*args)), ((AdReporting.RequestOptions)WinRTBridge.GCHandledObjects.GCHandleToObject(args[1])));
            return -1;
        }

        public static unsafe long InvokeOnNavigated(long instance, long* args) {
            ((AdReporting.InterstitialAdWebClient)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).BeginLoad();
            return -1;
        }

        public static unsafe long InvokeSubscribeNavigation(long instance, long* args) {
            ((AdReporting.InterstitialAdWebClient)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnReady();
            return -1;
        }

        /// <summary>
        /// The slot holds a pointer to a null-terminated UTF-16 string of HTML, as with
        /// `SetRequestVersion`.
        /// </summary>
        public static unsafe long InvokeLoadUrl(long instance, long* args) {
            ((AdReporting.InterstitialAdWebClient)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).LoadHtml(System.Runtime.InteropServices.Marshal.PtrToStringUni(*(System.IntPtr*)args));
            return -1;
        }

        /// <summary>
        /// Each value is read as a 32-bit integer from the start of its own 64-bit slot: the
        /// priority from slot 0 and the error code from slot 1.
        /// </summary>
        public static unsafe long InvokeOnAdFailedToLoad(long instance, long* args) {
            ((AdReporting.InterstitialAdWebClient)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).NotifyLoadResult(((AdReporting.Priority)(*(int*)args)), ((global::GoogleAds.AdErrorCode)(*(int*)(args + 1))));
            return -1;
        }

        public static unsafe long InvokeShowAd(long instance, long* args) {
            ((AdReporting.InterstitialAdWebClient)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).ShowAd();
            return -1;
        }

        /// <summary>
        /// Slot 0 is passed on as the sender object and slot 1 as the event arguments.
        /// </summary>
        public static unsafe long InvokeOnNavigating(long instance, long* args) {
            ((AdReporting.InterstitialAdWebClient)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnNavigating(WinRTBridge.GCHandledObjects.GCHandleToObject(*args), ((AdReporting.CancellableUriEventArgs)WinRTBridge.GCHandledObjects.GCHandleToObject(args[1])));
            return -1;
        }
    }
}
