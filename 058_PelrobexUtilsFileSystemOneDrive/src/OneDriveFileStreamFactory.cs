using System;
using System.IO;
using Microsoft.Win32.SafeHandles;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.OneDrive;

/// <summary>
/// Microsoft OneDrive implementation of <see cref="IFileStreamFactory"/>, opening
/// streams through the owning file system's <see cref="IFile"/>.
/// </summary>
internal sealed class OneDriveFileStreamFactory : IFileStreamFactory
{
    /// <summary>
    /// Every path-based stream is opened through the owning file system's File implementation, so
    /// these streams follow the same buffering and upload-on-dispose behavior.
    /// </summary>
    public OneDriveFileStreamFactory(IFileSystem fileSystem)
    {
        FileSystem = fileSystem ?? throw new ArgumentNullException("fileSystem");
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
    /// OneDrive has no OS file handles, so every handle-based overload throws
    /// NotSupportedException.
    /// </summary>
    [Obsolete("Use `IFileStreamFactory.New(SafeFileHandle, FileAccess)` instead.")]
    public Stream Create(SafeFileHandle handle, FileAccess access) => throw new NotSupportedException("SafeFileHandle is not supported for OneDrive.");

    [Obsolete("Use `IFileStreamFactory.New(SafeFileHandle, FileAccess, int)` instead.")]
    public Stream Create(SafeFileHandle handle, FileAccess access, int bufferSize) => throw new NotSupportedException("SafeFileHandle is not supported for OneDrive.");

    [Obsolete("Use `IFileStreamFactory.New(SafeFileHandle, FileAccess, int, bool)` instead.")]
    public Stream Create(SafeFileHandle handle, FileAccess access, int bufferSize, bool isAsync) => throw new NotSupportedException("SafeFileHandle is not supported for OneDrive.");

    [Obsolete("This method has been deprecated.")]
    public Stream Create(IntPtr handle, FileAccess access) => throw new NotSupportedException("IntPtr handles are not supported for OneDrive.");

    [Obsolete("This method has been deprecated.")]
    public Stream Create(IntPtr handle, FileAccess access, bool ownsHandle) => throw new NotSupportedException("IntPtr handles are not supported for OneDrive.");

    [Obsolete("This method has been deprecated.")]
    public Stream Create(IntPtr handle, FileAccess access, bool ownsHandle, int bufferSize) => throw new NotSupportedException("IntPtr handles are not supported for OneDrive.");

    [Obsolete("This method has been deprecated.")]
    public Stream Create(IntPtr handle, FileAccess access, bool ownsHandle, int bufferSize, bool isAsync) => throw new NotSupportedException("IntPtr handles are not supported for OneDrive.");

    public FileSystemStream New(SafeFileHandle handle, FileAccess access) => throw new NotSupportedException("SafeFileHandle is not supported for OneDrive.");

    public FileSystemStream New(SafeFileHandle handle, FileAccess access, int bufferSize) => throw new NotSupportedException("SafeFileHandle is not supported for OneDrive.");

    public FileSystemStream New(SafeFileHandle handle, FileAccess access, int bufferSize, bool isAsync) => throw new NotSupportedException("SafeFileHandle is not supported for OneDrive.");

    public FileSystemStream New(string path, FileMode mode) => FileSystem.File.Open(path, mode);

    public FileSystemStream New(string path, FileMode mode, FileAccess access)
        => FileSystem.File.Open(path, mode, access);

    public FileSystemStream New(string path, FileMode mode, FileAccess access, FileShare share)
        => FileSystem.File.Open(path, mode, access, share);

    /// <summary>
    /// The buffer size, async flag and options are accepted and then ignored, because the overloads
    /// below pass only the path, mode, access and share.
    /// </summary>
    public FileSystemStream New(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize)
        => FileSystem.File.Open(path, mode, access, share);

    public FileSystemStream New(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize, bool useAsync)
        => FileSystem.File.Open(path, mode, access, share);

    public FileSystemStream New(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize, FileOptions options)
        => FileSystem.File.Open(path, mode, access, share);

#if NET
    public FileSystemStream New(string path, FileStreamOptions options)
        => FileSystem.File.Open(path, options.Mode, options.Access, options.Share);
#endif

    /// <summary>
    /// The FileStream's content is copied into the returned stream, which has no upload callback,
    /// so nothing is written to the drive.
    /// </summary>
    public FileSystemStream Wrap(FileStream fileStream)
    {
        if (fileStream == null) throw new ArgumentNullException("fileStream");
        var memoryStream = new MemoryStream();
        fileStream.CopyTo(memoryStream);
        memoryStream.Position = 0;
        return new OneDriveFileStream(memoryStream, fileStream.Name);
    }
}
