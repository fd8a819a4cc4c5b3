using System;
using System.IO;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Cloud;

public class CloudFileSystemStreamWriter : FileSystemStreamWriterBase
{
    private readonly IFileSystem _fileSystem;

    public CloudFileSystemStreamWriter(IFileSystem fileSystem)
        : base(fileSystem)
    {
        _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
    }

    /// <summary>
    /// The single-argument overload always appends, so existing content is kept.
    /// </summary>
    public override TextWriter CreateStreamWriter(string path)
    {
        return new StreamWriter(_fileSystem.FileStream.New(path, FileMode.Append));
    }

    public override TextWriter CreateStreamWriter(string path, bool append)
    {
        // Create truncates an existing file, so writing shorter text over a longer blob leaves
        // no old tail in place.
        return append
            ? new StreamWriter(_fileSystem.FileStream.New(path, FileMode.Append))
            : new StreamWriter(_fileSystem.FileStream.New(path, FileMode.Create));
    }
}
