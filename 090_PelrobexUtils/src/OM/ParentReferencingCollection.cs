/*
 * Wraps an existing collection. On Add, it writes the owning parent into each item's
 * back-reference property, which is found by name through reflection, before storing the item.
 * Every other member forwards straight to the wrapped collection.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Pelrobex.Utils.OM
{
    /// <summary>
    /// A collection of child entities that sets each child's back-reference to the owning parent as
    /// the child is added, so the mapped inverse side is always filled in.
    /// </summary>
    public class ParentReferencingCollection<T> : ICollection<T>
    {
        private readonly ICollection<T> _collection;
        private readonly object _parent;
        private readonly PropertyInfo _parentProperty;

        public ParentReferencingCollection(ICollection<T> collection, object parent, string parentProperty)
        {
            _collection = collection;
            _parent = parent;
            // Resolved once by name. It must be a public instance property of T that accepts the
            // parent object, or Add fails.
            _parentProperty = typeof(T).GetProperty(parentProperty);
        }

        public void Add(T item)
        {
            // Set before the item is stored, so the item already points at its parent when the
            // wrapped collection receives it.
            _parentProperty.SetValue(item, _parent, null);
            _collection.Add(item);
        }

        public void Clear()
        {
            _collection.Clear();
        }

        public bool Contains(T item)
        {
            return _collection.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _collection.CopyTo(array, arrayIndex);
        }

        public bool Remove(T item)
        {
            // Remove and Clear leave the removed items' back-reference pointing at the parent.
            return _collection.Remove(item);
        }

        public int Count
        {
            get { return _collection.Count; }
        }

        public bool IsReadOnly
        {
            get { return _collection.IsReadOnly; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _collection.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
