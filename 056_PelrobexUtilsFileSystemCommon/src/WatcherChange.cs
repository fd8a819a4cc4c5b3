using System.IO;

namespace Pelrobex.Utils.FileSystem.Common;

/// <summary>
/// A single change observed against a filesystem object, normalised from any underlying change feed.
/// </summary>
public sealed class WatcherChange
{
	public WatcherChange(WatcherChangeTypes changeType, string directory, string name, string oldName = null)
	{
		ChangeType = changeType;
		// Null directory and name become empty strings, so matching and keying never see null;
		// OldName may stay null.
		Directory = directory ?? string.Empty;
		Name = name ?? string.Empty;
		OldName = oldName;
	}

	public WatcherChangeTypes ChangeType { get; }

	public string Directory { get; }

	public string Name { get; }

	public string OldName { get; }
}
