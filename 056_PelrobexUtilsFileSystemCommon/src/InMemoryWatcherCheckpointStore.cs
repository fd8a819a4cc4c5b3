/*
 * Keeps checkpoints in a concurrent dictionary for the life of the process only. Nothing survives
 * a restart, and saving a null checkpoint removes the key.
 */
using System.Collections.Concurrent;

namespace Pelrobex.Utils.FileSystem.Common;

public sealed class InMemoryWatcherCheckpointStore : IWatcherCheckpointStore
{
	private readonly ConcurrentDictionary<string, string> _checkpoints = new();

	public string Load(string key)
	{
		// A missing key yields null, which a change source reads as "start from the beginning of
		// the feed".
		return _checkpoints.TryGetValue(key, out var checkpoint) ? checkpoint : null;
	}

	public void Save(string key, string checkpoint)
	{
		if (checkpoint == null)
		{
			_checkpoints.TryRemove(key, out _);

			return;
		}

		_checkpoints[key] = checkpoint;
	}
}
