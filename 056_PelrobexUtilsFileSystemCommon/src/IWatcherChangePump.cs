namespace Pelrobex.Utils.FileSystem.Common;

/// <summary>
/// A change feed reader shared between one or more watchers. A single pump is expected to run one
/// underlying poll loop and dispatch each change to every subscriber, rather than running a separate
/// poll loop per watcher.
/// </summary>
public interface IWatcherChangePump : IDisposable
{
	/// <summary>
	/// Subscribes a callback to receive changes. Disposing the returned handle unsubscribes the
	/// callback; once the last subscriber unsubscribes the underlying poll loop may be stopped.
	/// </summary>
	IDisposable Subscribe(Action<WatcherChange> onChange, Action<Exception> onError);
}
