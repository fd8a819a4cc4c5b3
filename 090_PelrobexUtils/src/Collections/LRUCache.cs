/*
 * Keeps key/value pairs up to a set capacity and evicts the least recently used pair to make room
 * for a new key. A dictionary maps each key to its node in a linked list ordered from least to
 * most recently used. Lookups move the found node to the end, and eviction takes the head. The
 * public methods are marked Synchronized, so they run under a lock on the cache instance, and
 * OnEject is raised for each evicted entry before it is unlinked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Pelrobex.Utils.Collections
{
    public class OnEjectEventArgs<K, V> : EventArgs
    {
        public OnEjectEventArgs(K key, V value)
        {
            Key = key;
            Value = value;
        }

        public K Key { get; }
        public V Value { get; }
    }

    public class LRUCache<K, V>
    {
        private int _capacity;
        private Dictionary<K, LinkedListNode<LRUCacheItem>> _cacheMap = new Dictionary<K, LinkedListNode<LRUCacheItem>>();
        private LinkedList<LRUCacheItem> _lruList = new LinkedList<LRUCacheItem>();

        public LRUCache(int capacity)
        {
            _capacity = capacity;
        }

        public event OnEjectDelegate<K, V> OnEject;

        [MethodImplAttribute(MethodImplOptions.Synchronized)]
        public bool TryGetValue(K key, out V value)
        {
            if (_cacheMap.TryGetValue(key, out var node))
            {
                value = node.Value.Value;
                _lruList.Remove(node);
                _lruList.AddLast(node);
                return true;
            }
            value = default;
            return false;
        }

		[MethodImplAttribute(MethodImplOptions.Synchronized)]
		public bool TryGetValue(Func<V, Boolean> predicate, out V value)
		{
			// Scans entries in dictionary enumeration order, not recency order, and takes the
			// first whose value matches; the cast to a nullable pair lets FirstOrDefault return
			// null when nothing matches, instead of a default pair.
			var node = _cacheMap.Where(e => predicate(e.Value.Value.Value)).Select(e => (KeyValuePair<K, LinkedListNode<LRUCacheItem>>?)e).FirstOrDefault();
			if (node != null)
			{
				var n = node.Value.Value;
				value = n.Value.Value;
				_lruList.Remove(n);
				_lruList.AddLast(n);
				return true;
			}
			value = default;
			return false;
		}


        [MethodImplAttribute(MethodImplOptions.Synchronized)]
        public void Add(K key, V value)
        {
            // Evicts the least recently used entry before adding, so the count never goes above
            // capacity. A duplicate key throws before anything is evicted or added.
            if (_cacheMap.ContainsKey(key))
                throw new ArgumentException("An item with the same key has already been added.", nameof(key));
            // With capacity 0 this check always passes, so each Add evicts the sole entry if one
            // exists and the cache holds at most one item.
            if (_cacheMap.Count >= _capacity)
                RemoveFirst();

            LRUCacheItem cacheItem = new LRUCacheItem(key, value);
            LinkedListNode<LRUCacheItem> node = new LinkedListNode<LRUCacheItem>(cacheItem);
            _lruList.AddLast(node);
            _cacheMap.Add(key, node);
        }

        [MethodImplAttribute(MethodImplOptions.Synchronized)]
        public bool RemoveFirst()
        {
			try
			{
				// Remove from LRUPriority
				LinkedListNode<LRUCacheItem> node = _lruList.First;
				if (node == null)
					return false;
				// The handler runs while the entry is still in both the list and the map; any
				// exception, including one from a handler, is caught and yields false with the
				// entry left in place.
				OnEject?.Invoke(this, new OnEjectEventArgs<K, V>(node.Value.Key, node.Value.Value));
				_lruList.RemoveFirst();

				// Remove from cache
				_cacheMap.Remove(node.Value.Key);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Keeps the key beside the value so that eviction from the list head can find the matching
		/// dictionary entry to remove.
		/// </summary>
		class LRUCacheItem
        {
            public K Key;
            public V Value;

            public LRUCacheItem(K k, V v)
            {
                Key = k;
                Value = v;
            }
        }
    }

}
