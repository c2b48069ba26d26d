using System;
using System.Collections.Generic;

namespace AdReporting
{
    /// <summary>
    /// GMSG url handling class.
    /// </summary>
    internal static class GmsgUriParser
    {
        /// <summary>
        /// GMSG URL path key.
        /// </summary>
        internal const string GmsgPathKey = "gmsgPath";

        /// <summary>
        /// Converts an url string to a UriParts object.
        /// </summary>
        /// <returns>The parsed URL parts, or null if the scheme does not match.</returns>
        /// <param name="url">URL.</param>
        internal static UriParts ParseGmsgUri(string url)
        {
            // Throws for null or malformed urls; only a scheme mismatch returns null.
            var uri = new Uri(url);
            string scheme = uri.Scheme;
            if (scheme != ResourceStrings.ReadString(5072)) {
                return null;
            }
            IDictionary<string, string> parameters = UriExtensions.ParseQuery(uri);
            string path = uri.AbsolutePath;
            // The path is also stored in the parameters, overwriting any query parameter with the
            // same key.
            parameters [GmsgPathKey] = path;
            UriParts result = new UriParts();
            result.Scheme = scheme;
            result.Path = path;
            result.Parameters = parameters;
            return result;
        }
    }
}
