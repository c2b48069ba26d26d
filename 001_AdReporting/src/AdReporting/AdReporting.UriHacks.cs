/*
 * Turns a URI's text into a key-to-value dictionary with a regular expression read from resources,
 * URL-decoding each value. The Invoke method passes the URI in and the dictionary out as GC
 * handles.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using WinRTBridge;

namespace AdReporting
{
    static class UriExtensions
    {
        private readonly static Regex queryPattern = new Regex(ResourceStrings.ReadString(5170));

        public static IDictionary<string, string> ParseQuery(this System.Uri uri)
        {
            // A URI equal to UriHolder.TargetUri is rejected before any parsing.
            if (UriEqualityBridge.UriEquals(uri, UriHolder.TargetUri))
            {
                throw new ArgumentException(ResourceStrings.ReadString(5143));
            }
            // OriginalString keeps the text as it was given, not in the normalized form Uri
            // produces.
            MatchCollection matches = UriExtensions.queryPattern.Matches(uri.OriginalString);
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            int index = 0;
            while (index < matches.Count)
            {
                Match match = matches[index];
                // Keys are stored raw and values URL-decoded, so a%20b becomes "a b". A repeated
                // key keeps the value from its last match, and no matches gives an empty
                // dictionary.
                parameters[match.Groups[ResourceStrings.ReadString(5150)].Value] = System.Net.WebUtility.UrlDecode(match.Groups[ResourceStrings.ReadString(5159)].Value);
                index += 1;
            }
            return parameters;
        }

        public unsafe static long InvokeParseQuery(long instance, long* args)
        {
            return GCHandledObjects.ObjectToGCHandle(ParseQuery((System.Uri)GCHandledObjects.GCHandleToObject(*args)));
        }
    }
}
