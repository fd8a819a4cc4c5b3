using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.OneDrive
{
    [Serializable]
    public class OneDriveDirectoryInfo : DirectoryInfoBase
    {
        private readonly string _path;

        /// <summary>
        /// New OneDrive DirectoryInfo object
        /// </summary>
        public OneDriveDirectoryInfo(IFileSystem fileSystem, string path)
            : base(fileSystem) => _path = path ?? throw new ArgumentNullException(nameof(path));

        #region DirectoryInfoBase Members
        public override void Delete() => FileSystem.Directory.Delete(_path);
        public override void Refresh()
        {
            // No state is cached locally, so there is nothing to refresh
        }
        /// <summary>
        /// Always reports Directory, even when the path does not exist; the setter is ignored.
        /// </summary>
        public override FileAttributes Attributes { get => FileAttributes.Directory; set { } }
        public override DateTime CreationTime { get => DateTime.Now; set { } }
        public override DateTime CreationTimeUtc { get => DateTime.UtcNow; set { } }
        public override bool Exists => FileSystem.Directory.Exists(_path);
        public override string Extension => string.Empty;
        public override string FullName => _path;

        public override DateTime LastAccessTime { get => DateTime.Now; set { } }
        public override DateTime LastAccessTimeUtc { get => DateTime.UtcNow; set { } }
        public override DateTime LastWriteTime { get => DateTime.Now; set { } }
        public override DateTime LastWriteTimeUtc { get => DateTime.UtcNow; set { } }
        /// <summary>
        /// Trailing '/' is trimmed first, so "docs/reports/" yields "reports" instead of an empty
        /// name.
        /// </summary>
        public override string Name => FileSystem.Path.GetFileName(_path.TrimEnd('/'));
        public override IDirectoryInfo Parent
        {
            get
            {
                string parent = FileSystem.Path.GetDirectoryName(_path);
                return parent != null ? FileSystem.DirectoryInfo.New(parent) : null;
            }
        }

        public override IDirectoryInfo Root
        {
            get
            {
                string root = FileSystem.Path.GetPathRoot(_path);
                // A null root becomes the empty path, which Exists treats as the drive root.
                return FileSystem.DirectoryInfo.New(root ?? string.Empty);
            }
        }

        public override void Create() => FileSystem.Directory.CreateDirectory(_path);
        public override IDirectoryInfo CreateSubdirectory(string path)
        {
            string combined = FileSystem.Path.Combine(_path, path);
            return FileSystem.Directory.CreateDirectory(combined);
        }

        public override void Delete(bool recursive) => FileSystem.Directory.Delete(_path, recursive);
        public override IDirectoryInfo[] GetDirectories() => GetDirectories("*", SearchOption.TopDirectoryOnly);
        public override IDirectoryInfo[] GetDirectories(string searchPattern) => GetDirectories(searchPattern, SearchOption.TopDirectoryOnly);
        public override IDirectoryInfo[] GetDirectories(string searchPattern, SearchOption searchOption)
            => FileSystem.Directory.GetDirectories(_path, searchPattern, searchOption).Select(d => FileSystem.DirectoryInfo.New(d)).ToArray();

        public override IFileInfo[] GetFiles() => GetFiles("*", SearchOption.TopDirectoryOnly);
        public override IFileInfo[] GetFiles(string searchPattern) => GetFiles(searchPattern, SearchOption.TopDirectoryOnly);
        public override IFileInfo[] GetFiles(string searchPattern, SearchOption searchOption)
            => FileSystem.Directory.GetFiles(_path, searchPattern, searchOption).Select(f => FileSystem.FileInfo.New(f)).ToArray();

        public override IFileSystemInfo[] GetFileSystemInfos() => GetFileSystemInfos("*", SearchOption.TopDirectoryOnly);
        public override IFileSystemInfo[] GetFileSystemInfos(string searchPattern) => GetFileSystemInfos(searchPattern, SearchOption.TopDirectoryOnly);
        /// <summary>
        /// Files are listed before directories, each list in the order the drive returned them.
        /// </summary>
        public override IFileSystemInfo[] GetFileSystemInfos(string searchPattern, SearchOption searchOption)
        {
            var infos = new System.Collections.Generic.List<IFileSystemInfo>();
            infos.AddRange(GetFiles(searchPattern, searchOption));
            infos.AddRange(GetDirectories(searchPattern, searchOption));
            return infos.ToArray();
        }

        /// <summary>
        /// Moving does not update this instance, so _path still names the old location afterwards.
        /// </summary>
        public override void MoveTo(string destDirName) => FileSystem.Directory.Move(_path, destDirName);

        public override string ToString() => _path;

        // The enumerations of the directory info, answered by the arrays above.
        public override IEnumerable<IDirectoryInfo> EnumerateDirectories() => GetDirectories();
        public override IEnumerable<IDirectoryInfo> EnumerateDirectories(string searchPattern) => GetDirectories(searchPattern);
        public override IEnumerable<IDirectoryInfo> EnumerateDirectories(string searchPattern, SearchOption searchOption) => GetDirectories(searchPattern, searchOption);
        public override IEnumerable<IFileInfo> EnumerateFiles() => GetFiles();
        public override IEnumerable<IFileInfo> EnumerateFiles(string searchPattern) => GetFiles(searchPattern);
        public override IEnumerable<IFileInfo> EnumerateFiles(string searchPattern, SearchOption searchOption) => GetFiles(searchPattern, searchOption);
        public override IEnumerable<IFileSystemInfo> EnumerateFileSystemInfos() => GetFileSystemInfos();
        public override IEnumerable<IFileSystemInfo> EnumerateFileSystemInfos(string searchPattern) => GetFileSystemInfos(searchPattern);
        public override IEnumerable<IFileSystemInfo> EnumerateFileSystemInfos(string searchPattern, SearchOption searchOption) => GetFileSystemInfos(searchPattern, searchOption);

#if NET
        // Newer frameworks' members: only RecurseSubdirectories of the enumeration options is
        // read; a drive folder is never a link.
        public override IEnumerable<IDirectoryInfo> EnumerateDirectories(string searchPattern, EnumerationOptions enumerationOptions) => GetDirectories(searchPattern, enumerationOptions);
        public override IEnumerable<IFileInfo> EnumerateFiles(string searchPattern, EnumerationOptions enumerationOptions) => GetFiles(searchPattern, enumerationOptions);
        public override IEnumerable<IFileSystemInfo> EnumerateFileSystemInfos(string searchPattern, EnumerationOptions enumerationOptions) => GetFileSystemInfos(searchPattern, enumerationOptions);
        public override IDirectoryInfo[] GetDirectories(string searchPattern, EnumerationOptions enumerationOptions) => GetDirectories(searchPattern, OneDriveDirectory.ToSearchOption(enumerationOptions));
        public override IFileInfo[] GetFiles(string searchPattern, EnumerationOptions enumerationOptions) => GetFiles(searchPattern, OneDriveDirectory.ToSearchOption(enumerationOptions));
        public override IFileSystemInfo[] GetFileSystemInfos(string searchPattern, EnumerationOptions enumerationOptions) => GetFileSystemInfos(searchPattern, OneDriveDirectory.ToSearchOption(enumerationOptions));

        public override string LinkTarget => null;
        public override void CreateAsSymbolicLink(string pathToTarget) => throw new NotSupportedException("Symbolic links are not supported for OneDrive.");
        public override IFileSystemInfo ResolveLinkTarget(bool returnFinalTarget) => null;
#endif
        #endregion

    }
}
