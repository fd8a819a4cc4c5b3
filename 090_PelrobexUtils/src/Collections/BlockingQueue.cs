using System.Collections.Generic;
using System.Threading;

namespace Pelrobex.Utils.Collections
{
    /// <summary>
    /// A first-in first-out queue shared by producer and consumer threads: Dequeue waits while the
    /// queue is empty, and Enqueue waits while it holds <c>size</c> items (a size of 0 or less never
    /// blocks the producer).
    /// </summary>
    public class BlockingQueue<T>
    {
        private readonly Queue<T> _queue = new Queue<T>();
        private readonly int _size;

        public BlockingQueue(int size)
        {
            _size = size;
        }

        public int Count
        {
            get { lock (_queue) { return _queue.Count; } }
        }

        public void Enqueue(T item)
        {
            lock (_queue)
            {
                while (_size > 0 && _queue.Count >= _size)
                {
                    Monitor.Wait(_queue);
                }
                _queue.Enqueue(item);
                // Wakes waiting consumers and producers alike; each rechecks its own condition.
                Monitor.PulseAll(_queue);
            }
        }

        public T Dequeue()
        {
            lock (_queue)
            {
                while (_queue.Count == 0)
                {
                    Monitor.Wait(_queue);
                }
                T item = _queue.Dequeue();
                Monitor.PulseAll(_queue);
                return item;
            }
        }
    }
}
