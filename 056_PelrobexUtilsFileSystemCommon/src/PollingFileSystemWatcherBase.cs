using System.IO;
using Pelrobex.Utils.FileSystem.Model;
using System.Text.RegularExpressions;

namespace Pelrobex.Utils.FileSystem.Common;

/// <summary>
/// Base for filesystems whose change notifications come from a change feed rather than from the
/// operating system. It polls an <see cref="IWatcherChangeSource"/> on a background worker,
/// filtering to the watched directory and filter pattern before raising the standard watcher events.
/// </summary>
[Serializable]
public abstract class PollingFileSystemWatcherBase : IFileSystemWatcher
{
	/// <summary>The default debounce window applied before changes are raised to subscribers.</summary>
	public static readonly TimeSpan DefaultDebounceWindow = TimeSpan.FromSeconds(1);

	private const int STOP_TIMEOUT_MS = 10_000;
	private const int MIN_ERROR_BACKOFF_SECONDS = 1;
	/// <summary>
	/// The error backoff follows the poll interval, clamped to 1..60 seconds.
	/// </summary>
	private const int MAX_ERROR_BACKOFF_SECONDS = 60;

	private readonly IFileSystem _fileSystem;

	[NonSerialized]
	private CancellationTokenSource _cts;

	[NonSerialized]
	private Task _loopTask;

	[NonSerialized]
	private IWatcherChangeSource _changeSource;

	[NonSerialized]
	private Timer _debounceTimer;

	[NonSerialized]
	private string _checkpoint;

	[NonSerialized]
	private IDisposable _pumpSubscription;

	private volatile bool _enableRaisingEvents;

	private readonly object _syncLock = new();
	private readonly object _debounceLock = new();
	/// <summary>
	/// Pending debounced changes keyed by directory and name; a later change to the same object
	/// replaces the earlier one.
	/// </summary>
	private readonly Dictionary<string, WatcherChange> _pending = new();

	protected PollingFileSystemWatcherBase(IFileSystem fileSystem)
	{
		_fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
		Filters = new System.Collections.ObjectModel.Collection<string>();
	}

	/// <summary>
	/// Creates the change source this watcher polls. Called when the watcher is started; an
	/// implementation should return a <see cref="NullWatcherChangeSource"/> when no change feed is
	/// available so that the lifecycle stays uniform.
	/// </summary>
	protected abstract IWatcherChangeSource CreateChangeSource();

	/// <summary>
	/// Returns a shared change pump, or null if this watcher should poll on its own.
	/// When a pump is returned, <see cref="CreateChangeSource"/> is not used and the watcher
	/// subscribes to the pump instead. Override to route many watchers through one shared poll loop.
	/// </summary>
	protected virtual IWatcherChangePump GetSharedPump()
	{
		return null;
	}

	/// <summary>
	/// Durable state for resuming change feeds across restarts. Defaults to an in-memory store.
	/// </summary>
	public IWatcherCheckpointStore CheckpointStore { get; set; } = new InMemoryWatcherCheckpointStore();

	/// <summary>
	/// Time to wait before delivering a change, coalescing rapid successive changes to the same object.
	/// Set to zero for immediate delivery. Defaults to <see cref="DefaultDebounceWindow"/>.
	/// </summary>
	public TimeSpan DebounceWindow { get; set; } = DefaultDebounceWindow;

	public CloudWatchNotificationSettings NotificationSettings { get; set; }

	public string Filter { get; set; } = "*.*";

	public bool IncludeSubdirectories { get; set; }

	public int InternalBufferSize { get; set; } = 8192;

	public NotifyFilters NotifyFilter { get; set; } = NotifyFilters.DirectoryName | NotifyFilters.FileName | NotifyFilters.LastWrite;

	public string Path { get; set; } = string.Empty;

	/// <summary>Stable consumer identity used to persist checkpoints. Defaults to type, path and filter.</summary>
	protected virtual string CheckpointKey => GetType().Name + "|" + (Path ?? string.Empty) + "|" + (Filter ?? string.Empty);

	public IFileSystem FileSystem => _fileSystem;

	public System.ComponentModel.IContainer Container => null;

	public System.Collections.ObjectModel.Collection<string> Filters { get; }

	public System.ComponentModel.ISite Site { get; set; }

	public System.ComponentModel.ISynchronizeInvoke SynchronizingObject { get; set; }

	[field: NonSerialized]
	public event FileSystemEventHandler Changed;

	[field: NonSerialized]
	public event FileSystemEventHandler Created;

	[field: NonSerialized]
	public event FileSystemEventHandler Deleted;

	[field: NonSerialized]
	public event ErrorEventHandler Error;

	[field: NonSerialized]
	public event RenamedEventHandler Renamed;

	public bool EnableRaisingEvents
	{
		get => _enableRaisingEvents;
		set
		{
			if (value)
			{
				Start();

				return;
			}

			Stop();
		}
	}

	public void BeginInit()
	{
	}

	public void EndInit()
	{
	}

	public IWaitForChangedResult WaitForChanged(WatcherChangeTypes changeType)
	{
		return WaitForChanged(changeType, Timeout.Infinite);
	}

	public IWaitForChangedResult WaitForChanged(WatcherChangeTypes changeType, int timeout)
	{
		// Never waits: it always reports a timeout, whatever the change type or timeout.
		return new PollingWaitForChangedResult
		{
			ChangeType = WatcherChangeTypes.All,
			Name = null,
			OldName = null,
			TimedOut = true
		};
	}

	public IWaitForChangedResult WaitForChanged(WatcherChangeTypes changeType, TimeSpan timeout)
	{
		return WaitForChanged(changeType, (int)timeout.TotalMilliseconds);
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	protected virtual void Dispose(bool disposing)
	{
		if (!disposing)
		{
			return;
		}

		Stop();
	}

	[Serializable]
	private sealed class PollingWaitForChangedResult : IWaitForChangedResult
	{
		public WatcherChangeTypes ChangeType { get; set; }

		public string Name { get; set; }

		public string OldName { get; set; }

		public bool TimedOut { get; set; }
	}

	private void Start()
	{
		CancellationToken token;

		lock (_syncLock)
		{
			// Starting an already running watcher does nothing, so setting EnableRaisingEvents to
			// true twice is harmless.
			if (_enableRaisingEvents)
			{
				return;
			}

			var sharedPump = GetSharedPump();

			if (sharedPump != null)
			{
				// Delegate polling to the shared pump; a single poll loop serves all subscribed
				// watchers rather than each one polling independently.
				_enableRaisingEvents = true;
				// In pump mode no checkpoint is loaded or saved by the watcher; the pump owns
				// resumption.
				_pumpSubscription = sharedPump.Subscribe(OnPumpChange, RaiseError);

				return;
			}

			_cts = new CancellationTokenSource();
			// A null source falls back to the null source, so the loop and Stop never have to
			// handle a missing source.
			_changeSource = CreateChangeSource() ?? new NullWatcherChangeSource();
			// Loaded before the loop starts so that the first poll resumes from the stored
			// position.
			_checkpoint = TryLoadCheckpoint();
			_enableRaisingEvents = true;
			token = _cts.Token;
			// The token is copied into a local under the lock so the loop keeps working even after
			// Stop clears _cts.
			_loopTask = Task.Run(() => RunLoopAsync(token), token);
		}
	}

	private void OnPumpChange(WatcherChange change)
	{
		if (Matches(change))
		{
			DispatchChange(change);
		}
	}

	private void Stop()
	{
		CancellationTokenSource cts;
		Task loopTask;
		IWatcherChangeSource changeSource;
		IDisposable pumpSubscription;

		lock (_syncLock)
		{
			if (!_enableRaisingEvents)
			{
				return;
			}

			// Fields are swapped out under the lock and torn down outside it, so the wait on the
			// loop never holds _syncLock.
			_enableRaisingEvents = false;
			cts = _cts;
			loopTask = _loopTask;
			changeSource = _changeSource;
			pumpSubscription = _pumpSubscription;
			_cts = null;
			_loopTask = null;
			_changeSource = null;
			_pumpSubscription = null;
		}

		if (pumpSubscription != null)
		{
			// The shared pump is not owned by this watcher, so there is nothing to signal or
			// wait for here; just detach and deliver any pending debounced changes, which the
			// pump may already have committed.
			pumpSubscription.Dispose();
			OnDebounceElapsed(null);

			return;
		}

		try
		{
			cts?.Cancel();
		}
		catch (ObjectDisposedException)
		{
		}

		try
		{
			// Waits at most 10 seconds; if the loop is still running, the source is disposed under
			// it anyway.
			loopTask?.Wait(STOP_TIMEOUT_MS);
		}
		catch (Exception)
		{
		}

		changeSource?.Dispose();
		cts?.Dispose();

		// Pending debounced changes may already be committed to the feed, so they are delivered
		// rather than dropped when the watcher stops.
		OnDebounceElapsed(null);
	}

	private async Task RunLoopAsync(CancellationToken cancellationToken)
	{
		var source = _changeSource ?? new NullWatcherChangeSource();
		var checkpoint = _checkpoint;

		while (!cancellationToken.IsCancellationRequested)
		{
			try
			{
				// The cancellation token also aborts an in-flight poll, so Stop never has to wait
				// a whole poll to finish.
				var poll = await source.PollAsync(checkpoint, cancellationToken).ConfigureAwait(false);
				var batch = poll ?? WatcherChangeBatch.Empty;

				foreach (var change in batch.Changes)
				{
					if (cancellationToken.IsCancellationRequested)
					{
						break;
					}

					if (Matches(change))
					{
						DispatchChange(change);
					}
				}

				// Commit comes only after every change has been dispatched, so a failure before it
				// replays the batch instead of losing it.
				await source.CommitAsync(batch, cancellationToken).ConfigureAwait(false);

				// The checkpoint is saved only when it moved, avoiding a store write on every idle
				// poll.
				if (batch.Checkpoint != null && batch.Checkpoint != checkpoint)
				{
					checkpoint = batch.Checkpoint;
					TrySaveCheckpoint(checkpoint);
				}

				// The loop sleeps only when idle; a full batch or HasMore polls again at once to
				// drain a backlog.
				if (batch.Changes.Count == 0 && !batch.HasMore)
				{
					await Task.Delay(PollInterval, cancellationToken).ConfigureAwait(false);
				}
			}
			catch (OperationCanceledException)
			{
				break;
			}
			catch (Exception exception)
			{
				RaiseError(exception);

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

	private TimeSpan PollInterval
	{
		get
		{
			var seconds = NotificationSettings?.PollIntervalSeconds ?? CloudWatchNotificationSettings.DEFAULT_POLL_INTERVAL_SECONDS;

			if (seconds <= 0)
			{
				seconds = CloudWatchNotificationSettings.DEFAULT_POLL_INTERVAL_SECONDS;
			}

			return TimeSpan.FromSeconds(seconds);
		}
	}

	private TimeSpan ErrorBackoff
	{
		get
		{
			// Example: a 15 s poll interval gives a 15 s backoff, 0.5 s gives 1 s, and 300 s gives
			// 60 s.
			return TimeSpan.FromSeconds(Math.Min(MAX_ERROR_BACKOFF_SECONDS, Math.Max(MIN_ERROR_BACKOFF_SECONDS, PollInterval.TotalSeconds)));
		}
	}

	private bool Matches(WatcherChange change)
	{
		return IsWithinWatchedPath(change) && MatchesFilter(LeafName(change.Name));
	}

	private bool IsWithinWatchedPath(WatcherChange change)
	{
		var watchedPath = NormalisePath(Path);
		// The object's real folder is the change directory plus any folder part of the name, e.g.
		// "a" and "b/c.txt" give "a/b".
		var changedDirectory = NormalisePath(JoinPath(change.Directory, ParentPath(change.Name)));

		if (string.Equals(changedDirectory, watchedPath, StringComparison.OrdinalIgnoreCase))
		{
			return true;
		}

		if (!IncludeSubdirectories)
		{
			return false;
		}

		// An empty watched path is the root, so with subdirectories included every change matches.
		return watchedPath.Length == 0 || changedDirectory.StartsWith(watchedPath + "/", StringComparison.OrdinalIgnoreCase);
	}

	private bool MatchesFilter(string name)
	{
		// A non-empty Filters collection overrides Filter, and a name that matches any entry
		// passes.
		if (Filters.Count > 0)
		{
			foreach (var filter in Filters)
			{
				if (WildcardMatch(name, filter))
				{
					return true;
				}
			}

			return false;
		}

		return WildcardMatch(name, Filter);
	}

	private void DispatchChange(WatcherChange change)
	{
		// With a zero or negative window each change is raised at once on the polling thread.
		if (DebounceWindow > TimeSpan.Zero)
		{
			QueueDebounced(change);

			return;
		}

		RaiseChange(change);
	}

	private void QueueDebounced(WatcherChange change)
	{
		lock (_debounceLock)
		{
			_pending[DebounceKey(change)] = change;

			// The timer is one-shot and is not reset by later changes, so a burst is delivered one
			// window after its first change.
			if (_debounceTimer == null)
			{
				_debounceTimer = new Timer(OnDebounceElapsed, null, DebounceWindow, Timeout.InfiniteTimeSpan);
			}
		}
	}

	private void OnDebounceElapsed(object state)
	{
		List<WatcherChange> toRaise;

		lock (_debounceLock)
		{
			// The timer is cleared before the lock is released, so a change that arrives while
			// events are being raised starts a new window.
			_debounceTimer?.Dispose();
			_debounceTimer = null;

			if (_pending.Count == 0)
			{
				return;
			}

			toRaise = new List<WatcherChange>(_pending.Values);
			_pending.Clear();
		}

		// Events are raised outside the lock so that slow handlers never block QueueDebounced.
		foreach (var change in toRaise)
		{
			RaiseChange(change);
		}
	}

	private void RaiseChange(WatcherChange change)
	{
		// An empty change directory is reported against the watched Path.
		var directory = string.IsNullOrEmpty(change.Directory) ? Path : change.Directory;

		switch (change.ChangeType)
		{
			case WatcherChangeTypes.Created:
				Created?.Invoke(this, new FileSystemEventArgs(WatcherChangeTypes.Created, directory, change.Name));

				break;

			case WatcherChangeTypes.Deleted:
				Deleted?.Invoke(this, new FileSystemEventArgs(WatcherChangeTypes.Deleted, directory, change.Name));

				break;

			case WatcherChangeTypes.Renamed:
				Renamed?.Invoke(this, new RenamedEventArgs(WatcherChangeTypes.Renamed, directory, change.Name, change.OldName));

				break;

			// Every type other than Created, Deleted and Renamed is raised as Changed.
			default:
				Changed?.Invoke(this, new FileSystemEventArgs(WatcherChangeTypes.Changed, directory, change.Name));

				break;
		}
	}

	private void RaiseError(Exception exception)
	{
		// Exceptions from Error handlers are swallowed so that they cannot break the poll loop or
		// Start.
		try
		{
			Error?.Invoke(this, new ErrorEventArgs(exception));
		}
		catch (Exception)
		{
		}
	}

	private string TryLoadCheckpoint()
	{
		try
		{
			return CheckpointStore?.Load(CheckpointKey);
		}
		catch (Exception exception)
		{
			RaiseError(exception);

			return null;
		}
	}

	private void TrySaveCheckpoint(string checkpoint)
	{
		try
		{
			CheckpointStore?.Save(CheckpointKey, checkpoint);
		}
		catch (Exception exception)
		{
			RaiseError(exception);
		}
	}

	private static string DebounceKey(WatcherChange change)
	{
		return change.Directory + "|" + change.Name;
	}

	private static string LeafName(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return string.Empty;
		}

		var index = name.LastIndexOfAny(new[] { '/', '\\' });

		return index < 0 ? name : name.Substring(index + 1);
	}

	private static string ParentPath(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return string.Empty;
		}

		var index = name.LastIndexOfAny(new[] { '/', '\\' });

		// A separator at index 0 ("/x") yields no parent, the same as a bare name.
		if (index <= 0)
		{
			return string.Empty;
		}

		return name.Substring(0, index);
	}

	private static string JoinPath(string directory, string subPath)
	{
		if (string.IsNullOrEmpty(subPath))
		{
			return directory ?? string.Empty;
		}

		if (string.IsNullOrEmpty(directory))
		{
			return subPath;
		}

		return directory + "/" + subPath;
	}

	private static string NormalisePath(string path)
	{
		if (string.IsNullOrWhiteSpace(path))
		{
			return string.Empty;
		}

		return path.Replace('\\', '/').Trim().Trim('/');
	}

	private static bool WildcardMatch(string name, string pattern)
	{
		// These patterns match everything, including names with no extension, unlike a literal
		// regex for "*.*".
		if (string.IsNullOrEmpty(pattern) || pattern == "*" || pattern == "*.*")
		{
			return true;
		}

		// Example: "*.t?t" becomes "^.*\.t.t$"; only * and ? act as wildcards.
		var regexPattern = "^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$";

		return Regex.IsMatch(name, regexPattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
	}
}
