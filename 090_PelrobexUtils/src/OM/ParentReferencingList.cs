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
    /// <typeparam name="T">The child type that stores the index and whose ParentProperty needs
    /// set when added to this collection.</typeparam>
    public class ParentReferencingList<T> : ICollection<T>
    {
        private readonly PropertyInfo _indexProperty;
        private readonly IList<T> _list;
        private readonly object _parent;
        private readonly PropertyInfo _parentProperty;

        /// <summary>
        /// Property names are resolved once by reflection on T. The index property must hold an
        /// int, because GetIndexValueFromObject casts to int.
        /// </summary>
        public ParentReferencingList(IList<T> list, object parent, string indexProperty, string parentProperty)
        {
            _list = list;
            _parent = parent;
            _parentProperty = typeof (T).GetProperty(parentProperty);
            _indexProperty = typeof (T).GetProperty(indexProperty);
        }

        public T this[int index]
        {
            /* Modified to accomodate NHibernate fetch behaviour for lists.  So now instead of accessing the list by its index it just returns the
             * first item that corresponds to the index, as NHibernate associates non-existent (fetched) items as null objects.  At least for incoming/fetched lists.
             */
            get
            {
                // Scans from the start and returns the first non-null item whose index property
                // equals index. The item's position in the list is irrelevant.
                for (int i = 0; i < _list.Count; i++)
                {
                    T t = _list[i];
                    if (t != null)
                    {
                        if (GetIndexValueFromObject(t) == index)
                        {
                            return t;
                        }
                    }
                }
                // No match throws rather than returning a default value.
                throw new ArgumentOutOfRangeException("Index is not a valid index in the ParentReferencingList.");
            }
        }

        public int IndexOf(T item)
        {
            // Returns the position in the raw list, which counts null slots. It can therefore
            // differ from the item's index property.
            return _list.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            SetParentValueToChild(item, _parent);
            _list.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            // Finds the item by its index property, not by its position, then removes that item.
            Remove(this[index]);
        }

        public void Add(T item)
        {
            SetParentValueToChild(item, _parent);
            _list.Add(item);
        }

        public void Clear()
        {
            _list.Clear();
        }

        public bool Contains(T item)
        {
            return _list.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            foreach (var t in _list)
            {
                // Null slots are skipped, so the array only needs room for Count non-null items.
                if (t == null)
                {
                    continue;
                }
                array[arrayIndex] = t;
                arrayIndex++;
            }
        }

        public int Count
        {
            /* Modified for accompdate NHibernate fetch behaviour for lists */
            get
            {
                // Counts non-null entries only, so a raw list [a, null, b] gives 2.
                var count = 0;
                foreach (var t in _list)
                {
                    if (t != null)
                    {
                        count++;
                    }
                }

                return count;
            }
        }

        public bool IsReadOnly
        {
            get { return _list.IsReadOnly; }
        }

        public bool Remove(T item)
        {
            return _list.Remove(item);
        }

        /// <summary>
        /// Replaces an already existing element by its index.
        /// </summary>
        /// <param name="item">The element to replace the existing one.</param>
        /// <returns>Returns true if the item was replaced, otherwise false.</returns>
        public bool Replace(T item)
        {
            // The item's index property is used as a raw list position, so that slot must already
            // exist. The new item's parent is set before the slot is read.
            var index = GetIndexValueFromObject(item);
            SetParentValueToChild(item, _parent);
            var oldItem = _list[index];
            if (oldItem != null)
            {
                // The displaced item is detached by clearing its parent.
                SetParentValueToChild(oldItem, null);
                _list[index] = item;
                return true;
            }

            // Filling a null slot returns false, because nothing was replaced.
            _list[index] = item;
            return false;
        }

        //NHibernate fetches lists that may hold null entries; these are skipped when enumerating.
        public IEnumerator<T> GetEnumerator()
        {
            // Returns a snapshot, so changing the list during enumeration does not disturb the
            // loop.
            var copy = new List<T>();
            foreach (var t in _list)
            {
                if (t != null)
                {
                    copy.Add(t);
                }
            }

            return copy.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            var copy = new List<T>();
            foreach (var t in _list)
            {
                if (t != null)
                {
                    copy.Add(t);
                }
            }

            return copy.GetEnumerator();
        }

        private void SetParentValueToChild(T child, object value)
        {
            // Passing null clears the child's parent reference.
            _parentProperty.SetValue(child, value, BindingFlags.Public, null, null, null);
        }

        private int GetIndexValueFromObject(T item)
        {
            return (int) _indexProperty.GetValue(item, null);
        }
    }
}
