namespace Pelrobex.Utils.FileSystem.Common;

/// <summary>
/// The result of a single poll of a change source, along with the checkpoint to resume from and
/// whether more changes are immediately available. The checkpoint must only be advanced once the
/// consumer has successfully processed the batch, so that a crash or failure before processing
/// completes replays the same changes rather than losing them.
/// </summary>
public sealed class WatcherChangeBatch
{
	public WatcherChangeBatch(IReadOnlyList<WatcherChange> changes, string checkpoint = null, bool hasMore = false, object state = null)
	{
		// A null change list becomes empty, so consumers can always read Count.
		Changes = changes ?? Array.Empty<WatcherChange>();
		Checkpoint = checkpoint;
		HasMore = hasMore;
		State = state;
	}

	/// <summary>
	/// An empty batch, used in place of a missing poll result.
	/// </summary>
	public static readonly WatcherChangeBatch Empty = new(Array.Empty<WatcherChange>());

	public IReadOnlyList<WatcherChange> Changes { get; }

	public string Checkpoint { get; }

	/// <summary>
	/// When true more changes are immediately available and the next poll should not wait for the
	/// configured poll interval, allowing the consumer to drain a backlog at full speed.
	/// </summary>
	public bool HasMore { get; }

	/// <summary>
	/// Opaque to the poll loops shown here; it is handed back unchanged when the batch is passed to
	/// CommitAsync.
	/// </summary>
	public object State { get; }
}
