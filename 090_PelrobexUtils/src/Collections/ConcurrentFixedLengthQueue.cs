/*
 * Wraps a ConcurrentQueue that holds at most Size items by dropping items from the front after
 * each Enqueue, so the newest items survive. Dequeue, peek and enumeration pass straight through
 * to the inner queue, and enumeration uses that queue's point-in-time snapshot.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Pelrobex.Utils.Collections
{
    public class ConcurrentFixedLengthQueue<T> : IEnumerable<T>
    {
        private readonly ConcurrentQueue<T> _queue = new ConcurrentQueue<T>();

        public ConcurrentFixedLengthQueue(int size)
        {
            if (size <= 0)
                throw new ArgumentOutOfRangeException(nameof(size), "Size must be greater than zero.");

            Size = size;
        }

        public int Size { get; private set; }

        public int Count => _queue.Count;

        public void Enqueue(T item)
        {
            _queue.Enqueue(item);

            // Remove excess items (enforce fixed length)
            while (_queue.Count > Size)
            {
                // Example: with Size 3 holding 1, 2, 3, enqueuing 4 removes 1 and leaves 2, 3, 4.
                _queue.TryDequeue(out _);
            }
        }

        public bool TryDequeue(out T result)
        {
            return _queue.TryDequeue(out result);
        }

        public bool TryPeek(out T result)
        {
            return _queue.TryPeek(out result);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _queue.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
