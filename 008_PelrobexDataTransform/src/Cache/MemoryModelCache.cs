/*
 * Keeps items in memory under string keys. Each item is stamped with an absolute UTC expiry time
 * when it is added, and AssemblyModelCacheExpiration gives a 20-minute lifetime by default.
 * Expired entries are never swept: an entry is dropped only when TryGetValue finds it past its
 * time, or when Remove or Dispose is called.
 */
using System;
using System.Collections.Concurrent;
using Pelrobex.Utils.Model;

namespace Pelrobex.Utils.Cache.Windows
{
    /// <summary>
    /// How long loaded connector assembly models stay cached (20 minutes unless set).
    /// </summary>
    public class AssemblyModelCacheExpiration : ICacheExpiration
    {
        /// <summary>
        /// 20 × 60 × 1000 = 1,200,000 ms.
        /// </summary>
        public int ExpirationTimeInMilliseconds { get; set; } = 20 * 60 * 1000;
    }

    /// <summary>
    /// An in-memory cache whose entries expire the configured time after they were added.
    /// </summary>
    public class MemoryModelCache<T> : ICache<T>
    {
        /// <summary>
        /// Maps each key to its expiry time and item; the concurrent dictionary lets several
        /// threads add and look up without a lock.
        /// </summary>
        private readonly ConcurrentDictionary<string, Tuple<DateTime, T>> _items = new ConcurrentDictionary<string, Tuple<DateTime, T>>();
        private readonly ICacheExpiration _expiration;

        public MemoryModelCache(ICacheExpiration expiration)
        {
            _expiration = expiration;
        }

        public void Add(string key, T item)
        {
            // Re-adding a key replaces the item and restarts its lifetime. The lifetime is read at
            // add time, so changing it later affects only later adds.
            _items[key] = Tuple.Create(DateTime.UtcNow.AddMilliseconds(_expiration.ExpirationTimeInMilliseconds), item);
        }

        public bool TryGetValue(string key, out T result)
        {
            Tuple<DateTime, T> entry;
            if (_items.TryGetValue(key, out entry))
            {
                // An entry whose expiry time equals the current time already counts as expired.
                if (entry.Item1 > DateTime.UtcNow)
                {
                    result = entry.Item2;
                    return true;
                }
                _items.TryRemove(key, out entry);
            }
            result = default(T);
            return false;
        }

        public bool Remove(string key)
        {
            Tuple<DateTime, T> entry;
            return _items.TryRemove(key, out entry);
        }

        public void Dispose()
        {
            _items.Clear();
        }
    }
}
