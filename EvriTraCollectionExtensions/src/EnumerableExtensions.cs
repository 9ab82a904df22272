using System;
using System.Collections.Generic;

namespace EvriTra.CollectionExtensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs the action on each item; a null sequence does nothing.
        /// </summary>
        public static void ForEachExt<T>(this IEnumerable<T> items, Action<T> action)
        {
            if (items == null)
                return;
            foreach (var item in items)
                action(item);
        }
    }
}
