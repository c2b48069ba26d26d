using System;

namespace AdReporting
{
    /// <summary>
    /// String extensions.
    /// </summary>
    internal static class StringExtensions
    {
        /// <summary>
        /// String formatting extension method.
        /// </summary>
        public static string FormatWith(this string formatString, params object[] args)
        {
            // Throws FormatException when placeholders exceed the supplied arguments.
            return string.Format(formatString, args);
        }
    }
}
