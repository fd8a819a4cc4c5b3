using System;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Utils.FileSystem.Common;

namespace Pelrobex.Utils.FileSystem.OneDrive
{
    /// <summary>
    /// An <see cref="IWatcherChangeSource"/> that turns pages of a OneDrive delta query into uniform <see cref="WatcherChange"/> batches. Each poll resumes from the given checkpoint (delta token) and returns the changes plus the next delta token to persist.
    /// </summary>
    public sealed class OneDriveDeltaChangeSource : IWatcherChangeSource, IDisposable
    {
        private readonly Func<string, CancellationToken, Task<OneDriveDeltaPage>> _deltaQuery;

        public OneDriveDeltaChangeSource(Func<string, CancellationToken, Task<OneDriveDeltaPage>> deltaQuery)
        {
            _deltaQuery = deltaQuery ?? throw new System.ArgumentNullException(nameof(deltaQuery));
        }

        /// <inheritdoc />
        public async Task<WatcherChangeBatch> PollAsync(string checkpoint, CancellationToken cancellationToken)
        {
            // A null page from the query is treated as an empty page with no delta token and no
            // further pages.
            OneDriveDeltaPage page = await _deltaQuery(checkpoint, cancellationToken).ConfigureAwait(false) ?? OneDriveDeltaPage.Empty;
            return new WatcherChangeBatch(page.Changes, page.DeltaToken, page.HasMore);
        }

        /// <inheritdoc />
        public Task CommitAsync(WatcherChangeBatch batch, CancellationToken cancellationToken)
        {
            // Nothing to acknowledge: progress is carried by the delta token the caller persists
            // from the batch.
            return Task.CompletedTask;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// One normalized page of a OneDrive delta read: the changes plus the next delta token to persist, and whether more pages follow.
    /// </summary>
    public sealed class OneDriveDeltaPage
    {
        public OneDriveDeltaPage(System.Collections.Generic.IReadOnlyList<WatcherChange> changes, string deltaToken, bool hasMore = false)
        {
            // Null changes become an empty list so consumers can enumerate without a null check.
            Changes = changes ?? System.Array.Empty<WatcherChange>();
            DeltaToken = deltaToken;
            HasMore = hasMore;
        }

        /// <summary>The ordered <see cref="WatcherChange"/> records in this page.</summary>
        public System.Collections.Generic.IReadOnlyList<WatcherChange> Changes { get; }

        /// <summary>The next delta token (<c>deltaLink</c>) to persist; null when no checkpoint is available.</summary>
        public string DeltaToken { get; }

        /// <summary>True when more pages follow this one.</summary>
        public bool HasMore { get; }

        /// <summary>
        /// Shared instance; its change list is a cached empty array.
        /// </summary>
        public static readonly OneDriveDeltaPage Empty = new OneDriveDeltaPage(System.Array.Empty<WatcherChange>(), null);
    }
}
