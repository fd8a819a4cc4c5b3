namespace Pelrobex.Utils.FileSystem.Common;

/// <summary>
/// Durable storage for the checkpoint of a change feed consumer, keyed by a stable consumer identity
/// so that a restart resumes where the previous process stopped.
/// </summary>
public interface IWatcherCheckpointStore
{
	string Load(string key);

	/// <summary>
	/// Save may be given a null checkpoint; the in-memory store treats that as a delete.
	/// </summary>
	void Save(string key, string checkpoint);
}
