/*
 * Adds each item of a sequence to the end of a list, in enumeration order, one Add call at a time.
 */
using System.Collections.Generic;

namespace AdReporting
{
    static class CollectionExtensions
    {
        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                list.Add(item);
            }
        }
    }
}
