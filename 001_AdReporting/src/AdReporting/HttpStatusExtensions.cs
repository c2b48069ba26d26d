using System.Net;

namespace AdReporting
{
    /// <summary>
    /// HttpStatusCode extensions class.
    /// </summary>
    internal static class HttpStatusExtensions
    {
        /// <summary>
        /// Determines if an HttpStatusCode is considered successful. A http response is considered
        /// successful if it's status code is between 200-299 inclusive.
        /// </summary>
        public static bool IsSuccess(this HttpStatusCode httpResult)
        {
            int statusCode = (int)httpResult;
            // Inclusive range, e.g. 200 and 299 succeed, 199 and 300 fail.
            if (statusCode >= 200) {
                return statusCode <= 299;
            }
            return false;
        }

        /// <summary>
        /// Determines if an HttpStatusCode is considered to be a redirection.
        /// </summary>
        public static bool IsRedirection(this HttpStatusCode httpResult)
        {
            int statusCode = (int)httpResult;
            // Lower bound inclusive, upper bound exclusive.
            return statusCode >= ResourceData.ReadInt32(1457) && statusCode < ResourceData.ReadInt32(1461);
        }
    }
}
