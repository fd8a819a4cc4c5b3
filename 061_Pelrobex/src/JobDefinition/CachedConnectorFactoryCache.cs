/*
 * Passes Add, TryGetValue and Remove on string keys straight through to an injected ICache of
 * CachedConnectorFactory entries.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Utils.Model;

namespace Pelrobex.JobDefinition
{
    public class CachedConnectorFactoryCache : IDisposable
    {
        /// <summary>
        /// Cache of the connector factories
        /// </summary>
        private readonly ICache<CachedConnectorFactory> _cache;

        public CachedConnectorFactoryCache(ICache<CachedConnectorFactory> cache)
        {
            _cache = cache;
        }
        
        public void Add(string key, CachedConnectorFactory item)
        {
            _cache.Add(key, item);
        }

        public bool TryGetValue(string key, out CachedConnectorFactory result)
        {
            return _cache.TryGetValue(key, out result);
        }
        
        public bool Remove(string key)
        {
            return _cache.Remove(key);
        }

        /// <summary>
        /// Disposing this wrapper disposes the cache given to the constructor, which must implement
        /// IDisposable or the cast throws InvalidCastException.
        /// </summary>
        public void Dispose()
        {
            ((IDisposable)_cache).Dispose();
        }
    }
}
