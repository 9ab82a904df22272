using System.Collections.Concurrent;

namespace EvriTra.DataAnalytics.GoogleAnalytics;

/// <summary>
/// ConcurrentDictionary.Remove(key, out value) of .NET 8, for net48.
/// </summary>
internal static class ConcurrentDictionaryExtensions {
    public static bool Remove<TKey, TValue>(this ConcurrentDictionary<TKey, TValue> dictionary, TKey key, out TValue value) {
        return dictionary.TryRemove(key, out value);
    }
}
