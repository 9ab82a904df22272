using System.Collections.Generic;

namespace EvriTra.Utilities
{
    public static class CollectionUtils
    {
        public static bool IsNullOrEmptyIList<T>(this IList<T> list) => list == null || list.Count == 0;

        /// <summary>
        /// A null list is not empty: it has no count at all.
        /// </summary>
        public static bool IsEmptyIList<T>(this IList<T> list) => list != null && list.Count == 0;
    }
}
