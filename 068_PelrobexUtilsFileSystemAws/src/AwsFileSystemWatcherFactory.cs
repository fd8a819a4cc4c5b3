/*
 * Creates AwsFileSystemWatcher instances bound to one file system; the obsolete CreateNew
 * overloads forward to the matching New.
 */
using System;
using System.IO;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Aws
{
    [Serializable]
    public class AwsFileSystemWatcherFactory : IFileSystemWatcherFactory
    {
        /// <summary>
        /// Every watcher created here is bound to this file system, so it is required up front.
        /// </summary>
        public AwsFileSystemWatcherFactory(IFileSystem fileSystem)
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

        public IFileSystemWatcher New() => new AwsFileSystemWatcher(FileSystem);

        public IFileSystemWatcher New(string path) => new AwsFileSystemWatcher(FileSystem, path);

        public IFileSystemWatcher New(string path, string filter) => new AwsFileSystemWatcher(FileSystem, path, filter);

        public IFileSystemWatcher Wrap(FileSystemWatcher fileSystemWatcher)
        {
            // A null watcher gives null instead of an exception.
            if (fileSystemWatcher == null)
                return null;
            // Only Path and Filter are copied. The local watcher's other settings, such as
            // NotifyFilter, IncludeSubdirectories and EnableRaisingEvents, are not carried over,
            // and the local watcher itself is not kept.
            return new AwsFileSystemWatcher(FileSystem, fileSystemWatcher.Path, fileSystemWatcher.Filter);
        }
    }
}
