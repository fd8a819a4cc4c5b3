/*
 * Wraps a Dictionary so that every member touching the items takes a lock on that one inner
 * dictionary, making each single call atomic. Reads return values, and Keys, Values and the
 * enumerator return lists copied while the lock is held. After the lock is released, readers work
 * on their copy and are not disturbed by other threads' writes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Utils.Collections
{
    /// <summary>
    /// A dictionary whose members take a lock, so several threads can share it. Keys and Values are copies,
    /// safe to enumerate while other threads write.
    /// </summary>
    public class ThreadSafeDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        /// <summary>
        /// Both the store and the only lock object; no other object is ever locked here.
        /// </summary>
        private readonly Dictionary<TKey, TValue> _items = new Dictionary<TKey, TValue>();

        public TValue this[TKey key]
        {
            // A missing key throws KeyNotFoundException from the inner dictionary; TryGetValue
            // avoids that. The setter adds or replaces, as MergeSafe does.
            get { lock (_items) { return _items[key]; } }
            set { lock (_items) { _items[key] = value; } }
        }

        public ICollection<TKey> Keys { get { lock (_items) { return _items.Keys.ToList(); } } }

        public ICollection<TValue> Values { get { lock (_items) { return _items.Values.ToList(); } } }

        public int Count { get { lock (_items) { return _items.Count; } } }

        public bool IsReadOnly => false;

        public void Add(TKey key, TValue value)
        {
            // A key already present throws ArgumentException; MergeSafe replaces it instead.
            lock (_items) { _items.Add(key, value); }
        }

        /// <summary>
        /// Adds the value, or replaces the one held under key.
        /// </summary>
        public void MergeSafe(TKey key, TValue value)
        {
            lock (_items) { _items[key] = value; }
        }

        /// <summary>
        /// Removes key if present; returns whether it was.
        /// </summary>
        public bool RemoveSafe(TKey key)
        {
            lock (_items) { return _items.Remove(key); }
        }

        public bool ContainsKey(TKey key)
        {
            // The lock covers only this call, so another thread can add or remove the key before a
            // following Add or indexer read.
            lock (_items) { return _items.ContainsKey(key); }
        }

        public bool Remove(TKey key)
        {
            lock (_items) { return _items.Remove(key); }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (_items) { return _items.TryGetValue(key, out value); }
        }

        public void Clear()
        {
            lock (_items) { _items.Clear(); }
        }

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);

        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
        {
            // Matches only when the key is present and its value is equal by the default comparer
            // of TValue.
            lock (_items) { return ((ICollection<KeyValuePair<TKey, TValue>>)_items).Contains(item); }
        }

        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            lock (_items) { ((ICollection<KeyValuePair<TKey, TValue>>)_items).CopyTo(array, arrayIndex); }
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            lock (_items) { return ((ICollection<KeyValuePair<TKey, TValue>>)_items).Remove(item); }
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // The copy is made under the lock, so a snapshot of three items still yields three
            // even if another thread adds a fourth meanwhile.
            lock (_items) { return _items.ToList().GetEnumerator(); }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
