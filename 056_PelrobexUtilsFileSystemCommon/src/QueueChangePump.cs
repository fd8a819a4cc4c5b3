/*
 * Runs one background poll loop over a change source made by a factory, and hands each change to
 * every current subscriber. The first subscription starts the loop, and the last unsubscribe or
 * Dispose cancels it. Each run creates its own source and disposes it on exit. In each iteration
 * the pump dispatches the batch, then commits it, then saves its checkpoint. Errors go to every
 * subscriber's error callback.
 */
namespace Pelrobex.Utils.FileSystem.Common;

/// <summary>
/// Runs a single poll loop over an <see cref="IWatcherChangeSource"/> and fans the resulting changes
/// out to any number of subscribers. Used to share one change feed across many watchers rather than
/// running a separate poll loop per watcher.
/// </summary>
public sealed class QueueChangePump : IWatcherChangePump
{
	private const int STOP_TIMEOUT_MS = 10_000;
	private const int MIN_ERROR_BACKOFF_SECONDS = 1;
	private const int MAX_ERROR_BACKOFF_SECONDS = 60;

	private readonly Func<IWatcherChangeSource> _sourceFactory;
	private readonly TimeSpan _pollInterval;
	private readonly IWatcherCheckpointStore _checkpointStore;
	private readonly string _checkpointKey;
	private readonly object _syncLock = new();
	private readonly List<Subscription> _subscriptions = new();
	/// <summary>
	/// Set to true inside the loop's async flow, so Unsubscribe can tell when it is running from
	/// one of the loop's own dispatch callbacks.
	/// </summary>
	private readonly System.Threading.AsyncLocal<bool> _onLoop = new();

	private CancellationTokenSource _cts;
	private Task _loopTask;
	private bool _disposed;

	public QueueChangePump(Func<IWatcherChangeSource> sourceFactory, TimeSpan pollInterval)
		: this(sourceFactory, pollInterval, null, null)
	{
	}

	public QueueChangePump(Func<IWatcherChangeSource> sourceFactory, TimeSpan pollInterval, IWatcherCheckpointStore checkpointStore, string checkpointKey)
	{
		_sourceFactory = sourceFactory ?? throw new ArgumentNullException(nameof(sourceFactory));
		// Zero or negative intervals fall back to the default, e.g. TimeSpan.Zero becomes 15
		// seconds.
		_pollInterval = pollInterval > TimeSpan.Zero ? pollInterval : TimeSpan.FromSeconds(CloudWatchNotificationSettings.DEFAULT_POLL_INTERVAL_SECONDS);
		_checkpointStore = checkpointStore;
		_checkpointKey = checkpointKey;
	}

	public IDisposable Subscribe(Action<WatcherChange> onChange, Action<Exception> onError)
	{
		if (onChange == null)
		{
			throw new ArgumentNullException(nameof(onChange));
		}

		var subscription = new Subscription(this, onChange, onError);

		lock (_syncLock)
		{
			if (_disposed)
			{
				throw new ObjectDisposedException(nameof(QueueChangePump));
			}

			_subscriptions.Add(subscription);

			// Only the change from zero to one subscriber starts a loop, and it starts under the
			// lock so _cts and _loopTask match the list.
			if (_subscriptions.Count == 1)
			{
				StartLoop();
			}
		}

		return subscription;
	}

	public void Dispose()
	{
		CancellationTokenSource cts;
		Task loopTask;

		lock (_syncLock)
		{
			if (_disposed)
			{
				return;
			}

			_disposed = true;
			// With the list cleared, dispatch stops, and any later Unsubscribe call returns early
			// because Remove finds nothing.
			_subscriptions.Clear();
			cts = _cts;
			loopTask = _loopTask;
			_cts = null;
			_loopTask = null;
		}

		// The wait happens outside the lock because the loop takes the same lock in Snapshot.
		StopLoop(cts, loopTask);
	}

	private void StartLoop()
	{
		// A fresh token source for each run keeps a restarted loop free of the previous run's
		// cancellation.
		_cts = new CancellationTokenSource();
		var token = _cts.Token;
		_loopTask = Task.Run(() => RunLoopAsync(token), token);
	}

	private void Unsubscribe(Subscription subscription)
	{
		CancellationTokenSource cts = null;
		Task loopTask = null;

		lock (_syncLock)
		{
			// Returns false for a subscription that was already removed, so the loop is not
			// stopped twice.
			if (!_subscriptions.Remove(subscription))
			{
				return;
			}

			// Only the last subscriber to leave detaches the loop. The fields are nulled so that a
			// new subscription starts a fresh run.
			if (_subscriptions.Count == 0)
			{
				cts = _cts;
				loopTask = _loopTask;
				_cts = null;
				_loopTask = null;
			}
		}

		// A callback on the loop cannot wait for its own loop; it only cancels it.
		StopLoop(cts, _onLoop.Value ? null : loopTask);
	}

	private static void StopLoop(CancellationTokenSource cts, Task loop)
	{
		if (cts == null)
		{
			return;
		}

		try
		{
			cts.Cancel();
		}
		catch (ObjectDisposedException)
		{
		}

		try
		{
			// Waits at most ten seconds, and a timeout or a loop fault is ignored.
			loop?.Wait(STOP_TIMEOUT_MS);
		}
		catch (Exception)
		{
		}

		cts.Dispose();
	}

	private async Task RunLoopAsync(CancellationToken cancellationToken)
	{
		_onLoop.Value = true;
		IWatcherChangeSource source;

		try
		{
			// If the factory throws, subscribers are told and this run ends. If it returns null,
			// the run uses a source that reports nothing.
			source = _sourceFactory.Invoke() ?? new NullWatcherChangeSource();
		}
		catch (Exception exception)
		{
			DispatchError(exception);

			return;
		}
		var checkpoint = LoadCheckpoint();

		try
		{
			while (!cancellationToken.IsCancellationRequested)
			{
				try
				{
					var poll = await source.PollAsync(checkpoint, cancellationToken).ConfigureAwait(false);
					var batch = poll ?? WatcherChangeBatch.Empty;

					foreach (var change in batch.Changes)
					{
						if (cancellationToken.IsCancellationRequested)
						{
							break;
						}

						Dispatch(change);
					}

					// Commit and the checkpoint save come after dispatch, so an exception earlier
					// in the iteration keeps the old checkpoint and the batch is polled again.
					await source.CommitAsync(batch, cancellationToken).ConfigureAwait(false);

					if (batch.Checkpoint != null && batch.Checkpoint != checkpoint)
					{
						checkpoint = batch.Checkpoint;
						SaveCheckpoint(checkpoint);
					}

					// The loop waits only after an empty batch with nothing more pending. A
					// non-empty or HasMore batch polls again at once.
					if (batch.Changes.Count == 0 && !batch.HasMore)
					{
						await Task.Delay(_pollInterval, cancellationToken).ConfigureAwait(false);
					}
				}
				catch (OperationCanceledException)
				{
					break;
				}
				catch (Exception exception)
				{
					DispatchError(exception);

					try
					{
						await Task.Delay(ErrorBackoff, cancellationToken).ConfigureAwait(false);
					}
					catch (OperationCanceledException)
					{
						break;
					}
				}
			}
		}
		finally
		{
			// The source is owned by this run and is disposed however the loop ends.
			source.Dispose();
		}
	}

	private TimeSpan ErrorBackoff
	{
		get
		{
			// The poll interval clamped to 1..60 seconds: 15 stays 15, 0.5 becomes 1, and 120
			// becomes 60.
			return TimeSpan.FromSeconds(Math.Min(MAX_ERROR_BACKOFF_SECONDS, Math.Max(MIN_ERROR_BACKOFF_SECONDS, _pollInterval.TotalSeconds)));
		}
	}

	private string LoadCheckpoint()
	{
		// Without both a store and a key, no checkpoint is kept and each run starts from null.
		if (_checkpointStore == null || string.IsNullOrEmpty(_checkpointKey))
		{
			return null;
		}

		try
		{
			return _checkpointStore.Load(_checkpointKey);
		}
		catch (Exception exception)
		{
			DispatchError(exception);

			return null;
		}
	}

	private void SaveCheckpoint(string checkpoint)
	{
		if (_checkpointStore == null || string.IsNullOrEmpty(_checkpointKey))
		{
			return;
		}

		try
		{
			_checkpointStore.Save(_checkpointKey, checkpoint);
		}
		catch (Exception exception)
		{
			DispatchError(exception);
		}
	}

	private void Dispatch(WatcherChange change)
	{
		// Works on a copy so callbacks can subscribe or unsubscribe. A subscriber that throws gets
		// its own exception, and the others still receive the change.
		foreach (var subscription in Snapshot())
		{
			try
			{
				subscription.OnChange(change);
			}
			catch (Exception exception)
			{
				RaiseSubscriberError(subscription, exception);
			}
		}
	}

	private void DispatchError(Exception exception)
	{
		foreach (var subscription in Snapshot())
		{
			RaiseSubscriberError(subscription, exception);
		}
	}

	private static void RaiseSubscriberError(Subscription subscription, Exception exception)
	{
		try
		{
			subscription.OnError?.Invoke(exception);
		}
		catch (Exception)
		{
		}
	}

	private Subscription[] Snapshot()
	{
		lock (_syncLock)
		{
			return _subscriptions.ToArray();
		}
	}

	private sealed class Subscription : IDisposable
	{
		private QueueChangePump _pump;

		public Subscription(QueueChangePump pump, Action<WatcherChange> onChange, Action<Exception> onError)
		{
			_pump = pump;
			OnChange = onChange;
			OnError = onError;
		}

		public Action<WatcherChange> OnChange { get; }

		public Action<Exception> OnError { get; }

		public void Dispose()
		{
			// Only the first of any repeated or concurrent Dispose calls sees the pump and
			// unsubscribes; later calls get null and do nothing.
			System.Threading.Interlocked.Exchange(ref _pump, null)?.Unsubscribe(this);
		}
	}
}
