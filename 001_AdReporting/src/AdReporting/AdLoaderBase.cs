namespace AdReporting
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization.Json;
    using System.Threading.Tasks;

    using GoogleAds.Core;
    using GoogleAds.Logging;

    /// <summary>
    /// Abstract loader for http requests for ad response data. 
    /// </summary>
    /// <typeparam name="T">Type of AdResponse targeted by loader</typeparam>
    internal abstract class AdLoaderBase<T>
        where T : AdResponse, new()
    {
        #region Constants

        #pragma warning disable 1591
        /// <summary>
        /// Header names the server uses for tracking, click tracking and debug data; the code reads
        /// its header names through ResourceStrings instead.
        /// </summary>
        public const string TrackingUrlsHeader = "X-Afma-Tracking-Urls";
        public const string ClickTrackingUrlsHeader = "X-Afma-Click-Tracking-Urls";
        public const string DebugDialogHeader = "X-Afma-Debug-Dialog";
        #pragma warning restore 1591
        #endregion

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(AdLoaderBase<T>));

        /// <summary>
        /// Never null after construction; the constructor substitutes a CacheBypassHandler.
        /// </summary>
        protected IAsyncRequestHandler fetcher;

        #region Constructor

        /// <summary>
        /// Constructor for AdLoaderBase. Falls back to a default
        /// request handler when none is given.
        /// </summary>
        /// <param name="fetcher">IAsyncRequestHandler implementation.</param>
        protected AdLoaderBase(IAsyncRequestHandler fetcher)
        {
            this.fetcher = fetcher ?? new CacheBypassHandler();
        }

        protected internal AdLoaderBase(nuint dummy)
        {
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Makes a request to the ad server, following redirects. 
        /// </summary>
        /// <param name="ad">Ad containing the ad request.</param>
        /// <returns>
        /// Returns the state of the load.
        /// </returns>
        public virtual async Task<LoaderState> LoadAsync(T ad)
        {
            Logger.LogTrace(string.Format(ResourceStrings.ReadString(5755), ad.Url), ExceptionHolder.LastException);

            // Starts at the ad's own URL and is moved along the redirect chain; ad.Url itself is
            // never changed.
            var currentUrl = ad.Url;
            HttpResponse response = null;
            // Loops until a response is not a redirect or carries an exception. No hop limit is
            // kept, so a server that keeps redirecting keeps this loop running.
            while (true)
            {
                Logger.LogTrace(string.Format(ResourceStrings.ReadString(5810), ad.Url), ExceptionHolder.LastException);

                var request = new HttpRequest
                {
                        RequestUri = new Uri(currentUrl),
                        Method = StringToken.Primary
                };
                // Every URL actually requested is recorded, including the first, so the chain
                // holds one entry per request sent.
                ad.UrlRedirectChain.Add(currentUrl);

                var headers = request.Headers;
                var userAgentHeader = ResourceStrings.ReadString(5875);
                // Fetched on every hop, so each request in the chain carries the user agent
                // header.
                var uaString = await UserAgentProvider.GetUserAgentAsync();
                headers.Set(userAgentHeader, uaString);

                response = await this.fetcher.HandleAsync(request);
                if (response == null)
                {
                    // A null response ends the load at once; headers from earlier hops stay
                    // applied to the ad.
                    return LoaderState.NetworkError;
                }

                // Runs on every hop, so tracking URLs gathered across redirects accumulate and
                // DebugInfo ends up holding the last hop's value.
                this.ApplyHeaders(ad, response);

                var redirectUrl = response.Headers.GetFirstValue(ResourceStrings.ReadString(5896));
                // An empty or missing redirect header keeps the current URL, so a redirect status
                // without one requests the same URL again.
                if (!string.IsNullOrEmpty(redirectUrl))
                {
                    currentUrl = redirectUrl;
                }

                // A failed response is never followed even with a redirect status; it falls
                // through to processing.
                if (response.Exception == null && HttpStatusExtensions.IsRedirection(response.StatusCode))
                {
                    continue;
                }

                break;
            }

            // Runs on the last response only, whether or not it succeeded.
            this.ProcessResponse(ad, response);

            // Empty content means no fill, which is also the result after the no-fill URL path,
            // since that path leaves Content unset.
            return string.IsNullOrEmpty(ad.Content) ? LoaderState.NoFill : LoaderState.Success;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Adds tracking urls and debug information contained in the http
        /// response headers to the ad.
        /// </summary>
        /// <param name="ad">Ad.</param>
        /// <param name="response">Http response containing headers.</param>
        protected virtual void ApplyHeaders(T ad, HttpResponse response)
        {
            var trackingUrls = WebFetcher.GetHeaderValues(response, ResourceStrings.ReadString(2597));
            var impressionUrls = WebFetcher.GetHeaderValues(response, ResourceStrings.ReadString(2650));

            // The second header feeds ImpressionUrls and the first feeds TrackingUrls; swapping
            // these would misroute the pings.
            CollectionExtensions.AddRange<string>(ad.ImpressionUrls, impressionUrls);
            CollectionExtensions.AddRange<string>(ad.TrackingUrls, trackingUrls);

            var debugInfo = response.Headers.GetFirstValue(ResourceStrings.ReadString(2691));

            // Overwritten even with null when the header is absent.
            ad.DebugInfo = debugInfo;
        }

        /// <summary>
        /// Either collects the no fill urls of the response or
        /// reads its content.
        /// </summary>
        /// <param name="ad">ad.</param>
        /// <param name="response">Final response.</param>
        protected virtual void ProcessResponse(T ad, HttpResponse response)
        {
            var location = response.Headers[ResourceStrings.ReadString(2520)];
            // Only the first value of this header is checked for the marker; without it the body
            // is treated as ad markup.
            if (location != null && location.Count >= 1)
            {
                var redirect = location.FirstOrDefault();
                if (redirect.Contains(ResourceStrings.ReadString(2730)))
                {
                    this.ParseNoFillUrls(ad, response);
                    return;
                }
            }

            this.ReadContent(ad, response);
        }

        /// <summary>
        /// Expands the macros of a url with values of the ad request.
        /// </summary>
        /// <param name="ad">Ad</param>
        /// <param name="url">Url containing macros</param>
        /// <returns>The expanded url.</returns>
        protected virtual string ExpandMacros(T ad, string url)
        {
            // Each macro is replaced with a value from the request, the SDK version, the session
            // or the device; two macros are removed by replacing them with an empty string.
            var noFillUrl = url.Replace(
                ResourceStrings.ReadString(2763), ad.Request.AdUnitId)
                .Replace(ResourceStrings.ReadString(2788), "").Replace(
                    ResourceStrings.ReadString(2809), ResourceStrings.ReadString(2832) + SdkInfo.Version)
                .Replace(ResourceStrings.ReadString(2857), SessionIdentifier.GetSessionId())
                .Replace(ResourceStrings.ReadString(2880), SessionIdentifier.NextSequence().ToString())
                .Replace(ResourceStrings.ReadString(2903), AdServices.IdentificationService.UdID)
                .Replace(ResourceStrings.ReadString(2924), "");

            return noFillUrl;
        }

        /// <summary>
        /// Reads the mediation response and adds its no fill urls to the ad.
        /// </summary>
        /// <param name="ad">Ad</param>
        /// <param name="response">Response message</param>
        protected virtual void ParseNoFillUrls(T ad, HttpResponse response)
        {
            using (var readableStream = new MemoryStream())
            {
                // Blocks until the body is fully copied; the stream is then rewound so the
                // serializer reads from the start.
                response.Content.CopyToAsync(readableStream).Wait();

                readableStream.Seek(0, SeekOrigin.Begin);

                var adResponseParser = new DataContractJsonSerializer(typeof(MediationResponse));
                var adResponseObject = (MediationResponse)adResponseParser.ReadObject(readableStream);

                // Throws if the body carries no Settings or NoFillUrls, since both are
                // dereferenced directly.
                foreach (var noFillUrl in adResponseObject.Settings.NoFillUrls)
                {
                    ad.NoFillUrls.Add(this.ExpandMacros(ad, noFillUrl));
                }
            }
        }

        /// <summary>
        /// Reads the content of the response into the ad.
        /// </summary>
        /// <param name="ad">Ad</param>
        /// <param name="response">Response message</param>
        protected virtual void ReadContent(T ad, HttpResponse response)
        {
            // Blocks on the read; the text is stored after one fixed replacement.
            var content = response.Content.ReadTextAsync().Result;

            var replaced = content.Replace(ResourceStrings.ReadString(2939), ResourceStrings.ReadString(2946));
            ad.Content = replaced;
        }
        #endregion
    }
}
