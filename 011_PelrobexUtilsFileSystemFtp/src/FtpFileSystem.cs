namespace Pelrobex.Utils.FileSystem.Ftp
{
    using System;

    using Pelrobex.Utils.FileSystem.Model;
    using Pelrobex.Utils.FTP;

    /// <summary>
    /// A read-only file system backed by an FTP server controlled by an
    /// <see cref="IFtpServerController"/>.
    /// </summary>
    public class FtpFileSystem : FileSystemBase, IDisposable
    {
        /// <summary>
        /// Internal so that the writer and other FTP members reject writes with the same message.
        /// </summary>
        internal const string READ_ONLY_MESSAGE
            = "The FTP file system is read only.";

        private const string ROOT = "/";

        private readonly FtpSession _session;

        private bool _disposed;

        /// <summary>
        /// Create a new FTP file system instance.
        /// </summary>
        /// <param name="controller">
        /// A controller for an FTP server reachable through the
        /// <see cref="Pelrobex.Utils.FTP"/> client.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Thrown if <paramref name="controller"/> is null.
        /// </exception>
        public FtpFileSystem(IFtpServerController controller)
        {
            // Checked before the session is built so a null controller never reaches FtpSession.
            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }

            // One session is shared by File, Directory and both info factories, so they share one
            // connection, one current directory and one listing cache.
            this._session = new FtpSession(controller);

            // Every component receives this instance, so their paths all resolve through the same
            // FtpPath.
            this.Path = new FtpPath(this);
            this.File = new FtpFile(this, this._session);
            this.Directory = new FtpDirectory(this, this._session);
            this.FileInfo = new FtpFileInfoFactory(this, this._session);
            this.DirectoryInfo = new FtpDirectoryInfoFactory(this, this._session);
            this.FileStream = new FtpFileStreamFactory(this);
            this.DriveInfo = new FtpDriveInfoFactory(this);
            this.FileSystemWatcher = new FtpFileSystemWatcherFactory(this);
            this.StreamWriter = new FtpFileSystemStreamWriter(this);
            this.StreamReader = new FtpFileSystemStreamReader(this);
        }

        /// <inheritdoc />
        public override IDirectory Directory { get; }

        /// <inheritdoc />
        public override IFile File { get; }

        /// <inheritdoc />
        public override IFileInfoFactory FileInfo { get; }

        /// <inheritdoc />
        public override IFileStreamFactory FileStream { get; }

        /// <inheritdoc />
        public override IPath Path { get; }

        /// <inheritdoc />
        public override IDirectoryInfoFactory DirectoryInfo { get; }

        /// <inheritdoc />
        public override IDriveInfoFactory DriveInfo { get; }

        /// <inheritdoc />
        public override IFileSystemWatcherFactory FileSystemWatcher { get; }

        /// <inheritdoc />
        public override IFileSystemStreamWriter StreamWriter { get; }

        /// <inheritdoc />
        public override IFileSystemStreamReader StreamReader { get; }

        /// <inheritdoc />
        public override string RootPath => ROOT;

        /// <inheritdoc />
        public override bool IsReadOnly => true;

        /// <summary>
        /// The directory the FTP session starts in, as reported by the
        /// controller.
        /// </summary>
        public string HomeDirectory => this._session.HomeDirectory;

        /// <inheritdoc />
        public override string InitialPath => this.HomeDirectory;

        /// <summary>
        /// Release the FTP connection held by this file system.
        /// </summary>
        public void Dispose()
        {
            // Dispose is idempotent; a second call does not dispose the session again.
            if (this._disposed)
            {
                return;
            }

            // The flag is set before the session is disposed, so a failure during disposal still
            // leaves this object marked as disposed.
            this._disposed = true;
            this._session.Dispose();
        }
    }
}
