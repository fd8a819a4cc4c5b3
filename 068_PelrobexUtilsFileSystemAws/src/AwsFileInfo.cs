using System;
using System.IO;
using Amazon.S3;
using Amazon.S3.Model;
using Pelrobex.Utils.FileSystem.Aws.Internal;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Aws
{
    /// <summary>
    /// Object metadata is fetched lazily on first use and cached until Refresh or Delete clears it.
    /// </summary>
    [Serializable]
    public class AwsFileInfo : FileInfoBase
    {
        private readonly IAmazonS3 _s3;
        private readonly S3PathMapper _mapper;
        private string _path;
        private GetObjectMetadataResponse _metadata;

        public AwsFileInfo(IFileSystem fileSystem, IAmazonS3 s3Client, S3PathMapper mapper, string path)
            : base(fileSystem)
        {
            _s3 = s3Client ?? throw new ArgumentNullException(nameof(s3Client));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _path = path ?? throw new ArgumentNullException(nameof(path));
        }

        /// <summary>
        /// Loads and caches S3 object metadata
        /// </summary>
        private void LoadMetadata()
        {
            // A cached response short-circuits the check. After a NotFound the field stays null,
            // so the next property access sends the request again.
            if (_metadata != null)
                return;
            try
            {
                var (bucket, key) = _mapper.Map(_path);
                // Errors other than NotFound propagate out of the property getters that call this
                // method.
                _metadata = _s3.GetObjectMetadataAsync(bucket, key).GetAwaiter().GetResult();
            }
            catch (AmazonS3Exception ex) when (ex.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                _metadata = null;
            }
        }

        public override void Delete()
        {
            // Delegate file deletion through the FileSystem abstraction to avoid
            // referencing the concrete AwsFileSystem class.  This keeps the
            // FileInfo implementation independent of the exact file system
            // implementation used.  
            FileSystem.File.Delete(_path);
            // Clearing the cache makes the next Exists or Length query S3 again.
            _metadata = null;
        }

        public override void Refresh()
        {
            _metadata = null;
            LoadMetadata();
        }

        public override FileAttributes Attributes
        {
            get => FileAttributes.Normal;
            set { /* ignore */ }
        }

        public override DateTime CreationTime
        {
            get => CreationTimeUtc.ToLocalTime();
            set { /* ignore */ }
        }

        public override DateTime CreationTimeUtc
        {
            // A missing object reports the current time instead of throwing.
            get { LoadMetadata(); return _metadata?.LastModified ?? DateTime.UtcNow; }
            set { /* ignore */ }
        }

        public override bool Exists
        {
            get { LoadMetadata(); return _metadata != null; }
        }

        public override string Extension => Path.GetExtension(_path);

        public override string FullName => _path;

        public override DateTime LastAccessTime
        {
            get => LastAccessTimeUtc.ToLocalTime();
            set { /* ignore */ }
        }

        public override DateTime LastAccessTimeUtc
        {
            get { LoadMetadata(); return _metadata?.LastModified ?? DateTime.UtcNow; }
            set { /* ignore */ }
        }

        public override DateTime LastWriteTime
        {
            get => LastWriteTimeUtc.ToLocalTime();
            set { /* ignore */ }
        }

        public override DateTime LastWriteTimeUtc
        {
            get { LoadMetadata(); return _metadata?.LastModified ?? DateTime.UtcNow; }
            set { /* ignore */ }
        }

        public override string Name => Path.GetFileName(_path);

        public override IDirectoryInfo Directory
        {
            get
            {
                var dir = DirectoryName;
                // A path with no directory part gives a null DirectoryName, and then a null
                // Directory.
                return dir != null ? FileSystem.DirectoryInfo.New(dir) : null;
            }
        }

        public override string DirectoryName => FileSystem.Path.GetDirectoryName(_path);

        public override bool IsReadOnly
        {
            get => false;
            set { /* ignore */ }
        }

        public override long Length
        {
            // A missing object reports length 0 instead of throwing.
            get { LoadMetadata(); return _metadata?.ContentLength ?? 0L; }
        }

        public override StreamWriter AppendText()
        {
            // Delegate to the underlying file system; this constructs a
            // StreamWriter that appends text to the S3 object.
            return FileSystem.File.AppendText(_path);
        }

        public override IFileInfo CopyTo(string destFileName)
        {
            FileSystem.File.Copy(_path, destFileName, false);
            return FileSystem.FileInfo.New(destFileName);
        }

        public override IFileInfo CopyTo(string destFileName, bool overwrite)
        {
            FileSystem.File.Copy(_path, destFileName, overwrite);
            return FileSystem.FileInfo.New(destFileName);
        }

        public override FileSystemStream Create()
        {
            // Delegates to the underlying file system to create a new S3 object.
            // When using a mocking file system in unit tests this call can be
            // configured via FileSystem.File.Create.
            return FileSystem.File.Create(_path);
        }

        public override StreamWriter CreateText()
        {
            // Delegates to the underlying file system to obtain a writer for the
            // newly created S3 object.  In tests using a mock file system the
            // returned stream will be wired accordingly.
            return FileSystem.File.CreateText(_path);
        }

        public override void MoveTo(string destFileName)
        {
            // This instance then points at the new path, and its cached metadata is dropped.
            FileSystem.File.Move(_path, destFileName);
            _path = destFileName;
            _metadata = null;
        }

        public override FileSystemStream Open(FileMode mode)
        {
            // Delegate to the underlying file system to open the file with the
            // requested FileMode.  Returning a stream from the underlying file
            // system allows mocks to simulate behaviour in unit tests.
            return FileSystem.File.Open(_path, mode);
        }

        public override FileSystemStream Open(FileMode mode, FileAccess access)
        {
            return FileSystem.File.Open(_path, mode, access);
        }

        public override FileSystemStream Open(FileMode mode, FileAccess access, FileShare share)
        {
            return FileSystem.File.Open(_path, mode, access, share);
        }

        public override FileSystemStream OpenRead()
        {
            return FileSystem.File.OpenRead(_path);
        }

        public override StreamReader OpenText()
        {
            return FileSystem.File.OpenText(_path);
        }

        public override FileSystemStream OpenWrite()
        {
            return FileSystem.File.OpenWrite(_path);
        }

        public override IFileInfo Replace(string destinationFileName, string destinationBackupFileName)
        {
            FileSystem.File.Replace(_path, destinationFileName, destinationBackupFileName);
            return FileSystem.FileInfo.New(destinationFileName);
        }

        public override IFileInfo Replace(string destinationFileName, string destinationBackupFileName, bool ignoreMetadataErrors)
        {
            FileSystem.File.Replace(_path, destinationFileName, destinationBackupFileName, ignoreMetadataErrors);
            return FileSystem.FileInfo.New(destinationFileName);
        }

        public override void Decrypt() { /* no-op */ }

        public override void Encrypt() { /* no-op */ }

        public override string ToString() => _path;

#if NET
        // The members that newer frameworks add, mapped onto the file operations.
        public override void MoveTo(string destFileName, bool overwrite)
        {
            FileSystem.File.Move(_path, destFileName, overwrite);
            _path = destFileName;
            _metadata = null;
        }
        public override FileSystemStream Open(FileStreamOptions options) => FileSystem.File.Open(_path, options);

        /// <summary>
        /// S3 objects are never links.
        /// </summary>
        public override string LinkTarget => null;
        public override void CreateAsSymbolicLink(string pathToTarget) => throw new NotSupportedException();
        public override IFileSystemInfo ResolveLinkTarget(bool returnFinalTarget) => throw new NotSupportedException();
#endif
    }
}
