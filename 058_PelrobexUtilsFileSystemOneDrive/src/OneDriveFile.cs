using System;
using System.IO;
using System.Text;
#if NET
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32.SafeHandles;
#endif
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.FileSystem.OneDrive.Internal;

namespace Pelrobex.Utils.FileSystem.OneDrive;

/// <summary>
/// Microsoft OneDrive implementation of <see cref="IFile"/>, backed by the Microsoft Graph
/// API via <see cref="GraphClient"/>.
/// </summary>
public class OneDriveFile : IFile
{
    readonly IFileSystem _fs;
    readonly GraphClient _graph;

    internal OneDriveFile(IFileSystem fs, GraphClient graph) { _fs = fs; _graph = graph; }

    public IFileSystem FileSystem => _fs;

    /// <summary>
    /// The stream wraps the stream returned by the download call and has no dispose callback, so
    /// closing it uploads nothing.
    /// </summary>
    public FileSystemStream OpenRead(string path)
        => new OneDriveFileStream(_graph.Download(path), path);

    /// <summary>
    /// All writes go to an empty in-memory buffer, and the whole buffer replaces the remote file
    /// only when the stream is disposed, so nothing reaches the drive before then.
    /// </summary>
    public FileSystemStream OpenWrite(string path)
    {
        var buffered = new MemoryStream();
        return new OneDriveFileStream(buffered, path,
                                isAsync: false,
                                onDispose: ms => _graph.Upload(path, ms.ToArray()));
    }

    /// <summary>
    /// Downloads the whole existing file into memory and then places the position at its end, so
    /// appended bytes follow the old content. The full file is uploaded again on dispose.
    /// </summary>
    FileSystemStream OpenAppend(string path)
    {
        var buffered = new MemoryStream();
        if (Exists(path))
            using (var existing = OpenRead(path))
                existing.CopyTo(buffered);
        // Without this, writes would start at offset zero and overwrite the copied content rather
        // than extend it.
        buffered.Position = buffered.Length;
        return new OneDriveFileStream(buffered, path, isAsync: false,
                                onDispose: ms => _graph.Upload(path, ms.ToArray()));
    }

    public FileSystemStream Create(string path) => OpenWrite(path);

    public FileSystemStream Open(string path, FileMode mode)
        => Open(path, mode, FileAccess.ReadWrite);

    public FileSystemStream Open(string path, FileMode mode, FileAccess access)
        => Open(path, mode, access, FileShare.None);

    /// <summary>
    /// Read access opens a download stream. Otherwise Append, Open and OpenOrCreate load the
    /// existing content into the buffer, and the other modes start an empty write buffer. Share is
    /// not consulted.
    /// </summary>
    public FileSystemStream Open(string path, FileMode mode, FileAccess access, FileShare share)
    {
        if (access == FileAccess.Read) return OpenRead(path);
        if (mode == FileMode.Append) return OpenAppend(path);
        if (mode == FileMode.Open || mode == FileMode.OpenOrCreate)
        {
            var stream = OpenAppend(path);
            stream.Position = 0;
            return stream;
        }
        return OpenWrite(path);
    }

    public StreamWriter AppendText(string path) => new StreamWriter(OpenAppend(path));
    public StreamReader OpenText(string path) => new StreamReader(OpenRead(path));
    public StreamWriter CreateText(string path) => new StreamWriter(OpenWrite(path));

    /// <summary>
    /// Null or empty paths return false without a remote call, and an item that is a folder counts
    /// as not existing.
    /// </summary>
    public bool Exists(string path)
    {
        if (string.IsNullOrEmpty(path)) return false;
        var item = _graph.GetItem(path);
        return item != null && !item.IsFolder;
    }

    public void Delete(string path) => _graph.Delete(path);

    public void Copy(string sourceFileName, string destFileName) => Copy(sourceFileName, destFileName, false);

    /// <summary>
    /// The destination check and the upload are separate calls, so the existence test does not hold
    /// for the moment of the upload. The source is fully read into memory and then uploaded to the
    /// destination.
    /// </summary>
    public void Copy(string sourceFileName, string destFileName, bool overwrite)
    {
        if (!overwrite && Exists(destFileName))
            throw new IOException("Destination file already exists.");

        _graph.Upload(destFileName, ReadAllBytes(sourceFileName));
    }

    public void Move(string sourceFileName, string destFileName) => _graph.Move(sourceFileName, destFileName);

    /// <summary>
    /// The copy runs before the delete, so if the copy throws, the source is kept. The backup name
    /// is not used.
    /// </summary>
    public void Replace(string sourceFileName, string destinationFileName, string destinationBackupFileName)
    {
        Copy(sourceFileName, destinationFileName, true);
        Delete(sourceFileName);
    }

    public void Replace(string sourceFileName, string destinationFileName, string destinationBackupFileName, bool ignoreMetadataErrors)
        => Replace(sourceFileName, destinationFileName, destinationBackupFileName);

    public string ReadAllText(string path)
    {
        using (var sr = OpenText(path)) return sr.ReadToEnd();
    }

    public string ReadAllText(string path, Encoding encoding)
    {
        using (var sr = new StreamReader(OpenRead(path), encoding)) return sr.ReadToEnd();
    }

    public void WriteAllText(string path, string contents)
    {
        using (var sw = CreateText(path)) sw.Write(contents);
    }

    public void WriteAllText(string path, string contents, Encoding encoding)
    {
        using (var sw = new StreamWriter(OpenWrite(path), encoding)) sw.Write(contents);
    }

    public byte[] ReadAllBytes(string path)
    {
        using (var stream = OpenRead(path))
        using (var ms = new MemoryStream())
        {
            stream.CopyTo(ms);
            return ms.ToArray();
        }
    }

    public void WriteAllBytes(string path, byte[] bytes)
    {
        using (var stream = OpenWrite(path)) stream.Write(bytes, 0, bytes.Length);
    }

    /// <summary>
    /// Reads as UTF-8 through the encoding overload, so blank lines are kept. For example,
    /// "a\n\nb" yields three lines.
    /// </summary>
    public string[] ReadAllLines(string path)
        => ReadAllLines(path, Encoding.UTF8);

    public string[] ReadAllLines(string path, Encoding encoding)
    {
        using (var reader = new StreamReader(OpenRead(path), encoding))
        {
            var lines = new System.Collections.Generic.List<string>();
            string line;
            while ((line = reader.ReadLine()) != null) lines.Add(line);
            return lines.ToArray();
        }
    }

    /// <summary>
    /// Joining with the newline puts no terminator after the last line, unlike the other
    /// WriteAllLines overloads, which end every line with one.
    /// </summary>
    public void WriteAllLines(string path, string[] contents) => WriteAllText(path, string.Join(Environment.NewLine, contents));

    public void WriteAllLines(string path, string[] contents, Encoding encoding)
    {
        using (var sw = new StreamWriter(OpenWrite(path), encoding))
            foreach (var line in contents) sw.WriteLine(line);
    }

    public void WriteAllLines(string path, System.Collections.Generic.IEnumerable<string> contents)
    {
        using (var sw = new StreamWriter(OpenWrite(path)))
            foreach (var line in contents) sw.WriteLine(line);
    }

    public void WriteAllLines(string path, System.Collections.Generic.IEnumerable<string> contents, Encoding encoding)
    {
        using (var sw = new StreamWriter(OpenWrite(path), encoding))
            foreach (var line in contents) sw.WriteLine(line);
    }

    public void AppendAllText(string path, string contents)
    {
        using (var sw = AppendText(path)) sw.Write(contents);
    }

    public void AppendAllText(string path, string contents, Encoding encoding)
    {
        using (var sw = new StreamWriter(OpenAppend(path), encoding)) sw.Write(contents);
    }

    public void AppendAllLines(string path, System.Collections.Generic.IEnumerable<string> contents)
    {
        using (var sw = AppendText(path))
            foreach (var line in contents) sw.WriteLine(line);
    }

    public void AppendAllLines(string path, System.Collections.Generic.IEnumerable<string> contents, Encoding encoding)
    {
        using (var sw = new StreamWriter(OpenAppend(path), encoding))
            foreach (var line in contents) sw.WriteLine(line);
    }

    public System.Collections.Generic.IEnumerable<string> ReadLines(string path)
        => ReadLines(path, Encoding.UTF8);

    /// <summary>
    /// This is an iterator, so the download happens on the first enumeration, and the reader is
    /// disposed only when enumeration ends or the enumerator is disposed.
    /// </summary>
    public System.Collections.Generic.IEnumerable<string> ReadLines(string path, Encoding encoding)
    {
        using (var reader = new StreamReader(OpenRead(path), encoding))
        {
            string line;
            while ((line = reader.ReadLine()) != null) yield return line;
        }
    }

    public FileSystemStream Create(string path, int bufferSize) => Create(path);

    public FileSystemStream Create(string path, int bufferSize, FileOptions options) => Create(path);

    /// <summary>
    /// Every path reports Normal, and the file is not looked up.
    /// </summary>
    public FileAttributes GetAttributes(string path) => FileAttributes.Normal;

    /// <summary>
    /// The creation, access and write times all come from the item's last-modified value.
    /// </summary>
    public DateTime GetCreationTime(string path) => GetLastModifiedUtc(path).ToLocalTime();

    public DateTime GetCreationTimeUtc(string path) => GetLastModifiedUtc(path);

    public DateTime GetLastAccessTime(string path) => GetLastModifiedUtc(path).ToLocalTime();

    public DateTime GetLastAccessTimeUtc(string path) => GetLastModifiedUtc(path);

    public DateTime GetLastWriteTime(string path) => GetLastModifiedUtc(path).ToLocalTime();

    public DateTime GetLastWriteTimeUtc(string path) => GetLastModifiedUtc(path);

    /// <summary>
    /// A missing item throws, but a missing timestamp falls back to the current UTC time.
    /// </summary>
    DateTime GetLastModifiedUtc(string path)
    {
        var item = _graph.GetItem(path);
        if (item == null)
            throw new FileNotFoundException("The OneDrive item '" + path + "' was not found.");
        return (item.LastModified ?? DateTimeOffset.UtcNow).UtcDateTime;
    }

    /// <summary>
    /// The setters below have empty bodies, so calls to them change nothing.
    /// </summary>
    public void SetAttributes(string path, FileAttributes fileAttributes) { }
    public void SetCreationTime(string path, DateTime creationTime) { }
    public void SetCreationTimeUtc(string path, DateTime creationTimeUtc) { }
    public void SetLastAccessTime(string path, DateTime lastAccessTime) { }
    public void SetLastAccessTimeUtc(string path, DateTime lastAccessTimeUtc) { }
    public void SetLastWriteTime(string path, DateTime lastWriteTime) { }
    public void SetLastWriteTimeUtc(string path, DateTime lastWriteTimeUtc) { }

    /// <summary>
    /// Drive items have no file-system encryption, so these do nothing, as in OneDriveFileInfo.
    /// </summary>
    public void Decrypt(string path) { }
    public void Encrypt(string path) { }

#if NET
    // The members that newer frameworks add to the file interface, mapped onto the ones above.
    public void AppendAllBytes(string path, byte[] bytes)
    {
        using (var stream = OpenAppend(path)) stream.Write(bytes, 0, bytes.Length);
    }

    public void AppendAllBytes(string path, ReadOnlySpan<byte> bytes) => AppendAllBytes(path, bytes.ToArray());
    public void AppendAllText(string path, ReadOnlySpan<char> contents) => AppendAllText(path, contents.ToString());
    public void AppendAllText(string path, ReadOnlySpan<char> contents, Encoding encoding) => AppendAllText(path, contents.ToString(), encoding);
    public void WriteAllBytes(string path, ReadOnlySpan<byte> bytes) => WriteAllBytes(path, bytes.ToArray());
    public void WriteAllText(string path, ReadOnlySpan<char> contents) => WriteAllText(path, contents.ToString());
    public void WriteAllText(string path, ReadOnlySpan<char> contents, Encoding encoding) => WriteAllText(path, contents.ToString(), encoding);

    /// <summary>
    /// With overwrite, an existing destination file is deleted before the move.
    /// </summary>
    public void Move(string sourceFileName, string destFileName, bool overwrite)
    {
        if (overwrite && Exists(destFileName)) Delete(destFileName);
        Move(sourceFileName, destFileName);
    }

    public FileSystemStream Open(string path, FileStreamOptions options) => Open(path, options.Mode, options.Access, options.Share);

    /// <summary>
    /// The async forms run the synchronous Graph calls on the thread pool.
    /// </summary>
    public Task AppendAllBytesAsync(string path, byte[] bytes, CancellationToken cancellationToken = default) => Task.Run(() => AppendAllBytes(path, bytes), cancellationToken);
    public Task AppendAllBytesAsync(string path, ReadOnlyMemory<byte> bytes, CancellationToken cancellationToken = default) => Task.Run(() => AppendAllBytes(path, bytes.ToArray()), cancellationToken);
    public Task AppendAllLinesAsync(string path, IEnumerable<string> contents, CancellationToken cancellationToken = default) => Task.Run(() => AppendAllLines(path, contents), cancellationToken);
    public Task AppendAllLinesAsync(string path, IEnumerable<string> contents, Encoding encoding, CancellationToken cancellationToken = default) => Task.Run(() => AppendAllLines(path, contents, encoding), cancellationToken);
    public Task AppendAllTextAsync(string path, string contents, CancellationToken cancellationToken = default) => Task.Run(() => AppendAllText(path, contents), cancellationToken);
    public Task AppendAllTextAsync(string path, string contents, Encoding encoding, CancellationToken cancellationToken = default) => Task.Run(() => AppendAllText(path, contents, encoding), cancellationToken);
    public Task AppendAllTextAsync(string path, ReadOnlyMemory<char> contents, CancellationToken cancellationToken = default) => Task.Run(() => AppendAllText(path, contents.ToString()), cancellationToken);
    public Task AppendAllTextAsync(string path, ReadOnlyMemory<char> contents, Encoding encoding, CancellationToken cancellationToken = default) => Task.Run(() => AppendAllText(path, contents.ToString(), encoding), cancellationToken);
    public Task<byte[]> ReadAllBytesAsync(string path, CancellationToken cancellationToken = default) => Task.Run(() => ReadAllBytes(path), cancellationToken);
    public Task<string[]> ReadAllLinesAsync(string path, CancellationToken cancellationToken = default) => Task.Run(() => ReadAllLines(path), cancellationToken);
    public Task<string[]> ReadAllLinesAsync(string path, Encoding encoding, CancellationToken cancellationToken = default) => Task.Run(() => ReadAllLines(path, encoding), cancellationToken);
    public Task<string> ReadAllTextAsync(string path, CancellationToken cancellationToken = default) => Task.Run(() => ReadAllText(path), cancellationToken);
    public Task<string> ReadAllTextAsync(string path, Encoding encoding, CancellationToken cancellationToken = default) => Task.Run(() => ReadAllText(path, encoding), cancellationToken);
    public IAsyncEnumerable<string> ReadLinesAsync(string path, CancellationToken cancellationToken = default) => ReadLinesAsync(path, Encoding.UTF8, cancellationToken);
    public Task WriteAllBytesAsync(string path, byte[] bytes, CancellationToken cancellationToken = default) => Task.Run(() => WriteAllBytes(path, bytes), cancellationToken);
    public Task WriteAllBytesAsync(string path, ReadOnlyMemory<byte> bytes, CancellationToken cancellationToken = default) => Task.Run(() => WriteAllBytes(path, bytes.ToArray()), cancellationToken);
    public Task WriteAllLinesAsync(string path, IEnumerable<string> contents, CancellationToken cancellationToken = default) => Task.Run(() => WriteAllLines(path, contents), cancellationToken);
    public Task WriteAllLinesAsync(string path, IEnumerable<string> contents, Encoding encoding, CancellationToken cancellationToken = default) => Task.Run(() => WriteAllLines(path, contents, encoding), cancellationToken);
    public Task WriteAllTextAsync(string path, string contents, CancellationToken cancellationToken = default) => Task.Run(() => WriteAllText(path, contents), cancellationToken);
    public Task WriteAllTextAsync(string path, string contents, Encoding encoding, CancellationToken cancellationToken = default) => Task.Run(() => WriteAllText(path, contents, encoding), cancellationToken);
    public Task WriteAllTextAsync(string path, ReadOnlyMemory<char> contents, CancellationToken cancellationToken = default) => Task.Run(() => WriteAllText(path, contents.ToString()), cancellationToken);
    public Task WriteAllTextAsync(string path, ReadOnlyMemory<char> contents, Encoding encoding, CancellationToken cancellationToken = default) => Task.Run(() => WriteAllText(path, contents.ToString(), encoding), cancellationToken);

    public async IAsyncEnumerable<string> ReadLinesAsync(string path, Encoding encoding, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        using (var reader = new StreamReader(OpenRead(path), encoding))
        {
            string line;
            while ((line = await reader.ReadLineAsync(cancellationToken).ConfigureAwait(false)) != null) yield return line;
        }
    }

    /// <summary>
    /// A drive has no links, handles or Unix modes.
    /// </summary>
    public IFileSystemInfo CreateSymbolicLink(string path, string pathToTarget) => throw new NotSupportedException("Symbolic links are not supported for OneDrive.");
    public IFileSystemInfo ResolveLinkTarget(string linkPath, bool returnFinalTarget) => throw new NotSupportedException("Symbolic links are not supported for OneDrive.");
    public SafeFileHandle OpenHandle(string path, FileMode mode = FileMode.Open, FileAccess access = FileAccess.Read, FileShare share = FileShare.Read, FileOptions options = FileOptions.None, long preallocationSize = 0) => throw NoHandles();
    public UnixFileMode GetUnixFileMode(string path) => throw new NotSupportedException("Unix file modes are not supported for OneDrive.");
    public UnixFileMode GetUnixFileMode(SafeFileHandle fileHandle) => throw NoHandles();
    public void SetUnixFileMode(string path, UnixFileMode mode) => throw new NotSupportedException("Unix file modes are not supported for OneDrive.");
    public void SetUnixFileMode(SafeFileHandle fileHandle, UnixFileMode mode) => throw NoHandles();
    public FileAttributes GetAttributes(SafeFileHandle fileHandle) => throw NoHandles();
    public void SetAttributes(SafeFileHandle fileHandle, FileAttributes fileAttributes) => throw NoHandles();
    public DateTime GetCreationTime(SafeFileHandle fileHandle) => throw NoHandles();
    public DateTime GetCreationTimeUtc(SafeFileHandle fileHandle) => throw NoHandles();
    public DateTime GetLastAccessTime(SafeFileHandle fileHandle) => throw NoHandles();
    public DateTime GetLastAccessTimeUtc(SafeFileHandle fileHandle) => throw NoHandles();
    public DateTime GetLastWriteTime(SafeFileHandle fileHandle) => throw NoHandles();
    public DateTime GetLastWriteTimeUtc(SafeFileHandle fileHandle) => throw NoHandles();
    public void SetCreationTime(SafeFileHandle fileHandle, DateTime creationTime) => throw NoHandles();
    public void SetCreationTimeUtc(SafeFileHandle fileHandle, DateTime creationTimeUtc) => throw NoHandles();
    public void SetLastAccessTime(SafeFileHandle fileHandle, DateTime lastAccessTime) => throw NoHandles();
    public void SetLastAccessTimeUtc(SafeFileHandle fileHandle, DateTime lastAccessTimeUtc) => throw NoHandles();
    public void SetLastWriteTime(SafeFileHandle fileHandle, DateTime lastWriteTime) => throw NoHandles();
    public void SetLastWriteTimeUtc(SafeFileHandle fileHandle, DateTime lastWriteTimeUtc) => throw NoHandles();

    static NotSupportedException NoHandles() => new NotSupportedException("SafeFileHandle is not supported for OneDrive.");
#endif
}
