using System;
using System.IO;
using Microsoft.Win32.SafeHandles;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Aws
{
    /// <summary>
    /// Stream factory for the S3-backed file system; every path-based overload routes through
    /// FileSystem.File.Open, and handle-based overloads always throw NotSupportedException.
    /// </summary>
    [Serializable]
    internal sealed class AwsFileStreamFactory : IFileStreamFactory
    {
        public AwsFileStreamFactory(IFileSystem fileSystem)
        {
            FileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
        }

        public IFileSystem FileSystem { get; }

        [Obsolete("Use `IFileStreamFactory.New(string, FileMode)` instead.")]
        public Stream Create(string path, FileMode mode) => New(path, mode);

        [Obsolete("Use `IFileStreamFactory.New(string, FileMode, FileAccess)` instead.")]
        public Stream Create(string path, FileMode mode, FileAccess access) => New(path, mode, access);

        [Obsolete("Use `IFileStreamFactory.New(string, FileMode, FileAccess, FileShare)` instead.")]
        public Stream Create(string path, FileMode mode, FileAccess access, FileShare share) => New(path, mode, access, share);

        [Obsolete("Use `IFileStreamFactory.New(string, FileMode, FileAccess, FileShare, int)` instead.")]
        public Stream Create(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize)
            => New(path, mode, access, share, bufferSize);

        [Obsolete("Use `IFileStreamFactory.New(string, FileMode, FileAccess, FileShare, int, FileOptions)` instead.")]
        public Stream Create(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize, FileOptions options)
            => New(path, mode, access, share, bufferSize, options);

        [Obsolete("Use `IFileStreamFactory.New(string, FileMode, FileAccess, FileShare, int, bool)` instead.")]
        public Stream Create(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize, bool useAsync)
            => New(path, mode, access, share, bufferSize, useAsync);

        /// <summary>
        /// There is no operating-system handle behind an S3 object, so every handle-based overload
        /// throws instead of wrapping one.
        /// </summary>
        [Obsolete("Use `IFileStreamFactory.New(SafeFileHandle, FileAccess)` instead.")]
        public Stream Create(SafeFileHandle handle, FileAccess access)
            => throw new NotSupportedException("SafeFileHandle is not supported for AWS S3.");

        [Obsolete("Use `IFileStreamFactory.New(SafeFileHandle, FileAccess, int)` instead.")]
        public Stream Create(SafeFileHandle handle, FileAccess access, int bufferSize)
            => throw new NotSupportedException("SafeFileHandle is not supported for AWS S3.");

        [Obsolete("Use `IFileStreamFactory.New(SafeFileHandle, FileAccess, int, bool)` instead.")]
        public Stream Create(SafeFileHandle handle, FileAccess access, int bufferSize, bool isAsync)
            => throw new NotSupportedException("SafeFileHandle is not supported for AWS S3.");

        [Obsolete("This method has been deprecated.")]
        public Stream Create(IntPtr handle, FileAccess access)
            => throw new NotSupportedException("IntPtr handles are not supported for AWS S3.");

        [Obsolete("This method has been deprecated.")]
        public Stream Create(IntPtr handle, FileAccess access, bool ownsHandle)
            => throw new NotSupportedException("IntPtr handles are not supported for AWS S3.");

        [Obsolete("This method has been deprecated.")]
        public Stream Create(IntPtr handle, FileAccess access, bool ownsHandle, int bufferSize)
            => throw new NotSupportedException("IntPtr handles are not supported for AWS S3.");

        [Obsolete("This method has been deprecated.")]
        public Stream Create(IntPtr handle, FileAccess access, bool ownsHandle, int bufferSize, bool isAsync)
            => throw new NotSupportedException("IntPtr handles are not supported for AWS S3.");

        public FileSystemStream New(SafeFileHandle handle, FileAccess access)
            => throw new NotSupportedException("SafeFileHandle is not supported for AWS S3.");

        public FileSystemStream New(SafeFileHandle handle, FileAccess access, int bufferSize)
            => throw new NotSupportedException("SafeFileHandle is not supported for AWS S3.");

        public FileSystemStream New(SafeFileHandle handle, FileAccess access, int bufferSize, bool isAsync)
            => throw new NotSupportedException("SafeFileHandle is not supported for AWS S3.");

        /// <summary>
        /// The cast assumes File.Open returns a FileSystemStream; any other stream type fails here
        /// with InvalidCastException.
        /// </summary>
        public FileSystemStream New(string path, FileMode mode)
            => (FileSystemStream)FileSystem.File.Open(path, mode);

        public FileSystemStream New(string path, FileMode mode, FileAccess access)
            => (FileSystemStream)FileSystem.File.Open(path, mode, access);

        public FileSystemStream New(string path, FileMode mode, FileAccess access, FileShare share)
            => (FileSystemStream)FileSystem.File.Open(path, mode, access, share);

        /// <summary>
        /// bufferSize is accepted for signature compatibility but not forwarded; Open receives only
        /// path, mode, access and share.
        /// </summary>
        public FileSystemStream New(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize)
            => (FileSystemStream)FileSystem.File.Open(path, mode, access, share);

        /// <summary>
        /// bufferSize and useAsync are dropped here; the opened stream decides its own buffering
        /// and async behaviour.
        /// </summary>
        public FileSystemStream New(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize, bool useAsync)
            => (FileSystemStream)FileSystem.File.Open(path, mode, access, share);

        /// <summary>
        /// bufferSize and options are dropped, so FileOptions such as DeleteOnClose have no effect
        /// on the returned stream.
        /// </summary>
        public FileSystemStream New(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize, FileOptions options)
            => (FileSystemStream)FileSystem.File.Open(path, mode, access, share);

        public FileSystemStream Wrap(FileStream fileStream)
        {
            if (fileStream == null)
                throw new ArgumentNullException(nameof(fileStream));
            // The local stream's contents are copied into a MemoryStream that backs the new stream.
            var memoryStream = new MemoryStream();
            fileStream.CopyTo(memoryStream);
            memoryStream.Position = 0;
            return new AwsFileStream(memoryStream, fileStream.Name);
        }

#if NET
        public FileSystemStream New(string path, FileStreamOptions options) => FileSystem.File.Open(path, options);
#endif
    }
}
