/*
 * Creates AwsDriveInfo objects for drive names on request, while GetDrives lists none. Wrap keeps
 * only a System.IO.DriveInfo's Name and returns null for null. The obsolete FromDriveName forwards
 * to New.
 */
using System;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.FileSystem.Aws.Internal;

namespace Pelrobex.Utils.FileSystem.Aws
{
    [Serializable]
    internal class AwsDriveInfoFactory : IDriveInfoFactory
    {
        private readonly IFileSystem _fileSystem;

        public AwsDriveInfoFactory(IFileSystem fileSystem)
        {
            _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
        }

        public IFileSystem FileSystem => _fileSystem;

        public IDriveInfo[] GetDrives()
        {
            // Returns an empty array rather than null, so callers can loop over it without a
            // check.
            return Array.Empty<IDriveInfo>();
        }

        [Obsolete("Use `IDriveInfoFactory.New(string)` instead")]
        public IDriveInfo FromDriveName(string driveName) => New(driveName);

        /// <summary>
        /// A null drive name throws ArgumentNullException from the AwsDriveInfo constructor.
        /// </summary>
        public IDriveInfo New(string driveName) => new AwsDriveInfo(_fileSystem, driveName);
        
        public IDriveInfo Wrap(System.IO.DriveInfo driveInfo) => driveInfo == null ? null : new AwsDriveInfo(_fileSystem, driveInfo.Name);
    }
}
