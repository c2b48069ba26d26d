using System;

namespace AdReporting
{
    /// <summary>
    /// Loader for ads that refresh at an interval given by the server.
    /// </summary>
    internal class RefreshRateLoader : AdLoaderBase<RefreshingAdInformation>
    {
        #region Constants

        /// <summary>
        /// Presence of refreshRateHeader means ads will refresh at the interval
        /// provided.
        /// </summary>
        private const string REFRESH_RATE_HEADER = "X-Afma-Refresh-Rate";

        /// <summary>
        /// Ads narrower than this width, in the same units as the request size, get their markup
        /// scaled up.
        /// </summary>
        private const double VIEWPORT_WIDTH = 320d;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for RefreshRateLoader.
        /// </summary>
        /// <param name="fetcher">IAsyncRequestHandler implementation.</param>
        public RefreshRateLoader(IAsyncRequestHandler fetcher) : base(fetcher)
        {
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Adds tracking urls and the refresh rate contained in http header response to 
        /// the ad.
        /// </summary>
        /// <param name="ad">Ad.</param>
        /// <param name="response">Http response containing headers.</param>
        protected override void ApplyHeaders(RefreshingAdInformation ad, HttpResponse response)
        {
            base.ApplyHeaders(ad, response);

            var refreshRate = response.Headers.GetFirstValue(ResourceStrings.ReadString(2985));
            int refreshRateInt;
            // A missing or non-integer header leaves the previous RefreshRate untouched.
            if (int.TryParse(refreshRate, out refreshRateInt))
            {
                ad.RefreshRate = refreshRateInt;
            }
        }

        protected override void ReadContent(RefreshingAdInformation ad, HttpResponse response)
        {
            // The base fills ad.Content first; the scaling below works on that text.
            base.ReadContent(ad, response);

            var content = ad.Content;
            var format = (SizedAdFormat)ad.Request.Format;
            // The width is taken from the size the format would request for its display size.
            var size = format.RequestSizeFunc(format.DisplaySize);

            // If the displayed ad is smaller than the viewport width,
            // scale the ad content up. 
            
            if (size.Width < VIEWPORT_WIDTH)
            {
                // For example, a width of 300 gives 320 / 300 = 1.067, which rounds up to 1.25.
                var widthScale = VIEWPORT_WIDTH / size.Width;
                // convert to ceiling in steps of .25, ie .26 to .5, .6 to .75, etc.
                var viewScale = Math.Ceiling(widthScale * 4) / 4;
                // The scale is appended to two replacement strings, so any non-integer scale is
                // written with a fractional part, with a dot whatever the device's culture.
                content = content.Replace(ResourceStrings.ReadString(3024), ResourceStrings.ReadString(3059) + viewScale.ToString(System.Globalization.CultureInfo.InvariantCulture))
                                 .Replace(ResourceStrings.ReadString(3088), ResourceStrings.ReadString(3123) + viewScale.ToString(System.Globalization.CultureInfo.InvariantCulture));
                ad.Content = content;
            }
        }

        #endregion
    }
}
