namespace Pelrobex.Utils.FileSystem.Ftp
{
    using System;

    using Pelrobex.Utils.FileSystem.Model;

    /// <summary>
    /// Creation of <see cref="FtpFileSystemWatcher"/> objects.
    /// </summary>
    [Serializable]
    public class FtpFileSystemWatcherFactory : IFileSystemWatcherFactory
    {
        /// <summary>
        /// The file system is required because every watcher created here is bound to it.
        /// </summary>
        public FtpFileSystemWatcherFactory(IFileSystem fileSystem)
        {
            this.FileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
        }

        /// <summary>
        /// Gets the file system used when creating objects.
        /// </summary>
        public IFileSystem FileSystem { get; }

        System.IO.Abstractions.IFileSystem IFileSystemEntity.FileSystem => this.FileSystem;

        /// <summary>
        /// The obsolete CreateNew overloads only forward to the matching New overload.
        /// </summary>
        [Obsolete("Use `IFileSystemWatcherFactory.New()` instead")]
        public IFileSystemWatcher CreateNew()
        {
            return this.New();
        }

        [Obsolete("Use `IFileSystemWatcherFactory.New(string)` instead")]
        public IFileSystemWatcher CreateNew(
            string path)
        {
            return this.New(path);
        }

        [Obsolete("Use `IFileSystemWatcherFactory.New(string, string)` instead")]
        public IFileSystemWatcher CreateNew(
            string path,
            string filter)
        {
            return this.New(path, filter);
        }

        /// <summary>
        /// Create a new IFileSystemWatcher.
        /// </summary>
        /// <returns>The IFileSystemWatcher.</returns>
        /// <exception cref="ArgumentException">
        /// Thrown if parameter is not valid.
        /// </exception>
        public IFileSystemWatcher New()
        {
            // The watcher starts with no path; the caller must set one before using it.
            return new FtpFileSystemWatcher(this.FileSystem);
        }

        /// <summary>
        /// Create a new IFileSystemWatcher.
        /// </summary>
        /// <param name="path">The directory to monitor, in standard or Universal Naming Convention (UNC) notation.</param>
        /// <returns>The IFileSystemWatcher.</returns>
        /// <exception cref="ArgumentException">
        /// Thrown if parameter is not valid.
        /// </exception>
        public IFileSystemWatcher New(
            string path)
        {
            // path is passed through unchecked; the watcher stores it as given.
            return new FtpFileSystemWatcher(this.FileSystem, path);
        }

        /// <summary>
        /// Create a new IFileSystemWatcher.
        /// </summary>
        /// <param name="path">The directory to monitor, in standard or Universal Naming Convention (UNC) notation.</param>
        /// <param name="filter">The type of files to watch.</param>
        /// <returns>The IFileSystemWatcher.</returns>
        /// <exception cref="ArgumentException">
        /// Thrown if parameter is not valid.
        /// </exception>
        public IFileSystemWatcher New(
            string path,
            string filter)
        {
            // Same as the path overload, but also sets the file name filter.
            return new FtpFileSystemWatcher(this.FileSystem, path, filter);
        }

        /// <summary>
        /// Wrap an existing object instance of type FileSystemWatcher.
        /// </summary>
        /// <param name="fileSystemWatcher">The existing instance to be wrapped.</param>
        /// <returns>The wrapped instance.</returns>
        /// <exception cref="ArgumentException">
        /// Thrown if parameter is not valid.
        /// </exception>
        public IFileSystemWatcher Wrap(System.IO.FileSystemWatcher fileSystemWatcher)
        {
            // Only Path and Filter are copied from the local watcher; its other settings and event
            // handlers are not carried over.
            if (fileSystemWatcher != null)
            {
                return new FtpFileSystemWatcher(this.FileSystem, fileSystemWatcher.Path, fileSystemWatcher.Filter);
            }

            // A null watcher yields null instead of an exception.
            return null;
        }
    }
}
