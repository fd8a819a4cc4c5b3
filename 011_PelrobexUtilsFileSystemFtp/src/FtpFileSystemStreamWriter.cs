namespace Pelrobex.Utils.FileSystem.Ftp
{
    using System;
    using System.IO;

    using Pelrobex.Utils.FileSystem.Model;

    /// <summary>
    /// The FTP file system exposes no path-based way to write to a file.
    /// Every write request is rejected.
    /// </summary>
    public class FtpFileSystemStreamWriter : FileSystemStreamWriterBase
    {
        /// <summary>
        /// Takes no state of its own; both overloads throw before the file system is touched.
        /// </summary>
        public FtpFileSystemStreamWriter(IFileSystem fileSystem) : base(fileSystem)
        {
        }

        /// <exception cref="NotSupportedException">Always.</exception>
        public override TextWriter CreateStreamWriter(string path)
            => throw ReadOnly();

        /// <exception cref="NotSupportedException">Always.</exception>
        public override TextWriter CreateStreamWriter(string path, bool append)
            => throw ReadOnly();

        /// <summary>
        /// Builds a new exception each time, so no exception instance is shared between throws.
        /// </summary>
        private static NotSupportedException ReadOnly()
            => new NotSupportedException(FtpFileSystem.READ_ONLY_MESSAGE);
    }
}
