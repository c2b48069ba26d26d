using System;
using System.Collections.Generic;
using System.Linq;
using GoogleAds.Logging;

namespace AdReporting
{
    /// <summary>
    /// Helper classes.
    /// </summary>
    internal class WebFetcher
    {
        /// <summary>
        /// The logger instance for this class.
        /// </summary>
        static ILogger logger = LogManager.GetLogger (typeof(WebFetcher));

        public WebFetcher ()
        {
        }

        /// <summary>
        /// Gets the number for a specified header.
        /// </summary>
        public static int ParseIntHeader (HttpResponse response, string headerKey)
        {
            // A missing header gives an empty string, which TryParse rejects, so absent and non-numeric
            // values both take the fallback below.
            string result = response.Headers.GetFirstValue (headerKey);
            int number;
            if (int.TryParse (result, out number)) {
                return number;
            } else {
                // Fallback when the header is absent or not an integer.
                return ResourceData.ReadInt32 (1413);
            }
        }

        /// <summary>
        /// Pings a specified url and logs the ping.
        /// </summary>
        public async static void FetchUrl (string url)
        {
            // Async void, so callers cannot await the ping or observe its failure.
            logger.LogInfo (string.Format ("Pinging: {0}", url), ExceptionHolder.LastException);
            CacheBypassHandler messageHandler = new CacheBypassHandler () {
                AllowAutoRedirect = ResourceData.ReadInt32 (1965) != 0
            };
            try {
                HttpRequest requestMessage = new HttpRequest () {
                    RequestUri = new Uri (url),
                    Method = StringToken.Primary
                };
                HttpResponse response = await messageHandler.HandleAsync (requestMessage);
                // Only a non-2xx status is logged; redirect handling depends on AllowAutoRedirect
                // above.
                if (!response.StatusCode.IsSuccess ()) {
                    logger.LogFatal (string.Format ("Ping to '{0}' failed with response {1}", url, response.StatusCode.ToString ()), ExceptionHolder.LastException);
                }
            } catch (Exception e) {
                // A malformed url, or a request that gets no answer (no response), is logged here:
                // an exception escaping this async void method would end the app.
                logger.LogFatal (string.Format ("Ping to '{0}' failed", url), e);
            }
        }

        /// <summary>
        /// Pings a IEnumerable of urls.
        /// </summary>
        public static void FetchAll (IEnumerable<string> urlList)
        {
            if (urlList == null) {
                return;
            }
            // Each ping starts without waiting for the previous one, so pings run concurrently and
            // in no guaranteed completion order.
            foreach (string url in urlList) {
                FetchUrl (url);
            }
        }

        /// <summary>
        /// Gets a list of urls from a response from a specified urls and key.
        /// </summary>
        public static IEnumerable<string> GetHeaderValues (HttpResponse response, string key)
        {
            // A missing header yields an empty sequence, never null, so FetchAll needs no special
            // case for it.
            if (null == response.Headers || !response.Headers.ContainsKey (key)) {
                return new List<string> ();
            }
            var headerValues = response.Headers [key];
            // Each header value may hold several urls; they are split and flattened into one
            // sequence, lazily on enumeration.
            return headerValues.SelectMany (SplitValues, SelectSecond);
        }

        /// <summary>
        /// The 2nd level select projection function.
        /// </summary>
        static IEnumerable<string> SplitValues (string headerValue)
        {
            char[] separators = CharArrayFactory.CreateCharArray (ResourceData.ReadInt32 (1421));
            separators [ResourceData.ReadInt32 (1425)] = (char)ResourceData.ReadInt32 (1429);
            // Empty pieces between adjacent separators are kept, so the result can contain empty
            // strings.
            return headerValue.Split (separators);
        }

        /// <summary>
        /// The 3rd level select projection function.
        /// </summary>
        static string SelectSecond (string headerValue, string subUrl)
        {
            // Keeps only the split piece and drops the source header value.
            return subUrl;
        }
    }
}
