namespace Pelrobex.Utils.FileSystem.Ftp
{
    using System;
    using System.IO;

    using Pelrobex.Utils.FileSystem.Model;

    /// <summary>
    /// Reading of <see cref="StreamReader"/>'s from an
    /// <see cref="FtpFileSystem"/>.
    /// </summary>
    public class FtpFileSystemStreamReader : FileSystemStreamReaderBase
    {
        /// <summary>
        /// Kept so that readers open through this file system's File rather than the local disk.
        /// </summary>
        private readonly IFileSystem _fileSystem;

        /// <summary>
        /// Initializes a new instance of the <see cref="FtpFileSystemStreamReader"/> class.
        /// </summary>
        public FtpFileSystemStreamReader(IFileSystem fileSystem) : base(fileSystem)
        {
            _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
        }

        /// <summary>
        /// Create and return a new <see cref="StreamReader"/>.
        /// </summary>
        /// <param name="path">The path of the stream.</param>
        /// <returns>The stream reader.</returns>
        /// <exception cref="ArgumentException">
        /// Thrown if parameter is not valid.
        /// </exception>
        public override TextReader CreateStreamReader(string path)
        {
            // The StreamReader owns the stream opened by OpenRead, so disposing the reader also
            // releases it.
            return new StreamReader(_fileSystem.File.OpenRead(path));
        }
    }
}
