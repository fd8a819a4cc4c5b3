using System;
using System.IO;
using Azure.Identity;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using Azure.Storage.Blobs.Specialized;
using Pelrobex.Utils.FileSystem.Cloud.Internal;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Cloud;

using Model;


/// <summary>
/// File details backed by the blob's properties, fetched once and cached until Refresh or Delete.
/// </summary>
[Serializable]
public class CloudFileInfo : FileInfoBase
{
    private readonly CloudClientFactory _factory;
    private readonly BlobPathMapper _mapper;
    private string _path;

    private BlobProperties? _properties;
    private bool _propertiesLoaded;
    private bool _exists;

    /// <summary>
    /// Initializes a new instance of the <see cref="CloudFileInfo"/> class for accessing blob storage.
    /// </summary>
    /// <param name="fileSystem">The file system.</param>
    /// <param name="factory">The factory for accessing Azure blob storage.</param>
    /// <param name="mapper">The path mapper.</param>
    /// <param name="path">The path to the file, in the format: container-name`/`path`/to`/blob-name`</param>
    public CloudFileInfo(IFileSystem fileSystem, CloudClientFactory factory, BlobPathMapper mapper, string path)
        : base(fileSystem)
    {
        _factory = factory ?? throw new ArgumentNullException(nameof(factory));
        _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        _path = path ?? throw new ArgumentNullException(nameof(path));
    }

    private void LoadProperties()
    {
        // Properties are loaded at most once; later calls reuse the cached values even if the blob
        // changes.
        if (_propertiesLoaded) return;

        try
        {
            var (container, blobName) = _mapper.Map(_path);
            var blobClient = _factory.GetContainerClient(container).GetBlobClient(blobName);
            var response = blobClient.GetProperties();
            _properties = response.Value;
            _exists = true;
        }
        catch (Azure.RequestFailedException ex) when (ex.Status == 404)
        {
            _properties = null;
            _exists = false;
        }

        _propertiesLoaded = true;
    }

    public override void Delete()
    {
        FileSystem.File.Delete(_path);
        _properties = null;
        // Clearing the loaded flag means the next property access queries storage again instead of
        // trusting _exists = false.
        _propertiesLoaded = false;
        _exists = false;
    }

    public override void Refresh()
    {
        _properties = null;
        _propertiesLoaded = false;
        LoadProperties();
    }

    public override FileAttributes Attributes
    {
        get => FileAttributes.Normal;
        set { /* No-op for cloud blobs */ }
    }

    public override DateTime CreationTime
    {
        get => CreationTimeUtc.ToLocalTime();
        set { /* No-op for cloud blobs */ }
    }

    public override DateTime CreationTimeUtc
    {
        get
        {
            LoadProperties();
            // A missing blob reports the current time rather than throwing, so timestamps of a
            // nonexistent file keep changing.
            return _properties?.CreatedOn.UtcDateTime ?? DateTime.UtcNow;
        }
        set { /* No-op for cloud blobs */ }
    }

    public override bool Exists 
    {
        get
        {
            LoadProperties();
            return _exists;
        }
    }

    public override string Extension => Path.GetExtension(_path);

    public override string FullName => _path;

    public override DateTime LastAccessTime
    {
        get => LastAccessTimeUtc.ToLocalTime();
        set { /* No-op */ }
    }

    public override DateTime LastAccessTimeUtc
    {
        get
        {
            LoadProperties();
            // LastAccessed is read from the blob's properties and can hold a default value when
            // access tracking is off.
            return _properties?.LastAccessed.UtcDateTime ?? DateTime.UtcNow;
        }
        set { /* No-op */ }
    }

    public override DateTime LastWriteTime
    {
        get => LastWriteTimeUtc.ToLocalTime();
        set { /* No-op */ }
    }

    public override DateTime LastWriteTimeUtc
    {
        get
        {
            LoadProperties();
            return _properties?.LastModified.UtcDateTime ?? DateTime.UtcNow;
        }
        set { /* No-op */ }
    }

    public override string Name => Path.GetFileName(_path);

    public override IDirectoryInfo? Directory
    {
        get
        {
            var dir = DirectoryName;
            return dir != null ? FileSystem.DirectoryInfo.New(dir) : null;
        }
    }

    public override string? DirectoryName => 
        FileSystem.Path.GetDirectoryName(_path);

    public override bool IsReadOnly { get => false; set { /* No-op */ } }

    public override long Length
    {
        get
        {
            LoadProperties();
            // A missing blob reports length 0, same as an empty blob.
            return _properties?.ContentLength ?? 0;
        }
    }

    public override StreamWriter AppendText()
    {
        return FileSystem.File.AppendText(_path);
    }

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

    public override FileSystemStream Create()
    {
        return FileSystem.File.Create(_path);
    }

    public override StreamWriter CreateText()
    {
        return FileSystem.File.CreateText(_path);
    }

    public override void MoveTo(string destFileName)
    {
        FileSystem.File.Move(_path, destFileName);
        _path = destFileName;
        _properties = null;
        _propertiesLoaded = false;
        _exists = false;
    }

    public override FileSystemStream Open(FileMode mode)
    {
        return FileSystem.File.Open(_path, mode);
    }

    public override FileSystemStream Open(FileMode mode, FileAccess access)
    {
        return FileSystem.File.Open(_path, mode, access);
    }

    public override FileSystemStream Open(FileMode mode, FileAccess access, FileShare share)
    {
        return FileSystem.File.Open(_path, mode, access, share);
    }

    public override FileSystemStream OpenRead()
    {
        return FileSystem.File.OpenRead(_path);
    }

    public override StreamReader OpenText()
    {
        return FileSystem.File.OpenText(_path);
    }

    public override FileSystemStream OpenWrite()
    {
        return FileSystem.File.OpenWrite(_path);
    }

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

    public override void Decrypt() { /* No-op for cloud */ }

    public override void Encrypt() { /* No-op for cloud */ }

    public override string ToString() => _path;

#if NET
    // The members that newer frameworks add, mapped onto the file operations.
    public override void MoveTo(string destFileName, bool overwrite)
    {
        FileSystem.File.Move(_path, destFileName, overwrite);
        _path = destFileName;
        _propertiesLoaded = false;
    }
    public override FileSystemStream Open(FileStreamOptions options) => FileSystem.File.Open(_path, options);

    /// <summary>
    /// Blobs are never links.
    /// </summary>
    public override string? LinkTarget => null;
    public override void CreateAsSymbolicLink(string pathToTarget) => throw new NotSupportedException();
    public override IFileSystemInfo? ResolveLinkTarget(bool returnFinalTarget) => throw new NotSupportedException();
#endif
}
