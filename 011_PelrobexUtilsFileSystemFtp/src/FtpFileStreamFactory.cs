namespace Pelrobex.Utils.FileSystem.Ftp
{
    using System;
    using System.IO;

    using Microsoft.Win32.SafeHandles;

    using Pelrobex.Utils.FileSystem.Model;

    /// <summary>
    /// Path-based streams are delegated to the owning file system's File.Open, so any read-only
    /// rule lives there; every handle- or FileStream-based overload throws because an FTP file has
    /// no local handle.
    /// </summary>
    internal sealed class FtpFileStreamFactory : IFileStreamFactory
    {
        /// <summary>
        /// Shared by every handle overload and by Wrap, so all of them fail with the same
        /// NotSupportedException text.
        /// </summary>
        private const string HANDLES_MESSAGE
            = "File handles are not supported for FTP.";

        /// <summary>
        /// The file system is required; a null argument throws here instead of failing on the first
        /// New call.
        /// </summary>
        public FtpFileStreamFactory(IFileSystem fileSystem)
        {
            this.FileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
        }

        public IFileSystem FileSystem { get; }

        System.IO.Abstractions.IFileSystem IFileSystemEntity.FileSystem => this.FileSystem;

        /// <summary>
        /// The obsolete Create overloads only forward to the matching New overload and add no
        /// behaviour of their own.
        /// </summary>
        [Obsolete("Use `IFileStreamFactory.New(string, FileMode)` instead.")]
        public Stream Create(
            string path, FileMode mode)
            => this.New(path, mode);

        [Obsolete("Use `IFileStreamFactory.New(string, FileMode, FileAccess)` instead.")]
        public Stream Create(
            string path,
            FileMode mode,
            FileAccess access)
            => this.New(path, mode, access);

        [Obsolete("Use `IFileStreamFactory.New(string, FileMode, FileAccess, FileShare)` instead.")]
        public Stream Create(
            string path,
            FileMode mode,
            FileAccess access,
            FileShare share)
            => this.New(path, mode, access, share);

        [Obsolete("Use `IFileStreamFactory.New(string, FileMode, FileAccess, FileShare, int)` instead.")]
        public Stream Create(
            string path,
            FileMode mode,
            FileAccess access,
            FileShare share,
            int bufferSize)
            => this.New(path, mode, access, share, bufferSize);

        [Obsolete("Use `IFileStreamFactory.New(string, FileMode, FileAccess, FileShare, int, FileOptions)` instead.")]
        public Stream Create(
            string path,
            FileMode mode,
            FileAccess access,
            FileShare share,
            int bufferSize,
            FileOptions options)
            => this.New(path, mode, access, share, bufferSize, options);

        [Obsolete("Use `IFileStreamFactory.New(string, FileMode, FileAccess, FileShare, int, bool)` instead.")]
        public Stream Create(
            string path,
            FileMode mode,
            FileAccess access,
            FileShare share,
            int bufferSize,
            bool useAsync)
            => this.New(path, mode, access, share, bufferSize, useAsync);

        /// <summary>
        /// Handle-based creation always throws, whatever the access mode or buffer size.
        /// </summary>
        [Obsolete("Use `IFileStreamFactory.New(SafeFileHandle, FileAccess)` instead.")]
        public Stream Create(
            SafeFileHandle handle, FileAccess access)
            => throw new NotSupportedException(HANDLES_MESSAGE);

        [Obsolete("Use `IFileStreamFactory.New(SafeFileHandle, FileAccess, int)` instead.")]
        public Stream Create(
            SafeFileHandle handle,
            FileAccess access,
            int bufferSize)
            => throw new NotSupportedException(HANDLES_MESSAGE);

        [Obsolete("Use `IFileStreamFactory.New(SafeFileHandle, FileAccess, int, bool)` instead.")]
        public Stream Create(
            SafeFileHandle handle,
            FileAccess access,
            int bufferSize,
            bool isAsync)
            => throw new NotSupportedException(HANDLES_MESSAGE);

        [Obsolete("This method has been deprecated.")]
        public Stream Create(
            IntPtr handle, FileAccess access)
            => throw new NotSupportedException(HANDLES_MESSAGE);

        [Obsolete("This method has been deprecated.")]
        public Stream Create(
            IntPtr handle,
            FileAccess access,
            bool ownsHandle)
            => throw new NotSupportedException(HANDLES_MESSAGE);

        [Obsolete("This method has been deprecated.")]
        public Stream Create(
            IntPtr handle,
            FileAccess access,
            bool ownsHandle,
            int bufferSize)
            => throw new NotSupportedException(HANDLES_MESSAGE);

        [Obsolete("This method has been deprecated.")]
        public Stream Create(
            IntPtr handle,
            FileAccess access,
            bool ownsHandle,
            int bufferSize,
            bool isAsync)
            => throw new NotSupportedException(HANDLES_MESSAGE);

        public FileSystemStream New(
            SafeFileHandle handle, FileAccess access)
            => throw new NotSupportedException(HANDLES_MESSAGE);

        public FileSystemStream New(
            SafeFileHandle handle,
            FileAccess access,
            int bufferSize)
            => throw new NotSupportedException(HANDLES_MESSAGE);

        public FileSystemStream New(
            SafeFileHandle handle,
            FileAccess access,
            int bufferSize,
            bool isAsync)
            => throw new NotSupportedException(HANDLES_MESSAGE);

        /// <summary>
        /// Mode and access checks are left to File.Open; this factory adds no validation of its
        /// own.
        /// </summary>
        public FileSystemStream New(
            string path, FileMode mode)
            => this.FileSystem.File.Open(path, mode);

        public FileSystemStream New(
            string path, FileMode mode, FileAccess access)
            => this.FileSystem.File.Open(
                path, mode, access);

        public FileSystemStream New(
            string path,
            FileMode mode,
            FileAccess access,
            FileShare share)
            => this.FileSystem.File.Open(
                path, mode, access, share);

        /// <summary>
        /// bufferSize is accepted for interface compatibility but not passed on; only path, mode,
        /// access and share reach File.Open.
        /// </summary>
        public FileSystemStream New(
            string path,
            FileMode mode,
            FileAccess access,
            FileShare share,
            int bufferSize)
            => this.FileSystem.File.Open(
                path, mode, access, share);

        /// <summary>
        /// bufferSize and useAsync are both dropped, so the stream is the same one the
        /// four-argument overload returns.
        /// </summary>
        public FileSystemStream New(
            string path,
            FileMode mode,
            FileAccess access,
            FileShare share,
            int bufferSize,
            bool useAsync)
            => this.FileSystem.File.Open(
                path, mode, access, share);

        /// <summary>
        /// bufferSize and options are both dropped, so FileOptions such as DeleteOnClose have no
        /// effect here.
        /// </summary>
        public FileSystemStream New(
            string path,
            FileMode mode,
            FileAccess access,
            FileShare share,
            int bufferSize,
            FileOptions options)
            => this.FileSystem.File.Open(
                path, mode, access, share);

#if NET
        public FileSystemStream New(string path, FileStreamOptions options)
            => this.FileSystem.File.Open(path, options);
#endif

        /// <summary>
        /// An existing FileStream always refers to a local file, so wrapping one is refused.
        /// </summary>
        public FileSystemStream Wrap(FileStream fileStream)
            => throw new NotSupportedException(HANDLES_MESSAGE);
    }
}
