namespace AdReporting
{
    /// <summary>
    /// Loader for interstitial ads with a request timeout given by the server.
    /// </summary>
    internal class InterstitialTimeoutLoader : AdLoaderBase<RequestOptions>
    {
        #region Constants

        /// <summary>
        /// Presence of this header gives the request timeout of the ad.
        /// </summary>
        private const string HTTP_HEADER_INTERSTITIAL_TIMEOUT = "X-Afma-Interstitial-Timeout";

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for InterstitialTimeoutLoader.
        /// </summary>
        /// <param name="fetcher">IAsyncRequestHandler implementation.</param>
        public InterstitialTimeoutLoader(IAsyncRequestHandler fetcher) : 
            base(fetcher)
        {
        }
        protected internal InterstitialTimeoutLoader(nuint dummy) : base(dummy)
        {
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Adds tracking urls and the request timeout contained in http header response.
        /// </summary>
        /// <param name="ad">Ad</param>
        /// <param name="response">Http response containing header.</param>
        protected override void ApplyHeaders(RequestOptions ad, HttpResponse response)
        {
            // The base adds the tracking URLs and debug data first; this override only adds the
            // timeout.
            base.ApplyHeaders(ad, response);
            int timeout;
            var timeoutValue = response.Headers.GetFirstValue(ResourceStrings.ReadString(3152));
            // A missing or non-integer value keeps the existing RequestTimeout.
            if (int.TryParse(timeoutValue, out timeout))
            {
                ad.RequestTimeout = timeout;
            }
        }

        #endregion
    }
}
