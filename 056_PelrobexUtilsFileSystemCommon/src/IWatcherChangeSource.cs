namespace Pelrobex.Utils.FileSystem.Common;

/// <summary>
/// A durable source of change notifications which supports safe retry via checkpoints.
/// </summary>
public interface IWatcherChangeSource : IDisposable
{
	/// <summary>
	/// Polls for the next batch of changes, starting from the given checkpoint (or from the beginning
	/// of the available feed when the checkpoint is null). An empty batch signals that there is nothing
	/// new right now rather than that the feed has finished.
	/// </summary>
	Task<WatcherChangeBatch> PollAsync(string checkpoint, CancellationToken cancellationToken);

	/// <summary>
	/// Acknowledges that a batch has been successfully processed, allowing the underlying feed to
	/// discard the underlying messages. Must not be called until the consumer has finished processing
	/// the batch, or the underlying messages will be lost.
	/// </summary>
	Task CommitAsync(WatcherChangeBatch batch, CancellationToken cancellationToken);
}
