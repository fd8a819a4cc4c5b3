/*
 * Stores string-to-string pairs in three inline key/value field pairs until a fourth distinct key
 * arrives, then copies them into a Dictionary and serves every later call from it. Each public
 * member branches on whether _dictionary is set. When it is, the call goes straight to the
 * dictionary. When it is not, the member uses the private inline helpers, which compare keys
 * ordinally with == and keep filled slots packed from slot 1. Once the dictionary exists it is
 * never dropped, so removing or clearing entries does not return the map to inline storage.
 */
using System;
using System.Collections.Generic;

namespace Pelrobex.Utils.Collections
{
    /// <summary>
    /// Dictionary-like string map that keeps up to three entries inline without allocating
    /// a backing dictionary or entry buckets.
    /// </summary>
    public class CompactStringMap : IDictionary<string, string>
    {
        /// <summary>
        /// Number of inline slots; reaching it is what makes the indexer setter and Add migrate to
        /// the dictionary.
        /// </summary>
        private const int INLINE_CAPACITY = 3;

        /// <summary>
        /// Slots fill in order, so slot N holds a live entry only while _inlineCount is at least N;
        /// readers ignore any slot beyond the count.
        /// </summary>
        private string _key1;
        private string _value1;
        private string _key2;
        private string _value2;
        private string _key3;
        private string _value3;
        /// <summary>
        /// Number of live inline slots, from 0 to 3; it is reset to 0 on migration, so Count must
        /// read the dictionary once it exists.
        /// </summary>
        private int _inlineCount;

        /// <summary>
        /// Null in inline mode; once set, every entry lives here and the inline fields stay
        /// cleared.
        /// </summary>
        private Dictionary<string, string> _dictionary;

        public CompactStringMap()
        {
            _inlineCount = 0;
        }

        /// <summary>
        /// A capacity above three creates the dictionary up front and skips inline storage
        /// entirely; three or less behaves like the parameterless constructor.
        /// </summary>
        public CompactStringMap(int capacity)
        {
            if (capacity > INLINE_CAPACITY)
            {
                _dictionary = new Dictionary<string, string>(capacity);
            }
            else
            {
                _inlineCount = 0;
            }
        }

        public string this[string key]
        {
            get
            {
                if (TryGetValue(key, out string value))
                    return value;

                throw new KeyNotFoundException($"Key '{key}' not found in CompactStringMap.");
            }
            // An existing key is overwritten in place, a new key fills the next free slot, and a
            // fourth distinct key migrates first. Example: with a, b, c stored, setting d copies
            // a, b, c into a four-slot dictionary and then adds d, so Count becomes 4.
            set
            {
                if (_dictionary != null)
                {
                    _dictionary[key] = value;
                    return;
                }

                // The update must be tried before adding, or an existing key would be stored a
                // second time in another slot.
                if (TryUpdateInlineValue(key, value))
                    return;

                if (_inlineCount < INLINE_CAPACITY)
                {
                    AddInlineValue(key, value);
                }
                else
                {
                    MigrateToDictionary();
                    _dictionary[key] = value;
                }
            }
        }

        /// <summary>
        /// In inline mode this returns a new list built from the live slots, so later changes to
        /// the map do not show in it; in dictionary mode it returns the dictionary's own key
        /// collection.
        /// </summary>
        public ICollection<string> Keys
        {
            get
            {
                if (_dictionary != null)
                    return _dictionary.Keys;

                var keys = new List<string>(_inlineCount);
                if (_inlineCount > 0) keys.Add(_key1);
                if (_inlineCount > 1) keys.Add(_key2);
                if (_inlineCount > 2) keys.Add(_key3);
                return keys;
            }
        }

        /// <summary>
        /// Same split as Keys, with values in slot order, so in inline mode the two lists line up
        /// index by index.
        /// </summary>
        public ICollection<string> Values
        {
            get
            {
                if (_dictionary != null)
                    return _dictionary.Values;

                var values = new List<string>(_inlineCount);
                if (_inlineCount > 0) values.Add(_value1);
                if (_inlineCount > 1) values.Add(_value2);
                if (_inlineCount > 2) values.Add(_value3);
                return values;
            }
        }

        public int Count => _dictionary != null ? _dictionary.Count : _inlineCount;

        public bool IsReadOnly => false;

        /// <summary>
        /// A null key throws in both modes, and a duplicate inline key throws before any migration,
        /// so a failed Add leaves storage unchanged.
        /// </summary>
        public void Add(string key, string value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));

            if (_dictionary != null)
            {
                _dictionary.Add(key, value);
                return;
            }

            if (ContainsKeyInline(key))
                throw new ArgumentException($"An item with key '{key}' already exists.", nameof(key));

            if (_inlineCount < INLINE_CAPACITY)
            {
                AddInlineValue(key, value);
            }
            else
            {
                // Migration happens only after the duplicate check above, so the new key cannot
                // collide with the three copied entries.
                MigrateToDictionary();
                _dictionary.Add(key, value);
            }
        }

        public void Add(KeyValuePair<string, string> item)
        {
            Add(item.Key, item.Value);
        }

        public void Clear()
        {
            if (_dictionary != null)
            {
                _dictionary.Clear();
                return;
            }

            // Nulling the fields releases the stored strings; resetting the count is what hides
            // the slots from every reader.
            _key1 = _value1 = _key2 = _value2 = _key3 = _value3 = null;
            _inlineCount = 0;
        }

        /// <summary>
        /// A pair matches only if the key is present and its value is ordinally equal to
        /// item.Value, with two nulls counting as equal.
        /// </summary>
        public bool Contains(KeyValuePair<string, string> item)
        {
            if (_dictionary != null)
            {
                return _dictionary.TryGetValue(item.Key, out var value)
                       && string.Equals(value, item.Value, StringComparison.Ordinal);
            }

            return TryGetValue(item.Key, out var inlineValue)
                   && string.Equals(inlineValue, item.Value, StringComparison.Ordinal);
        }

        public bool ContainsKey(string key)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            if (_dictionary == null) return ContainsKeyInline(key);
            return _dictionary.ContainsKey(key);
        }

        public void CopyTo(KeyValuePair<string, string>[] array, int arrayIndex)
        {
            if (array == null) throw new ArgumentNullException(nameof(array));
            // arrayIndex may equal array.Length, which then passes the next check only when the
            // map is empty.
            if (arrayIndex < 0 || arrayIndex > array.Length) throw new ArgumentOutOfRangeException(nameof(arrayIndex));
            if (array.Length - arrayIndex < Count) throw new ArgumentException("Destination array is not large enough.");

            if (_dictionary != null)
            {
                ((ICollection<KeyValuePair<string, string>>)_dictionary).CopyTo(array, arrayIndex);
                return;
            }

            // Pairs are written in slot order, which is insertion order as shifted by any inline
            // removals.
            int offset = arrayIndex;
            if (_inlineCount > 0) array[offset++] = new KeyValuePair<string, string>(_key1, _value1);
            if (_inlineCount > 1) array[offset++] = new KeyValuePair<string, string>(_key2, _value2);
            if (_inlineCount > 2) array[offset++] = new KeyValuePair<string, string>(_key3, _value3);
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            if (_dictionary != null)
                return _dictionary.GetEnumerator();

            return GetInlineEnumerator();
        }

        public bool Remove(string key)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            if (_dictionary != null) return _dictionary.Remove(key);
            return RemoveInlineValue(key);
        }

        /// <summary>
        /// In inline mode the pair is removed only if the key exists and its value matches
        /// ordinally; otherwise nothing changes and false is returned.
        /// </summary>
        public bool Remove(KeyValuePair<string, string> item)
        {
            if (_dictionary != null)
                return ((ICollection<KeyValuePair<string, string>>)_dictionary).Remove(item);

            return TryGetValue(item.Key, out var value)
                   && string.Equals(value, item.Value, StringComparison.Ordinal)
                   && RemoveInlineValue(item.Key);
        }

        public bool TryGetValue(string key, out string value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));

            if (_dictionary != null)
                return _dictionary.TryGetValue(key, out value);

            // Slots are checked in order and count only within _inlineCount; string == is an
            // ordinal comparison, the same as the dictionary's default comparer.
            if (_inlineCount > 0 && _key1 == key)
            {
                value = _value1;
                return true;
            }

            if (_inlineCount > 1 && _key2 == key)
            {
                value = _value2;
                return true;
            }

            if (_inlineCount > 2 && _key3 == key)
            {
                value = _value3;
                return true;
            }

            value = null;
            return false;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private bool ContainsKeyInline(string key)
        {
            if (_inlineCount > 0 && _key1 == key) return true;
            if (_inlineCount > 1 && _key2 == key) return true;
            if (_inlineCount > 2 && _key3 == key) return true;
            return false;
        }

        /// <summary>
        /// Overwrites the value in a matching live slot and returns false with no change when no
        /// slot holds the key.
        /// </summary>
        private bool TryUpdateInlineValue(string key, string value)
        {
            if (_inlineCount > 0 && _key1 == key)
            {
                _value1 = value;
                return true;
            }

            if (_inlineCount > 1 && _key2 == key)
            {
                _value2 = value;
                return true;
            }

            if (_inlineCount > 2 && _key3 == key)
            {
                _value3 = value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes to the first free slot, chosen by the current count; callers check the count
        /// before calling, so the default branch is reached only when that check is left out.
        /// </summary>
        private void AddInlineValue(string key, string value)
        {
            switch (_inlineCount)
            {
                case 0:
                    _key1 = key;
                    _value1 = value;
                    break;
                case 1:
                    _key2 = key;
                    _value2 = value;
                    break;
                case 2:
                    _key3 = key;
                    _value3 = value;
                    break;
                default:
                    throw new InvalidOperationException("Inline storage is full.");
            }

            _inlineCount++;
        }

        /// <summary>
        /// Removing a slot shifts the later slots down by one and nulls the last, which keeps live
        /// slots packed from slot 1. Example: with a, b, c stored, removing a leaves b in slot 1, c
        /// in slot 2 and a count of 2.
        /// </summary>
        private bool RemoveInlineValue(string key)
        {
            if (_inlineCount > 0 && _key1 == key)
            {
                _key1 = _key2;
                _value1 = _value2;
                _key2 = _key3;
                _value2 = _value3;
                _key3 = null;
                _value3 = null;
                _inlineCount--;
                return true;
            }

            if (_inlineCount > 1 && _key2 == key)
            {
                _key2 = _key3;
                _value2 = _value3;
                _key3 = null;
                _value3 = null;
                _inlineCount--;
                return true;
            }

            if (_inlineCount > 2 && _key3 == key)
            {
                _key3 = null;
                _value3 = null;
                _inlineCount--;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sized for the three copied entries plus the one the caller adds next.
        /// </summary>
        private void MigrateToDictionary()
        {
            _dictionary = new Dictionary<string, string>(INLINE_CAPACITY + 1);

            if (_inlineCount > 0) _dictionary[_key1] = _value1;
            if (_inlineCount > 1) _dictionary[_key2] = _value2;
            if (_inlineCount > 2) _dictionary[_key3] = _value3;

            // Clearing must come after the copy; resetting the count makes the inline helpers see
            // no entries.
            _key1 = _value1 = _key2 = _value2 = _key3 = _value3 = null;
            _inlineCount = 0;
        }

        /// <summary>
        /// As an iterator, it reads each slot when MoveNext reaches it, not when the enumerator is
        /// created.
        /// </summary>
        private IEnumerator<KeyValuePair<string, string>> GetInlineEnumerator()
        {
            if (_inlineCount > 0) yield return new KeyValuePair<string, string>(_key1, _value1);
            if (_inlineCount > 1) yield return new KeyValuePair<string, string>(_key2, _value2);
            if (_inlineCount > 2) yield return new KeyValuePair<string, string>(_key3, _value3);
        }
    }
}
