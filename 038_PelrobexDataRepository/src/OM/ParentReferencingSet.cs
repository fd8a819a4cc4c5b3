/*
 * Wraps another ISet<T> so that items entering through Add, UnionWith or SymmetricExceptWith get a
 * back-reference to a fixed parent object. The reference is written by reflection into a named
 * property of T. All other operations, including Remove, Clear, IntersectWith and ExceptWith, pass
 * straight to the wrapped set and leave that property untouched, so removed items still point at
 * the parent. Enumeration works on a copy of the wrapped set with null entries dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Pelrobex.Data.Repository.OM
{
    /// <summary>
    /// There are occasions when we want a set returned that trackes back to it's parent.
    /// For example where RetrieveWith(k => j.ChildObjects, k => k.ParentReference) etc.
    /// Make sure you adjust both the key and the foreign key mapping as
    /// in this example jealously - because otherwise NH will try to retrieve back down
    /// the items it finds in the parent set.
    /// </summary>    
    public class ParentReferencingSet<T> : ISet<T>
    {
        private readonly ISet<T> _set;
        private readonly object _parent;
        private readonly PropertyInfo _parentProperty;

        public ParentReferencingSet(ISet<T> set, object parent, string parentProperty)
        {
            _set = set;
            _parent = parent;
            // GetProperty finds only a public property with exactly this name. If there is none,
            // it returns null, and the first parenting add throws a NullReferenceException instead
            // of the constructor failing.
            _parentProperty = typeof(T).GetProperty(parentProperty);
        }

        public bool Add(T item)
        {
            // An item already present is neither re-parented nor re-added, and false is returned.
            if (_set.Contains(item))
            {
            	return false;            	
            }            
			SetParentValueToChild(item, this._parent);
			_set.Add(item);
			return true;
        }

        void ICollection<T>.Add(T item)
        {
            // Unlike the bool Add, this explicit ICollection path does not check Contains first.
            // An item already in the set therefore still has its parent property overwritten
            // before the wrapped Add is called.
            SetParentValueToChild(item, this._parent);
            _set.Add(item);
        }

        public void Clear()
        {
            _set.Clear();
        }

        public bool Contains(T item)
        {
            return _set.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _set.CopyTo(array, arrayIndex);
        }

        public bool Remove(T item)
        {
            return _set.Remove(item);
        }

        public void UnionWith(IEnumerable<T> other)
        {
            // A null argument counts as an empty sequence here and in IntersectWith, ExceptWith
            // and SymmetricExceptWith. The Is...Of, Overlaps and SetEquals methods pass null on to
            // the wrapped set.
            if (other == null)
                return;
            foreach (T d in other)
                if (!_set.Contains(d))
                {                	
                    SetParentValueToChild(d, this._parent);
                    _set.Add(d);
                }
        }

        public void IntersectWith(IEnumerable<T> other)
        {
            if (other == null)
                return;
            _set.IntersectWith(other);
        }

        public void ExceptWith(IEnumerable<T> other)
        {
             if (other == null)
                return;
            _set.ExceptWith(other);
        }

        public void SymmetricExceptWith(IEnumerable<T> other)
        {
            if (other == null)
                return;
            // Each element of other is toggled in turn: absent ones are parented and added,
            // present ones are removed. So a value listed twice in other is added and then removed
            // again.
            foreach (T d in other)
                if (!_set.Contains(d))
                {                	
                    SetParentValueToChild(d, this._parent);
                    _set.Add(d);
                }
                else
                {
                    _set.Remove(d);
                }
        }

        public int Count
        {
            get { return _set.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool IsSubsetOf(IEnumerable<T> other)
        {
            return _set.IsSubsetOf(other);
        }

        public bool IsSupersetOf(IEnumerable<T> other)
        {
            return _set.IsSupersetOf(other);
        }

        public bool IsProperSupersetOf(IEnumerable<T> other)
        {
            return _set.IsProperSupersetOf(other);
        }

        public bool IsProperSubsetOf(IEnumerable<T> other)
        {
            return _set.IsProperSubsetOf(other);
        }

        public bool Overlaps(IEnumerable<T> other)
        {
            return _set.Overlaps(other);
        }

        public bool SetEquals(IEnumerable<T> other)
        {
            return _set.SetEquals(other);
        }

        public IEnumerator<T> GetEnumerator()
        {            
            // Copying into a List first lets the caller add or remove items during enumeration
            // without touching the wrapped set's own enumerator. Nulls are skipped, so a set
            // holding a, null and b reports Count 3 but yields only 2 items.
            var e = new List<T>();
            foreach (var item in _set)
            {
                if(!ReferenceEquals(item,null))
                    e.Add(item);
        	}
        	return e.GetEnumerator();
        }        

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {            
            var e = new List<T>();
            foreach (var item in _set)
            {
                if(!ReferenceEquals(item,null))
                    e.Add(item);
        	}
        	return e.GetEnumerator();
        }

        private void SetParentValueToChild(T child, object value)
        {
            _parentProperty.SetValue(child, value, BindingFlags.Public, null, null, null);
        }
    }
}
