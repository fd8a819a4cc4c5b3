using System.Runtime.CompilerServices;
using System.Threading.Channels;

namespace Pelrobex.InternalServices.DataService.Extensions {
    /// <summary>
    /// Extension methods for batch processing from a ChannelReader
    /// </summary>
    public static class ChannelReaderExtensions {
        /// <summary>
        /// Reads items from the channel in batches, yielding a batch when either:
        /// - The specified time interval has elapsed since the first item of the batch was received
        /// - OR the maximum batch size has been reached
        /// </summary>
        /// <typeparam name="T">The type of items in the channel</typeparam>
        /// <param name="reader">The channel reader to read from</param>
        /// <param name="maxBatchSize">Maximum number of items to include in a batch</param>
        /// <param name="interval">Time interval to wait before yielding a batch</param>
        /// <param name="cancellationToken">Cancellation token to stop reading</param>
        /// <returns>An async enumerable of batches of items</returns>
        public static async IAsyncEnumerable<T[]> Batch<T>(
            this ChannelReader<T> reader,
            int maxBatchSize,
            TimeSpan interval,
            [EnumeratorCancellation] CancellationToken cancellationToken = default) {
            // The list is reused for every batch, so each batch is handed out as a copy made by
            // ToArray before the list is cleared.
            List<T> currentBatch = [];
            Task? intervalTask = null;
            // The interval is timed from the first item of a batch, not from the previous batch.
            // With a 5-second interval, an item at t=12s releases its batch by about t=17s even if
            // nothing else arrives.
            while (!cancellationToken.IsCancellationRequested) {
                // Start a new interval when we receive the first item
                if (currentBatch.Count == 0 && await reader.WaitToReadAsync(cancellationToken)) {
                    // Start a new interval for this batch
                    intervalTask = Task.Delay(interval, cancellationToken);
                    // Read the first item that triggered the interval
                    if (reader.TryRead(out var firstItem)) {
                        // When maxBatchSize is 1 or less, every item leaves here on its own and no
                        // interval wait is used.
                        currentBatch.Add(firstItem);
                        if (currentBatch.Count >= maxBatchSize) {
                            yield return currentBatch.ToArray();
                            currentBatch.Clear();
                            intervalTask = null;
                            continue;
                        }
                    }
                }
                // If we have an active interval, wait for either items or interval completion
                if (intervalTask != null) {
                    // This waits on both the reader and the delay, so a quiet channel cannot hold
                    // a partial batch past its interval.
                    var readTask = reader.WaitToReadAsync(cancellationToken).AsTask();
                    var completedTask = await Task.WhenAny(readTask, intervalTask);
                    // On cancellation, leave the loop so the partial batch is still handed out below.
                    if (cancellationToken.IsCancellationRequested)
                        break;
                    // When the delay wins, the pending wait is left as it is. The next loop asks
                    // the reader again.
                    if (completedTask == intervalTask) {
                        // Interval completed, yield the current batch
                        if (currentBatch.Count > 0) {
                            yield return currentBatch.ToArray();
                            currentBatch.Clear();
                        }
                        // Clearing the interval makes the next item start a fresh one in the first
                        // block.
                        intervalTask = null;
                        continue;
                    }
                    // New items arrived, continue reading
                    if (await readTask == false) {
                        // Channel completed, yield any remaining items and exit
                        if (currentBatch.Count > 0) {
                            yield return currentBatch.ToArray();
                            currentBatch.Clear();
                        }
                        yield break;
                    } else {
                        // This drains whatever is buffered right now without waiting. Once the
                        // buffer is empty, control goes back to WhenAny with the same interval.
                        while (reader.TryRead(out var item)) {
                            currentBatch.Add(item);
                            // If we've hit the max batch size, yield immediately
                            if (currentBatch.Count >= maxBatchSize) {
                                yield return currentBatch.ToArray();
                                currentBatch.Clear();
                                intervalTask = null; // Reset interval as we're yielding now
                                break;
                            }
                        }
                    }
                } else {
                    // This branch runs with an empty batch and no interval, for example after a
                    // size-triggered release. It ends the loop once the channel is completed.
                    if (await reader.WaitToReadAsync(cancellationToken) == false)
                        break;
                    while (reader.TryRead(out var item)) {
                        currentBatch.Add(item);
                        // If we've hit the max batch size, yield immediately
                        if (currentBatch.Count >= maxBatchSize) {
                            yield return currentBatch.ToArray();
                            currentBatch.Clear();
                            intervalTask = null; // Reset interval as we're yielding now
                            break;
                        }
                    }
                }
            }
            // Yield any remaining items when cancellation is requested
            if (currentBatch.Count > 0) {
                yield return currentBatch.ToArray();
            }
            // This throws only if cancellation was requested, so a plain channel completion ends
            // the sequence normally.
            cancellationToken.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// This works like Batch, but maxBatchSize counts all items across keys, and each release
        /// yields one grouping per key. With a limit of 4 and keys A, A, B, A, one release gives A
        /// with 3 items and B with 1. Groups come out in dictionary enumeration order.
        /// </summary>
        public static async IAsyncEnumerable<IGrouping<TKey, T>> BatchGroupBy<T, TKey>(
            this ChannelReader<T> reader,
            Func<T, TKey> keySelector,
            int maxBatchSize,
            TimeSpan interval,
            [EnumeratorCancellation] CancellationToken cancellationToken = default) {
            // Dictionary keys must not be null, so the keySelector has to return a non-null key
            // for every item.
            Dictionary<TKey, List<T>>? currentBatches = new Dictionary<TKey, List<T>>();
            int currentBatchSize = 0;
            Task? intervalTask = null;
            while (!cancellationToken.IsCancellationRequested) {
                // Start a new interval when we receive the first item
                if (currentBatchSize == 0 && await reader.WaitToReadAsync(cancellationToken)) {
                    // Start a new interval for this batch
                    intervalTask = Task.Delay(interval, cancellationToken);
                    // Read the first item that triggered the interval
                    if (reader.TryRead(out var firstItem)) {
                        // The key is computed once per item. The item order inside each key's list
                        // follows the read order.
                        var key = keySelector(firstItem);
                        // Get or create the list for this key
                        if (!currentBatches.TryGetValue(key, out var batch)) {
                            batch = [];
                            currentBatches[key] = batch;
                        }
                        batch.Add(firstItem);
                        // This total is kept separately from the dictionary so the limit check
                        // does not have to add up the list lengths.
                        currentBatchSize += 1;
                        // If the total item count reaches or exceeds the max batch size, yield all lists
                        if (currentBatchSize >= maxBatchSize) {
                            // Each grouping holds the list itself, not a copy. This is sound
                            // because Clear drops the dictionary entries without emptying the
                            // lists, and the next batch gets new lists.
                            foreach (var kvp in currentBatches)
                                yield return new Grouping<TKey, T>(kvp.Key, kvp.Value);
                            currentBatches.Clear();
                            currentBatchSize = 0;
                            intervalTask = null;
                            continue;
                        }
                    }
                }
                // If we have an active interval, wait for either items or interval completion
                if (intervalTask != null) {
                    var readTask = reader.WaitToReadAsync(cancellationToken).AsTask();
                    // The same interval race as in Batch applies here, so a single slow key cannot
                    // delay the other keys past the interval.
                    var completedTask = await Task.WhenAny(readTask, intervalTask);
                    // On cancellation, leave the loop so the buffered groups are still handed out below.
                    if (cancellationToken.IsCancellationRequested)
                        break;
                    if (completedTask == intervalTask) {
                        // Interval completed, yield all current lists
                        if (currentBatchSize > 0) {
                            foreach (var kvp in currentBatches)
                                yield return new Grouping<TKey, T>(kvp.Key, kvp.Value);
                            currentBatches.Clear();
                            // The size reset sits inside the check because, when the count is
                            // zero, the dictionary is already empty.
                            currentBatchSize = 0;
                        }
                        intervalTask = null;
                        continue;
                    }
                    // New items arrived, continue reading
                    if (await readTask == false) {
                        // Channel completed, yield any remaining items and exit
                        if (currentBatchSize > 0) {
                            foreach (var kvp in currentBatches)
                                yield return new Grouping<TKey, T>(kvp.Key, kvp.Value);
                            currentBatches.Clear();
                        }
                        yield break;
                    } else {
                        // The size limit is checked after every item, so a burst can end a release
                        // partway through the buffer. The remaining items start the next batch.
                        while (reader.TryRead(out var item)) {
                            var key = keySelector(item);

                            // Get or create the list for this key
                            if (!currentBatches.TryGetValue(key, out var batch)) {
                                batch = [];
                                currentBatches[key] = batch;
                            }
                            batch.Add(item);
                            currentBatchSize += 1;
                            // If the total item count reaches or exceeds the max batch size, yield all lists
                            if (currentBatchSize >= maxBatchSize) {
                                foreach (var kvp in currentBatches)
                                    yield return new Grouping<TKey, T>(kvp.Key, kvp.Value);
                                currentBatches.Clear();
                                currentBatchSize = 0;
                                intervalTask = null; // Reset interval as we're yielding now
                                break;
                            }
                        }
                    }
                } else {
                    // This branch covers an empty batch with no active interval and is where a
                    // completed channel leaves the loop.
                    if (await reader.WaitToReadAsync(cancellationToken) == false)
                        break;
                    while (reader.TryRead(out var item)) {
                        var key = keySelector(item);
                        // Get or create the list for this key
                        if (!currentBatches.TryGetValue(key, out var batch)) {
                            batch = [];
                            currentBatches[key] = batch;
                        }
                        batch.Add(item);
                        currentBatchSize += 1;
                        // If the total item count reaches or exceeds the max batch size, yield all lists
                        if (currentBatchSize >= maxBatchSize) {
                            foreach (var kvp in currentBatches)
                                yield return new Grouping<TKey, T>(kvp.Key, kvp.Value);
                            currentBatches.Clear();
                            currentBatchSize = 0;
                            intervalTask = null; // Reset interval as we're yielding now
                            break;
                        }
                    }
                }
            }
            // Yield any remaining items when cancellation is requested
            if (currentBatchSize > 0) {
                // The leftover groups are flushed before the cancellation exception, so items
                // already read are still handed out.
                foreach (var kvp in currentBatches)
                    yield return new Grouping<TKey, T>(kvp.Key, kvp.Value);
            }
            cancellationToken.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// This is a thin wrapper that enumerates the given sequence each time, with no copy taken
        /// at construction.
        /// </summary>
        private class Grouping<TKey, TElement>(TKey key, IEnumerable<TElement> elements) : IGrouping<TKey, TElement> {
            private readonly TKey _key = key;
            private readonly IEnumerable<TElement> _elements = elements;
            public TKey Key => _key;
            public IEnumerator<TElement> GetEnumerator() => _elements.GetEnumerator();
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
