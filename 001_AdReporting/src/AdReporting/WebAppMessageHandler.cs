/*
 * Turns GMSG messages raised by an ad web view into actions on a WebAdLoader. DispatchMessage
 * parses the message URI, looks up its path in a handler table built once in the constructor, and
 * calls the matching handler with the source web view and the parsed parameters; paths not in the
 * table go to HandleUnrecognized. Handlers read named parameters and log, then may ask the loader
 * to load an ad, report a failure, navigate, load HTML or open an external URI, fetch a URL, or
 * run a script back in the sending web view. The handler table and the static logger are the only
 * shared state.
 */
namespace AdReporting {
    using System;
    using System.Collections.Generic;
    using GoogleAds.Logging;

    /// <summary>
    /// Handles GMSG messages raised by an ad web view and routes them to the owning
    /// <see cref="WebAdLoader{TResponse}" />.
    /// </summary>
    internal class WebAppMessageHandler<TResponse> where TResponse : AdResponse, new() {
        // Parameter keys.
        private const string PARAM_GMSG_PATH = "gmsgPath";
        private const string PARAM_URLS = "urls";

        private const string GMSG_FUNCTION_INITIALIZE = "'openableURLs'";
        private const string GMSG_FUNCTION_OPEN_HTTP = "u";
        private const string GMSG_FUNCTION_ERRORS = "errors";

        private const string GMSG_FUNCTION_SHORT = "url";
        private const string GMSG_FUNCTION_STRING = "string";

        private const string GMSG_FUNCTION_WEBAPP_SHORT = "a";
        private const string GMSG_FUNCTION_WEBAPP_CALL = "u";

        private const string GMSG_FUNCTION_WEBAPP_APP = "app";
        private const string GMSG_FUNCTION_WEBAPP_HTML = "html";
        private const string PARAM_GMSG_CALLED_OPEN = "calledOpen";
        private const string PARAM_GMSG_WEBAPP = "webapp";
        private const string PARAM_GMSG_WEBAPP_CALL = "call";

        /// <summary>
        /// Receives every outcome the handlers produce: load requests, failure reports, navigation,
        /// HTML loads and external opens. It is set once in the constructor.
        /// </summary>
        private readonly WebAdLoader<TResponse> adLoader;
        /// <summary>
        /// Maps a message path to its handler. Several paths share a handler: three go to
        /// HandleUnrecognized and two to HandleFetchUrl.
        /// </summary>
        private readonly Dictionary<string, MessageHandler> gmsgMap;

        public WebAppMessageHandler(WebAdLoader<TResponse> adLoader) {
            this.adLoader = adLoader;
            var handlerMap = new Dictionary<string, MessageHandler>();

            // Dictionary.Add throws ArgumentException on a repeated key, so the twelve strings
            // read here must all differ or construction fails.
            handlerMap.Add(ResourceStrings.ReadString(2267), this.HandleAdLoadFailed);
            handlerMap.Add(ResourceStrings.ReadString(2298), this.HandleLoadAd);
            handlerMap.Add(ResourceStrings.ReadString(2319), this.HandleOther);
            handlerMap.Add(ResourceStrings.ReadString(2354), this.HandleUnrecognized);
            handlerMap.Add(ResourceStrings.ReadString(2373), this.HandleLog);
            handlerMap.Add(ResourceStrings.ReadString(2398), this.HandleFetchUrl);
            handlerMap.Add(ResourceStrings.ReadString(2411), this.HandleUnrecognized);
            handlerMap.Add(ResourceStrings.ReadString(2424), this.HandleFetchUrl);
            handlerMap.Add(ResourceStrings.ReadString(2445), this.HandleLogInfo);
            handlerMap.Add(ResourceStrings.ReadString(2454), this.HandleWebapp);
            handlerMap.Add(ResourceStrings.ReadString(2465), this.HandleUnrecognized);
            // This path gets an empty handler, so its messages are dropped without the fatal log
            // that HandleUnrecognized would write.
            handlerMap.Add(ResourceStrings.ReadString(2478), this.HandleIgnored);
            this.gmsgMap = handlerMap;
        }

        /// <summary>
        /// Being static in a generic class, one logger exists per closed TResponse type and is
        /// shared by all its instances.
        /// </summary>
        private static ILogger logger = LogManager.GetLogger(typeof(WebAppMessageHandler<TResponse>));

        /// <summary>
        /// Entry point for web view text events. It logs the raw value at trace level, then
        /// dispatches on the parsed path.
        /// </summary>
        internal void DispatchMessage(object sender, TextEventArgs evt) {
            WebAppMessageHandler<TResponse>.logger.LogTrace(
                string.Format(ResourceStrings.ReadString(1514), evt.Value),
                ExceptionHolder.LastException);
            UriParts gmsg = GmsgUriParser.ParseGmsgUri(evt.Value);
            // A value that does not parse as a GMSG URI is dropped here, with only the trace log
            // above to show it arrived.
            if (gmsg == null) {
                return;
            }
            // The converted sender is handed to every handler, but only HandleLog uses it, to call
            // a script.
            ScriptBrowser sourceWebview = TryContentHostBridge.TryCastToContentHost(sender);
            MessageHandler handlerDelegate;
            if (this.gmsgMap.TryGetValue(gmsg.Path, out handlerDelegate)) {
                handlerDelegate(sourceWebview, gmsg.Parameters);
                return;
            }
            // Unrecognized messages fall back to the default handler.
            this.HandleUnrecognized(sourceWebview, gmsg.Parameters);
        }

        /// <summary>
        /// Answers a log message by splitting its text into keys, building a key-to-flag map, and
        /// sending that map as JSON to a script function in the sending web view.
        /// </summary>
        private void HandleLog(ScriptBrowser sourceWebview, IDictionary<string, string> paramMap) {
            string message = string.Empty;
            // Without the message parameter nothing is sent back to the web view; only a fatal log
            // is written.
            if (!paramMap.TryGetValue(ResourceStrings.ReadString(1595), out message)) {
                WebAppMessageHandler<TResponse>.logger.LogFatal(
                    ResourceStrings.ReadString(1604),
                    ExceptionHolder.LastException);
                return;
            }
            // The separator array's size, the slot filled and the character in it all come from
            // resource data.
            char[] separators = CharArrayFactory.CreateCharArray(ResourceData.ReadInt32(508));
            separators[ResourceData.ReadInt32(512)] = (char)ResourceData.ReadInt32(516);
            string[] messageIdAndDetails = message.Split(separators);

            var properties = new Dictionary<string, object>();
            // The start index and the step come from resource data, so the loop may read every
            // piece or only some of them. The bound is the length of the split result.
            for (int i = ResourceData.ReadInt32(520);
                 i < (int)StringArrayLengthBridge.GetLength(messageIdAndDetails);
                 i += ResourceData.ReadInt32(528)) {
                // Every key gets the same flag value. A key that repeats overwrites its earlier
                // entry through the indexer instead of throwing.
                properties[messageIdAndDetails[i]] = ResourceData.ReadInt32(524) != 0;
            }

            // Serialization and script invocation run inside this try, so any failure there is
            // logged as fatal and never reaches DispatchMessage.
            try {
                string function = ResourceStrings.ReadString(1687);
                string[] args = StringArrayFactory.CreateArray(ResourceData.ReadInt32(532));
                args[ResourceData.ReadInt32(536)] = ResourceStrings.ReadString(1726);
                args[ResourceData.ReadInt32(540)] = new JsonSerializer().Serialize(properties);
                sourceWebview.InvokeScript(function, args);
            } catch (Exception e) {
                WebAppMessageHandler<TResponse>.logger.LogFatal(ResourceStrings.ReadString(1755), e);
            }
        }

        /// <summary>
        /// Hands the value of the URL parameter to WebFetcher. A missing parameter only produces a
        /// warning.
        /// </summary>
        private void HandleFetchUrl(ScriptBrowser sourceWebview, IDictionary<string, string> paramMap) {
            string url;
            if (paramMap.TryGetValue(ResourceStrings.ReadString(1812), out url)) {
                WebFetcher.FetchUrl(url);
                return;
            }
            WebAppMessageHandler<TResponse>.logger.LogWarn(
                ResourceStrings.ReadString(1815),
                ExceptionHolder.LastException);
        }

        /// <summary>
        /// Reports a failed load to the loader. The reason parameter affects only the log text,
        /// falling back to a resource string when absent.
        /// </summary>
        private void HandleAdLoadFailed(ScriptBrowser sourceWebview, IDictionary<string, string> paramMap) {
            string reason;
            if (!paramMap.TryGetValue(ResourceStrings.ReadString(1868), out reason)) {
                reason = ResourceStrings.ReadString(1881);
            }
            WebAppMessageHandler<TResponse>.logger.LogFatal(reason, ExceptionHolder.LastException);
            // The loader is notified with a fixed priority and error code whether or not a reason
            // was supplied.
            this.adLoader.NotifyLoadResult(
                (Priority)ResourceData.ReadInt32(544),
                (GoogleAds.AdErrorCode)ResourceData.ReadInt32(548));
        }

        /// <summary>
        /// Forwards the raw ad request string to the loader's async load. Without that parameter
        /// the loader is not called and a fatal entry is logged.
        /// </summary>
        private void HandleLoadAd(ScriptBrowser sourceWebview, IDictionary<string, string> paramMap) {
            string adRequest;
            if (paramMap.TryGetValue(ResourceStrings.ReadString(1940), out adRequest)) {
                WebAppMessageHandler<TResponse>.logger.LogInfo(
                    string.Format(ResourceStrings.ReadString(1947), adRequest),
                    ExceptionHolder.LastException);
                this.adLoader.LoadAdAsync(adRequest);
                return;
            }
            WebAppMessageHandler<TResponse>.logger.LogFatal(
                ResourceStrings.ReadString(1996),
                ExceptionHolder.LastException);
        }

        /// <summary>
        /// Adds no behaviour of its own; its path is treated like an unrecognized one.
        /// </summary>
        private void HandleOther(ScriptBrowser sourceWebview, IDictionary<string, string> paramMap) {
            this.HandleUnrecognized(sourceWebview, paramMap);
        }

        /// <summary>
        /// Unlike HandleLog, a missing message parameter is skipped silently here.
        /// </summary>
        private void HandleLogInfo(ScriptBrowser sourceWebview, IDictionary<string, string> paramMap) {
            string message;
            if (paramMap.TryGetValue(ResourceStrings.ReadString(2111), out message)) {
                WebAppMessageHandler<TResponse>.logger.LogInfo(message, ExceptionHolder.LastException);
            }
        }

        /// <summary>
        /// Routes "webapp" messages to the matching handler by their path.
        /// </summary>
        private async void HandleWebapp(ScriptBrowser sourceWebview, IDictionary<string, string> paramMap) {
            // The checks run in order and the first match wins. The first two need the same call
            // value and differ only in whether a URL or an HTML parameter is present, so a message
            // carrying both is handled as a URL. If nothing matches, the message is dropped
            // without logging.
            if (paramMap.ContainsKey(ResourceStrings.ReadString(2124)) &&
                StringEqualityComparer.StringsEqual(paramMap[ResourceStrings.ReadString(2124)],
                                                    ResourceStrings.ReadString(5561)) &&
                paramMap.ContainsKey(ResourceStrings.ReadString(1812))) {
                this.HandleWebappWithUrl(sourceWebview, paramMap);
                return;
            }
            if (paramMap.ContainsKey(ResourceStrings.ReadString(2124)) &&
                StringEqualityComparer.StringsEqual(paramMap[ResourceStrings.ReadString(2124)],
                                                    ResourceStrings.ReadString(5561)) &&
                paramMap.ContainsKey(ResourceStrings.ReadString(5574))) {
                this.HandleWebappWithHtml(sourceWebview, paramMap);
                return;
            }
            // Two different call values lead to the same external open.
            if (paramMap.ContainsKey(ResourceStrings.ReadString(2124)) &&
                StringEqualityComparer.StringsEqual(paramMap[ResourceStrings.ReadString(2124)],
                                                    ResourceStrings.ReadString(5583)) &&
                paramMap.ContainsKey(ResourceStrings.ReadString(1812))) {
                this.HandleOpenUrl(sourceWebview, paramMap);
                return;
            }
            if (paramMap.ContainsKey(ResourceStrings.ReadString(2124)) &&
                StringEqualityComparer.StringsEqual(paramMap[ResourceStrings.ReadString(2124)],
                                                    ResourceStrings.ReadString(5592)) &&
                paramMap.ContainsKey(ResourceStrings.ReadString(1812))) {
                this.HandleOpenUrl(sourceWebview, paramMap);
            }
        }

        /// <summary>
        /// Precondition: the URL key exists, because the indexer throws KeyNotFoundException
        /// otherwise. HandleWebapp checks this before calling.
        /// </summary>
        private async void HandleWebappWithUrl(ScriptBrowser sourceWebview, IDictionary<string, string> paramMap) {
            string url = paramMap[ResourceStrings.ReadString(1812)];
            // The UriKind comes from resource data and may differ from the one HandleOpenUrl
            // reads. A URL that fails the check is logged and never reaches the loader.
            if (!Uri.IsWellFormedUriString(url, (UriKind)ResourceData.ReadInt32(1637))) {
                WebAppMessageHandler<TResponse>.logger.LogFatal(
                    StringConcatenator.ConcatStrings(ResourceStrings.ReadString(2127), url),
                    ExceptionHolder.LastException);
                return;
            }
            this.adLoader.NavigateToUri(new Uri(url));
        }

        /// <summary>
        /// Precondition: the HTML key exists, which HandleWebapp checks before calling.
        /// </summary>
        private async void HandleWebappWithHtml(ScriptBrowser sourceWebview, IDictionary<string, string> paramMap) {
            string html = paramMap[ResourceStrings.ReadString(5574)];
            // Empty or whitespace-only HTML is rejected, so the loader never receives a blank
            // document.
            if (string.IsNullOrWhiteSpace(html)) {
                WebAppMessageHandler<TResponse>.logger.LogFatal(
                    ResourceStrings.ReadString(5599),
                    ExceptionHolder.LastException);
                return;
            }
            this.adLoader.LoadHtml(html);
        }

        /// <summary>
        /// Opens the URL outside the web view through the loader, after the same well-formedness
        /// check that HandleWebappWithUrl uses for navigation.
        /// </summary>
        private void HandleOpenUrl(ScriptBrowser sourceWebview, IDictionary<string, string> paramMap) {
            string url = paramMap[ResourceStrings.ReadString(1812)];
            if (!Uri.IsWellFormedUriString(url, (UriKind)ResourceData.ReadInt32(568))) {
                WebAppMessageHandler<TResponse>.logger.LogFatal(
                    StringConcatenator.ConcatStrings(ResourceStrings.ReadString(2127), url),
                    ExceptionHolder.LastException);
                return;
            }
            this.adLoader.OpenExternalUri(new Uri(url));
        }

        private void HandleIgnored(ScriptBrowser sourceWebview, IDictionary<string, string> paramMap) {
        }

        /// <summary>
        /// Fallback for unmapped paths and for paths mapped here. It only logs and never throws.
        /// </summary>
        private void HandleUnrecognized(ScriptBrowser sourceWebview, IDictionary<string, string> paramMap) {
            string path = string.Empty;
            // The path is taken from a message parameter, not from the parsed URI path; without
            // that parameter a generic message is logged.
            if (paramMap.TryGetValue(ResourceStrings.ReadString(2182), out path)) {
                WebAppMessageHandler<TResponse>.logger.LogFatal(
                    string.Format(ResourceStrings.ReadString(2199), path),
                    ExceptionHolder.LastException);
                return;
            }
            WebAppMessageHandler<TResponse>.logger.LogFatal(
                ResourceStrings.ReadString(2242),
                ExceptionHolder.LastException);
        }

        /// <summary>
        /// Shared signature for all table entries: the web view that raised the message and its
        /// parsed query parameters.
        /// </summary>
        private delegate void MessageHandler(ScriptBrowser sender, IDictionary<string, string> paramMap);
    }
}
