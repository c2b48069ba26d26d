/*
 * Holds the state of one ad slot as bindable properties and starts ad loads through a
 * RefreshingAdView that is created on first use. LoadAd copies the current AdFormat and AdUnitID
 * onto a request and keeps that request for later reloads. It then passes the request to the
 * refreshing view and sizes the slot from the format's display size. The refreshing view is given
 * this object, so it can push a new browser and ad response back through ApplyViewUpdate, or
 * report a failure through RaiseAdFailed, which calls the SendEvent delegate. Static Proxy methods
 * expose each member to callers that pass the object as a GC handle and the arguments as an array
 * of 64-bit slots.
 */
namespace AdReporting {
    using global::System;
    using global::System.Diagnostics;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.IO;
    using global::System.Text.RegularExpressions;
    using global::System.Linq;
    using global::System.Linq.Expressions;
    using global::System.Reflection;
    using global::System.Threading;
    using global::System.Threading.Tasks;
    using global::System.Windows.Markup;
    using global::System.Windows.Media.Animation;
    using global::WinRTBridge;
    using global::System.Reflection.Emit;
    using global::System.Runtime.InteropServices;
    using global::System.Runtime.InteropServices.WindowsRuntime;
    using global::System.Windows.Controls;
    using global::System.ComponentModel;
    using global::System.Windows.Input;
    using global::GoogleAds;
    
    
    /// <summary>
    /// Every property setter except FireShowAndHideEvents and SendEvent raises PropertyChanged with
    /// its own name, so bindings see each of those changes.
    /// </summary>
    internal class AdView2 : AdReporting.ObservableBase {
        
        private const string HtmlPrefix = "html:";
        
        private const string NavigatedPrefix = "navigated:";
        
        /// <summary>
        /// Created on the first LoadAd call and reused afterwards, so every later load goes through
        /// the same refreshing view.
        /// </summary>
        private RefreshingAdView refreshingAdView;
        
        private AdReporting.SizedAdFormat adFormat;
        
        private AdReporting.AdResponse adInformation;
        
        private string adUnitId;
        
        private System.Windows.FrameworkElement currentView;
        
        private int height;
        
        /// <summary>
        /// The request last passed to LoadAd(request). The parameterless LoadAd reuses this object,
        /// so any request settings other than format and ad unit carry over to a reload.
        /// </summary>
        private GoogleAds.AdRequest lastRequest;
        
        private AdReporting.ScriptBrowser webView;
        
        private int width;
        
        /// <summary>
        /// Overwritten from ResourceData on every LoadAd, so a value set through the proxy setter
        /// lasts only until the next load.
        /// </summary>
        private bool fireShowAndHideEvents;
        
        /// <summary>
        /// Receiver for ad events. RaiseAdFailed invokes it directly, so it must be assigned before
        /// a failure is reported.
        /// </summary>
        private AdReporting.AdView2.AdEventHandler sendEvent;
        
        public AdView2() {
        }
        
        /// <summary>
        /// Private and raises no change notification; outside code reaches it only through the Get
        /// and Set proxies below.
        /// </summary>
        private bool FireShowAndHideEvents {
            get {
                return fireShowAndHideEvents;
            }
            set {
                fireShowAndHideEvents = value;
            }
        }
        
        public System.Windows.FrameworkElement CurrentView {
            get {
                return currentView;
            }
            set {
                currentView = value;
                this.RaisePropertyChanged(() => this.CurrentView);
            }
        }
        
        public AdReporting.ScriptBrowser WebView {
            get {
                return webView;
            }
            set {
                webView = value;
                this.RaisePropertyChanged(() => this.WebView);
            }
        }
        
        public int Width {
            get {
                return width;
            }
            set {
                width = value;
                this.RaisePropertyChanged(() => this.Width);
            }
        }
        
        public int Height {
            get {
                return height;
            }
            set {
                height = value;
                this.RaisePropertyChanged(() => this.Height);
            }
        }
        
        public AdReporting.SizedAdFormat AdFormat {
            get {
                return adFormat;
            }
            set {
                adFormat = value;
                this.RaisePropertyChanged(() => this.AdFormat);
            }
        }
        
        public string AdUnitID {
            get {
                return adUnitId;
            }
            set {
                adUnitId = value;
                this.RaisePropertyChanged(() => this.AdUnitID);
            }
        }
        
        public AdReporting.AdResponse AdInformation {
            get {
                return adInformation;
            }
            set {
                adInformation = value;
                this.RaisePropertyChanged(() => this.AdInformation);
            }
        }
        
        /// <summary>
        /// Setting this does not raise PropertyChanged, unlike the other public properties.
        /// </summary>
        public AdReporting.AdView2.AdEventHandler SendEvent {
            get {
                return sendEvent;
            }
            set {
                sendEvent = value;
            }
        }
        
        /// <summary>
        /// Reuses the last request when there is one, otherwise starts a fresh AdRequest; the
        /// overload fills in format and ad unit in both cases.
        /// </summary>
        public void LoadAd() {
            GoogleAds.AdRequest request = lastRequest;
            
            if(request == null) {
                    request = new GoogleAds.AdRequest();
            }
            LoadAd(request);
        }
        
        public void LoadAd(GoogleAds.AdRequest request) {
            if(refreshingAdView == null) {
                    refreshingAdView = new AdReporting.RefreshingAdView(this);
            }
            // Re-read from ResourceData on every load; any nonzero integer at that offset turns
            // the flag on.
            FireShowAndHideEvents = (AdReporting.ResourceData.ReadInt32(472) != 0);
            // Any Format and AdUnitId the caller put on the request are replaced by this view's
            // current AdFormat and AdUnitID, so those properties must be set before loading.
            request.Format = AdFormat;
            request.AdUnitId = AdUnitID;
            // Stored before Load runs, so a later parameterless LoadAd repeats this same request
            // object.
            lastRequest = request;
            refreshingAdView.Load(request);
            // Size is applied after the load has started. The (int) cast drops any fraction, so a
            // display width of 320.6 becomes 320.
            Width = ((int)(AdFormat.DisplaySize.Width));
            Height = ((int)(AdFormat.DisplaySize.Height));
        }
        
        public void ApplyViewUpdate(AdReporting.ScriptBrowser newWebView, AdReporting.RefreshingAdInformation newAdInformation) {
            // The three assignments run as one delegate through UISyncContext.Send. WebView is set
            // first because CurrentView is then read from it, and each setter raises its own
            // PropertyChanged.
            AdReporting.UISyncContext.Send(new System.Action(() => {
                    WebView = newWebView;
                    CurrentView = WebView;
                    // Accepted where an AdResponse is expected because RefreshingAdInformation
                    // derives from AdResponse.
                    AdInformation = newAdInformation;
                }));
        }
        
        public void RaiseAdFailed() {
            // Both arguments are integers read from ResourceData and cast to the delegate's enum
            // types. If SendEvent is null, this call throws NullReferenceException.
            SendEvent((AdReporting.Priority)AdReporting.ResourceData.ReadInt32(476), (GoogleAds.AdErrorCode)AdReporting.ResourceData.ReadInt32(480));
        }
        
        /// <summary>
        /// Bridge constructor: it passes the dummy to the base, which leaves the change handler
        /// null, and sets no fields of its own.
        /// </summary>
        protected internal AdView2(nuint dummy) : 
                base(dummy) {
        }
        
        /// <summary>
        /// Each Proxy method resolves instance as a GC handle to an AdView2 and reads its arguments
        /// from args as 64-bit slots; methods with no result return -1.
        /// </summary>
        public static unsafe long ProxyLoadAd(long instance, long* args) {
            GCHandledObjects.GCHandleToObject<AdReporting.AdView2>(instance).LoadAd();
            return -1;
        }
        
        public static unsafe long ProxyLoadAdWithRequest(long instance, long* args) {
            // The first slot holds a GC handle to the AdRequest.
            GCHandledObjects.GCHandleToObject<AdReporting.AdView2>(instance).LoadAd(((GoogleAds.AdRequest)(GCHandledObjects.GCHandleToObject(*args))));
            return -1;
        }
        
        public static unsafe long ProxyRaiseAdFailed(long instance, long* args) {
            GCHandledObjects.GCHandleToObject<AdReporting.AdView2>(instance).RaiseAdFailed();
            return -1;
        }
        
        public static unsafe long ProxyApplyViewUpdate(long instance, long* args) {
            // Slot 0 holds the browser's handle and slot 1 the ad information's handle.
            GCHandledObjects.GCHandleToObject<AdReporting.AdView2>(instance).ApplyViewUpdate(((AdReporting.ScriptBrowser)(GCHandledObjects.GCHandleToObject(*args))), ((AdReporting.RefreshingAdInformation)(GCHandledObjects.GCHandleToObject(args[1]))));
            return -1;
        }
        
        /// <summary>
        /// Getters return the property value converted by ObjectToGCHandle; value-type results such
        /// as Width and Height are boxed first.
        /// </summary>
        public static unsafe long ProxyGetAdFormat(long instance, long* args) {
            return GCHandledObjects.ObjectToGCHandle(GCHandledObjects.GCHandleToObject<AdReporting.AdView2>(instance).AdFormat);
        }
        
        public static unsafe long ProxyGetAdInformation(long instance, long* args) {
            return GCHandledObjects.ObjectToGCHandle(GCHandledObjects.GCHandleToObject<AdReporting.AdView2>(instance).AdInformation);
        }
        
        public static unsafe long ProxyGetAdUnitId(long instance, long* args) {
            return GCHandledObjects.ObjectToGCHandle(GCHandledObjects.GCHandleToObject<AdReporting.AdView2>(instance).AdUnitID);
        }
        
        public static unsafe long ProxyGetCurrentView(long instance, long* args) {
            return GCHandledObjects.ObjectToGCHandle(GCHandledObjects.GCHandleToObject<AdReporting.AdView2>(instance).CurrentView);
        }
        
        public static unsafe long ProxyGetFireShowAndHideEvents(long instance, long* args) {
            return GCHandledObjects.ObjectToGCHandle(GCHandledObjects.GCHandleToObject<AdReporting.AdView2>(instance).FireShowAndHideEvents);
        }
        
        public static unsafe long ProxyGetHeight(long instance, long* args) {
            return GCHandledObjects.ObjectToGCHandle(GCHandledObjects.GCHandleToObject<AdReporting.AdView2>(instance).Height);
        }
        
        public static unsafe long ProxyGetSendEvent(long instance, long* args) {
            return GCHandledObjects.ObjectToGCHandle(GCHandledObjects.GCHandleToObject<AdReporting.AdView2>(instance).SendEvent);
        }
        
        public static unsafe long ProxyGetWebView(long instance, long* args) {
            return GCHandledObjects.ObjectToGCHandle(GCHandledObjects.GCHandleToObject<AdReporting.AdView2>(instance).WebView);
        }
        
        public static unsafe long ProxyGetWidth(long instance, long* args) {
            return GCHandledObjects.ObjectToGCHandle(GCHandledObjects.GCHandleToObject<AdReporting.AdView2>(instance).Width);
        }
        
        public static unsafe long ProxySetAdFormat(long instance, long* args) {
            GCHandledObjects.GCHandleToObject<AdReporting.AdView2>(instance).AdFormat = ((AdReporting.SizedAdFormat)(GCHandledObjects.GCHandleToObject(*args)));
            return -1;
        }
        
        public static unsafe long ProxySetAdInformation(long instance, long* args) {
            GCHandledObjects.GCHandleToObject<AdReporting.AdView2>(instance).AdInformation = ((AdReporting.AdResponse)(GCHandledObjects.GCHandleToObject(*args)));
            return -1;
        }
        
        public static unsafe long ProxySetAdUnitId(long instance, long* args) {
            // The first slot holds a pointer to a null-terminated UTF-16 string; a zero pointer
            // yields a null ID.
            GCHandledObjects.GCHandleToObject<AdReporting.AdView2>(instance).AdUnitID = Marshal.PtrToStringUni(*(System.IntPtr*)(args));
            return -1;
        }
        
        public static unsafe long ProxySetCurrentView(long instance, long* args) {
            GCHandledObjects.GCHandleToObject<AdReporting.AdView2>(instance).CurrentView = ((System.Windows.FrameworkElement)(GCHandledObjects.GCHandleToObject(*args)));
            return -1;
        }
        
        public static unsafe long ProxySetFireShowAndHideEvents(long instance, long* args) {
            // Only the first byte of the slot is read, and any nonzero byte means true.
            GCHandledObjects.GCHandleToObject<AdReporting.AdView2>(instance).FireShowAndHideEvents = (*(sbyte*)args != 0);
            return -1;
        }
        
        public static unsafe long ProxySetHeight(long instance, long* args) {
            // Only the first four bytes of the slot are read as the int.
            GCHandledObjects.GCHandleToObject<AdReporting.AdView2>(instance).Height = *(int*)args;
            return -1;
        }
        
        public static unsafe long ProxySetSendEvent(long instance, long* args) {
            GCHandledObjects.GCHandleToObject<AdReporting.AdView2>(instance).SendEvent = ((AdReporting.AdView2.AdEventHandler)(GCHandledObjects.GCHandleToObject(*args)));
            return -1;
        }
        
        public static unsafe long ProxySetWebView(long instance, long* args) {
            GCHandledObjects.GCHandleToObject<AdReporting.AdView2>(instance).WebView = ((AdReporting.ScriptBrowser)(GCHandledObjects.GCHandleToObject(*args)));
            return -1;
        }
        
        public static unsafe long ProxySetWidth(long instance, long* args) {
            // Same four-byte read as the Height setter.
            GCHandledObjects.GCHandleToObject<AdReporting.AdView2>(instance).Width = *(int*)args;
            return -1;
        }
        
        internal delegate void AdEventHandler(AdReporting.Priority adEventType, GoogleAds.AdErrorCode error);
    }
}
