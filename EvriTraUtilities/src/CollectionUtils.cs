using System.Collections;

namespace EvriTra.Utilities
{
    /// <summary>
    /// Emptiness checks for any list or collection, generic or not.
    /// </summary>
    public static class CollectionUtils
    {
        public static bool IsNullOrEmptyIList(this IEnumerable list) => list == null || IsEmpty(list);

        public static bool IsNullOrEmptyList(this IEnumerable list) => IsNullOrEmptyIList(list);

        public static bool IsNullOrEmpty(this IEnumerable list) => IsNullOrEmptyIList(list);

        /// <summary>
        /// A null list is not empty: it has no count at all.
        /// </summary>
        public static bool IsEmptyIList(this IEnumerable list) => list != null && IsEmpty(list);

        public static bool IsEmpty(this IEnumerable list)
        {
            if (list is ICollection collection)
                return collection.Count == 0;
            var enumerator = list.GetEnumerator();
            return !enumerator.MoveNext();
        }
    }
}
