namespace Pelrobex.Utils.FileSystem.Ftp
{
    using System;

    using Pelrobex.Utils.FileSystem.Common;
    using Pelrobex.Utils.FileSystem.Model;

    /// <inheritdoc />
    /// <remarks>
    /// The FTP file system is read-only and has no change events of its own,
    /// so every instance carries a <see cref="NullWatcherChangeSource"/>.
    /// </remarks>
    [Serializable]
    public class FtpFileSystemWatcher : PollingFileSystemWatcherBase
    {
        /// <summary>
        /// Initializes a new instance of the FtpFileSystemWatcher class.
        /// </summary>
        public FtpFileSystemWatcher(IFileSystem fileSystem) : base(fileSystem)
        {
        }

        /// <summary>
        /// Initializes a new instance of the FtpFileSystemWatcher class.
        /// </summary>
        /// <param name="path">The path of the FTP directory.</param>
        public FtpFileSystemWatcher(IFileSystem fileSystem, string path) : base(fileSystem)
        {
            // Path is set after the base constructor has run, so the watcher is built before its
            // directory is assigned.
            this.Path = path;
        }

        /// <summary>
        /// Initializes a new instance of the FtpFileSystemWatcher class.
        /// </summary>
        /// <param name="path">The path of the FTP directory.</param>
        /// <param name="filter">The filter for files in the FTP directory.</param>
        public FtpFileSystemWatcher(IFileSystem fileSystem, string path, string filter) : base(fileSystem)
        {
            // Path is assigned before Filter, in the same order as the two-argument constructor.
            this.Path = path;
            this.Filter = filter;
        }

        /// <inheritdoc />
        protected override IWatcherChangeSource CreateChangeSource()
            => new NullWatcherChangeSource();
    }
}
