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

        /// <summary>
        /// True when the sequence holds an item; false for a null or empty one.
        /// </summary>
        public static bool IsNotEmpty<T>(this IEnumerable<T> items)
        {
            if (items == null)
                return false;
            foreach (var item in items)
                return true;
            return false;
        }

        /// <summary>
        /// The items that match, in their order; a null sequence gives an empty list.
        /// </summary>
        public static List<T> FindAllExt<T>(this IEnumerable<T> items, Func<T, bool> match)
        {
            var result = new List<T>();
            if (items == null)
                return result;
            foreach (var item in items)
                if (match(item))
                    result.Add(item);
            return result;
        }
    }
}
