/*
 * Declares a disposable store of T items keyed by string, with add, lookup and removal.
 */
using System;

namespace Pelrobex.Utils.Model {
    public interface ICache<T> : IDisposable {
        void Add(string key, T item);
        bool TryGetValue(string key, out T result);
        bool Remove(string key);
    }
}
