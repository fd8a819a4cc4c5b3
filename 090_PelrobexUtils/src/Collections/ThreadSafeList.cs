using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Utils.Collections
{
    /// <summary>
    /// A list whose members take a lock, so several threads can share it. Enumeration runs over a copy, safe while
    /// other threads write.
    /// </summary>
    public class ThreadSafeList<T> : IEnumerable<T>
    {
        private readonly List<T> _items = new List<T>();

        public T this[int index]
        {
            get { lock (_items) { return _items[index]; } }
        }

        public int Count { get { lock (_items) { return _items.Count; } } }

        public void AddRange(IEnumerable<T> items)
        {
            lock (_items) { _items.AddRange(items); }
        }

        public bool Remove(T item)
        {
            lock (_items) { return _items.Remove(item); }
        }

        public void Clear()
        {
            lock (_items) { _items.Clear(); }
        }

        public IEnumerator<T> GetEnumerator()
        {
            lock (_items) { return _items.ToList().GetEnumerator(); }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
