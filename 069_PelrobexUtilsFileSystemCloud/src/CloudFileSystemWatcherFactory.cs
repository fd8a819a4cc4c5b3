/*
 * Creates cloud watchers bound to one file system. The obsolete CreateNew overloads just forward
 * to New.
 */
using System;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Cloud;

[Serializable]
public class CloudFileSystemWatcherFactory : IFileSystemWatcherFactory
{
    public CloudFileSystemWatcherFactory(IFileSystem fileSystem)
    {
        FileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
    }

    public IFileSystem FileSystem { get; }

    [Obsolete("Use `IFileSystemWatcherFactory.New()` instead")]
    public IFileSystemWatcher CreateNew() => New();

    [Obsolete("Use `IFileSystemWatcherFactory.New(string)` instead")]
    public IFileSystemWatcher CreateNew(string path) => New(path);

    [Obsolete("Use `IFileSystemWatcherFactory.New(string, string)` instead")]
    public IFileSystemWatcher CreateNew(string path, string filter) => New(path, filter);

    public IFileSystemWatcher New() => new CloudFileSystemWatcher(FileSystem);

    public IFileSystemWatcher New(string path) => new CloudFileSystemWatcher(FileSystem, path);

    public IFileSystemWatcher New(string path, string filter) => new CloudFileSystemWatcher(FileSystem, path, filter);

    /// <summary>
    /// A null watcher gives null. Otherwise only its Path and Filter carry over to the new watcher,
    /// and its other settings are not copied.
    /// </summary>
    public IFileSystemWatcher? Wrap(System.IO.FileSystemWatcher? fileSystemWatcher) =>
        fileSystemWatcher == null ? null : new CloudFileSystemWatcher(FileSystem, fileSystemWatcher.Path, fileSystemWatcher.Filter);
}
