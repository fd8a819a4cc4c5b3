using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Utils;

namespace Pelrobex.Utils.OM
{
    /// <summary>
    /// Wrapper collection intended to set the parent to the child when
    /// child is added to this collection.  Also expects an index for
    /// the child item so that it can be stored and retrieved by index.
    /// </summary>
    /// <typeparam name="TKey">Key - Index field's type</typeparam>
    /// <typeparam name="TValue">The child type that stores the index and whose ParentProperty needs
    /// set when added to this collection.</typeparam>
    public class ParentReferencingDictionary<TKey, TValue> : ICollection<KeyValuePair<TKey, TValue>>
    {
        private readonly IDictionary<TKey, TValue> _dictionary;
        private readonly PropertyInfo _keyProperty;
        private readonly object _parent;
        private readonly PropertyInfo _parentProperty;

        /// <summary>
        /// Property names are resolved once, by reflection on TValue. A name that is not found
        /// leaves a null PropertyInfo, which fails on first use.
        /// </summary>
        public ParentReferencingDictionary(IDictionary<TKey, TValue> dictionary, object parent, string keyProperty,
            string parentProperty)
        {
            _dictionary = dictionary;
            _parent = parent;
            _parentProperty = typeof (TValue).GetProperty(parentProperty);
            _keyProperty = typeof (TValue).GetProperty(keyProperty);
        }

        public TValue this[TKey key]
        {
            get { return _dictionary[key]; }
        }

        /// <summary>
        /// *WARNING* TValue is expected to have a public property for the key passed as the key property in the constructor!
        /// It will automatically set the parent's ParentProperty to be the parent that was specified in the constructor.
        /// </summary>
        /// <exception cref="ArgumentException">If the added value does not match the key specified.</exception>
        public void Add(TKey key, TValue value)
        {
            // The key check runs before anything is stored, so a mismatched key leaves the
            // dictionary unchanged.
            SetChildProperty(key, value);
            _dictionary.Add(key, value);
        }

        public void Add(TValue value)
        {
            // The key is read from the value itself, so the key check inside SetChildProperty
            // always passes here.
            var key = GetKeyValueFromObject(value);
            SetChildProperty(key, value);
            _dictionary.Add(key, value);
        }

        public bool ContainsKey(TKey key)
        {
            return _dictionary.ContainsKey(key);
        }

        public ICollection<TKey> Keys
        {
            get { return _dictionary.Keys; }
        }

        /// <summary>
        /// Only the entry is removed. The removed value keeps its parent reference.
        /// </summary>
        public bool Remove(TKey key)
        {
            return _dictionary.Remove(key);
        }

        /// <summary>
        /// Allows you to overwrite an existing item based on its key or to
        /// add the item if it does not exists.
        /// </summary>
        /// <param name="value">The item to add or overwrite.</param>
        /// <returns>True if dictionary item value was overwritten, otherwise false if the value was added.</returns>
        public bool Replace(TValue value)
        {
            var replaced = false;
            var key = GetKeyValueFromObject(value);
            if (ContainsKey(key))
            {
                var v = _dictionary[key];
                // Detaches the old value so it no longer points at this parent before it leaves
                // the dictionary.
                _parentProperty.SetValue(v, null, BindingFlags.Public, null, null, null);
                _dictionary.Remove(key);
                replaced = true;
            }
            // Goes through Add so the new value gets the same key check and parent assignment as
            // any other add.
            Add(key, value);
            return replaced;
        }

        public ICollection<TValue> Values
        {
            get { return _dictionary.Values; }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _dictionary.TryGetValue(key, out value);
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            var key = item.Key;
            var value = item.Value;
            SetChildProperty(key, value);
            _dictionary.Add(key, value);
        }

        public void Clear()
        {
            _dictionary.Clear();
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            // Matches on the key only. The value inside the item is not compared.
            return _dictionary.ContainsKey(item.Key);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            // Writes entries in dictionary order starting at arrayIndex. The array must have room
            // for Count items from that position.
            foreach (var item in _dictionary)
            {
                array[arrayIndex] = item;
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
            return _dictionary.Remove(item.Key);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            //Not intending to allow any changes from this enumerator, thefore I will create a copy,
            //iterate the copy and discard it.
            var copy = new List<KeyValuePair<TKey, TValue>>();
            // Because the loop runs over a snapshot, callers may add or remove entries while
            // enumerating.
            foreach (var key in _dictionary.Keys)
            {
                copy.Add(new KeyValuePair<TKey, TValue>(key, _dictionary[key]));
            }

            return copy.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _dictionary.GetEnumerator();
        }

        private void SetChildProperty(TKey key, TValue value)
        {
            var keyFromValue = GetKeyValueFromObject(value);
            // Keys are compared with the default equality comparer for TKey.
            if (!EqualityComparer<TKey>.Default.Equals(key, keyFromValue))
                throw new ArgumentException(string.Format(UtilsRsrc.OM_PARENT_REF_DICT_SET_KEY_MISMATCH, keyFromValue,
                    key));

            // The parent is set only after the key check has passed.
            _parentProperty.SetValue(value, _parent, BindingFlags.Public, null, null, null);
        }

        private TKey GetKeyValueFromObject(TValue value)
        {
            // The cast throws if the key property's type is not TKey.
            return (TKey) _keyProperty.GetValue(value, null);
        }
    }
}
