using System;

namespace SharedClasses.Cache
{
    /// <summary>
    /// Keeps objects for a number of seconds under their kind and key.
    /// </summary>
    public interface ICoreCache : IDisposable
    {
        object Get(CacheObjects type, string key);

        object GetExpired(CacheObjects type, string key);

        void Set(CacheObjects type, string key, object value, int secondsToCache);

        void Remove(CacheObjects type, string key);
    }
}
