namespace EvriTra.Common.Services.Caching
{
    public interface ICacheManager
    {
        /// <summary>
        /// The value cached under the key, or the value of acquire, cached under the key.
        /// </summary>
        T Get<T>(string key, Func<T> acquire);

        void Set(string key, object value);

        void Remove(string key);
    }
}
