/*
 * Describes a drive by its name alone. Every size reports long.MaxValue, the drive is always ready
 * and typed as Network, and the name also serves as volume label, root path and string form.
 */
using System;
using System.IO;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.OneDrive
{
    [Serializable]
    public class OneDriveDriveInfo : DriveInfoBase
    {
        private readonly string _driveName;

        /// <summary>
        /// Creates a OneDrive drive info for the given drive name
        /// </summary>
        public OneDriveDriveInfo(IFileSystem fileSystem, string driveName)
            : base(fileSystem) => _driveName = driveName ?? throw new ArgumentNullException(nameof(driveName));

        #region DriveInfoBase Members
        public override long AvailableFreeSpace => long.MaxValue;
        public override string DriveFormat => "OneDrive";
        public override DriveType DriveType => DriveType.Network;

        public override bool IsReady => true;
        public override string Name => _driveName;

        /// <summary>
        /// Each access builds a new directory info from the drive name; nothing is cached.
        /// </summary>
        public override IDirectoryInfo RootDirectory => FileSystem.DirectoryInfo.New(_driveName);

        public override long TotalFreeSpace => long.MaxValue;
        public override long TotalSize => long.MaxValue;
        /// <summary>
        /// The setter is ignored, so the label always equals the drive name.
        /// </summary>
        public override string VolumeLabel { get => _driveName; set { } }

        public override string ToString() => _driveName;

        #endregion

    }
}
