using System.Runtime.Caching;

namespace EvriTra.Common.Services.Caching
{
    /// <summary>
    /// An in-memory cache (System.Runtime.Caching) and the expiration its items get.
    /// </summary>
    public class MemoryCacheManager
    {
        public class Cache : ICacheManager
        {
            private readonly MemoryCache _cache = new MemoryCache(nameof(MemoryCacheManager));

            private CacheItemSettings _cacheItemSettings = CacheItemSettings.GetInstance();

            public static Cache GetInstance()
            {
                return new Cache();
            }

            public Cache SetCacheItemSettings(CacheItemSettings cacheItemSettings)
            {
                _cacheItemSettings = cacheItemSettings;
                return this;
            }

            public T Get<T>(string key, Func<T> acquire)
            {
                if (_cache.Get(key) is T cached)
                {
                    return cached;
                }

                var value = acquire();
                Set(key, value);
                return value;
            }

            public void Set(string key, object value)
            {
                if (value == null)
                {
                    Remove(key);
                    return;
                }

                _cache.Set(key, value, _cacheItemSettings.CreatePolicy());
            }

            public void Remove(string key)
            {
                _cache.Remove(key);
            }
        }

        public class CacheItemSettings
        {
            private TimeSpan _slidingExpiration = ObjectCache.NoSlidingExpiration;

            public static CacheItemSettings GetInstance()
            {
                return new CacheItemSettings();
            }

            public CacheItemSettings SetSlidingExpiration(TimeSpan slidingExpiration)
            {
                _slidingExpiration = slidingExpiration;
                return this;
            }

            internal CacheItemPolicy CreatePolicy()
            {
                return new CacheItemPolicy { SlidingExpiration = _slidingExpiration };
            }
        }
    }
}
