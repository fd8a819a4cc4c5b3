/*
 * Presents a named drive with fixed values: format "S3", network type, always ready, and
 * long.MaxValue for every size and free-space figure. The name serves as the volume label and as
 * the root directory path. Assigning the label has no effect.
 */
using System;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Aws
{
    [Serializable]
    public class AwsDriveInfo : DriveInfoBase
    {
        private readonly string _driveName;

        public AwsDriveInfo(IFileSystem fileSystem, string driveName) : base(fileSystem)
        {
            // A null name throws here, so Name, VolumeLabel and ToString never return null.
            _driveName = driveName ?? throw new ArgumentNullException(nameof(driveName));
        }

        public override long AvailableFreeSpace => long.MaxValue;
        public override string DriveFormat => "S3";
        public override System.IO.DriveType DriveType => System.IO.DriveType.Network;
        public override bool IsReady => true;
        public override string Name => _driveName;
        public override IDirectoryInfo RootDirectory => FileSystem.DirectoryInfo.New(_driveName);
        public override long TotalFreeSpace => long.MaxValue;
        public override long TotalSize => long.MaxValue;
        public override string VolumeLabel { get => _driveName; set { } }

        public override string ToString() => _driveName;
    }
}
