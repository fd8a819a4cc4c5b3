using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Pelrobex.Utils.FileSystem.Common;

namespace Pelrobex.Utils.FileSystem.Windows
{
    /// <summary>
    /// Adapts a native <see cref="FileSystemWatcher"/> to the uniform change-source contract
    /// (<see cref="IWatcherChangeSource"/>) consumed by <see cref="WindowsFileSystemWatcher"/>.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This type converts <see cref="FileSystemWatcher"/>'s four change events into
    /// <see cref="WatcherChange"/> values. A native overflow or error is surfaced to the watcher as an
    /// <see cref="IOException"/> from <see cref="PollAsync"/>. The checkpoint passed to
    /// <see cref="PollAsync"/> is returned unchanged because <see cref="FileSystemWatcher"/> offers no
    /// durable cursor; committing is a no-op.
    /// </para>
    /// </remarks>
    internal sealed class FileSystemWatcherChangeSource : IWatcherChangeSource, IDisposable
    {
        /// <summary>
        /// Used both as the inner-less fault message and as the message of the IOException thrown
        /// from PollAsync, so every surfaced watcher error carries the same text.
        /// </summary>
        private const string WATCHER_ERROR_MESSAGE = "The Windows file-system watcher reported an error; some changes may have been lost.";

        /// <summary>
        /// A sentinel compared by reference only; it wakes a blocked Take so a pending error is
        /// seen, and AddReal keeps it out of every batch, so its field values never reach the
        /// watcher.
        /// </summary>
        private static readonly WatcherChange ERROR_MARKER = new WatcherChange(WatcherChangeTypes.Changed, string.Empty, string.Empty);

        // The native watcher and the path it watches; the watcher stays null when built by the
        // internal parameterless constructor.
        private readonly FileSystemWatcher _watcher;
        private readonly string _directory;

        // The produce/consume queue: native events enqueue, PollAsync blocks and drains.
        private readonly BlockingCollection<WatcherChange> _changes = new BlockingCollection<WatcherChange>();

        // A native overflow or error is held here and surfaced as an IOException the next time
        // the watcher polls.
        private volatile Exception _error = null;

        /// <summary>
        /// 0 or 1, flipped by Interlocked.Exchange so Dispose runs its teardown only once even when
        /// called concurrently.
        /// </summary>
        private int _disposed = 0;

        /// <summary>
        /// Builds the adapter over a native <see cref="FileSystemWatcher"/> rooted at
        /// <paramref name="path"/>.
        /// </summary>
        /// <param name="path">The directory to watch.</param>
        /// <param name="includeSubdirectories">Whether the native watcher observes the whole subtree.</param>
        /// <param name="notifyFilter">Which changes the native watcher reports.</param>
        /// <param name="internalBufferSize">
        /// The native watcher's internal buffer size in bytes; ignored when zero or negative.
        /// </param>
        internal FileSystemWatcherChangeSource(string path,
                                               bool includeSubdirectories,
                                               NotifyFilters notifyFilter,
                                               int internalBufferSize)
        {
            // A null path becomes empty so the changes built by the event handlers never carry a
            // null directory.
            _directory = path ?? string.Empty;
            _watcher   = new FileSystemWatcher
            {
                Path                  = _directory,
                IncludeSubdirectories = includeSubdirectories,
                NotifyFilter          = notifyFilter
            };

            // Zero or negative keeps the native default buffer size.
            if (internalBufferSize > 0)
                _watcher.InternalBufferSize = internalBufferSize;

            _watcher.Created += OnCreated;
            _watcher.Changed += OnChanged;
            _watcher.Deleted += OnDeleted;
            _watcher.Renamed += OnRenamed;
            _watcher.Error   += OnError;

            // Raising is enabled only after every handler is attached, so no native event can
            // arrive unhandled.
            _watcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Builds an inert source (no native watcher) used to drive the adapter directly in tests via
        /// <see cref="Enqueue"/> and <see cref="Fault"/>.
        /// </summary>
        internal FileSystemWatcherChangeSource()
        {
            _directory = string.Empty;
            // _watcher stays null and Dispose skips the native teardown.
        }

        /// <summary>
        /// Blocks until at least one native event is available, then drains every
        /// event queued behind it so the watcher coalesces the whole burst in one pass.
        /// </summary>
        /// <param name="checkpoint">Passed through unchanged: Windows offers no durable cursor.</param>
        /// <param name="cancellationToken">Propagates stop signals into the blocking dequeue.</param>
        /// <returns>A task yielding the next batch.</returns>
        // BlockingCollection.Take blocks until an event arrives (or cancellation).
        public Task<WatcherChangeBatch> PollAsync(string checkpoint, CancellationToken cancellationToken)
        {
            // Throws OperationCanceledException on cancellation, and throws once Dispose has
            // disposed the collection.
            WatcherChange first = _changes.Take(cancellationToken);

            List<WatcherChange> changes = new List<WatcherChange>();
            AddReal(changes, first);

            while (_changes.TryTake(out WatcherChange next))
                AddReal(changes, next);

            // An error is thrown only on a drain with no real events, so changes that were already
            // queued are handed over before the failure is reported.
            if (_error != null && changes.Count == 0)
            {
                Exception error = _error;
                // Cleared before throwing so one native error is reported once, not on every later
                // poll.
                _error = null;

                throw new IOException(WATCHER_ERROR_MESSAGE, error);
            }

            // Real events and a pending error arrived together: the events go out now, and a fresh
            // marker guarantees the next Take wakes up and throws. With events A and B plus an
            // error, this poll returns [A, B] and the next poll throws.
            if (_error != null)
            {
                // Surface the error on the next poll, after the real events of this drain.
                TryEnqueue(ERROR_MARKER);
            }

            // The batch may be empty when only error markers were drained and the error was
            // already consumed.
            return Task.FromResult(new WatcherChangeBatch(changes, checkpoint));
        }

        /// <summary>No-op: there is no durable cursor to advance; committing cannot fail.</summary>
        /// <param name="batch">Ignored.</param>
        /// <param name="cancellationToken">Ignored.</param>
        /// <returns>A completed task.</returns>
        public Task CommitAsync(WatcherChangeBatch batch, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Produces one change into the queue, the shared path for native events and for tests.
        /// </summary>
        /// <param name="change">The change to enqueue.</param>
        internal void Enqueue(WatcherChange change)
        {
            TryEnqueue(change);
        }

        /// <summary>
        /// Surfaces a native failure the next time the watcher polls.
        /// </summary>
        /// <param name="exception">The fault; replaced by a generic <see cref="IOException"/> when null.</param>
        internal void Fault(Exception exception)
        {
            // The error is stored before the marker is queued, so a poll woken by the marker
            // always sees it.
            _error = exception ?? new IOException(WATCHER_ERROR_MESSAGE);
            TryEnqueue(ERROR_MARKER);
        }

        /// <summary>
        /// Disables native event delivery and releases the native watcher.
        /// </summary>
        public void Dispose()
        {
            // A second Dispose returns here without touching the already disposed collection.
            if (Interlocked.Exchange(ref _disposed, 1) != 0)
                return;

            if (_watcher != null)
            {
                try
                {
                    // Delivery stops and handlers are detached before the native dispose, so fewer
                    // late events race the teardown below.
                    _watcher.EnableRaisingEvents = false;
                    _watcher.Created -= OnCreated;
                    _watcher.Changed -= OnChanged;
                    _watcher.Deleted -= OnDeleted;
                    _watcher.Renamed -= OnRenamed;
                    _watcher.Error   -= OnError;

                    _watcher.Dispose();
                }
                catch (Exception)
                {
                    // Teardown of the native watcher must never throw on Dispose.
                }
            }

            // Completing first makes a late producer see IsAddingCompleted and skip Add rather
            // than hit a disposed collection.
            _changes.CompleteAdding();
            _changes.Dispose();
        }

        private void OnCreated(object sender, FileSystemEventArgs e)
        {
            // The name is relative to the watched directory and may include subfolders when the
            // subtree is watched.
            Enqueue(new WatcherChange(WatcherChangeTypes.Created, _directory, e.Name));
        }

        private void OnChanged(object sender, FileSystemEventArgs e)
        {
            Enqueue(new WatcherChange(WatcherChangeTypes.Changed, _directory, e.Name));
        }

        private void OnDeleted(object sender, FileSystemEventArgs e)
        {
            Enqueue(new WatcherChange(WatcherChangeTypes.Deleted, _directory, e.Name));
        }

        private void OnRenamed(object sender, RenamedEventArgs e)
        {
            // Carries both names so the consumer can match the old path to the new one.
            Enqueue(new WatcherChange(WatcherChangeTypes.Renamed, _directory, e.Name, e.OldName));
        }

        private void OnError(object sender, ErrorEventArgs e)
        {
            Fault(e.GetException());
        }

        private void TryEnqueue(WatcherChange change)
        {
            try
            {
                // The check and the Add can race with Dispose; the catch below covers the gap.
                if (!_changes.IsAddingCompleted)
                    _changes.Add(change);
            }
            catch (InvalidOperationException)
            {
                // The collection was completed while an event was being produced; the event is dropped.
            }
        }

        private static void AddReal(List<WatcherChange> list, WatcherChange change)
        {
            // Reference comparison keeps a real change with identical field values from being
            // mistaken for the marker.
            if (!ReferenceEquals(change, ERROR_MARKER))
                list.Add(change);
        }
    }
}
