/*
 * Creates OneDriveDirectoryInfo objects tied to one file system, which each new instance receives
 * so that its operations go back through it.
 */
using System;
using System.IO;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.OneDrive
{
    internal class OneDriveDirectoryInfoFactory : IDirectoryInfoFactory
    {
        private readonly IFileSystem _fileSystem;

        /// <summary>
        /// A null file system fails here, at construction, rather than when the first info is
        /// created.
        /// </summary>
        public OneDriveDirectoryInfoFactory(IFileSystem fileSystem) => _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));

        #region IDirectoryInfoFactory Members
        public IFileSystem FileSystem => _fileSystem;

        [Obsolete("Use `IDirectoryInfoFactory.New(string)` instead")]
        public IDirectoryInfo FromDirectoryName(string directoryName) => New(directoryName);
        public IDirectoryInfo New(string path) => new OneDriveDirectoryInfo(_fileSystem, path);
        /// <summary>
        /// Only FullName is carried over from the System.IO.DirectoryInfo; a null argument returns
        /// null instead of throwing.
        /// </summary>
        public IDirectoryInfo Wrap(System.IO.DirectoryInfo directoryInfo)
            => directoryInfo != null ? new OneDriveDirectoryInfo(_fileSystem, directoryInfo.FullName) : null;

        #endregion

    }
}
