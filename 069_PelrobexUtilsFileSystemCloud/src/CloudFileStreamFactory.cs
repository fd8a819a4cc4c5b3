using System;
using System.IO;
using Microsoft.Win32.SafeHandles;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Cloud;

using Model;

[Serializable]
internal sealed class CloudFileStreamFactory : IFileStreamFactory
{
    public CloudFileStreamFactory(IFileSystem fileSystem)
    {
        FileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
    }

    public IFileSystem FileSystem { get; }

    System.IO.Abstractions.IFileSystem IFileSystemEntity.FileSystem => FileSystem;

    /// <summary>
    /// Opens the file through `FileSystem.File.Open(...)`.
    /// </summary>
    /// <param name="path">The file path.</param>
    /// <param name="mode">The file mode.</param>
    /// <returns>A stream instance</returns>
    /// <remarks>
    /// Use `IFileStreamFactory.New(string, FileMode)` instead.
    /// </remarks>
    [Obsolete("Use `IFileStreamFactory.New(string, FileMode)` instead.")]
    public Stream Create(string path, FileMode mode) => New(path, mode);

    /// <summary>
    /// Opens the file through `FileSystem.File.Open(...)`.
    /// </summary>
    /// <remarks>
    /// Use `IFileStreamFactory.New(string, FileMode, FileAccess)` instead.
    /// </remarks>
    [Obsolete("Use `IFileStreamFactory.New(string, FileMode, FileAccess)` instead.")]
    public Stream Create(string path, FileMode mode, FileAccess access) => New(path, mode, access);

    /// <summary>
    /// Opens the file through `FileSystem.File.Open(...)`.
    /// </summary>
    /// <remarks>
    /// Use `IFileStreamFactory.New(string, FileMode, FileAccess, FileShare)` instead.
    /// </remarks>
    [Obsolete("Use `IFileStreamFactory.New(string, FileMode, FileAccess, FileShare)` instead.")]
    public Stream Create(string path, FileMode mode, FileAccess access, FileShare share) => New(path, mode, access, share);

    /// <summary>
    /// Opens the file through `FileSystem.File.Open(...)`.
    /// </summary>
    /// <remarks>
    /// Use `IFileStreamFactory.New(string, FileMode, FileAccess, FileShare, int)` instead.
    /// </remarks>
    [Obsolete("Use `IFileStreamFactory.New(string, FileMode, FileAccess, FileShare, int)` instead.")]
    public Stream Create(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize) => New(path, mode, access, share, bufferSize);

    /// <summary>
    /// Opens the file through `FileSystem.File.Open(...)`.
    /// </summary>
    /// <remarks>
    /// Use `IFileStreamFactory.New(string, FileMode, FileAccess, FileShare, int, FileOptions)` instead.
    /// </remarks>
    [Obsolete("Use `IFileStreamFactory.New(string, FileMode, FileAccess, FileShare, int, FileOptions)` instead.")]
    public Stream Create(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize, FileOptions options) => New(path, mode, access, share, bufferSize, options);

    /// <summary>
    /// Opens the file through `FileSystem.File.Open(...)`.
    /// </summary>
    /// <remarks>
    /// Use `IFileStreamFactory.New(string, FileMode, FileAccess, FileShare, int, bool)` instead.
    /// </remarks>
    [Obsolete("Use `IFileStreamFactory.New(string, FileMode, FileAccess, FileShare, int, bool)` instead.")]
    public Stream Create(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize, bool useAsync) => New(path, mode, access, share, bufferSize, useAsync);

    /// <summary>
    /// Not supported.
    /// </summary>
    /// <remarks>
    /// Use `IFileStreamFactory.New(SafeFileHandle, FileAccess)` instead.
    /// </remarks>
    [Obsolete("Use `IFileStreamFactory.New(SafeFileHandle, FileAccess)` instead.")]
    public Stream Create(SafeFileHandle handle, FileAccess access)
    {
        throw new NotSupportedException("SafeFileHandle is not supported for cloud blob storage.");
    }

    /// <summary>
    /// Not supported.
    /// </summary>
    /// <remarks>
    /// Use `IFileStreamFactory.New(SafeFileHandle, FileAccess, int)` instead.
    /// </remarks>
    [Obsolete("Use `IFileStreamFactory.New(SafeFileHandle, FileAccess, int)` instead.")]
    public Stream Create(SafeFileHandle handle, FileAccess access, int bufferSize)
    {
        throw new NotSupportedException("SafeFileHandle is not supported for cloud blob storage.");
    }

    /// <summary>
    /// Not supported.
    /// </summary>
    /// <remarks>
    /// Use `IFileStreamFactory.New(SafeFileHandle, FileAccess, int, bool)` instead.
    /// </remarks>
    [Obsolete("Use `IFileStreamFactory.New(SafeFileHandle, FileAccess, int, bool)` instead.")]
    public Stream Create(SafeFileHandle handle, FileAccess access, int bufferSize, bool isAsync)
    {
        throw new NotSupportedException("SafeFileHandle is not supported for cloud blob storage.");
    }

    /// <summary>
    /// Not supported. Blob storage doesn't use IntPtr handles.
    /// </summary>
    /// <remarks>
    /// This method has been deprecated.
    /// </remarks>
    [Obsolete("This method has been deprecated.")]
    public Stream Create(IntPtr handle, FileAccess access)
    {
        throw new NotSupportedException("IntPtr handles are not supported for cloud blob storage.");
    }

    /// <summary>
    /// Not supported.
    /// </summary>
    /// <remarks>
    /// This method has been deprecated.
    /// </remarks>
    [Obsolete("This method has been deprecated.")]
    public Stream Create(IntPtr handle, FileAccess access, bool ownsHandle)
    {
        throw new NotSupportedException("IntPtr handles are not supported for cloud blob storage.");
    }

    /// <summary>
    /// Not supported.
    /// </summary>
    /// <remarks>
    /// This method has been deprecated.
    /// </remarks>
    [Obsolete("This method has been deprecated.")]
    public Stream Create(IntPtr handle, FileAccess access, bool ownsHandle, int bufferSize)
    {
        throw new NotSupportedException("IntPtr handles are not supported for cloud blob storage.");
    }

    /// <summary>
    /// Not supported.
    /// </summary>
    /// <remarks>
    /// This method has been deprecated.
    /// </remarks>
    [Obsolete("This method has been deprecated.")]
    public Stream Create(IntPtr handle, FileAccess access, bool ownsHandle, int bufferSize, bool isAsync)
    {
        throw new NotSupportedException("IntPtr handles are not supported for cloud blob storage.");
    }

    /// <summary>
    /// Not supported.
    /// </summary>
    /// <remarks>
    /// <para>Use <see cref="IFileSystem.FileStream"/> to create a <see cref="FileSystemStream"/> instance instead.</para>
    /// </remarks>
    public FileSystemStream New(SafeFileHandle handle, FileAccess access)
    {
        throw new NotSupportedException("SafeFileHandle is not supported for cloud blob storage.");
    }

    /// <summary>
    /// Not supported.
    /// </summary>
    /// <remarks>
    /// <para>Use <see cref="IFileSystem.FileStream"/> to create a <see cref="FileSystemStream"/> instance instead.</para>
    /// </remarks>
    public FileSystemStream New(SafeFileHandle handle, FileAccess access, int bufferSize)
    {
        throw new NotSupportedException("SafeFileHandle is not supported for cloud blob storage.");
    }

    /// <summary>
    /// Not supported.
    /// </summary>
    /// <remarks>
    /// <para>Use <see cref="IFileSystem.FileStream"/> to create a <see cref="FileSystemStream"/> instance instead.</para>
    /// </remarks>
    public FileSystemStream New(SafeFileHandle handle, FileAccess access, int bufferSize, bool isAsync)
    {
        throw new NotSupportedException("SafeFileHandle is not supported for cloud blob storage.");
    }

    public FileSystemStream New(string path, FileMode mode) => FileSystem.File.Open(path, mode);

    public FileSystemStream New(string path, FileMode mode, FileAccess access) => FileSystem.File.Open(path, mode, access);

    public FileSystemStream New(string path, FileMode mode, FileAccess access, FileShare share) => FileSystem.File.Open(path, mode, access, share);

    /// <summary>
    /// Buffer size, async flag and options have no effect: the data is always buffered whole in
    /// memory.
    /// </summary>
    public FileSystemStream New(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize) => FileSystem.File.Open(path, mode, access, share);

    public FileSystemStream New(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize, bool useAsync) => FileSystem.File.Open(path, mode, access, share);

    public FileSystemStream New(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize, FileOptions options) => FileSystem.File.Open(path, mode, access, share);

    /// <summary>
    /// Creates a new cloud file system stream from file stream.
    /// </summary>
    /// <param name="fileStream">The file stream.</param>
    /// <returns></returns>
    /// <exception cref="System.ArgumentNullException">fileStream</exception>
    public FileSystemStream Wrap(FileStream fileStream)
    {
        if (fileStream == null) throw new ArgumentNullException(nameof(fileStream));
        // The file stream's content is copied into the new stream; disposing it uploads nothing
        // because no callback is set.
        var memoryStream = new MemoryStream();
        fileStream.CopyTo(memoryStream);
        memoryStream.Position = 0;
        return new CloudFileStream(memoryStream, fileStream.Name);
    }

#if NET
    public FileSystemStream New(string path, FileStreamOptions options) => FileSystem.File.Open(path, options);
#endif
}
