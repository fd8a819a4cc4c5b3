/*
 * Creates OneDriveDriveInfo objects tied to one file system. Drives can only be reached by name,
 * because listing drives returns an empty array.
 */
using System;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.OneDrive
{
    internal class OneDriveDriveInfoFactory : IDriveInfoFactory
    {
        private readonly IFileSystem _fileSystem;

        public OneDriveDriveInfoFactory(IFileSystem fileSystem) => _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
        #region IDriveInfoFactory

        public IFileSystem FileSystem => _fileSystem;
        public IDriveInfo[] GetDrives()
        {
            // OneDrive logical drives are not enumerable
            return Array.Empty<IDriveInfo>();
        }

        public IDriveInfo New(string driveName) => new OneDriveDriveInfo(_fileSystem, driveName);
        /// <summary>
        /// Only the Name of the System.IO.DriveInfo is kept; a null argument returns null.
        /// </summary>
        public IDriveInfo Wrap(System.IO.DriveInfo driveInfo)
            => driveInfo != null ? new OneDriveDriveInfo(_fileSystem, driveInfo.Name) : null;

        /// <summary>
        /// This obsolete alias forwards to New with the same name.
        /// </summary>
        [Obsolete("Use `IDriveInfoFactory.New(string)` instead")]
        public IDriveInfo FromDriveName(string driveName) => New(driveName);
        #endregion
    }
}
