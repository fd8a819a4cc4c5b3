/*
 * Builds drive objects for the blob file system. New and the obsolete FromDriveName wrap a name in
 * CloudDriveInfo, and Wrap keeps only the platform drive's name. GetDrives lists none.
 */
using Pelrobex.Utils.FileSystem.Model;
using System;
using System.IO;

namespace Pelrobex.Utils.FileSystem.Cloud
{
    [Serializable]
    internal class CloudDriveInfoFactory : IDriveInfoFactory
    {
        private readonly IFileSystem _fileSystem;

        public CloudDriveInfoFactory(IFileSystem fileSystem)
        {
            _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
        }

        public IFileSystem FileSystem => _fileSystem;

        public IDriveInfo[] GetDrives()
        {
            // Always empty, like GetLogicalDrives in CloudDirectory.
            return new IDriveInfo[0];
        }

        public IDriveInfo New(string driveName)
        {
            return new CloudDriveInfo(_fileSystem, driveName);
        }

        public IDriveInfo Wrap(DriveInfo driveInfo)
        {
            // A null drive gives null instead of throwing.
            if (driveInfo == null) return null;
            return new CloudDriveInfo(_fileSystem, driveInfo.Name);
        }

        [Obsolete("Use `IDriveInfoFactory.New(string)` instead")]
        public IDriveInfo FromDriveName(string driveName)
        {
            return New(driveName);
        }
    }
}
