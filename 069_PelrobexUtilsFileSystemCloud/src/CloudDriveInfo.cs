/*
 * Presents blob storage as a single network drive that is always ready and named by the string
 * given to it. That name also serves as the volume label, the text form and the path of the root
 * folder. All three size properties report long.MaxValue, so no capacity limit is ever shown.
 */
using Pelrobex.Utils.FileSystem.Model;
using System;
using System.IO;

namespace Pelrobex.Utils.FileSystem.Cloud
{
    [Serializable]
    public class CloudDriveInfo : DriveInfoBase
    {
        private readonly string _driveName;

        public CloudDriveInfo(IFileSystem fileSystem, string driveName) : base(fileSystem)
        {
            // A null name throws, while an empty one is accepted.
            _driveName = driveName ?? throw new ArgumentNullException(nameof(driveName));
        }

        public override long AvailableFreeSpace => long.MaxValue;

        public override string DriveFormat => "AzureBlob";

        public override DriveType DriveType => DriveType.Network;

        public override bool IsReady => true;

        public override string Name => _driveName;

        public override IDirectoryInfo RootDirectory => FileSystem.DirectoryInfo.New(_driveName);

        public override long TotalFreeSpace => long.MaxValue;

        public override long TotalSize => long.MaxValue;

        public override string VolumeLabel
        {
            get => _driveName;
            // Assignments are dropped, so the label always stays the drive name.
            set { /* Cloud drives do not support setting the volume label */ }
        }

        public override string ToString() => _driveName;
    }
}
