/*
 * List wrapper that sets each added child's parent property to the owner and hides null slots from
 * callers. Items carry their own index in a named int property, and the indexer and Replace use
 * that value instead of list position. Count, CopyTo and both enumerators skip nulls. IndexOf,
 * Insert, Contains, Remove and Clear go straight to the wrapped list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using static Pelrobex.Resources.GlobalResources;

namespace Pelrobex.Data.Repository.OM
{
    public class ParentReferencingList<T> : ICollection<T> 
    {
        private readonly PropertyInfo _indexProperty;
        private readonly IList<T> _list;
        private readonly object _parent;
        private readonly PropertyInfo _parentProperty;

        
        public ParentReferencingList (IList<T> list, object parent, string indexProperty, string parentProperty)
        {
            _list = list;
            _parent = parent;
            _parentProperty = typeof(T).GetProperty(parentProperty);
            _indexProperty = typeof(T).GetProperty(indexProperty);
        }

        //Overridden this to allow the iteration of a list containing null objects(this was blowing up with 'Non-Subtractable Type')
        public T this[int index] 
        {
            // Linear search for the non-null item whose index property equals the argument. For
            // example, index 3 returns the item whose property reads 3, wherever it sits in the
            // list.
            get
            {
                for (var indx = 0; indx < _list.Count; indx++)
                {
                    var thisItem = _list[indx];

                    if (thisItem != null && GetIndexValueFromObject(thisItem) == index)
                    {
                        return thisItem;
                    }
                }

                throw new ArgumentOutOfRangeException("Index is not a valid index in the ParentReferencingList.");
            }
        }

        public int IndexOf(T item)
        {
            return _list.IndexOf(item);
        }
        public void Insert(int index, T item)
        {
            SetParentValueToChild(item, _parent);
            _list.Insert(index, item);
        }
        /// <summary>
        /// Removes the item whose index property matches, not the item at that position. If no item
        /// matches, the indexer throws.
        /// </summary>
        public void RemoveAt(int index)
        {
            Remove(this[index]);
        }

        public void Add (T item)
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

        /// <summary>
        /// Nulls are skipped, so items pack into consecutive array slots starting at arrayIndex.
        /// </summary>
        public void CopyTo (T[] array, int arrayIndex)
        {
            foreach (var item in _list)
            {
                if (item == null)
                    continue;

                array[arrayIndex] = item;
                arrayIndex++;
            }
        }

        public int Count
        {
            get
            {
                var count = 0;

                foreach (var obj in _list)
                {
                    if (obj != null)
                    {
                        count ++;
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

        public bool Replace(T item)
        {
            // The item's index property is used as a position in the wrapped list, so an index of
            // 2 overwrites slot 2. A value outside the list throws from the wrapped list.
            var itemIdx = GetIndexValueFromObject(item);
            SetParentValueToChild(item, _parent);

            var removedItem = _list[itemIdx];

            // Returns true when an existing item was displaced and its parent cleared, and false
            // when the slot held null.
            if (removedItem != null)
            {
                SetParentValueToChild(removedItem, null);
                _list[itemIdx] = item;

                return true;
            }

            _list[itemIdx] = item;
            return false;
        }

        /// <summary>
        /// Iterates a snapshot taken before the caller's loop starts, so the wrapped list may
        /// change during iteration.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            var itemList = new List<T>();

            foreach (var item in _list)
            {
                //The following is to ensure null entries are not added to the list of items.
                //Sometimes, for example, an order may delete a line item during a save and the child entities revert to null
                if (item != null)
                    itemList.Add(item);
            }

            return itemList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            var itemList = new List<T>();

            foreach (var item in _list)
            {
                if (item != null)
                    itemList.Add(item);
            }

            return itemList.GetEnumerator();
        }

        private void SetParentValueToChild(T child, object value)
        {
            _parentProperty.SetValue(child, value, BindingFlags.Public, null, null, null);
        }

        /// <summary>
        /// The unboxing cast requires the named property to be an int.
        /// </summary>
        private int GetIndexValueFromObject(T item)
        {
            return (int)_indexProperty.GetValue(item, null);
        }
    }
}
