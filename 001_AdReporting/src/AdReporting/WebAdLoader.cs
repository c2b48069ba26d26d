/*
 * Loads an ad through script-capable web views and reports every outcome through the abstract
 * NotifyLoadResult. Load checks and sets a started flag under a lock, then on the UI context
 * creates a hidden web view that opens a fixed page; when that page finishes, the request items
 * filled in by the request decorator are serialized to JSON and passed to a script in it.
 * LoadAdAsync fetches the ad on a thread-pool task through the request handler and posts the
 * result back, either to render the ad HTML in a second web view or to a failure handler. The
 * static Native methods let interop callers reach these members through GC handles, for two closed
 * generic types.
 */
namespace AdReporting {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows;
    using GoogleAds;
    using GoogleAds.Logging;
    using Microsoft.Phone.Controls;
    using WinRTBridge;

    /// <summary>
    /// TAd needs a parameterless constructor because AdLoadContext.LoadAsync creates each ad with
    /// new TAd() before filling in its Url and Request. Subclasses supply BeginLoad and
    /// NotifyLoadResult. The fields are shared across threads: Load runs on the caller's thread,
    /// the fetch runs on the thread pool, and all web-view work is posted through UISyncContext.
    /// </summary>
    internal abstract class WebAdLoader<TAd> where TAd : AdResponse, new() {
        /// <summary>
        /// The name of the script function that builds the ad URL.
        /// </summary>
        private const string BuildAdUrlFunctionName = "AFMA_buildAdURL";
        // The web view used to build the ad URL.
        private ScriptBrowser urlBuilderBrowser;
        // The ad.
        protected TAd Ad;
        // The ad request generator.
        protected AdLoaderBase<TAd> AdRequestHandler;
        // A value indicating whether an ad request is being processed.
        private bool isStarted;
        // The JSON serializer.
        protected JsonSerializer Encoder;
        // The ad request.
        private GoogleAds.AdRequest adRequest;
        // The request modifier.
        protected IAdRequestDecorator RequestModifier;
        // The fully loaded web view.
        protected ScriptBrowser Browser;
        // The script communicator.
        protected WebAppMessageHandler<TAd> ScriptBridge;
        // The sync root.
        private readonly object syncRoot;

        /// <summary>
        /// Subclasses implement this. In the code shown it is reached only through the
        /// NativeBeginLoad entry points, not from the managed load flow.
        /// </summary>
        protected abstract void BeginLoad();

        /// <summary>
        /// This is the only channel through which outcomes leave the class. Every caller here
        /// passes a priority and an error code read from resource data rather than literals, so the
        /// meaning of each pair is set by the implementation and by that data.
        /// </summary>
        public abstract void NotifyLoadResult(Priority priority, GoogleAds.AdErrorCode errorCode);

        protected WebAdLoader(AdLoaderBase<TAd> adRequestHandler) {
            // syncRoot has to be created before the SetStarted call below, because SetStarted
            // locks on it and a lock on a null reference throws.
            this.syncRoot = new object();
            // The decorator is captured once at construction, and OnBrowserLoadCompleted always
            // uses this captured instance.
            this.RequestModifier = AdServices.RequestModifier;
            // This one handler is subscribed to ScriptNotify on every web view the class creates:
            // the URL builder, the ad web view and each preloaded overlay web view.
            this.ScriptBridge = new WebAppMessageHandler<TAd>(this);
            this.AdRequestHandler = adRequestHandler;
            // The initial started state comes from resource data and is written under the lock,
            // like every other write to the flag.
            this.SetStarted(ResourceData.ReadInt32(440) != 0);
            this.Encoder = new JsonSerializer();
        }

        /// <summary>
        /// The page that the request web view loads.
        /// </summary>
        private static readonly Uri AdServerUri = new Uri(ResourceStrings.ReadString(1327));
        /// <summary>
        /// A static field is separate for each closed generic type, so
        /// WebAdLoader&lt;RequestOptions&gt; and WebAdLoader&lt;RefreshingAdInformation&gt; each
        /// build their own logger from the same runtime type handle.
        /// </summary>
        private static ILogger Logger = LogManager.GetLogger(Type.GetTypeFromHandle(ProxyBoxTypeBridge.GetProxyBoxTypeHandle()));

        /// <summary>
        /// The request is stored before the started check in Load. If a load is already running,
        /// the call returns early, but the new request still replaces the field that the running
        /// OnBrowserLoadCompleted or AdLoadContext.LoadAsync reads later.
        /// </summary>
        public void Load(GoogleAds.AdRequest request) {
            this.adRequest = request;
            this.Load();
        }

        /// <summary>
        /// The fields change only when both arguments are non-null. A null browser or a null ad
        /// leaves Browser and Ad as they were, with no error.
        /// </summary>
        protected virtual void SetBrowser(ScriptBrowser browser, TAd ad)
        {
            if(browser != null)
            {
                if(ad != null)
                {
                    this.Browser = browser;
                    this.Ad = ad;
                }
            }
        }

        /// <summary>
        /// The flag is written under syncRoot, so the write cannot interleave with the
        /// check-and-set in Load. Every caller in this class passes a value read from resource
        /// data, not the default.
        /// </summary>
        protected void SetStarted(bool started = true) {
            lock (this.syncRoot) {
                this.isStarted = started;
            }
        }

        protected virtual void Load() {
            // The check and the new assignment share one lock, so two concurrent callers cannot
            // both pass the check against the same old value.
            lock (this.syncRoot) {
                if(this.isStarted) {
                    return;
                }
                // The value stored here is read from resource data, and it decides whether a later
                // Load call is turned away.
                this.isStarted = ResourceData.ReadInt32(328) != 0;
            }

            // This is posted rather than run inline, so the lock is not held while the web view is
            // created, and the creation happens on whatever context UISyncContext targets.
            UISyncContext.Post(this.InitializeBrowser);
        }

        /// <summary>
        /// This runs when the URL-builder page finishes loading. The script's return value is not
        /// used, so any reply from the page can come back only through the ScriptNotify
        /// subscription made in InitializeBrowser.
        /// </summary>
        private void OnBrowserLoadCompleted(object sender, SourceUriEventArgs e) {
            Logger.LogInfo(ResourceStrings.ReadString(335), ExceptionHolder.LastException);

            // Construct a dictionary with the required ad request items.
            Dictionary<string, object> requestItems = new Dictionary<string, object>();
            // The decorator fills the empty dictionary from the stored request. This call is
            // outside the try below, so an exception here is not turned into OnLoadFailed.
            this.RequestModifier.DecorateRequest(this.adRequest, requestItems);

            // Run the script that builds the ad URL.
            try {
                ScriptBrowser browser = this.urlBuilderBrowser;
                string script = ResourceStrings.ReadString(366);
                // The array length and the slot that receives the JSON both come from resource
                // data. The other slots hold whatever StringArrayFactory put in them.
                string[] arguments = StringArrayFactory.CreateArray(ResourceData.ReadInt32(332));
                arguments[ResourceData.ReadInt32(336)] = this.Encoder.Serialize(requestItems);
                browser.InvokeScript(script, arguments);
            } catch(Exception ex) {
                // Any failure in the script step, including an index outside the array, is logged
                // and then reported through a posted OnLoadFailed.
                Logger.LogFatal(ResourceStrings.ReadString(397), ex);
                UISyncContext.Post(this.OnLoadFailed);
            }
        }

        private void OnBrowserNavigationFailed(object sender, TargetUriEventArgs e) {
            // A failed navigation of the URL-builder page is reported as an invalid response, not
            // as a network error.
            UISyncContext.Post(this.OnInvalidResponse);
        }

        internal void LoadAdAsync(string url) {
            AdLoadContext context = new AdLoadContext();
            context.Url = url;
            context.Owner = this;
            // Task.Run with a Func<Task> returns a proxy for the inner async task, so the
            // continuation sees exceptions thrown after the await inside LoadAsync, not only those
            // from its synchronous start. The continuation options come from resource data, and
            // they decide when OnLoadTaskFaulted runs.
            Task.Run(new Func<Task>(context.LoadAsync)).ContinueWith(new Action<Task>(this.OnLoadTaskFaulted), (TaskContinuationOptions)ResourceData.ReadInt32(340));
        }

        /// <summary>
        /// The five outcome handlers share one shape. Each logs, reports a resource-defined
        /// priority and error code, then resets the started flag from resource data. In the class's
        /// own flow they are posted through UISyncContext, except in InitializeBrowser's catch,
        /// which already runs on that context; the Native entry points call them directly.
        /// </summary>
        protected virtual void OnNoFill() {
            Logger.LogInfo(ResourceStrings.ReadString(462), ExceptionHolder.LastException);
            NotifyLoadResult((Priority)ResourceData.ReadInt32(344), (GoogleAds.AdErrorCode)ResourceData.ReadInt32(348));
            this.SetStarted(ResourceData.ReadInt32(352) != 0);
        }

        protected virtual void OnNetworkError() {
            Logger.LogInfo(ResourceStrings.ReadString(511), ExceptionHolder.LastException);
            NotifyLoadResult((Priority)ResourceData.ReadInt32(356), (GoogleAds.AdErrorCode)ResourceData.ReadInt32(360));
            this.SetStarted(ResourceData.ReadInt32(364) != 0);
        }

        protected virtual void OnInvalidResponse() {
            Logger.LogInfo(ResourceStrings.ReadString(560), ExceptionHolder.LastException);
            NotifyLoadResult((Priority)ResourceData.ReadInt32(368), (GoogleAds.AdErrorCode)ResourceData.ReadInt32(372));
            this.SetStarted(ResourceData.ReadInt32(376) != 0);
        }

        protected virtual void OnLoadFailed() {
            Logger.LogInfo(ResourceStrings.ReadString(639), ExceptionHolder.LastException);
            NotifyLoadResult((Priority)ResourceData.ReadInt32(380), (GoogleAds.AdErrorCode)ResourceData.ReadInt32(384));
            this.SetStarted(ResourceData.ReadInt32(388) != 0);
        }

        /// <summary>
        /// This is the success end of the flow. OnPageLoaded posts it once the ad HTML has loaded
        /// into Browser.
        /// </summary>
        protected virtual void OnAdRendered() {
            Logger.LogInfo(ResourceStrings.ReadString(726), ExceptionHolder.LastException);
            NotifyLoadResult((Priority)ResourceData.ReadInt32(392), (GoogleAds.AdErrorCode)ResourceData.ReadInt32(396));
            this.SetStarted(ResourceData.ReadInt32(400) != 0);
        }

        /// <summary>
        /// This handler is subscribed only to the ad web view, by ContinueToBrowser, before the
        /// HTML is loaded.
        /// </summary>
        protected virtual void OnPageLoaded(object sender, SourceUriEventArgs e) {
            Logger.LogTrace(ResourceStrings.ReadString(795), ExceptionHolder.LastException);

            // Removes the loaded event to avoid getting its content more than once.
            this.Browser.LoadCompleted -= OnPageLoaded;

            this.SetBrowser(this.Browser, this.Ad);
            // ScriptNotify on the ad web view is wired only here, after the page has loaded, so
            // script messages sent during that load are not dispatched.
            this.Browser.ScriptNotify += this.ScriptBridge.DispatchMessage;

            // This is posted rather than called, so OnAdRendered runs after this event handler has
            // returned.
            UISyncContext.Post(this.OnAdRendered);
        }

        /// <summary>
        /// This is an empty hook for subclasses. In the code shown it is reached only through the
        /// NativeOnReady entry points.
        /// </summary>
        protected internal virtual void OnReady() {
        }

        // Pings the ad's tracking urls.
        internal void PingTrackingUrls() {
            // The flag check stops a second ping for the same ad. The flag is written only after
            // FetchAll returns, so if FetchAll throws, the flag stays unset and a later call pings
            // again.
            if(!Ad.PingedTrackings) {
                Logger.LogInfo(
                     string.Format(ResourceStrings.ReadString(840), Ad.TrackingUrls.Count
                    ), ExceptionHolder.LastException
                );
                WebFetcher.FetchAll(Ad.TrackingUrls);
                // The value stored comes from resource data. That value, not the ping itself,
                // decides whether a later call skips.
                this.Ad.PingedTrackings = ResourceData.ReadInt32(404) != 0;
            }
        }

        internal void PingImpressionUrls() {
            // This follows the same guard-fetch-flag order as PingTrackingUrls, but uses
            // ImpressionUrls and PingedImpressions.
            if(!Ad.PingedImpressions) {
                Logger.LogInfo(
                     string.Format(ResourceStrings.ReadString(885), Ad.ImpressionUrls.Count
                    ), ExceptionHolder.LastException
                );
                WebFetcher.FetchAll(Ad.ImpressionUrls);
                this.Ad.PingedImpressions = ResourceData.ReadInt32(408) != 0;
            }
        }

        internal virtual void NavigateToUri(Uri uri) {
            // Each call creates a new web view that is not stored in a field. OnPreloadCompleted
            // gets it back from the event sender and hands it to an overlay.
            ScriptBrowser browser = new ScriptBrowser();
            browser.LoadCompleted += OnPreloadCompleted;
            browser.Navigate(uri);
        }

        internal virtual void LoadHtml(string html) {
            ScriptBrowser browser = new ScriptBrowser();
            // The handler is attached before the HTML is loaded, so the first completion is not
            // missed.
            browser.LoadCompleted += OnPreloadCompleted;
            browser.LoadHtml(html);
        }

        private void OnPreloadCompleted(object sender, SourceUriEventArgs e) {
            // The sender is the web view created by NavigateToUri or LoadHtml. The handler is
            // removed first, so later loads in the same web view do not create more overlays.
            ScriptBrowser browser = ContentHostBridge.CastToContentHost(sender);
            browser.LoadCompleted -= OnPreloadCompleted;
            browser.ScriptNotify += this.ScriptBridge.DispatchMessage;

            // Create the overlay view that shows the ad.
            AdOverlayView overlay = new AdOverlayView();
            // The overlay takes whatever Ad the loader holds at this moment, not an ad tied to
            // this web view.
            overlay.AdInformation = this.Ad;
            overlay.WebView = browser;
            overlay.Hidden += OnInterstitialDismissed;

            // Store the overlay under a new key for the page that shows it.
            System.Guid id = System.Guid.NewGuid();
            // A fresh GUID gives each overlay its own key. The same key goes into the navigation
            // URI below, which lets the target page find the overlay in the shared dictionary.
            string key = id.ToString(ResourceStrings.ReadString(940));
            SharedDictionary.Instance.Add(key, overlay);

            Microsoft.Phone.Controls.PhoneApplicationFrame frame = PhoneApplicationFrameBridge.AsPhoneFrame(System.Windows.Application.Current.RootVisual);
            // The navigation target is built from two resource strings plus the key. The UriKind
            // is also read from resource data.
            frame.Navigate(new System.Uri(string.Format(ResourceStrings.ReadString(943), ResourceStrings.ReadString(1038), key), (System.UriKind)ResourceData.ReadInt32(412)));
        }

        /// <summary>
        /// This is raised by the overlay's Hidden event. It reports a result but, unlike the
        /// outcome handlers above, leaves the started flag as it is.
        /// </summary>
        protected void OnInterstitialDismissed(object sender, System.EventArgs e) {
            Logger.LogInfo(ResourceStrings.ReadString(1051), ExceptionHolder.LastException);
            NotifyLoadResult((Priority)ResourceData.ReadInt32(416), (GoogleAds.AdErrorCode)ResourceData.ReadInt32(420));
        }

        internal void OpenExternalUri(Uri uri) {
            Logger.LogInfo(StringConcatBridge.Concat(ResourceStrings.ReadString(1090), uri.ToString(), ResourceStrings.ReadString(1117)), ExceptionHolder.LastException);

            Logger.LogInfo(ResourceStrings.ReadString(1140), ExceptionHolder.LastException);
            // The result is reported before the launch, so it goes out even if the external launch
            // does not complete.
            NotifyLoadResult((Priority)ResourceData.ReadInt32(424), (GoogleAds.AdErrorCode)ResourceData.ReadInt32(428));

            // Launch an external browser for the ad click through.
            Microsoft.Phone.Shell.PhoneApplicationService.Current.Activated += OnAppActivated;
            Windows.System.Launcher.LaunchUriAsync(uri);
        }

        private void OnAppActivated(object sender, Microsoft.Phone.Shell.ActivatedEventArgs e) {
            // The handler removes itself first, so each subscription reports only once.
            Microsoft.Phone.Shell.PhoneApplicationService.Current.Activated -= OnAppActivated;
            NotifyLoadResult((Priority)ResourceData.ReadInt32(432), (GoogleAds.AdErrorCode)ResourceData.ReadInt32(436));
        }

        /// <summary>
        /// This runs on the UI context, posted by Load. Every handler is attached before Navigate,
        /// so a quick completion or failure is not missed.
        /// </summary>
        private void InitializeBrowser() {
            try {
                this.urlBuilderBrowser = new ScriptBrowser();
                this.urlBuilderBrowser.LoadCompleted += OnBrowserLoadCompleted;
                this.urlBuilderBrowser.NavigationFailed += OnBrowserNavigationFailed;
                this.urlBuilderBrowser.ScriptNotify += this.ScriptBridge.DispatchMessage;
                // Each call replaces urlBuilderBrowser with a new web view that opens the same
                // fixed page.
                this.urlBuilderBrowser.Navigate(AdServerUri);
            } catch(Exception e) {
                Logger.LogFatal(ResourceStrings.ReadString(1181), e);
                // This is already on the UI context, so OnLoadFailed is called directly instead of
                // being posted.
                this.OnLoadFailed();
            }
        }

        private void OnLoadTaskFaulted(Task task) {
            // Flatten folds nested AggregateExceptions into one level before logging, then the
            // failure is posted to OnLoadFailed.
            Logger.LogFatal(ResourceStrings.ReadString(1254), task.Exception.Flatten());
            UISyncContext.Post(this.OnLoadFailed);
        }

        /// <summary>
        /// This constructor sets no fields, so syncRoot, ScriptBridge, Encoder and RequestModifier
        /// stay null. SetStarted, Load and the script paths depend on the setup done by the other
        /// constructor.
        /// </summary>
        protected internal WebAdLoader(nuint dummy) { }

        /// <summary>
        /// Each Native method takes a GC handle value for the loader and casts the object to a
        /// fixed closed type. The cast throws if the handle holds a loader of another type. args
        /// points to 64-bit slots holding GC handles, pointers or small values. Every entry point
        /// returns -1 whatever the call did.
        /// </summary>
        public static unsafe long NativeInitializeBrowser(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).InitializeBrowser();
            return -1;
        }

        public static unsafe long NativeOnLoadTaskFaulted(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnLoadTaskFaulted((System.Threading.Tasks.Task)WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
            return -1;
        }

        public static unsafe long NativeSetStarted(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).SetStarted(*(sbyte*)args != 0);
            return -1;
        }

        public static unsafe long NativeOnAppActivated(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnAppActivated(WinRTBridge.GCHandledObjects.GCHandleToObject(*args),(Microsoft.Phone.Shell.ActivatedEventArgs)WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }

        public static unsafe long NativeOnPageLoaded(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnPageLoaded(WinRTBridge.GCHandledObjects.GCHandleToObject(*args),(SourceUriEventArgs)WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }

        public static unsafe long NativeOnInterstitialDismissed(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnInterstitialDismissed(WinRTBridge.GCHandledObjects.GCHandleToObject(*args),(System.EventArgs)WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }

        public static unsafe long NativeLoadWithRequest(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Load((GoogleAds.AdRequest)WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
            return -1;
        }

        public static unsafe long NativeLoad(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Load();
            return -1;
        }

        public static unsafe long NativeOnRenderFailed(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnAdRendered();
            return -1;
        }

        public static unsafe long NativeBeginLoad(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).BeginLoad();
            return -1;
        }

        public static unsafe long NativePingImpressionUrls(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).PingImpressionUrls();
            return -1;
        }

        public static unsafe long NativeLoadAdAsync(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).LoadAdAsync(System.Runtime.InteropServices.Marshal.PtrToStringUni(*(System.IntPtr*)args));
            return -1;
        }

        public static unsafe long NativeOnNetworkError(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnNetworkError();
            return -1;
        }

        public static unsafe long NativeOnLoadFailed(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnLoadFailed();
            return -1;
        }

        public static unsafe long NativeOnNoFill(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnNoFill();
            return -1;
        }

        public static unsafe long NativeOnReady(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnReady();
            return -1;
        }

        public static unsafe long NativeLoadHtml(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).LoadHtml(System.Runtime.InteropServices.Marshal.PtrToStringUni(*(System.IntPtr*)args));
            return -1;
        }

        public static unsafe long NativeOpenExternalUri(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OpenExternalUri((System.Uri)WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
            return -1;
        }

        public static unsafe long NativeNotifyLoadResult(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).NotifyLoadResult((Priority)(*(int*)args),(GoogleAds.AdErrorCode)(*(int*)(args + 1)));
            return -1;
        }

        public static unsafe long NativeOnBrowserLoadCompleted(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnBrowserLoadCompleted(WinRTBridge.GCHandledObjects.GCHandleToObject(*args),(SourceUriEventArgs)WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }

        public static unsafe long NativePingTrackingUrls(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).PingTrackingUrls();
            return -1;
        }

        public static unsafe long NativeOnInvalidResponse(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnInvalidResponse();
            return -1;
        }

        public static unsafe long NativeOnBrowserNavigationFailed(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnBrowserNavigationFailed(WinRTBridge.GCHandledObjects.GCHandleToObject(*args),(TargetUriEventArgs)WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }

        public static unsafe long NativeOnPreloadCompleted(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnPreloadCompleted(WinRTBridge.GCHandledObjects.GCHandleToObject(*args),(SourceUriEventArgs)WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }

        public static unsafe long NativeNavigateToUri(long instance,long* args)
        {
            ((WebAdLoader<RequestOptions>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).NavigateToUri((System.Uri)WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
            return -1;
        }

        public static unsafe long NativeInitializeBrowserOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).InitializeBrowser();
            return -1;
        }

        public static unsafe long NativeOnLoadTaskFaultedOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnLoadTaskFaulted((System.Threading.Tasks.Task)WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
            return -1;
        }

        public static unsafe long NativeSetStartedOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).SetStarted(*(sbyte*)args != 0);
            return -1;
        }

        public static unsafe long NativeOnAppActivatedOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnAppActivated(WinRTBridge.GCHandledObjects.GCHandleToObject(*args),(Microsoft.Phone.Shell.ActivatedEventArgs)WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }

        public static unsafe long NativeOnPageLoadedOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnPageLoaded(WinRTBridge.GCHandledObjects.GCHandleToObject(*args),(SourceUriEventArgs)WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }

        public static unsafe long NativeOnInterstitialDismissedOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnInterstitialDismissed(WinRTBridge.GCHandledObjects.GCHandleToObject(*args),(System.EventArgs)WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }

        public static unsafe long NativeLoadWithRequestOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Load((GoogleAds.AdRequest)WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
            return -1;
        }

        public static unsafe long NativeLoadOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Load();
            return -1;
        }

        public static unsafe long NativeOnRenderFailedOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnAdRendered();
            return -1;
        }

        public static unsafe long NativeBeginLoadOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).BeginLoad();
            return -1;
        }

        public static unsafe long NativePingImpressionUrlsOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).PingImpressionUrls();
            return -1;
        }

        public static unsafe long NativeLoadAdAsyncOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).LoadAdAsync(System.Runtime.InteropServices.Marshal.PtrToStringUni(*(System.IntPtr*)args));
            return -1;
        }

        public static unsafe long NativeOnNetworkErrorOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnNetworkError();
            return -1;
        }

        public static unsafe long NativeOnLoadFailedOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnLoadFailed();
            return -1;
        }

        public static unsafe long NativeOnNoFillOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnNoFill();
            return -1;
        }

        public static unsafe long NativeOnReadyOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnReady();
            return -1;
        }

        public static unsafe long NativeLoadHtmlOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).LoadHtml(System.Runtime.InteropServices.Marshal.PtrToStringUni(*(System.IntPtr*)args));
            return -1;
        }

        public static unsafe long NativeOpenExternalUriOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OpenExternalUri((System.Uri)WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
            return -1;
        }

        public static unsafe long NativeNotifyLoadResultOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).NotifyLoadResult((Priority)(*(int*)args),(GoogleAds.AdErrorCode)(*(int*)(args + 1)));
            return -1;
        }

        public static unsafe long NativeOnBrowserLoadCompletedOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnBrowserLoadCompleted(WinRTBridge.GCHandledObjects.GCHandleToObject(*args),(SourceUriEventArgs)WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }

        public static unsafe long NativePingTrackingUrlsOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).PingTrackingUrls();
            return -1;
        }

        public static unsafe long NativeOnInvalidResponseOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnInvalidResponse();
            return -1;
        }

        public static unsafe long NativeOnBrowserNavigationFailedOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnBrowserNavigationFailed(WinRTBridge.GCHandledObjects.GCHandleToObject(*args),(TargetUriEventArgs)WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }

        public static unsafe long NativeOnPreloadCompletedOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OnPreloadCompleted(WinRTBridge.GCHandledObjects.GCHandleToObject(*args),(SourceUriEventArgs)WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }

        public static unsafe long NativeNavigateToUriOther(long instance,long* args)
        {
            ((WebAdLoader<RefreshingAdInformation>)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).NavigateToUri((System.Uri)WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
            return -1;
        }

        /// <summary>
        /// This carries the owner and the URL into the thread-pool task. The request is read from
        /// the owner only when LoadAsync runs, so a Load(request) call made in between changes
        /// which request the ad carries.
        /// </summary>
        private sealed class AdLoadContext
        {
            public WebAdLoader<TAd> Owner;
            public string Url;

            public async Task LoadAsync() {
                // A new ad object is created for every fetch, so a result never reuses an earlier
                // ad.
                TAd ad = new TAd();
                ad.Url = this.Url;
                ad.Request = this.Owner.adRequest;

                // Inside Task.Run there is no synchronization context, so code after this await
                // runs on the thread pool. That is why every owner handler below is posted through
                // UISyncContext.
                LoaderState result = await this.Owner.AdRequestHandler.LoadAsync(ad);
                // This check comes before the switch. A no-fill result that carries no-fill
                // addresses beyond the count limit read from resource data pings those addresses
                // and ends as no fill.
                if(result == LoaderState.NoFill && ad.NoFillUrls.Count > ResourceData.ReadInt32(1609)) {
                    // The addresses are fetched before OnNoFill is posted. When the count is at or
                    // under the limit, the switch below still posts OnNoFill, but without fetching
                    // them.
                    WebFetcher.FetchAll(ad.NoFillUrls);
                    UISyncContext.Post(this.Owner.OnNoFill);
                    return;
                }

                // Only Success goes on to render the ad. Every other result, including any value that
                // is not listed, ends in exactly one failure handler.
                switch(result) {
                    case LoaderState.Success:
                        // The lambda captures this specific ad, so ContinueToBrowser gets it on
                        // the UI context even if another fetch finishes later.
                        UISyncContext.Post(() => this.ContinueToBrowser(ad));
                        break;
                    case LoaderState.Loading:
                        // A result that is still Loading after the await is reported as an invalid
                        // response.
                        UISyncContext.Post(this.Owner.OnInvalidResponse);
                        break;
                    case LoaderState.NoFill:
                        UISyncContext.Post(this.Owner.OnNoFill);
                        break;
                    case LoaderState.NetworkError:
                        UISyncContext.Post(this.Owner.OnNetworkError);
                        break;
                    default:
                        UISyncContext.Post(this.Owner.OnLoadFailed);
                        break;
                }
            }

            /// <summary>
            /// The new ad is stored on the owner before the web view is created, so Ad holds it
            /// even when creation fails and OnLoadFailed is posted.
            /// </summary>
            private void ContinueToBrowser(TAd ad)
            {
                this.Owner.Ad = ad;
                try {
                    // Create the ad web view.
                    this.Owner.Browser = new ScriptBrowser();
                } catch(Exception ex) {
                    Logger.LogFatal(ResourceStrings.ReadString(5415), ex);
                    UISyncContext.Post(this.Owner.OnLoadFailed);
                    return;
                }
                // Add the load complete event to the web view, so the script notifications can continue.
                this.Owner.Browser.LoadCompleted += this.Owner.OnPageLoaded;

                // Load the ad HTML string in the web view.
                Logger.LogTrace(string.Format(ResourceStrings.ReadString(5500), ad.Content), ExceptionHolder.LastException);
                this.Owner.Browser.LoadHtml(ad.Content);
            }
        }
    }
}
