using System;
using System.IO;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.FileSystem.OneDrive.Internal;

namespace Pelrobex.Utils.FileSystem.OneDrive;

/// <summary>
/// Microsoft OneDrive implementation of <see cref="IFileInfo"/>,
/// backed by the Microsoft Graph API via <see cref="GraphClient"/>.
/// </summary>
[Serializable]
public class OneDriveFileInfo : FileInfoBase
{
    readonly GraphClient _graph;
    string _path;
    /// <summary>
    /// Caches the result of one GetItem call. A null value with _loaded set means the item was not
    /// found, and it is not fetched again until Refresh or Delete.
    /// </summary>
    GraphItem _metadata;
    bool _loaded;

    internal OneDriveFileInfo(IFileSystem fileSystem, GraphClient graph, string path)
        : base(fileSystem)
    {
        _graph = graph ?? throw new ArgumentNullException("graph");
        _path = path ?? throw new ArgumentNullException("path");
    }

    /// <summary>
    /// At most one remote lookup is made per load cycle, so repeated property reads do not each
    /// query the drive.
    /// </summary>
    void LoadMetadata()
    {
        if (_loaded) return;
        _metadata = _graph.GetItem(_path);
        _loaded = true;
    }

    /// <summary>
    /// Clears the cache so the next property read queries the drive again rather than reporting the
    /// deleted item.
    /// </summary>
    public override void Delete()
    {
        FileSystem.File.Delete(_path);
        _metadata = null;
        _loaded = false;
    }

    public override void Refresh()
    {
        _loaded = false;
        _metadata = null;
        LoadMetadata();
    }

    public override FileAttributes Attributes
    {
        get { return FileAttributes.Normal; }
        set { }
    }

    public override DateTime CreationTime
    {
        get { return CreationTimeUtc.ToLocalTime(); }
        set { }
    }

    public override DateTime CreationTimeUtc
    {
        get
        {
            LoadMetadata();
            // Prefers the creation time, then the last-modified time, and falls back to the
            // current UTC time when the item is missing, so this getter never throws for an absent
            // file.
            return (_metadata?.Created ?? _metadata?.LastModified ?? DateTimeOffset.UtcNow).UtcDateTime;
        }
        set { }
    }

    public override bool Exists
    {
        // Unlike IFile.Exists, this returns true for folders as well, because it checks only for a
        // non-null item.
        get { LoadMetadata(); return _metadata != null; }
    }

    public override string Extension
    {
        get { return System.IO.Path.GetExtension(_path); }
    }

    public override string FullName
    {
        get { return _path; }
    }

    public override DateTime LastAccessTime
    {
        get { return LastAccessTimeUtc.ToLocalTime(); }
        set { }
    }

    public override DateTime LastAccessTimeUtc
    {
        get
        {
            LoadMetadata();
            return (_metadata?.LastModified ?? DateTimeOffset.UtcNow).UtcDateTime;
        }
        set { }
    }

    public override DateTime LastWriteTime
    {
        get { return LastWriteTimeUtc.ToLocalTime(); }
        set { }
    }

    public override DateTime LastWriteTimeUtc
    {
        get
        {
            LoadMetadata();
            return (_metadata?.LastModified ?? DateTimeOffset.UtcNow).UtcDateTime;
        }
        set { }
    }

    public override string Name
    {
        get { return FileSystem.Path.GetFileName(_path); }
    }

    /// <summary>
    /// Returns null when the path has no directory part, for example a root path.
    /// </summary>
    public override IDirectoryInfo Directory
    {
        get
        {
            var dir = DirectoryName;
            return dir == null ? null : FileSystem.DirectoryInfo.New(dir);
        }
    }

    public override string DirectoryName
    {
        get { return FileSystem.Path.GetDirectoryName(_path); }
    }

    public override bool IsReadOnly
    {
        get { return false; }
        set { }
    }

    public override long Length
    {
        // A missing item reports length 0 instead of throwing.
        get { LoadMetadata(); return _metadata == null ? 0L : _metadata.Size; }
    }

    public override StreamWriter AppendText() => FileSystem.File.AppendText(_path);
    public override IFileInfo CopyTo(string destFileName)
    {
        FileSystem.File.Copy(_path, destFileName, false);
        return FileSystem.FileInfo.New(destFileName);
    }

    public override IFileInfo CopyTo(string destFileName, bool overwrite)
    {
        FileSystem.File.Copy(_path, destFileName, overwrite);
        return FileSystem.FileInfo.New(destFileName);
    }

    public override FileSystemStream Create() => FileSystem.File.Create(_path);
    public override StreamWriter CreateText() => FileSystem.File.CreateText(_path);
    public override void MoveTo(string destFileName)
    {
        FileSystem.File.Move(_path, destFileName);
        _path = destFileName;
        _metadata = null;
        _loaded = false;
    }
    public override FileSystemStream Open(FileMode mode) => FileSystem.File.Open(_path, mode);
    public override FileSystemStream Open(FileMode mode, FileAccess access) => FileSystem.File.Open(_path, mode, access);
    public override FileSystemStream Open(FileMode mode, FileAccess access, FileShare share) => FileSystem.File.Open(_path, mode, access, share);
    public override FileSystemStream OpenRead() => FileSystem.File.OpenRead(_path);
    public override StreamReader OpenText() => FileSystem.File.OpenText(_path);
    public override FileSystemStream OpenWrite() => FileSystem.File.OpenWrite(_path);

    public override IFileInfo Replace(string destinationFileName, string destinationBackupFileName)
    {
        FileSystem.File.Replace(_path, destinationFileName, destinationBackupFileName);
        return FileSystem.FileInfo.New(destinationFileName);
    }

    public override IFileInfo Replace(string destinationFileName, string destinationBackupFileName, bool ignoreMetadataErrors)
    {
        FileSystem.File.Replace(_path, destinationFileName, destinationBackupFileName, ignoreMetadataErrors);
        return FileSystem.FileInfo.New(destinationFileName);
    }

    public override void Decrypt() { }
    public override void Encrypt() { }

    public override string ToString() => _path;

#if NET
    // Newer frameworks' members; a drive item is never a link.
    public override void MoveTo(string destFileName, bool overwrite)
    {
        FileSystem.File.Move(_path, destFileName, overwrite);
        _path = destFileName;
        _metadata = null;
        _loaded = false;
    }
    public override FileSystemStream Open(FileStreamOptions options) => FileSystem.File.Open(_path, options);
    public override string LinkTarget => null;
    public override void CreateAsSymbolicLink(string pathToTarget) => throw new NotSupportedException("Symbolic links are not supported for OneDrive.");
    public override IFileSystemInfo ResolveLinkTarget(bool returnFinalTarget) => null;
#endif
}
