/*
 * Builds WindowsFileSystemWatcher instances bound to one file system, passing on whatever path and
 * filter are given.
 */
using System;
using System.IO;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Windows
{
    /// <summary>
    /// Creates the <see cref="WindowsFileSystemWatcher"/>s of the local file system.
    /// </summary>
    [Serializable]
    public class WindowsFileSystemWatcherFactory : IFileSystemWatcherFactory
    {
        public WindowsFileSystemWatcherFactory(IFileSystem fileSystem)
        {
            FileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
        }

        public IFileSystem FileSystem { get; }

        public IFileSystemWatcher New() => new WindowsFileSystemWatcher(FileSystem);

        public IFileSystemWatcher New(string path) => new WindowsFileSystemWatcher(FileSystem, path);

        public IFileSystemWatcher New(string path, string filter) => new WindowsFileSystemWatcher(FileSystem, path, filter);

        /// <summary>
        /// A null watcher gives null. Otherwise only its Path and Filter are copied into a new
        /// watcher; its other settings and its event subscriptions are not carried over.
        /// </summary>
        public IFileSystemWatcher Wrap(FileSystemWatcher fileSystemWatcher)
        {
            if (fileSystemWatcher == null)
                return null;
            return new WindowsFileSystemWatcher(FileSystem, fileSystemWatcher.Path, fileSystemWatcher.Filter);
        }
    }
}
