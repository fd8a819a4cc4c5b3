/*
 * Dictionary wrapper that keeps each value's back-reference to an owning object in step with
 * membership. Values are keyed by one of their own properties, found by name through reflection.
 * Every add checks that the supplied key equals that property before setting the value's parent
 * property to the owner. Replace clears the parent of the value it displaces, while Remove and
 * Clear only drop entries and leave parent references as they were.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using static Pelrobex.Resources.GlobalResources;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.OM
{
    public class ParentReferencingDictionary<TKey, TValue> : ICollection<KeyValuePair<TKey, TValue>>, IEnumerable
    {
        private readonly IDictionary<TKey, TValue> _dictionary;
        private readonly PropertyInfo _keyProperty;
        private readonly object _parent;
        private readonly PropertyInfo _parentProperty;

        public ParentReferencingDictionary(IDictionary<TKey, TValue> dictionary, object parent, string keyProperty, string parentProperty)
        {
            _dictionary = dictionary;
            _parent = parent;
            // GetProperty returns null when the name is not a public property of TValue, so a
            // wrong name surfaces on the first add or replace rather than here.
            _parentProperty = typeof(TValue).GetProperty(parentProperty);
            _keyProperty = typeof(TValue).GetProperty(keyProperty);
        }

        public TValue this[TKey key]
        {
            get { return _dictionary[key]; }
        }

        public ICollection<TKey> Keys
        {
            get { return _dictionary.Keys; }
        }

        public ICollection<TValue> Values
        {
            get { return _dictionary.Values; }
        }

        public void Add(TKey key, TValue value)
        {
            SetChildProperty(key, value);
            _dictionary.Add(key, value);
        }

        public void Add(TValue value)
        {
            // The key is read from the value itself, so this overload never fails the key mismatch
            // check.
            var key = GetKeyValueFromObject(value);

            SetChildProperty(key, value);
            _dictionary.Add(key, value);
        }

        public bool ContainsKey(TKey key)
        {
            return _dictionary.ContainsKey(key);
        }

        public bool Remove(TKey key)
        {
            return _dictionary.Remove(key);
        }

        /// <summary>
        /// Example: if key 5 already maps to A and B has key 5, A's parent is set to null and A is
        /// removed. B is then added with its parent set, and true is returned. With no entry for 5,
        /// B is just added and false is returned.
        /// </summary>
        public bool Replace(TValue value)
        {
            var ret = false;
            var key = GetKeyValueFromObject(value);

            // If the dictionary contains our key, remove its parent child reference and then remove it from the dictionary
            if (ContainsKey(key))
            {
                // Set old value's parent reference to null
                var oldVal = _dictionary[key];
                _parentProperty.SetValue(oldVal, null, BindingFlags.Public, null, null, null);

                _dictionary.Remove(key);
                oldVal = default(TValue);

                ret = true;
            }

            // Add new value to the dictionary
            Add(key, value);

            // Return true if we replaced; otherwise, false
            return ret;
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _dictionary.TryGetValue(key, out value);
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            var itemKey = item.Key;
            var itemValue = item.Value;

            SetChildProperty(itemKey, itemValue);
            _dictionary.Add(itemKey, itemValue);
        }

        public void Clear()
        {
            _dictionary.Clear();
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            // Only the key is compared, so a pair with a matching key but a different value still
            // counts as contained.
            return _dictionary.ContainsKey(item.Key);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            foreach (var kvp in this)
            {
                array[arrayIndex] = kvp;
                arrayIndex++;
            }
        }

        public int Count
        {
            get { return _dictionary.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // Removes by key alone, regardless of the pair's value.
            return _dictionary.Remove(item.Key);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // Enumerates a snapshot list, so the wrapped dictionary may be changed while a caller
            // is iterating.
            var kvpList = new List<KeyValuePair<TKey, TValue>>();

            foreach (var key in _dictionary.Keys)
            {
                kvpList.Add(new KeyValuePair<TKey, TValue>(key, _dictionary[key]));
            }

            return kvpList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator is the wrapped dictionary's own, not the snapshot used by
            // the generic one.
            return _dictionary.GetEnumerator();
        }

        private void SetChildProperty(TKey key, TValue value)
        {
            var objKey = GetKeyValueFromObject(value);

            // The check runs before the parent is set, so a mismatch throws ArgumentException with
            // both keys in the message and changes nothing.
            if (!EqualityComparer<TKey>.Default.Equals(key, objKey))
            {
                throw new ArgumentException(string.Format(RepositoryRsrc.OM_PARENT_REF_DICT_SET_KEY_MISMATCH, objKey, key));
            }

            // Set child reference to parent
            _parentProperty.SetValue(value, _parent, BindingFlags.Public, null, null, null);
        }

        private TKey GetKeyValueFromObject(TValue value)
        {
            return (TKey)_keyProperty.GetValue(value);
        }        
    }
}
