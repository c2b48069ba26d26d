// Stand-in for Windows Phone 8's WebBrowser control (Microsoft.Phone.Controls.WebBrowser): fetches and
// reads pages, runs their inline scripts, and talks to them through window.external.notify and
// InvokeScript. No rendering.
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Interop;

namespace Microsoft.Phone.Controls
{
    public class NavigatingEventArgs : EventArgs
    {
        public NavigatingEventArgs(Uri uri) { Uri = uri; }
        public Uri Uri { get; }
        public bool Cancel { get; set; }
    }

    public class NotifyEventArgs : EventArgs
    {
        public NotifyEventArgs(string value) { Value = value; }
        public string Value { get; }
    }

    /// <summary>
    /// Navigate fetches http(s) pages off the UI thread (through the standard proxy setting) and reads
    /// relative addresses from the app's isolated storage; every event is raised on the UI thread. Each
    /// page gets a fresh JavaScript engine (Jint) that runs its inline scripts, with window as the global
    /// object, window.external.notify raising ScriptNotify, navigator.userAgent and setTimeout.
    /// </summary>
    public class WebBrowser : Control
    {
        /// <summary>What the pages read as navigator.userAgent and what the fetches send.</summary>
        public const string UserAgent =
            "Mozilla/5.0 (compatible; MSIE 10.0; Windows Phone 8.0; Trident/6.0; IEMobile/10.0; ARM; Touch; StandIn)";

        private static readonly Regex ScriptPattern =
            new Regex(@"<script\b(?<attributes>[^>]*)>(?<code>.*?)</script\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex SrcAttributePattern = new Regex(@"\bsrc\s*=", RegexOptions.IgnoreCase);
        private static readonly Regex LinkPattern =
            new Regex(@"<a\b[^>]*?\bhref\s*=\s*(?:""(?<href>[^""]*)""|'(?<href>[^']*)'|(?<href>[^\s>]+))", RegexOptions.IgnoreCase);

        private readonly Border templateRoot;
        private Uri source;
        private string html;
        private Engine engine;
        // Counts navigations: the outcome of one that a newer navigation overtook is dropped.
        private int navigation;

        public WebBrowser()
        {
            // The control's template as ScriptBrowser.AttachScrollHandlers walks it:
            // Border > Border > presenter > ContentControl whose Content is the Grid that gets the touch.
            var scrollHost = new ContentControl { Content = new Grid() };
            templateRoot = new Border { Child = new Border { Child = new TemplatePresenter(scrollHost) } };
        }

        public Uri Source
        {
            get { return source; }
            set { Navigate(value); }
        }

        public event EventHandler<NavigatingEventArgs> Navigating;
        public event EventHandler<NavigationEventArgs> Navigated;
        public event LoadCompletedEventHandler LoadCompleted;
        public event EventHandler<NotifyEventArgs> ScriptNotify;
        public event NavigationFailedEventHandler NavigationFailed;

        public void Navigate(Uri uri)
        {
            if (uri == null) throw new ArgumentNullException(nameof(uri));
            var navigating = new NavigatingEventArgs(uri);
            Navigating?.Invoke(this, navigating);
            if (navigating.Cancel) return;

            int current = ++navigation;
            if (!uri.IsAbsoluteUri)
            {
                string page;
                try
                {
                    page = ReadFromIsolatedStorage(uri);
                }
                catch (Exception e)
                {
                    Post(current, () => RaiseNavigationFailed(uri, e));
                    return;
                }
                Post(current, () => ShowPage(uri, page));
            }
            else if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
            {
                Task.Run(() => FetchAsync(uri, current));
            }
            else
            {
                var unsupported = new NotSupportedException("The stand-in web browser opens http(s) and app storage pages only: " + uri);
                Post(current, () => RaiseNavigationFailed(uri, unsupported));
            }
        }

        /// <summary>
        /// Calls the page's global function with the string arguments ("eval" evaluates args[0]) and
        /// returns the result as a string, null for undefined or null. Throws InvalidOperationException
        /// when no page is loaded, the page has no such function, or the script fails.
        /// </summary>
        public object InvokeScript(string scriptName, params string[] args)
        {
            if (engine == null) throw new InvalidOperationException("No page is loaded.");
            JsValue result;
            try
            {
                if (!(engine.GetValue(scriptName) is Function))
                {
                    throw new InvalidOperationException("The page has no function " + scriptName + ".");
                }
                result = engine.Invoke(scriptName, args ?? new string[0]);
                if (result.IsNull() || result.IsUndefined()) return null;
                return TypeConverter.ToString(result);
            }
            catch (JintException e)
            {
                throw new InvalidOperationException("Script error in " + scriptName + ": " + e.Message, e);
            }
        }

        public string SaveToString()
        {
            return html;
        }

        /// <summary>
        /// Host-facing: the user taps the first link of the page. Navigates to it (resolved against
        /// Source) as such a tap would, Navigating first; returns its address, or null when the page
        /// has no link.
        /// </summary>
        public Uri FollowFirstLink()
        {
            return Deployment.Current.Dispatcher.Invoke(() =>
            {
                Match link = html == null ? Match.Empty : LinkPattern.Match(html);
                if (!link.Success) return null;
                string href = WebUtility.HtmlDecode(link.Groups["href"].Value);
                Uri target = source != null && source.IsAbsoluteUri ? new Uri(source, href) : new Uri(href, UriKind.RelativeOrAbsolute);
                Navigate(target);
                return target;
            });
        }

        internal override DependencyObject GetVisualChild(int index)
        {
            return index == 0 ? templateRoot : null;
        }

        private static string ReadFromIsolatedStorage(Uri uri)
        {
            string path = uri.OriginalString.TrimStart('/');
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var reader = new StreamReader(store.OpenFile(path, FileMode.Open, FileAccess.Read)))
            {
                return reader.ReadToEnd();
            }
        }

        private async Task FetchAsync(Uri uri, int current)
        {
            try
            {
                // A client per fetch, so the proxy setting in force now (http_proxy / HttpClient.DefaultProxy) applies.
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", UserAgent);
                    using (HttpResponseMessage response = await client.GetAsync(uri))
                    {
                        response.EnsureSuccessStatusCode();
                        string page = await response.Content.ReadAsStringAsync();
                        Post(current, () => ShowPage(uri, page));
                    }
                }
            }
            catch (Exception e)
            {
                Post(current, () => RaiseNavigationFailed(uri, e));
            }
        }

        /// <summary>Runs the step on the UI thread unless a newer navigation has started by then.</summary>
        private void Post(int current, Action step)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                if (current == navigation) step();
            });
        }

        private void RaiseNavigationFailed(Uri uri, Exception exception)
        {
            NavigationFailed?.Invoke(this, new NavigationFailedEventArgs(uri, exception));
        }

        private void ShowPage(Uri uri, string page)
        {
            source = uri;
            html = page;
            Engine pageEngine = CreateEngine();
            engine = pageEngine;
            Navigated?.Invoke(this, new NavigationEventArgs(null, uri));
            foreach (Match script in ScriptPattern.Matches(page))
            {
                if (SrcAttributePattern.IsMatch(script.Groups["attributes"].Value)) continue;
                try
                {
                    pageEngine.Execute(script.Groups["code"].Value);
                }
                catch (JintException e)
                {
                    Console.Error.WriteLine("web browser: script error in " + uri + ": " + e.Message);
                }
            }
            LoadCompleted?.Invoke(this, new NavigationEventArgs(null, uri));
        }

        private Engine CreateEngine()
        {
            var pageEngine = new Engine();
            ObjectInstance window = pageEngine.Global;
            window.Set("window", window);
            var external = new JsObject(pageEngine);
            external.Set("notify", new ClrFunction(pageEngine, "notify", Notify));
            window.Set("external", external);
            var navigator = new JsObject(pageEngine);
            navigator.Set("userAgent", new JsString(UserAgent));
            window.Set("navigator", navigator);
            window.Set("setTimeout", new ClrFunction(pageEngine, "setTimeout", (thisObject, arguments) => SetTimeout(pageEngine, arguments)));
            return pageEngine;
        }

        private JsValue Notify(JsValue thisObject, JsValue[] arguments)
        {
            string text = TypeConverter.ToString(arguments.Length > 0 ? arguments[0] : JsValue.Undefined);
            ScriptNotify?.Invoke(this, new NotifyEventArgs(text));
            return JsValue.Undefined;
        }

        /// <summary>
        /// setTimeout(callback, delay): runs the callback on the UI thread after the delay, as long as
        /// its page is still the current one.
        /// </summary>
        private JsValue SetTimeout(Engine pageEngine, JsValue[] arguments)
        {
            JsValue callback = arguments.Length > 0 ? arguments[0] : JsValue.Undefined;
            if (!(callback is Function)) return JsValue.Undefined;
            double delay = arguments.Length > 1 ? TypeConverter.ToNumber(arguments[1]) : 0;
            Dispatcher dispatcher = Deployment.Current.Dispatcher;
            Action run = () =>
            {
                if (engine != pageEngine) return;
                try
                {
                    pageEngine.Invoke(callback);
                }
                catch (JintException e)
                {
                    Console.Error.WriteLine("web browser: script error in " + source + ": " + e.Message);
                }
            };
            if (delay > 0)
            {
                Task.Delay(TimeSpan.FromMilliseconds(delay)).ContinueWith(task => dispatcher.BeginInvoke(run));
            }
            else
            {
                dispatcher.BeginInvoke(run);
            }
            return JsValue.Undefined;
        }

        /// <summary>The template part between the inner border and the scrolling content.</summary>
        private sealed class TemplatePresenter : FrameworkElement
        {
            private readonly ContentControl content;

            public TemplatePresenter(ContentControl content)
            {
                this.content = content;
            }

            internal override DependencyObject GetVisualChild(int index)
            {
                return index == 0 ? content : null;
            }
        }
    }
}
