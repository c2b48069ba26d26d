using System;
using System.Collections.Generic;

namespace AdReporting
{
    /// <summary>
    /// Foreach extension class.
    /// </summary>
    internal static class EnumerableExtensions
    {
        /// <summary>
        /// Foreach extension method for IEnumerable.
        /// </summary>
        internal static void ForEach<T> (this IEnumerable<T> enumerable, Action<T> action)
        {
            // Runs immediately, unlike LINQ; a null enumerable throws here.
            foreach (var item in enumerable) {
                action (item);
            }
        }
    }
}
