using Pelrobex.Connectors;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Model;
using System;

namespace Pelrobex.Connectors.Runtime
{
    /// <summary>
    /// Wraps an ICache of metadata extenders, and disposing this wrapper disposes that inner cache.
    /// The wrapper never creates the cache itself; it uses the one passed to the constructor, so
    /// after Dispose that cache should not be used again by anyone else holding it.
    /// </summary>
    public class CustomMetaExtenderCache : IDisposable
    {
        /// <summary>
        /// The Cache
        /// </summary>
        private ICache<Pelrobex.Connectors.ICustomMetaExtender> _cache;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomMetaExtenderCache"/> class.
        /// </summary>
        /// <param name="cache">The cache.</param>
        public CustomMetaExtenderCache(ICache<Pelrobex.Connectors.ICustomMetaExtender> cache)
        {
            _cache = cache;
        }

        /// <summary>
        /// Adds the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="item">The item.</param>
        public void Add(string key, Pelrobex.Connectors.ICustomMetaExtender item)
        {
            _cache.Add(key, item);
        }

        /// <summary>
        /// Tries the get value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="result">The result.</param>
        /// <returns>System.Boolean.</returns>
        public bool TryGetValue(string key, out Pelrobex.Connectors.ICustomMetaExtender result)
        {
            return _cache.TryGetValue(key, out result);
        }

        /// <summary>
        /// Removes the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns><c>true</c> if the entry was removed otherwise <c>false</c>.</returns>
        public bool Remove(string key)
        {
            // Returns whatever the inner cache reports for the removal; a missing key is not
            // treated as an error here.
            return _cache.Remove(key);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            _cache.Dispose();
        }
    }
}
