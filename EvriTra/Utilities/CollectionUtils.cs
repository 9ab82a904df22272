using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;

namespace EvriTra.Utilities
{
    /// <summary>
    /// Null-safe emptiness checks on collections.
    /// </summary>
    public static class CollectionUtils
    {
        public static bool IsNullOrEmptyIList<T>(this IEnumerable<T> items)
        {
            return items == null || !items.Any();
        }

        /// <summary>
        /// For the lists that are not generic, e.g. the added and removed items of a WPF
        /// selection change.
        /// </summary>
        public static bool IsNullOrEmptyIList(this IEnumerable items)
        {
            return items == null || !items.GetEnumerator().MoveNext();
        }

        public static bool IsNullOrEmptyList<T>(this IEnumerable<T> items)
        {
            return IsNullOrEmptyIList(items);
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> items)
        {
            return IsNullOrEmptyIList(items);
        }

        /// <summary>
        /// True for an existing collection with no items; a null collection is not empty.
        /// </summary>
        /// <summary>
        /// True for an empty sequence (a null one is not empty).
        /// </summary>
        public static bool IsEmpty<T>(this IEnumerable<T> items)
        {
            return items != null && !items.Any();
        }

        public static bool IsEmptyIList<T>(this IEnumerable<T> items)
        {
            return items != null && !items.Any();
        }

        /// <summary>
        /// A copy of a query's keys and values that writes itself back as a query string.
        /// </summary>
        public static NameValueCollection Copy(this NameValueCollection source)
        {
            var copy = HttpUtility.ParseQueryString(string.Empty);
            if (source != null)
            {
                copy.Add(source);
            }
            return copy;
        }
    }
}
