namespace Pelrobex.Utils.FileSystem.Common;

/// <summary>
/// A change source which never reports any changes. Used when no change feed is configured, keeping
/// the watcher's start/stop/dispose lifecycle uniform regardless of whether a feed is attached.
/// </summary>
public sealed class NullWatcherChangeSource : IWatcherChangeSource
{
	public Task<WatcherChangeBatch> PollAsync(string checkpoint, CancellationToken cancellationToken)
	{
		// Echoes the caller's checkpoint back unchanged, so the poll loop never sees a new
		// checkpoint to save.
		return Task.FromResult(new WatcherChangeBatch(Array.Empty<WatcherChange>(), checkpoint));
	}

	public Task CommitAsync(WatcherChangeBatch batch, CancellationToken cancellationToken)
	{
		return Task.CompletedTask;
	}

	public void Dispose()
	{
	}
}
