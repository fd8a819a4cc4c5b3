/*
 * Keeps recent transform events in a concurrent queue of fixed capacity and stamps each with a
 * number from a shared counter. Add increments the counter atomically, so numbers start at 1 and
 * are never reused. GetEventsSince lets clients catch up by returning the held entries above a
 * given number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelrobex.Utils.Collections;

namespace Pelrobex.InternalServices.AuditLog.Services
{
    public class TransformEventCache : ITransformEventCache
    {
        private readonly ConcurrentFixedLengthQueue<TransformEventCacheEntry> _queue;
        private long _currentSequence;

        public TransformEventCache(int maxSize)
        {
            _queue = new ConcurrentFixedLengthQueue<TransformEventCacheEntry>(maxSize);
        }

        public long CurrentSequence => Interlocked.Read(ref _currentSequence);

        public void Add(TransformEventWorkItem item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            long seq = Interlocked.Increment(ref _currentSequence);

            var entry = new TransformEventCacheEntry
            {
                Sequence = seq,
                Event = item
            };

            _queue.Enqueue(entry);
        }

        public List<TransformEventCacheEntry> GetEventsSince(long lastSequence)
        {
            // A lastSequence of 0 returns every entry the queue still holds.
            return _queue.Where(entry => entry.Sequence > lastSequence).ToList();
        }
    }
}
