/*
 * Opens a text reader for a path of the given file system, going through that system's FileStream
 * factory with read-only access.
 */
using System;
using System.IO;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Cloud;

public class CloudFileSystemStreamReader : FileSystemStreamReaderBase
{
    private readonly IFileSystem _fileSystem;

    public CloudFileSystemStreamReader(IFileSystem fileSystem)
        : base(fileSystem)
    {
        // Kept so the reader opens streams through the same file system the base class received.
        _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
    }

    /// <summary>
    /// Open means reading a missing path fails instead of creating it.
    /// </summary>
    public override TextReader CreateStreamReader(string path)
    {
        return new StreamReader(
            _fileSystem.FileStream.New(path, FileMode.Open, FileAccess.Read));
    }
}
