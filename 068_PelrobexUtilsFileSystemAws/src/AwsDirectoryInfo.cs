using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Amazon.S3;
using Amazon.S3.Model;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.FileSystem.Aws.Internal;

namespace Pelrobex.Utils.FileSystem.Aws
{
    /// <summary>
    /// Describes one directory path. Most members delegate to FileSystem.Directory, so behaviour
    /// follows that implementation.
    /// </summary>
    [Serializable]
    public class AwsDirectoryInfo : DirectoryInfoBase
    {
        private readonly IAmazonS3 _s3;
        private readonly S3PathMapper _mapper;
        private readonly string _path;

        public AwsDirectoryInfo(IFileSystem fileSystem, IAmazonS3 s3Client, S3PathMapper mapper, string path) : base(fileSystem)
        {
            _s3 = s3Client ?? throw new ArgumentNullException(nameof(s3Client));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _path = path ?? throw new ArgumentNullException(nameof(path));
        }
        
        /// <summary>
        /// Non-recursive, so it throws when the directory holds anything besides its marker.
        /// </summary>
        public override void Delete() => FileSystem.Directory.Delete(_path);
        
        public override void Refresh() { }
        
        /// <summary>
        /// Always reports Directory; the setter does nothing.
        /// </summary>
        public override FileAttributes Attributes { get => FileAttributes.Directory; set { } }
        /// <summary>
        /// Times are the current clock on every read; assigned values are dropped.
        /// </summary>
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
        /// The trailing slash is trimmed first, so "bucket/a/b/" gives "b" and not an empty name.
        /// </summary>
        public override string Name => Path.GetFileName(_path.TrimEnd('/'));
        public override IDirectoryInfo Parent 
        {
            get
            {
                var parent = FileSystem.Path.GetDirectoryName(_path.TrimEnd('/'));
                return parent != null ? FileSystem.DirectoryInfo.New(parent) : null;
            }
        }
        public override IDirectoryInfo Root 
        {
            get
            {
                var root = FileSystem.Path.GetPathRoot(_path);
                return FileSystem.DirectoryInfo.New(root ?? _path);
            }
        }

        /// <summary>
        /// Does nothing; nothing is written to S3. Use FileSystem.Directory.CreateDirectory to
        /// write the marker.
        /// </summary>
        public override void Create() { }
        /// <summary>
        /// Only builds the path object and writes nothing to S3.
        /// </summary>
        public override IDirectoryInfo CreateSubdirectory(string path) => FileSystem.DirectoryInfo.New(FileSystem.Path.Combine(_path, path));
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
        /// Files come before directories, and both are filtered by the same pattern.
        /// </summary>
        public override IFileSystemInfo[] GetFileSystemInfos(string searchPattern, SearchOption searchOption)
        {
            var files = GetFiles(searchPattern, searchOption);
            var dirs = GetDirectories(searchPattern, searchOption);
            var list = new List<IFileSystemInfo>();
            list.AddRange(files);
            list.AddRange(dirs);
            return list.ToArray();
        }
        public override void MoveTo(string destDirName) => FileSystem.Directory.Move(_path, destDirName);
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
        /// S3 prefixes are never links.
        /// </summary>
        public override string LinkTarget => null;
        public override void CreateAsSymbolicLink(string pathToTarget) => throw new NotSupportedException();
        public override IFileSystemInfo ResolveLinkTarget(bool returnFinalTarget) => throw new NotSupportedException();
#endif
    }
}
