/*
 * Wraps the phone WebBrowser control behind the IWebView interface, so content can be loaded from
 * a URI or from raw HTML and driven with script. The static constructor prepares a directory in
 * the application's isolated storage and clears the files it finds there. Each instance writes
 * LoadHtml content to a file with a GUID-based name and deletes that file when a load completes.
 * The On... methods translate the browser's navigation, load, failure and script-notify events
 * into the interface's argument types and raise them through five backing delegates, each of which
 * starts as a shared static no-op. Static Dispatch, Add and Remove methods let callers that hold
 * only GC handles and raw argument pointers reach the same members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using WinRTBridge;

namespace AdReporting {
    /// <summary>
    /// Every member that touches browser needs an instance built by the parameterless constructor,
    /// because only InitializeComponent assigns that field.
    /// </summary>
    internal class ScriptBrowser : System.Windows.Controls.UserControl, IWebView {
        /// <summary>
        /// Shared by all instances. It stays null in a design tool, where the static constructor
        /// returns before opening the store.
        /// </summary>
        private static readonly IsolatedStorageFile storage;
        /// <summary>
        /// Built in the constructor from a fixed prefix, a new GUID and a fixed suffix. Each
        /// control therefore has its own file, and several controls can hold HTML at the same time
        /// without overwriting one another.
        /// </summary>
        private readonly string temporaryFileName;
        /// <summary>
        /// When true, drag translations also reach the Handled assignment in
        /// ManipulationDeltaSuppress. Otherwise only pinch scaling does.
        /// </summary>
        private bool isScrollDisabled;
        /// <summary>
        /// Backing delegates for the five public events. WireEventHandlers first sets each one to a
        /// static no-op, subscribers are then combined with it, and the On... forwarders invoke
        /// them without a null check.
        /// </summary>
        private EventHandler<UriEventArgs> navigated;
        private EventHandler<CancellableUriEventArgs> navigating;
        private EventHandler<TargetUriEventArgs> navigationFailed;
        private EventHandler<SourceUriEventArgs> loadCompleted;
        private EventHandler<TextEventArgs> scriptNotify;
        internal Microsoft.Phone.Controls.WebBrowser browser;
        private bool contentLoaded;
        private IList<Uri> allowedScriptNotifyUris;
        /// <summary>
        /// Cached delegate for DeleteFile, created once and then reused by the static constructor.
        /// </summary>
        private static Action<string> deleteFileAction;
        /// <summary>
        /// No-op handlers shared by every instance. WireEventHandlers creates each one on first
        /// need and assigns that same delegate to each control.
        /// </summary>
        private static EventHandler<UriEventArgs> emptyNavigatedHandler;
        private static EventHandler<CancellableUriEventArgs> emptyNavigatingHandler;
        private static EventHandler<TargetUriEventArgs> emptyNavigationFailedHandler;
        private static EventHandler<SourceUriEventArgs> emptyLoadCompletedHandler;
        private static EventHandler<TextEventArgs> emptyScriptNotifyHandler;

        /// <summary>
        /// Runs once, before the type is first used. In a design tool nothing is opened. Otherwise
        /// the directory is created, or, if it already exists, the files its pattern lists are
        /// deleted, so files left by loads that never completed do not build up.
        /// </summary>
        static ScriptBrowser() {
            if (System.ComponentModel.DesignerProperties.IsInDesignTool) {
                return;
            }
            storage = IsolatedStorageFile.GetUserStoreForApplication();
            if (storage.DirectoryExists(ResourceStrings.ReadString(3337))) {
                var fileNames = storage.GetFileNames(ResourceStrings.ReadString(3348));
                if (deleteFileAction == null)
                    deleteFileAction = DeleteFile;
                // Each name goes through DeleteFile, which puts the prefix back in front of the
                // bare file name that GetFileNames returns.
                EnumerableExtensions.ForEach(fileNames, deleteFileAction);
            }
            else {
                storage.CreateDirectory(ResourceStrings.ReadString(3337));
            }
        }

        /// <summary>
        /// Loads the XAML, points the five backing delegates at no-ops, and then subscribes to the
        /// browser's events. The holder values are read first but used only after
        /// InitializeComponent, because browser is null until that call finds it by name.
        /// </summary>
        public ScriptBrowser() {
            // Each local takes the handler held by its holder. Where that holder gives null, the
            // matching On... method of this instance is used instead.
            EventHandler<Microsoft.Phone.Controls.NavigatingEventArgs> navigatingHandler = NavigatingHandlerHolder.NavigatingHandler;
            EventHandler<NavigationEventArgs> navigatedHandler = NavigatedHandlerHolder.handler;
            LoadCompletedEventHandler loadCompletedHandler = LoadCompletedHandlerHolder.LoadCompletedHandler;
            EventHandler<NotifyEventArgs> scriptNotifyHandler = NotifyEventHandlerSlot.Handler;
            NavigationFailedEventHandler navigationFailedHandler = NavigationFailedHandlerSlot.Handler;
            InitializeComponent();
            // Runs before any browser handler is attached, so a browser event raised straight away
            // finds a non-null delegate to invoke.
            WireEventHandlers();
            // Scroll suppression is hooked on Loaded because AttachScrollHandlers walks the
            // browser's visual tree, which it expects to be built by then.
            browser.Loaded += AttachScrollHandlers;
            if (navigatingHandler == null)
                navigatingHandler = OnNavigating;
            browser.Navigating += navigatingHandler;
            if (navigatedHandler == null)
                navigatedHandler = OnNavigated;
            browser.Navigated += navigatedHandler;
            if (loadCompletedHandler == null)
                loadCompletedHandler = OnLoadCompleted;
            browser.LoadCompleted += loadCompletedHandler;
            // Subscribed after the load-completed forwarder. The temporary file is removed on
            // every completed load, whichever page it was.
            browser.LoadCompleted += DeleteTemporaryFileAfterLoad;
            if (scriptNotifyHandler == null)
                scriptNotifyHandler = OnScriptNotify;
            browser.ScriptNotify += scriptNotifyHandler;
            if (navigationFailedHandler == null)
                navigationFailedHandler = OnNavigationFailed;
            browser.NavigationFailed += navigationFailedHandler;
            // Example: with prefix P, format F and suffix S, the name is P, then Guid.NewGuid()
            // formatted with F, then S. A fresh GUID per instance keeps the names apart.
            temporaryFileName = StringConcatBridge.Concat(ResourceStrings.ReadString(3363), Guid.NewGuid().ToString(ResourceStrings.ReadString(940)), ResourceStrings.ReadString(3376));
            // The starting value for scroll suppression is read from stored data.
            IsScrollDisabled = ResourceData.ReadInt32(780) != 0;
        }

        /// <summary>
        /// The list is stored and returned as given; it is not copied.
        /// </summary>
        public IList<Uri> AllowedScriptNotifyUris {
            get {
                return allowedScriptNotifyUris;
            }
            set {
                allowedScriptNotifyUris = value;
            }
        }
        /// <summary>
        /// Reads and writes browser.Source directly, with no temporary file involved.
        /// </summary>
        public Uri SourceUri {
            get {
                return browser.Source;
            }
            set {
                browser.Source = value;
            }
        }
        /// <summary>
        /// Serializes the currently shown document through SaveToString. Each read asks the browser
        /// again.
        /// </summary>
        public string SourceCode {
            get {
                return browser.SaveToString();
            }
        }
        /// <summary>
        /// Read by ManipulationDeltaSuppress on every drag delta, so a change takes effect on the
        /// next gesture step.
        /// </summary>
        public bool IsScrollDisabled {
            get {
                return isScrollDisabled;
            }
            set {
                isScrollDisabled = value;
            }
        }

        /// <summary>
        /// Goes straight to the browser. Unlike LoadHtml, nothing is written to storage and no
        /// exception is caught.
        /// </summary>
        public void Navigate(Uri uri) {
            browser.Navigate(uri);
        }
        /// <summary>
        /// Writes html to this instance's temporary file and navigates the browser to it;
        /// DeleteTemporaryFileAfterLoad removes the file later. A second call before the first load
        /// completes writes to the same file name.
        /// </summary>
        public void LoadHtml(string html) {
            // File mode and access are read from stored data. The writer and its stream are closed
            // before navigation, so the browser reads the complete text.
            using (var streamWriter = new StreamWriter(new IsolatedStorageFileStream(temporaryFileName, (FileMode)ResourceData.ReadInt32(676), (FileAccess)ResourceData.ReadInt32(680), storage))) {
                streamWriter.Write(html);
                streamWriter.Close();
            }
            // An exception from Navigate is swallowed, so the method returns normally. The written
            // file then remains until some load completes or the next type initialization clears
            // the directory.
            try {
                browser.Navigate(new Uri(temporaryFileName, (UriKind)ResourceData.ReadInt32(684)));
            } catch (Exception) {
            }
        }
        /// <summary>
        /// Calls one fixed page function through the browser's InvokeScript. The script is passed
        /// in an argument array whose size and slot come from stored data, and the returned object
        /// is turned into a string.
        /// </summary>
        public string EvaluateScript(string script) {
            var scriptArguments = StringArrayFactory.CreateArray(ResourceData.ReadInt32(688));
            scriptArguments[ResourceData.ReadInt32(692)] = script;
            var result = browser.InvokeScript(ResourceStrings.ReadString(3207), scriptArguments);
            return StringBridge.CastToString(result);
        }

        /// <summary>
        /// Builds a call expression as text and runs it through EvaluateScript. Parameters are
        /// inserted as given, with no quoting or escaping, so string arguments must already be
        /// script literals. Example: name f with parameters a and b gives f, an opening string, a,
        /// the separator, b, and then a closing string.
        /// </summary>
        public string InvokeScript(string functionName, params string[] parameters) {
            string parameterList;
            if (parameters != null) {
                parameterList = string.Join(ResourceStrings.ReadString(3216), parameters);
            }
            else {
                // Null parameters give an empty argument list, so the function is called with no
                // arguments.
                parameterList = "";
            }
            var script = StringConcat4Bridge.ConcatStrings(functionName, ResourceStrings.ReadString(3219), parameterList, ResourceStrings.ReadString(3222));
            return EvaluateScript(script);
        }

        /// <summary>
        /// Each accessor uses the same lock-free pattern. It combines or removes against a
        /// snapshot, then CompareExchanges the backing field. If another thread changed the field
        /// in between, the loop retries with the new value, so no concurrent subscription is lost.
        /// </summary>
        public event EventHandler<UriEventArgs> Navigated {
            add {
                EventHandler<UriEventArgs> current, previous, combined;
                current = this.navigated;
                do {
                    previous = current;
                    // The combined delegate passes through the cast helper to return to the
                    // field's type before the swap.
                    combined = ErrorEventHandlerBridge.CastToErrorEventHandler(Delegate.Combine(previous, value));
                    current = Interlocked.CompareExchange(ref this.navigated, combined, previous);
                } while (current != previous);
            }
            remove {
                EventHandler<UriEventArgs> current, previous, reduced;
                current = this.navigated;
                do {
                    previous = current;
                    reduced = ErrorEventHandlerBridge.CastToErrorEventHandler(Delegate.Remove(previous, value));
                    current = Interlocked.CompareExchange(ref this.navigated, reduced, previous);
                } while (current != previous);
            }
        }
        /// <summary>
        /// Subscribers can cancel a browser navigation, because the arguments they receive write
        /// Cancel through to the browser's own NavigatingEventArgs.
        /// </summary>
        public event EventHandler<CancellableUriEventArgs> Navigating {
            add {
                EventHandler<CancellableUriEventArgs> current, previous, combined;
                current = this.navigating;
                do {
                    previous = current;
                    combined = ProgressEventHandlerBridge.CastToProgressEventHandler(Delegate.Combine(previous, value));
                    current = Interlocked.CompareExchange(ref this.navigating, combined, previous);
                } while (current != previous);
            }
            remove {
                EventHandler<CancellableUriEventArgs> current, previous, reduced;
                current = this.navigating;
                do {
                    previous = current;
                    reduced = ProgressEventHandlerBridge.CastToProgressEventHandler(Delegate.Remove(previous, value));
                    current = Interlocked.CompareExchange(ref this.navigating, reduced, previous);
                } while (current != previous);
            }
        }
        public event EventHandler<TargetUriEventArgs> NavigationFailed {
            add {
                EventHandler<TargetUriEventArgs> current, previous, combined;
                current = this.navigationFailed;
                do {
                    previous = current;
                    combined = NavigationEventHandlerBridge.CastToNavigationEventHandler(Delegate.Combine(previous, value));
                    current = Interlocked.CompareExchange(ref this.navigationFailed, combined, previous);
                } while (current != previous);
            }
            remove {
                EventHandler<TargetUriEventArgs> current, previous, reduced;
                current = this.navigationFailed;
                do {
                    previous = current;
                    reduced = NavigationEventHandlerBridge.CastToNavigationEventHandler(Delegate.Remove(previous, value));
                    current = Interlocked.CompareExchange(ref this.navigationFailed, reduced, previous);
                } while (current != previous);
            }
        }
        public event EventHandler<SourceUriEventArgs> LoadCompleted {
            add {
                EventHandler<SourceUriEventArgs> current, previous, combined;
                current = this.loadCompleted;
                do {
                    previous = current;
                    combined = AdEventHandlerBridge.CastToAdEventHandler(Delegate.Combine(previous, value));
                    current = Interlocked.CompareExchange(ref this.loadCompleted, combined, previous);
                } while (current != previous);
            }
            remove {
                EventHandler<SourceUriEventArgs> current, previous, reduced;
                current = this.loadCompleted;
                do {
                    previous = current;
                    reduced = AdEventHandlerBridge.CastToAdEventHandler(Delegate.Remove(previous, value));
                    current = Interlocked.CompareExchange(ref this.loadCompleted, reduced, previous);
                } while (current != previous);
            }
        }
        public event EventHandler<TextEventArgs> ScriptNotify {
            add {
                EventHandler<TextEventArgs> current, previous, combined;
                current = this.scriptNotify;
                do {
                    previous = current;
                    combined = ProgressEventHandlerBridge2.CastToProgressEventHandler(Delegate.Combine(previous, value));
                    current = Interlocked.CompareExchange(ref this.scriptNotify, combined, previous);
                } while (current != previous);
            }
            remove {
                EventHandler<TextEventArgs> current, previous, reduced;
                current = this.scriptNotify;
                do {
                    previous = current;
                    reduced = ProgressEventHandlerBridge2.CastToProgressEventHandler(Delegate.Remove(previous, value));
                    current = Interlocked.CompareExchange(ref this.scriptNotify, reduced, previous);
                } while (current != previous);
            }
        }

        /// <summary>
        /// Walks four levels down the browser's visual tree, at child indices read from stored
        /// data, to the grid held by a ContentControl. It then listens to that grid's manipulation
        /// events. The walk depends on the browser template having exactly this shape.
        /// </summary>
        private void AttachScrollHandlers(object sender, System.Windows.RoutedEventArgs e) {
            var border = BorderBridge.AsBorder(System.Windows.Media.VisualTreeHelper.GetChild(browser, ResourceData.ReadInt32(696)));
            var innerBorder = BorderBridge.AsBorder(System.Windows.Media.VisualTreeHelper.GetChild(border, ResourceData.ReadInt32(700)));
            var presenter = FrameworkElementBridge.CastToFrameworkElement(System.Windows.Media.VisualTreeHelper.GetChild(innerBorder, ResourceData.ReadInt32(704)));
            var contentControl = ContentControlBridge.CastToContentControl(System.Windows.Media.VisualTreeHelper.GetChild(presenter, ResourceData.ReadInt32(708)));
            var grid = GridBridge.TryCastToGrid(contentControl.Content);
            grid.ManipulationDelta += ManipulationDeltaSuppress;
            grid.ManipulationCompleted += ManipulationCompletedSuppress;
        }
        /// <summary>
        /// When either axis of the final expansion velocity differs from its stored reference
        /// value, Handled is set from a stored flag. Otherwise the event passes on as it came.
        /// </summary>
        private void ManipulationCompletedSuppress(object sender, System.Windows.Input.ManipulationCompletedEventArgs e) {
            if (e.FinalVelocities.ExpansionVelocity.X != ResourceData.ReadDouble(712) || e.FinalVelocities.ExpansionVelocity.Y != ResourceData.ReadDouble(720)) {
                e.Handled = ResourceData.ReadInt32(728) != 0;
            }
        }
        /// <summary>
        /// If pinch scaling differs from the stored reference on either axis, Handled is set from a
        /// stored flag. Translation is checked only while IsScrollDisabled is true, so drags are
        /// left alone while scrolling is enabled.
        /// </summary>
        private void ManipulationDeltaSuppress(object sender, System.Windows.Input.ManipulationDeltaEventArgs e) {
            if (e.DeltaManipulation.Scale.X != ResourceData.ReadDouble(732) || e.DeltaManipulation.Scale.Y != ResourceData.ReadDouble(740)) {
                e.Handled = ResourceData.ReadInt32(748) != 0;
            }
            if (IsScrollDisabled) {
                if (e.DeltaManipulation.Translation.X != ResourceData.ReadDouble(752) || e.DeltaManipulation.Translation.Y != ResourceData.ReadDouble(760)) {
                    e.Handled = ResourceData.ReadInt32(768) != 0;
                }
            }
        }

        /// <summary>
        /// Runs on every load completion, including navigations that did not come from LoadHtml,
        /// which leave no temporary file to delete.
        /// </summary>
        private void DeleteTemporaryFileAfterLoad(object sender, System.Windows.Navigation.NavigationEventArgs e) {
            // The FileExists check skips the deletion when the file was never written or is
            // already gone.
            if (storage.FileExists(temporaryFileName))
                storage.DeleteFile(temporaryFileName);
        }

        /// <summary>
        /// Points each backing delegate at a shared static no-op, creating that no-op on first use.
        /// Replacing the fields drops any handler subscribed earlier, and the constructor runs this
        /// before any subscription can happen.
        /// </summary>
        private void WireEventHandlers() {
            if (emptyNavigatedHandler == null)
                emptyNavigatedHandler = EmptyNavigated;
            navigated = emptyNavigatedHandler;
            if (emptyNavigatingHandler == null)
                emptyNavigatingHandler = EmptyNavigating;
            navigating = emptyNavigatingHandler;
            if (emptyNavigationFailedHandler == null)
                emptyNavigationFailedHandler = EmptyNavigationFailed;
            navigationFailed = emptyNavigationFailedHandler;
            if (emptyLoadCompletedHandler == null)
                emptyLoadCompletedHandler = EmptyLoadCompleted;
            loadCompleted = emptyLoadCompletedHandler;
            if (emptyScriptNotifyHandler == null)
                emptyScriptNotifyHandler = EmptyScriptNotify;
            scriptNotify = emptyScriptNotifyHandler;
        }

        /// <summary>
        /// Overwrites all five backing delegates with the values held by the named slots. This
        /// discards every handler added through the events since construction. Unlike
        /// WireEventHandlers, it creates nothing itself.
        /// </summary>
        public void ResetEventHandlers() {
            loadCompleted = AdEventHandlerSlot.Handler;
            navigating = ProgressEventHandlerSlot.Handler;
            navigated = ErrorHandlerHolder.ErrorHandler;
            navigationFailed = ObjectEventHandlerSlot.Handler;
            scriptNotify = CustomEventHandlerHolder.handler;
        }

        /// <summary>
        /// Holds the browser's navigating arguments so the Get/Set pair can be handed to
        /// CancellableUriEventArgs as delegates. This ties the wrapper's cancel state to the
        /// original event.
        /// </summary>
        private sealed class NavigatingClosure {
            public Microsoft.Phone.Controls.NavigatingEventArgs Args;
            public bool GetCancel() {
                return Args.Cancel;
            }
            public void SetCancel(bool cancel) {
                Args.Cancel = cancel;
            }
        }

        /// <summary>
        /// Loads the control's XAML only once, guarded by contentLoaded, which is set from stored
        /// data before LoadComponent. The inner browser is then found by name and kept in browser,
        /// which every browser-facing member needs.
        /// </summary>
        [DebuggerNonUserCode]
        public void InitializeComponent() {
            if (contentLoaded)
                return;
            contentLoaded = ResourceData.ReadInt32(772) != 0;
            System.Windows.Application.LoadComponent(this, new System.Uri(ResourceStrings.ReadString(3225), (System.UriKind)ResourceData.ReadInt32(776)));
            browser = WebBrowserBridge.AsWebBrowser(base.FindName(ResourceStrings.ReadString(3322)));
        }
        /// <summary>
        /// Deletes a file of the temporary directory by its name, as GetFileNames gives it.
        /// </summary>
        private static void DeleteFile(string fileName) {
            // The prefix restores the path that GetFileNames leaves off, matching how
            // temporaryFileName is built.
            storage.DeleteFile(ResourceStrings.ReadString(3363) + fileName);
        }
        /// <summary>
        /// Wraps e in a closure, copies its URI into CancellableUriEventArgs and raises Navigating.
        /// The delegate is read into a local once, so a concurrent subscription change cannot swap
        /// it during the call.
        /// </summary>
        private void OnNavigating(object sender, Microsoft.Phone.Controls.NavigatingEventArgs e) {
            var closure = new NavigatingClosure();
            closure.Args = e;
            var handler = navigating;
            var args = new CancellableUriEventArgs(closure.GetCancel, closure.SetCancel);
            args.Uri = closure.Args.Uri;
            handler(this, args);
        }
        /// <summary>
        /// Forwards the browser's Navigated event as UriEventArgs carrying the same URI.
        /// </summary>
        private void OnNavigated(object sender, NavigationEventArgs e) {
            var handler = navigated;
            var args = new UriEventArgs();
            args.Uri = e.Uri;
            handler(this, args);
        }
        /// <summary>
        /// Forwards the completed load's URI as SourceUriEventArgs. The temporary file's deletion
        /// is a separate browser subscription.
        /// </summary>
        private void OnLoadCompleted(object sender, NavigationEventArgs e) {
            var handler = loadCompleted;
            var args = new SourceUriEventArgs();
            args.Uri = e.Uri;
            handler(this, args);
        }
        /// <summary>
        /// Passes the string the page sent as TextEventArgs.Value.
        /// </summary>
        private void OnScriptNotify(object sender, NotifyEventArgs e) {
            var handler = scriptNotify;
            var args = new TextEventArgs();
            args.Value = e.Value;
            handler(this, args);
        }
        /// <summary>
        /// The reported URI is browser.Source at the moment of failure; it is not taken from the
        /// failure arguments.
        /// </summary>
        private void OnNavigationFailed(object sender, System.Windows.Navigation.NavigationFailedEventArgs e) {
            var handler = navigationFailed;
            var args = new TargetUriEventArgs();
            args.Uri = browser.Source;
            handler(this, args);
        }
        /// <summary>
        /// No-op targets for the backing delegates, so raising an event that has no subscribers
        /// does nothing.
        /// </summary>
        private static void EmptyNavigated(object sender, UriEventArgs e) {
        }
        private static void EmptyNavigating(object sender, CancellableUriEventArgs e) {
        }
        private static void EmptyNavigationFailed(object sender, TargetUriEventArgs e) {
        }
        private static void EmptyLoadCompleted(object sender, SourceUriEventArgs e) {
        }
        private static void EmptyScriptNotify(object sender, TextEventArgs e) {
        }

        /// <summary>
        /// Leaves every field at its default. No XAML is loaded, browser stays null and the backing
        /// delegates are not wired, so such an instance cannot serve members that touch the browser
        /// or raise events.
        /// </summary>
        protected internal ScriptBrowser(UIntPtr dummy) {
        }
        /// <summary>
        /// Static entry for callers that hold GC handles. instance is the handle of the
        /// ScriptBrowser and args points at handles: sender first, event arguments second. Each
        /// Dispatch method resolves them, calls the matching member, and returns -1 when the call
        /// has no result.
        /// </summary>
        public static unsafe long DispatchOnNavigating(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.OnNavigating(GCHandledObjects.GCHandleToObject(*args), (Microsoft.Phone.Controls.NavigatingEventArgs)GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }
        public static unsafe long DispatchOnNavigated(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.OnNavigated(GCHandledObjects.GCHandleToObject(*args), (NavigationEventArgs)GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }
        public static unsafe long DispatchOnLoadCompleted(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.OnLoadCompleted(GCHandledObjects.GCHandleToObject(*args), (NavigationEventArgs)GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }
        public static unsafe long DispatchOnScriptNotify(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.OnScriptNotify(GCHandledObjects.GCHandleToObject(*args), (NotifyEventArgs)GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }
        public static unsafe long DispatchOnNavigationFailed(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.OnNavigationFailed(GCHandledObjects.GCHandleToObject(*args), (NavigationFailedEventArgs)GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }
        /// <summary>
        /// These ignore instance and call the shared static no-op handlers directly.
        /// </summary>
        public static unsafe long DispatchStaticNavigated(long instance, long* args) {
            EmptyNavigated(GCHandledObjects.GCHandleToObject(*args), (UriEventArgs)GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }
        public static unsafe long DispatchStaticNavigating(long instance, long* args) {
            EmptyNavigating(GCHandledObjects.GCHandleToObject(*args), (CancellableUriEventArgs)GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }
        public static unsafe long DispatchStaticNavigationFailed(long instance, long* args) {
            EmptyNavigationFailed(GCHandledObjects.GCHandleToObject(*args), (TargetUriEventArgs)GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }
        public static unsafe long DispatchStaticLoadCompleted(long instance, long* args) {
            EmptyLoadCompleted(GCHandledObjects.GCHandleToObject(*args), (SourceUriEventArgs)GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }
        public static unsafe long DispatchStaticScriptNotify(long instance, long* args) {
            EmptyScriptNotify(GCHandledObjects.GCHandleToObject(*args), (TextEventArgs)GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }
        /// <summary>
        /// Adds a handler, given as a handle in the first slot, through the same lock-free add
        /// accessor used by managed subscribers.
        /// </summary>
        public static unsafe long AddLoadCompletedHandler(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.LoadCompleted += (EventHandler<SourceUriEventArgs>)GCHandledObjects.GCHandleToObject(*args);
            return -1;
        }
        public static unsafe long AddNavigatedHandler(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.Navigated += (EventHandler<UriEventArgs>)GCHandledObjects.GCHandleToObject(*args);
            return -1;
        }
        public static unsafe long AddNavigatingHandler(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.Navigating += (EventHandler<CancellableUriEventArgs>)GCHandledObjects.GCHandleToObject(*args);
            return -1;
        }
        public static unsafe long AddNavigationFailedHandler(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.NavigationFailed += (EventHandler<TargetUriEventArgs>)GCHandledObjects.GCHandleToObject(*args);
            return -1;
        }
        public static unsafe long AddScriptNotifyHandler(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.ScriptNotify += (EventHandler<TextEventArgs>)GCHandledObjects.GCHandleToObject(*args);
            return -1;
        }
        public static unsafe long DispatchAttachScrollHandlers(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.AttachScrollHandlers(GCHandledObjects.GCHandleToObject(*args), (RoutedEventArgs)GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }
        /// <summary>
        /// InitializeComponent returns at once if contentLoaded is already set, so repeated calls
        /// do no further loading.
        /// </summary>
        public static unsafe long DispatchInitializeComponent(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.InitializeComponent();
            return -1;
        }
        /// <summary>
        /// String arguments arrive as a pointer in the first slot to a UTF-16 string, which
        /// Marshal.PtrToStringUni reads.
        /// </summary>
        public static unsafe long DispatchLoadHtml(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.LoadHtml(Marshal.PtrToStringUni(*(IntPtr*)args));
            return -1;
        }
        public static unsafe long DispatchNavigate(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.Navigate((Uri)GCHandledObjects.GCHandleToObject(*args));
            return -1;
        }
        /// <summary>
        /// DeleteFile is static, so instance is never read here.
        /// </summary>
        public static unsafe long DispatchDeleteFile(long instance, long* args) {
            DeleteFile(Marshal.PtrToStringUni(*(IntPtr*)args));
            return -1;
        }
        /// <summary>
        /// Results go back as a new handle from ObjectToGCHandle, not as -1.
        /// </summary>
        public static unsafe long DispatchEvaluateScript(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            return GCHandledObjects.ObjectToGCHandle(target.EvaluateScript(Marshal.PtrToStringUni(*(IntPtr*)args)));
        }
        public static unsafe long DispatchResetEventHandlers(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.ResetEventHandlers();
            return -1;
        }
        /// <summary>
        /// The function name is read as a UTF-16 string from the first slot, and the parameter
        /// array comes from the second slot through the pinned-array lookup.
        /// </summary>
        public static unsafe long DispatchCallScriptFunction(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            return GCHandledObjects.ObjectToGCHandle(target.InvokeScript(Marshal.PtrToStringUni(*(IntPtr*)args), (string[])GCHandledObjects.GCHandleToPinnedArrayObject(args[1])));
        }
        public static unsafe long DispatchWireEventHandlers(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.WireEventHandlers();
            return -1;
        }
        /// <summary>
        /// Runs the same file check and deletion as a browser load completion would.
        /// </summary>
        public static unsafe long DispatchDeleteTemporaryFileAfterLoad(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.DeleteTemporaryFileAfterLoad(GCHandledObjects.GCHandleToObject(*args), (NavigationEventArgs)GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }
        public static unsafe long DispatchGetAllowedScriptNotifyUris(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            return GCHandledObjects.ObjectToGCHandle(target.AllowedScriptNotifyUris);
        }
        /// <summary>
        /// The bool result is boxed into an object so that it can be given a handle.
        /// </summary>
        public static unsafe long DispatchGetIsScrollDisabled(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            return GCHandledObjects.ObjectToGCHandle(target.IsScrollDisabled);
        }
        public static unsafe long DispatchGetSourceCode(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            return GCHandledObjects.ObjectToGCHandle(target.SourceCode);
        }
        public static unsafe long DispatchGetSourceUri(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            return GCHandledObjects.ObjectToGCHandle(target.SourceUri);
        }
        public static unsafe long DispatchManipulationCompletedSuppress(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.ManipulationCompletedSuppress(GCHandledObjects.GCHandleToObject(*args), (ManipulationCompletedEventArgs)GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }
        public static unsafe long DispatchManipulationDeltaSuppress(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.ManipulationDeltaSuppress(GCHandledObjects.GCHandleToObject(*args), (ManipulationDeltaEventArgs)GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }
        /// <summary>
        /// Counterparts of the Add methods. Removing a delegate that was never added leaves the
        /// list unchanged, as Delegate.Remove does.
        /// </summary>
        public static unsafe long RemoveLoadCompletedHandler(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.LoadCompleted -= (EventHandler<SourceUriEventArgs>)GCHandledObjects.GCHandleToObject(*args);
            return -1;
        }
        public static unsafe long RemoveNavigatedHandler(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.Navigated -= (EventHandler<UriEventArgs>)GCHandledObjects.GCHandleToObject(*args);
            return -1;
        }
        public static unsafe long RemoveNavigatingHandler(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.Navigating -= (EventHandler<CancellableUriEventArgs>)GCHandledObjects.GCHandleToObject(*args);
            return -1;
        }
        public static unsafe long RemoveNavigationFailedHandler(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.NavigationFailed -= (EventHandler<TargetUriEventArgs>)GCHandledObjects.GCHandleToObject(*args);
            return -1;
        }
        public static unsafe long RemoveScriptNotifyHandler(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.ScriptNotify -= (EventHandler<TextEventArgs>)GCHandledObjects.GCHandleToObject(*args);
            return -1;
        }
        /// <summary>
        /// The list handle is resolved and stored as is, with no copy made.
        /// </summary>
        public static unsafe long DispatchSetAllowedScriptNotifyUris(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.AllowedScriptNotifyUris = (IList<Uri>)GCHandledObjects.GCHandleToObject(*args);
            return -1;
        }
        /// <summary>
        /// The flag is read as the first byte of the argument block, with nonzero meaning true,
        /// rather than through a handle.
        /// </summary>
        public static unsafe long DispatchSetIsScrollDisabled(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.IsScrollDisabled = *(sbyte*)args != 0;
            return -1;
        }
        /// <summary>
        /// Assigns the resolved URI through SourceUri, which writes it to browser.Source.
        /// </summary>
        public static unsafe long DispatchSetSourceUri(long instance, long* args) {
            var target = (ScriptBrowser)GCHandledObjects.GCHandleToObject(instance);
            target.SourceUri = (Uri)GCHandledObjects.GCHandleToObject(*args);
            return -1;
        }
    }
}
