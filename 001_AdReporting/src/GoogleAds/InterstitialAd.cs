/*
 * Wraps one interstitial ad unit. LoadAd stamps a request with this instance's ad unit id and the
 * interstitial format, then hands it to an InterstitialAdWebClient built around this object;
 * ShowAd forwards to that same client. Results come back through RaiseAdEvent, which turns an
 * event code into one of five events. Each event's delegate field starts with a no-op handler and
 * is changed only by compare-and-swap loops, so concurrent subscriptions do not overwrite each
 * other. The static long-returning methods let a native bridge turn GC handles into this instance
 * and its arguments, then call the matching member.
 */
namespace GoogleAds {
    using AdReporting;
    using System;
    using System.Threading;
    
    
    public sealed class InterstitialAd : IAdNotifier {
        
        /// <summary>
        /// Created once in the public constructor with a reference back to this instance. Both
        /// LoadAd and ShowAd go through it.
        /// </summary>
        private readonly InterstitialAdWebClient client;
        
        /// <summary>
        /// Written into every request passed to LoadAd, replacing any ad unit id the caller set.
        /// </summary>
        private readonly string adUnitId;
        
        private ScriptBrowser browser;
        
        private AdResponse ad;
        
        /// <summary>
        /// Backing store for ReceivedAd. From InitializeHandlers onward it and the other four
        /// delegate fields start with a no-op handler, so RaiseAdEvent can invoke them without a
        /// null check.
        /// </summary>
        private System.EventHandler<AdEventArgs> receivedAd;
        
        private System.EventHandler<AdErrorEventArgs> failedToReceiveAd;
        
        private System.EventHandler<AdEventArgs> showingOverlay;
        
        private System.EventHandler<AdEventArgs> dismissingOverlay;
        
        private System.EventHandler<AdEventArgs> leavingApplication;
        
        /// <summary>
        /// InitializeHandlers runs before the client is created, so all five event fields are
        /// already non-null when this instance is handed to InterstitialAdWebClient.
        /// </summary>
        public InterstitialAd(string adUnitId) {
            this.InitializeHandlers();
            this.adUnitId = adUnitId;
            this.client = new InterstitialAdWebClient(this);
        }
        
        public event System.EventHandler<AdEventArgs> ReceivedAd {
            add {
                System.EventHandler<AdEventArgs> j;
                // Lock-free add: take a snapshot of the current list, build a new combined list,
                // and publish it only if the field still holds the snapshot.
                System.EventHandler<AdEventArgs> i = this.receivedAd;
                do {
                    j = i;
                    System.EventHandler<AdEventArgs> k = ((System.EventHandler<AdEventArgs>)(System.Delegate.Combine(j, value)));
                    // CompareExchange returns the field's value as it was before the call. If
                    // another thread changed the field in between, that value differs from j, so
                    // the loop retries with the newer list. If nothing changed, i equals j and the
                    // loop ends, with k stored.
                    i = System.Threading.Interlocked.CompareExchange<System.EventHandler<AdEventArgs>>(ref this.receivedAd, k, j);
                } 
                while ((object.ReferenceEquals(i, j) != true));
            }
            remove {
                System.EventHandler<AdEventArgs> j;
                System.EventHandler<AdEventArgs> i = this.receivedAd;
                do {
                    j = i;
                    // Delegate.Remove drops the last matching occurrence of value. If value is not
                    // in the list, it returns j unchanged, and the swap writes the same list back.
                    System.EventHandler<AdEventArgs> k = ((System.EventHandler<AdEventArgs>)(System.Delegate.Remove(j, value)));
                    i = System.Threading.Interlocked.CompareExchange<System.EventHandler<AdEventArgs>>(ref this.receivedAd, k, j);
                } 
                while ((object.ReferenceEquals(i, j) != true));
            }
        }
        
        /// <summary>
        /// Same compare-and-swap pattern as ReceivedAd, but typed for AdErrorEventArgs, which
        /// carries the error code.
        /// </summary>
        public event System.EventHandler<AdErrorEventArgs> FailedToReceiveAd {
            add {
                System.EventHandler<AdErrorEventArgs> j;
                System.EventHandler<AdErrorEventArgs> i = this.failedToReceiveAd;
                do {
                    j = i;
                    System.EventHandler<AdErrorEventArgs> k = ((System.EventHandler<AdErrorEventArgs>)(System.Delegate.Combine(j, value)));
                    i = System.Threading.Interlocked.CompareExchange<System.EventHandler<AdErrorEventArgs>>(ref this.failedToReceiveAd, k, j);
                } 
                while ((object.ReferenceEquals(i, j) != true));
            }
            remove {
                System.EventHandler<AdErrorEventArgs> j;
                System.EventHandler<AdErrorEventArgs> i = this.failedToReceiveAd;
                do {
                    j = i;
                    System.EventHandler<AdErrorEventArgs> k = ((System.EventHandler<AdErrorEventArgs>)(System.Delegate.Remove(j, value)));
                    i = System.Threading.Interlocked.CompareExchange<System.EventHandler<AdErrorEventArgs>>(ref this.failedToReceiveAd, k, j);
                } 
                while ((object.ReferenceEquals(i, j) != true));
            }
        }
        
        /// <summary>
        /// Same compare-and-swap add/remove pattern, backed by showingOverlay.
        /// </summary>
        public event System.EventHandler<AdEventArgs> ShowingOverlay {
            add {
                System.EventHandler<AdEventArgs> j;
                System.EventHandler<AdEventArgs> i = this.showingOverlay;
                do {
                    j = i;
                    System.EventHandler<AdEventArgs> k = ((System.EventHandler<AdEventArgs>)(System.Delegate.Combine(j, value)));
                    i = System.Threading.Interlocked.CompareExchange<System.EventHandler<AdEventArgs>>(ref this.showingOverlay, k, j);
                } 
                while ((object.ReferenceEquals(i, j) != true));
            }
            remove {
                System.EventHandler<AdEventArgs> j;
                System.EventHandler<AdEventArgs> i = this.showingOverlay;
                do {
                    j = i;
                    System.EventHandler<AdEventArgs> k = ((System.EventHandler<AdEventArgs>)(System.Delegate.Remove(j, value)));
                    i = System.Threading.Interlocked.CompareExchange<System.EventHandler<AdEventArgs>>(ref this.showingOverlay, k, j);
                } 
                while ((object.ReferenceEquals(i, j) != true));
            }
        }
        
        /// <summary>
        /// Same compare-and-swap add/remove pattern, backed by dismissingOverlay.
        /// </summary>
        public event System.EventHandler<AdEventArgs> DismissingOverlay {
            add {
                System.EventHandler<AdEventArgs> j;
                System.EventHandler<AdEventArgs> i = this.dismissingOverlay;
                do {
                    j = i;
                    System.EventHandler<AdEventArgs> k = ((System.EventHandler<AdEventArgs>)(System.Delegate.Combine(j, value)));
                    i = System.Threading.Interlocked.CompareExchange<System.EventHandler<AdEventArgs>>(ref this.dismissingOverlay, k, j);
                } 
                while ((object.ReferenceEquals(i, j) != true));
            }
            remove {
                System.EventHandler<AdEventArgs> j;
                System.EventHandler<AdEventArgs> i = this.dismissingOverlay;
                do {
                    j = i;
                    System.EventHandler<AdEventArgs> k = ((System.EventHandler<AdEventArgs>)(System.Delegate.Remove(j, value)));
                    i = System.Threading.Interlocked.CompareExchange<System.EventHandler<AdEventArgs>>(ref this.dismissingOverlay, k, j);
                } 
                while ((object.ReferenceEquals(i, j) != true));
            }
        }
        
        /// <summary>
        /// Same compare-and-swap add/remove pattern, backed by leavingApplication.
        /// </summary>
        public event System.EventHandler<AdEventArgs> LeavingApplication {
            add {
                System.EventHandler<AdEventArgs> j;
                System.EventHandler<AdEventArgs> i = this.leavingApplication;
                do {
                    j = i;
                    System.EventHandler<AdEventArgs> k = ((System.EventHandler<AdEventArgs>)(System.Delegate.Combine(j, value)));
                    i = System.Threading.Interlocked.CompareExchange<System.EventHandler<AdEventArgs>>(ref this.leavingApplication, k, j);
                } 
                while ((object.ReferenceEquals(i, j) != true));
            }
            remove {
                System.EventHandler<AdEventArgs> j;
                System.EventHandler<AdEventArgs> i = this.leavingApplication;
                do {
                    j = i;
                    System.EventHandler<AdEventArgs> k = ((System.EventHandler<AdEventArgs>)(System.Delegate.Remove(j, value)));
                    i = System.Threading.Interlocked.CompareExchange<System.EventHandler<AdEventArgs>>(ref this.leavingApplication, k, j);
                } 
                while ((object.ReferenceEquals(i, j) != true));
            }
        }
        
        /// <summary>
        /// Replaces each of the five lists with a single no-op handler. Any handlers subscribed
        /// before a call are discarded, so calling it again after construction (for example through
        /// InvokeInitializeHandlers) drops every subscriber.
        /// </summary>
        private void InitializeHandlers() {
            this.receivedAd = new System.EventHandler<AdEventArgs>(InterstitialAd.IgnoreReceivedAd);
            this.failedToReceiveAd = new System.EventHandler<AdErrorEventArgs>(InterstitialAd.IgnoreFailedToReceiveAd);
            this.showingOverlay = new System.EventHandler<AdEventArgs>(InterstitialAd.IgnoreShowingOverlay);
            this.dismissingOverlay = new System.EventHandler<AdEventArgs>(InterstitialAd.IgnoreDismissingOverlay);
            this.leavingApplication = new System.EventHandler<AdEventArgs>(InterstitialAd.IgnoreLeavingApplication);
        }
        
        /// <summary>
        /// Changes the caller's request object in place before loading, so the same AdRequest then
        /// carries this instance's ad unit id and the interstitial format. A null request throws on
        /// the first assignment, before the client is reached.
        /// </summary>
        public void LoadAd(AdRequest adRequest) {
            adRequest.AdUnitId = this.adUnitId;
            adRequest.Format = AdFormatRegistry.Interstitial;
            this.client.Load(adRequest);
        }
        
        /// <summary>
        /// Stores the browser and the second argument in this instance's fields. The bridge reaches
        /// it through InvokeAttachListeners.
        /// </summary>
        internal void AttachListeners(ScriptBrowser browser, RequestOptions ad) {
            this.browser = browser;
            this.ad = ad;
        }
        
        /// <summary>
        /// Delegates entirely to the client. This class does not check whether an ad has been
        /// received first.
        /// </summary>
        public void ShowAd() {
            this.client.ShowAd();
        }
        
        /// <summary>
        /// Routes an incoming code to exactly one event. ReceivedAd is tested first. Three further
        /// codes are compared against integers read from ResourceData. Any code matching none of
        /// them raises FailedToReceiveAd. errorCode is used only in that last branch and is ignored
        /// otherwise.
        /// </summary>
        internal void RaiseAdEvent(Priority eventType, AdErrorCode errorCode) {
            if ((eventType == Priority.ReceivedAd)) {
                this.receivedAd(this, new AdEventArgs());
            }
            else {
                // The comparison is on the integer value of eventType, so it matches whatever
                // number ResourceData returns for this offset, whether or not that number is a
                // named Priority member.
                if (((int)eventType == ResourceData.ReadInt32(936))) {
                    this.showingOverlay(this, new AdEventArgs());
                }
                else {
                    if (((int)eventType == ResourceData.ReadInt32(940))) {
                        this.dismissingOverlay(this, new AdEventArgs());
                    }
                    else {
                        if (((int)eventType == ResourceData.ReadInt32(944))) {
                            this.leavingApplication(this, new AdEventArgs());
                        }
                        else {
                            // Catch-all branch: every unmatched event code, including unknown
                            // ones, is reported as a failure, with the supplied errorCode copied
                            // into the event args.
                            this.failedToReceiveAd(this, new AdErrorEventArgs {
                                        ErrorCode = errorCode});
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Static no-op handlers used as the starting value of each event list. They keep each list
        /// non-null after subscribers remove their own handlers.
        /// </summary>
        static private void IgnoreReceivedAd(System.Object sender, AdEventArgs e) {
        }
        
        static private void IgnoreFailedToReceiveAd(System.Object sender, AdErrorEventArgs e) {
        }
        
        static private void IgnoreShowingOverlay(System.Object sender, AdEventArgs e) {
        }
        
        static private void IgnoreDismissingOverlay(System.Object sender, AdEventArgs e) {
        }
        
        static private void IgnoreLeavingApplication(System.Object sender, AdEventArgs e) {
        }
        
        /// <summary>
        /// Leaves every field at its default, unlike the public constructor. No client is created,
        /// no ad unit id is set and no no-op handlers are installed.
        /// </summary>
        internal InterstitialAd(nuint dummy) {
        }
        
        /// <summary>
        /// Bridge entry point. instance is a GC handle resolved to the target InterstitialAd.
        /// args[0] is a handle to the delegate to subscribe. The cast throws InvalidCastException
        /// if the handle refers to an object of another type.
        /// </summary>
        public unsafe static long SubscribeDismissingOverlay(long instance, long* args) {
            global::GoogleAds.InterstitialAd target = ((global::GoogleAds.InterstitialAd)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)));
            target.DismissingOverlay += ((global::System.EventHandler<global::GoogleAds.AdEventArgs>)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(args[0])));
            // Every bridge method here returns -1 regardless of outcome. Failures surface only as
            // exceptions.
            return -1;
        }
        
        /// <summary>
        /// Subscribes the handler in args[0] to FailedToReceiveAd. It must be an EventHandler of
        /// AdErrorEventArgs, not AdEventArgs.
        /// </summary>
        public unsafe static long SubscribeFailedToReceiveAd(long instance, long* args) {
            global::GoogleAds.InterstitialAd target = ((global::GoogleAds.InterstitialAd)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)));
            target.FailedToReceiveAd += ((global::System.EventHandler<global::GoogleAds.AdErrorEventArgs>)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(args[0])));
            return -1;
        }
        
        /// <summary>
        /// Subscribes the handler in args[0] to LeavingApplication through the compare-and-swap add
        /// accessor.
        /// </summary>
        public unsafe static long SubscribeLeavingApplication(long instance, long* args) {
            global::GoogleAds.InterstitialAd target = ((global::GoogleAds.InterstitialAd)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)));
            target.LeavingApplication += ((global::System.EventHandler<global::GoogleAds.AdEventArgs>)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(args[0])));
            return -1;
        }
        
        /// <summary>
        /// Subscribes the handler in args[0] to ReceivedAd through the compare-and-swap add
        /// accessor.
        /// </summary>
        public unsafe static long SubscribeReceivedAd(long instance, long* args) {
            global::GoogleAds.InterstitialAd target = ((global::GoogleAds.InterstitialAd)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)));
            target.ReceivedAd += ((global::System.EventHandler<global::GoogleAds.AdEventArgs>)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(args[0])));
            return -1;
        }
        
        /// <summary>
        /// Subscribes the handler in args[0] to ShowingOverlay through the compare-and-swap add
        /// accessor.
        /// </summary>
        public unsafe static long SubscribeShowingOverlay(long instance, long* args) {
            global::GoogleAds.InterstitialAd target = ((global::GoogleAds.InterstitialAd)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)));
            target.ShowingOverlay += ((global::System.EventHandler<global::GoogleAds.AdEventArgs>)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(args[0])));
            return -1;
        }
        
        /// <summary>
        /// Calls a static no-op handler, so instance is never read. args[0] is resolved as the
        /// sender, and args[1] as the event args, which must be an AdEventArgs.
        /// </summary>
        public unsafe static long InvokeIgnoreDismissingOverlay(long instance, long* args) {
            global::GoogleAds.InterstitialAd.IgnoreDismissingOverlay(global::WinRTBridge.GCHandledObjects.GCHandleToObject(args[0]), ((global::GoogleAds.AdEventArgs)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]))));
            return -1;
        }
        
        /// <summary>
        /// Same shape as the other no-op invokers, except args[1] must resolve to AdErrorEventArgs.
        /// </summary>
        public unsafe static long InvokeIgnoreFailedToReceiveAd(long instance, long* args) {
            global::GoogleAds.InterstitialAd.IgnoreFailedToReceiveAd(global::WinRTBridge.GCHandledObjects.GCHandleToObject(args[0]), ((global::GoogleAds.AdErrorEventArgs)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]))));
            return -1;
        }
        
        /// <summary>
        /// Static call, so instance is never read; args[0] and args[1] resolve to sender and event
        /// args.
        /// </summary>
        public unsafe static long InvokeIgnoreReceivedAd(long instance, long* args) {
            global::GoogleAds.InterstitialAd.IgnoreReceivedAd(global::WinRTBridge.GCHandledObjects.GCHandleToObject(args[0]), ((global::GoogleAds.AdEventArgs)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]))));
            return -1;
        }
        
        /// <summary>
        /// Static call, so instance is never read; args[0] and args[1] resolve to sender and event
        /// args.
        /// </summary>
        public unsafe static long InvokeIgnoreShowingOverlay(long instance, long* args) {
            global::GoogleAds.InterstitialAd.IgnoreShowingOverlay(global::WinRTBridge.GCHandledObjects.GCHandleToObject(args[0]), ((global::GoogleAds.AdEventArgs)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]))));
            return -1;
        }
        
        /// <summary>
        /// Static call, so instance is never read; args[0] and args[1] resolve to sender and event
        /// args.
        /// </summary>
        public unsafe static long InvokeIgnoreLeavingApplication(long instance, long* args) {
            global::GoogleAds.InterstitialAd.IgnoreLeavingApplication(global::WinRTBridge.GCHandledObjects.GCHandleToObject(args[0]), ((global::GoogleAds.AdEventArgs)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]))));
            return -1;
        }
        
        /// <summary>
        /// Unlike the other bridge methods, the arguments here are not handles but raw integers
        /// packed into 64-bit slots.
        /// </summary>
        public unsafe static long InvokeRaiseAdEvent(long instance, long* args) {
            global::GoogleAds.InterstitialAd target = ((global::GoogleAds.InterstitialAd)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)));
            // Reads the first four bytes of each argument slot as an int and casts it to the enum.
            // This is the event code and error code that RaiseAdEvent then dispatches on.
            target.RaiseAdEvent(((global::AdReporting.Priority)(*((int*)(&args[0])))), ((global::GoogleAds.AdErrorCode)(*((int*)(&args[1])))));
            return -1;
        }
        
        /// <summary>
        /// Resolves the instance and reinstalls the no-op handlers, removing any handlers already
        /// subscribed to the five events.
        /// </summary>
        public unsafe static long InvokeInitializeHandlers(long instance, long* args) {
            global::GoogleAds.InterstitialAd target = ((global::GoogleAds.InterstitialAd)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)));
            target.InitializeHandlers();
            return -1;
        }
        
        /// <summary>
        /// Both arguments are GC handles. args[0] must resolve to a ScriptBrowser and args[1] to a
        /// RequestOptions, or the cast throws.
        /// </summary>
        public unsafe static long InvokeAttachListeners(long instance, long* args) {
            global::GoogleAds.InterstitialAd target = ((global::GoogleAds.InterstitialAd)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)));
            target.AttachListeners(((global::AdReporting.ScriptBrowser)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(args[0]))), ((global::AdReporting.RequestOptions)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]))));
            return -1;
        }
        
        /// <summary>
        /// args[0] must resolve to an AdRequest. LoadAd then overwrites its ad unit id and format
        /// before passing it to the client.
        /// </summary>
        public unsafe static long InvokeLoadAd(long instance, long* args) {
            global::GoogleAds.InterstitialAd target = ((global::GoogleAds.InterstitialAd)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)));
            target.LoadAd(((global::GoogleAds.AdRequest)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(args[0]))));
            return -1;
        }
        
        /// <summary>
        /// Unsubscribes the handler in args[0] through the compare-and-swap remove accessor. A
        /// handler that was never added leaves the list unchanged.
        /// </summary>
        public unsafe static long UnsubscribeDismissingOverlay(long instance, long* args) {
            global::GoogleAds.InterstitialAd target = ((global::GoogleAds.InterstitialAd)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)));
            target.DismissingOverlay -= ((global::System.EventHandler<global::GoogleAds.AdEventArgs>)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(args[0])));
            return -1;
        }
        
        /// <summary>
        /// Unsubscribes the AdErrorEventArgs handler in args[0] from FailedToReceiveAd. Removing an
        /// absent handler is a no-op.
        /// </summary>
        public unsafe static long UnsubscribeFailedToReceiveAd(long instance, long* args) {
            global::GoogleAds.InterstitialAd target = ((global::GoogleAds.InterstitialAd)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)));
            target.FailedToReceiveAd -= ((global::System.EventHandler<global::GoogleAds.AdErrorEventArgs>)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(args[0])));
            return -1;
        }
        
        /// <summary>
        /// Unsubscribes the handler in args[0] from LeavingApplication through the compare-and-swap
        /// remove accessor.
        /// </summary>
        public unsafe static long UnsubscribeLeavingApplication(long instance, long* args) {
            global::GoogleAds.InterstitialAd target = ((global::GoogleAds.InterstitialAd)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)));
            target.LeavingApplication -= ((global::System.EventHandler<global::GoogleAds.AdEventArgs>)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(args[0])));
            return -1;
        }
        
        /// <summary>
        /// Unsubscribes the handler in args[0] from ReceivedAd through the compare-and-swap remove
        /// accessor.
        /// </summary>
        public unsafe static long UnsubscribeReceivedAd(long instance, long* args) {
            global::GoogleAds.InterstitialAd target = ((global::GoogleAds.InterstitialAd)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)));
            target.ReceivedAd -= ((global::System.EventHandler<global::GoogleAds.AdEventArgs>)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(args[0])));
            return -1;
        }
        
        /// <summary>
        /// Unsubscribes the handler in args[0] from ShowingOverlay through the compare-and-swap
        /// remove accessor.
        /// </summary>
        public unsafe static long UnsubscribeShowingOverlay(long instance, long* args) {
            global::GoogleAds.InterstitialAd target = ((global::GoogleAds.InterstitialAd)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)));
            target.ShowingOverlay -= ((global::System.EventHandler<global::GoogleAds.AdEventArgs>)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(args[0])));
            return -1;
        }
        
        /// <summary>
        /// Takes no arguments from args. It only resolves the instance and forwards to ShowAd,
        /// which in turn calls the client.
        /// </summary>
        public unsafe static long InvokeShowAd(long instance, long* args) {
            global::GoogleAds.InterstitialAd target = ((global::GoogleAds.InterstitialAd)(global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)));
            target.ShowAd();
            return -1;
        }
    }
}
