using Pelrobex.Utils.FileSystem.Model;
using System;
using System.Collections.Generic;
using System.IO;

namespace Pelrobex.Utils.FileSystem.Cloud
{
    [Serializable]
    public class CloudDirectoryInfo : DirectoryInfoBase
    {
        private readonly CloudClientFactory _factory;
        private readonly Pelrobex.Utils.FileSystem.Cloud.Internal.BlobPathMapper _mapper;
        private readonly string _path;

        public CloudDirectoryInfo(IFileSystem fileSystem, 
            CloudClientFactory factory,
            Pelrobex.Utils.FileSystem.Cloud.Internal.BlobPathMapper mapper,
            string path)
            : base(fileSystem)
        {
            _factory = factory ?? throw new ArgumentNullException(nameof(factory));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            // A null path throws here; an empty one is accepted.
            _path = path ?? throw new ArgumentNullException(nameof(path));
        }

        public override void Delete()
        {
            // Non-recursive, so it throws when the folder holds any blob.
            FileSystem.Directory.Delete(_path);
        }

        /// <summary>
        /// There is no cached state to reload.
        /// </summary>
        public override void Refresh() { }

        public override FileAttributes Attributes
        {
            get => FileAttributes.Directory;
            set { /* Cloud directories do not support attribute manipulation */ }
        }

        public override DateTime CreationTime
        {
            get => DateTime.Now;
            set { /* Cloud directories do not support setting the creation time */ }
        }

        public override DateTime CreationTimeUtc
        {
            get => DateTime.UtcNow;
            set { /* Cloud directories do not support setting the creation time */ }
        }

        public override bool Exists => FileSystem.Directory.Exists(_path);

        public override string Extension => string.Empty;

        public override string FullName => _path;

        public override DateTime LastAccessTime
        {
            get => DateTime.Now;
            set { /* Cloud directories do not support setting the access time */ }
        }

        public override DateTime LastAccessTimeUtc
        {
            get => DateTime.UtcNow;
            set { /* Cloud directories do not support setting the access time */ }
        }

        public override DateTime LastWriteTime
        {
            get => DateTime.Now;
            set { /* Cloud directories do not support setting the write time */ }
        }

        public override DateTime LastWriteTimeUtc
        {
            get => DateTime.UtcNow;
            set { /* Cloud directories do not support setting the write time */ }
        }

        /// <summary>
        /// Trailing slashes are trimmed first, so "a/b/" is named "b" and not an empty string.
        /// </summary>
        public override string Name => Path.GetFileName(_path.TrimEnd('/'));

        public override IDirectoryInfo Parent
        {
            get
            {
                var parentPath = FileSystem.Path.GetDirectoryName(_path.TrimEnd('/'));
                return parentPath != null ? FileSystem.DirectoryInfo.New(parentPath) : null;
            }
        }

        public override IDirectoryInfo Root
        {
            get
            {
                var rootPath = FileSystem.Path.GetPathRoot(_path);
                // Uses this folder itself as root when no root can be taken from the path.
                return FileSystem.DirectoryInfo.New(string.IsNullOrEmpty(rootPath) ? _path : rootPath);
            }
        }

        public override void Create()
        {
            FileSystem.Directory.CreateDirectory(_path);
        }

        public override IDirectoryInfo CreateSubdirectory(string path)
        {
            var combinedPath = FileSystem.Path.Combine(_path, path);
            return FileSystem.Directory.CreateDirectory(combinedPath);
        }

        public override void Delete(bool recursive)
        {
            FileSystem.Directory.Delete(_path, recursive);
        }

        public override IDirectoryInfo[] GetDirectories()
        {
            return GetDirectories("*", SearchOption.TopDirectoryOnly);
        }

        public override IDirectoryInfo[] GetDirectories(string searchPattern)
        {
            return GetDirectories(searchPattern, SearchOption.TopDirectoryOnly);
        }

        public override IDirectoryInfo[] GetDirectories(string searchPattern, SearchOption searchOption)
        {
            var dirPaths = FileSystem.Directory.GetDirectories(_path, searchPattern, searchOption);
            return Array.ConvertAll(dirPaths, d => FileSystem.DirectoryInfo.New(d));
        }

        public override IFileInfo[] GetFiles()
        {
            return GetFiles("*", SearchOption.TopDirectoryOnly);
        }

        public override IFileInfo[] GetFiles(string searchPattern)
        {
            return GetFiles(searchPattern, SearchOption.TopDirectoryOnly);
        }

        public override IFileInfo[] GetFiles(string searchPattern, SearchOption searchOption)
        {
            var filePaths = FileSystem.Directory.GetFiles(_path, searchPattern, searchOption);
            return Array.ConvertAll(filePaths, f => FileSystem.FileInfo.New(f));
        }

        public override IFileSystemInfo[] GetFileSystemInfos()
        {
            return GetFileSystemInfos("*", SearchOption.TopDirectoryOnly);
        }

        public override IFileSystemInfo[] GetFileSystemInfos(string searchPattern)
        {
            return GetFileSystemInfos(searchPattern, SearchOption.TopDirectoryOnly);
        }

        public override IFileSystemInfo[] GetFileSystemInfos(string searchPattern, SearchOption searchOption)
        {
            var files = GetFiles(searchPattern, searchOption);
            var dirs = GetDirectories(searchPattern, searchOption);
            var result = new List<IFileSystemInfo>();
            result.AddRange(files);
            result.AddRange(dirs);
            return result.ToArray();
        }

        public override void MoveTo(string destDirName)
        {
            FileSystem.Directory.Move(_path, destDirName);
        }

        public override string ToString() => _path;

        // The enumerating forms list eagerly through the array forms above.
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
        // The members that newer frameworks add; enumeration options only choose the depth.
        private static SearchOption Depth(EnumerationOptions options)
            => options.RecurseSubdirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;

        public override IDirectoryInfo[] GetDirectories(string searchPattern, EnumerationOptions enumerationOptions) => GetDirectories(searchPattern, Depth(enumerationOptions));
        public override IFileInfo[] GetFiles(string searchPattern, EnumerationOptions enumerationOptions) => GetFiles(searchPattern, Depth(enumerationOptions));
        public override IFileSystemInfo[] GetFileSystemInfos(string searchPattern, EnumerationOptions enumerationOptions) => GetFileSystemInfos(searchPattern, Depth(enumerationOptions));
        public override IEnumerable<IDirectoryInfo> EnumerateDirectories(string searchPattern, EnumerationOptions enumerationOptions) => GetDirectories(searchPattern, enumerationOptions);
        public override IEnumerable<IFileInfo> EnumerateFiles(string searchPattern, EnumerationOptions enumerationOptions) => GetFiles(searchPattern, enumerationOptions);
        public override IEnumerable<IFileSystemInfo> EnumerateFileSystemInfos(string searchPattern, EnumerationOptions enumerationOptions) => GetFileSystemInfos(searchPattern, enumerationOptions);

        /// <summary>
        /// Blob folders are never links.
        /// </summary>
        public override string LinkTarget => null;
        public override void CreateAsSymbolicLink(string pathToTarget) => throw new NotSupportedException();
        public override IFileSystemInfo ResolveLinkTarget(bool returnFinalTarget) => throw new NotSupportedException();
#endif
    }
}
