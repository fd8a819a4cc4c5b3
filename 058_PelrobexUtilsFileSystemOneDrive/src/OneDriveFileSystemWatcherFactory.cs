/*
 * Creates polling drive watchers bound to one file system, with an optional path and filter. The
 * obsolete CreateNew overloads forward to the matching New overloads. Wrap turns a local watcher
 * into a drive watcher by copying its path and filter.
 */
using System;
using System.IO;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.OneDrive
{
    [Serializable]
    public class OneDriveFileSystemWatcherFactory : IFileSystemWatcherFactory
    {
        public OneDriveFileSystemWatcherFactory(IFileSystem fileSystem)
        {
            // Every watcher this factory makes uses this file system, so null is refused up front.
            FileSystem = fileSystem ?? throw new ArgumentNullException("fileSystem");
        }
 
        public IFileSystem FileSystem { get; }

        #region Methods

        [Obsolete("Use `IFileSystemWatcherFactory.New()` instead")]
        public IFileSystemWatcher CreateNew()
        {
            return New();
        }

        [Obsolete("Use `IFileSystemWatcherFactory.New(string)` instead")]
        public IFileSystemWatcher CreateNew(string path)
        {
            return New(path);
        }

        [Obsolete("Use `IFileSystemWatcherFactory.New(string, string)` instead")]
        public IFileSystemWatcher CreateNew(string path, string filter)
        {
            return New(path, filter);
        }

        public IFileSystemWatcher New()
        {
            return new OneDriveFileSystemWatcher(FileSystem);
        }

        public IFileSystemWatcher New(string path)
        {
            return new OneDriveFileSystemWatcher(FileSystem, path);
        }

        public IFileSystemWatcher New(string path, string filter)
        {
            return new OneDriveFileSystemWatcher(FileSystem, path, filter);
        }

        public IFileSystemWatcher Wrap(FileSystemWatcher fileSystemWatcher)
        {
            // Only Path and Filter carry over; the local watcher's other settings, such as its
            // enabled state and notify filters, are not copied. A null watcher gives null instead
            // of throwing.
            return fileSystemWatcher == null ? null : new OneDriveFileSystemWatcher(FileSystem, fileSystemWatcher.Path, fileSystemWatcher.Filter);
        }

        #endregion

    }
}
