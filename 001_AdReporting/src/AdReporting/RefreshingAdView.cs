namespace AdReporting
{
    /// <summary>
    ///  The base implementation of the web view ad.
    /// </summary>
    internal class RefreshingAdView : WebAdLoader<RefreshingAdInformation>
    {
        private readonly AdView2 adView;

        private readonly System.Windows.Threading.DispatcherTimer refreshTimer;

        /// <summary>
        /// Initializes a new instance of the <see cref="RefreshingAdView"/> class.
        /// </summary>
        /// <param name="adView">The view that displays the ad.</param>
        public RefreshingAdView(AdView2 adView)
            : base(new RefreshRateLoader(new CacheBypassHandler()))
        {
            this.adView = adView;
            refreshTimer = new System.Windows.Threading.DispatcherTimer();
            refreshTimer.Tick += OnRefreshTimerTick;
        }

        /// <summary>
        /// Handles the Tick event of the dispatcherTimer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnRefreshTimerTick(object sender, object e)
        {
            // The timer is one-shot per load. It is started again only through ScheduleRefresh,
            // after the next page is ready or after a no-fill.
            refreshTimer.Stop();
            Load();
        }

        /// <summary>
        /// Starts the refresh timer.
        /// </summary>
        private void ScheduleRefresh()
        {
            // Stopping first means each call restarts the countdown from zero, so the interval is
            // never changed on a running timer.
            refreshTimer.Stop();
            if (Ad != null)
            {
                // A refresh is scheduled only when the ad's rate is above a threshold read from
                // resource data. Otherwise no timer runs and the current ad stays until something
                // else calls Load.
                if (Ad.RefreshRate > ResourceData.ReadInt32(488))
                {
                    // TimeSpan(hours, minutes, seconds) puts RefreshRate in the seconds field and
                    // normalizes values past 59. For instance, hours 0, minutes 1 and a rate of 90
                    // gives 2 minutes 30 seconds.
                    refreshTimer.Interval = new System.TimeSpan(ResourceData.ReadInt32(492), ResourceData.ReadInt32(496), Ad.RefreshRate);
                    refreshTimer.Start();
                }
            }
        }

        /// <summary>
        /// Performs the necessary setup to display the specified
        /// ad.
        /// </summary>
        /// <param name="browser">The browser that shows the ad.</param>
        /// <param name="ad">The ad to display.</param>
        protected override void SetBrowser(ScriptBrowser browser, RefreshingAdInformation ad)
        {
            // The base setup runs before the hosting view is updated, so the view receives a
            // browser already bound to this ad.
            base.SetBrowser(browser, ad);
            adView.ApplyViewUpdate(browser, ad);
        }

        /// <summary>
        /// Handles the navigation completed event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SourceUriEventArgs"/> instance containing the event data.</param>
        protected override void OnPageLoaded(object sender, SourceUriEventArgs e)
        {
            base.OnPageLoaded(sender, e);
            // Readiness follows the base page-load handling, so impressions are pinged only after
            // that handling has run.
            OnReady();
        }

        /// <summary>
        /// Starts listening for navigation events.
        /// </summary>
        protected internal override void OnReady()
        {
            // Navigating is subscribed only once the page has loaded, so the ad's own initial
            // navigation is not handled as a tap.
            Browser.Navigating += OnNavigating;
            PingImpressionUrls();
            ScheduleRefresh();
        }

        /// <summary>
        /// Determines whether the tapped url is one to handle locally or one to launch in the device's
        /// web browser.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <returns>
        ///   <c>true</c> if the url should be handled by the system; otherwise, <c>false</c> to handle it locally.
        /// </returns>
        protected bool IsAdUrl(System.Uri url)
        {
            // These two prefixes give a result fixed by resource data, whatever the rest of the
            // URL is. Any other URL is external only if it starts with the third prefix.
            if (url.ToString().StartsWith(ResourceStrings.ReadString(1489))
                    ||
                url.ToString().StartsWith(ResourceStrings.ReadString(1494))
                )
            {
                return ResourceData.ReadInt32(500) != 0;
            }

            return url.ToString().StartsWith(ResourceStrings.ReadString(1503));
        }

        /// <summary>
        /// Handles the Navigating event of the webBrowser control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CancellableUriEventArgs"/> instance containing the event data.</param>
        protected virtual void OnNavigating(object sender, CancellableUriEventArgs e)
        {
            // Every navigation after the ad is ready is counted as a click. The tracking ping and
            // the timer stop both happen before the URL is classified.
            PingTrackingUrls();
            // Here BeginLoad only stops the refresh timer, so an ad the user is interacting with
            // is not replaced underneath them.
            BeginLoad();
            if (IsAdUrl(e.Uri))
            {
                // Whether the in-ad navigation is cancelled comes from resource data. The URL is
                // opened externally either way.
                e.Cancel = ResourceData.ReadInt32(504) != 0;
                OpenExternalUri(e.Uri);
            }
        }

        /// <summary>
        /// Starts the refresh timer after the base handling.
        /// </summary>
        protected override void OnNoFill()
        {
            base.OnNoFill();
            // After a no-fill, the same refresh schedule retries the load.
            ScheduleRefresh();
        }

        /// <summary>
        /// Stops the refresh timer.
        /// </summary>
        protected override void BeginLoad()
        {
            refreshTimer.Stop();
        }

        public override void NotifyLoadResult(Priority priority, GoogleAds.AdErrorCode errorCode)
        {
            // Load results are passed straight to the hosting view's event; nothing is handled
            // here.
            adView.SendEvent.Invoke(priority, errorCode);
        }

        /// <summary>
        /// Used by the WinRT bridge to build the instance from a native handle.
        /// </summary>
        protected internal RefreshingAdView(nuint dummy) : base(dummy)
        {
        }

        /// <summary>
        /// Bridge entry points unwrap the instance and each argument from GC handles. This one
        /// returns a new handle to the boxed bool result.
        /// </summary>
        public static unsafe long ProxyIsAdUrl(long instance, long* args)
        {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(
                (
                    (RefreshingAdView)
                    (
                        WinRTBridge.GCHandledObjects.GCHandleToObject(instance)
                    )
                ).IsAdUrl((System.Uri)WinRTBridge.GCHandledObjects.GCHandleToObject(*args)));
        }

        public static unsafe long ProxyOnNavigated(long instance, long* args)
        {
            (
                (RefreshingAdView)
                (
                    WinRTBridge.GCHandledObjects.GCHandleToObject(instance)
                )
            ).OnPageLoaded(WinRTBridge.GCHandledObjects.GCHandleToObject(*args), (SourceUriEventArgs)WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]));
            // Proxies for void members return -1.
            return -1;
        }

        public static unsafe long ProxyOnSettingsApplied(long instance, long* args)
        {
            (
                (RefreshingAdView)
                (
                    WinRTBridge.GCHandledObjects.GCHandleToObject(instance)
                )
            ).SetBrowser((ScriptBrowser)WinRTBridge.GCHandledObjects.GCHandleToObject(*args), (RefreshingAdInformation)WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }

        public static unsafe long ProxyStopRefreshTimer(long instance, long* args)
        {
            (
                (RefreshingAdView)
                (
                    WinRTBridge.GCHandledObjects.GCHandleToObject(instance)
                )
            ).BeginLoad();
            return -1;
        }

        public static unsafe long ProxyScheduleRefresh(long instance, long* args)
        {
            (
                (RefreshingAdView)
                (
                    WinRTBridge.GCHandledObjects.GCHandleToObject(instance)
                )
            ).ScheduleRefresh();
            return -1;
        }

        public static unsafe long ProxyOnResumed(long instance, long* args)
        {
            (
                (RefreshingAdView)
                (
                    WinRTBridge.GCHandledObjects.GCHandleToObject(instance)
                )
            ).OnNoFill();
            // This proxy runs the no-fill path, which reschedules the refresh.
            return -1;
        }

        public static unsafe long ProxyInitialize(long instance, long* args)
        {
            (
                (RefreshingAdView)
                (
                    WinRTBridge.GCHandledObjects.GCHandleToObject(instance)
                )
            ).OnReady();
            return -1;
        }

        public static unsafe long ProxyOnRefreshTimerTick(long instance, long* args)
        {
            (
                (RefreshingAdView)
                (
                    WinRTBridge.GCHandledObjects.GCHandleToObject(instance)
                )
            ).OnRefreshTimerTick(WinRTBridge.GCHandledObjects.GCHandleToObject(*args), WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }

        public static unsafe long ProxyOnAdError(long instance, long* args)
        {
            (
                (RefreshingAdView)
                (
                    WinRTBridge.GCHandledObjects.GCHandleToObject(instance)
                )
            ).NotifyLoadResult((Priority)(*(int*)args), (GoogleAds.AdErrorCode)(*(int*)(args + 1)));
            return -1;
        }

        public static unsafe long ProxyOnNavigating(long instance, long* args)
        {
            (
                (RefreshingAdView)
                (
                    WinRTBridge.GCHandledObjects.GCHandleToObject(instance)
                )
            ).OnNavigating(WinRTBridge.GCHandledObjects.GCHandleToObject(*args), (CancellableUriEventArgs)WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }

    }
}
