namespace Pelrobex.Data.Transform.HttpListener.Throttling
{
    /// <summary>
    /// One fixed window: the moment it opened and the requests admitted since. A start and a count
    /// rather than a collection of timestamps, so a flood of requests costs no extra memory.
    /// </summary>
    public readonly struct ThrottleCounter
    {
        public ThrottleCounter(DateTime windowStart, long totalRequests)
        {
            WindowStart = windowStart;
            TotalRequests = totalRequests;
        }

        public DateTime WindowStart { get; }

        public long TotalRequests { get; }
    }

    /// <summary>
    /// Process wide fixed window request counters. Each key owns its window independently.
    /// </summary>
    public class ThrottleCounterStore
    {
        private const int PRUNE_THRESHOLD = 1024;

        private readonly Dictionary<string, ThrottleCounter> _counters = new();
        private readonly object _sync = new();
        private readonly TimeProvider _timeProvider;

        public ThrottleCounterStore(TimeProvider timeProvider)
        {
            _timeProvider = timeProvider;
        }

        /// <summary>
        /// Records one request against the window of the given key, opening a fresh window once the
        /// previous one has elapsed. Returns the window with the count including this request.
        /// </summary>
        public ThrottleCounter Increment(string key, TimeSpan window)
        {
            var utcNow = _timeProvider.GetUtcNow().UtcDateTime;

            lock (_sync)
            {
                ThrottleCounter counter;

                // An inclusive bound, so a request arriving exactly at the window end still counts
                // in the old window.
                if (_counters.TryGetValue(key, out var existing) && existing.WindowStart + window >= utcNow)
                {
                    counter = new ThrottleCounter(existing.WindowStart, existing.TotalRequests + 1);
                }
                else
                {
                    counter = new ThrottleCounter(utcNow, 1);
                }

                /* Only keys with elapsed windows are dropped, so every live counter stays reachable and
                   bounded growth never changes a throttling decision; windows reopen on demand. */
                if (_counters.Count >= PRUNE_THRESHOLD)
                {
                    PruneExpired(window, utcNow);
                }

                _counters[key] = counter;

                return counter;
            }
        }

        private void PruneExpired(TimeSpan window, DateTime utcNow)
        {
            // Materialised with ToList before removing, because the dictionary cannot change while
            // it is being enumerated.
            var expired = _counters.Where(entry => entry.Value.WindowStart + window < utcNow).Select(entry => entry.Key).ToList();

            foreach (var key in expired)
            {
                _counters.Remove(key);
            }
        }
    }
}
