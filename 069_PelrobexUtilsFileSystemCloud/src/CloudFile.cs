using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Azure;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Specialized;
using Pelrobex.Utils.FileSystem.Cloud.Internal;

namespace Pelrobex.Utils.FileSystem.Cloud;

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32.SafeHandles;
using Model;

/// <summary>
/// Implements the file interface over blob storage: every path is split by the mapper into a
/// container and a blob name, reads download the whole blob into memory, and writes are held in
/// memory until the returned stream is disposed.
/// </summary>
public class CloudFile : IFile
{
    private readonly IFileSystem _fs;
    private readonly CloudClientFactory _factory;
    private readonly BlobPathMapper _mapper;

    public CloudFile(IFileSystem fs, CloudClientFactory factory, BlobPathMapper mapper)
    {
        _fs = fs;
        _factory = factory;
        _mapper = mapper;
    }

    public IFileSystem FileSystem => _fs;

    System.IO.Abstractions.IFileSystem IFileSystemEntity.FileSystem => _fs;

    public string ReadAllText(string path, Encoding encoding)
    {
        using var sr = new StreamReader(OpenRead(path), encoding);
        return sr.ReadToEnd();
    }

    public string[] ReadAllLines(string path, Encoding encoding)
    {
        using var sr = new StreamReader(OpenRead(path), encoding);
        var list = new List<string>();
        while (!sr.EndOfStream) list.Add(sr.ReadLine()!);
        return list.ToArray();
    }

    public bool Exists(string path)
    {
        if (string.IsNullOrEmpty(path))
            return false;

       // A 404 is caught below as well as checking Exists, so a missing container and a missing
       // blob both read as "not there".
       var (container, blobName) = _mapper.Map(path);

        try
        {
            return _factory.GetContainerClient(container)
                           .GetBlobClient(blobName)
                           .Exists().Value;
        }
        catch (RequestFailedException ex)
            when (ex.Status == 404) // File is missing
        {
            return false;
        }
    }

    public void Delete(string path)
    {
        var (container, blobName) = _mapper.Map(path);

        _factory.GetContainerClient(container)
                .GetBlobClient(blobName)
                .DeleteIfExists();
    }

    public void Copy(string sourceFileName, string destFileName)
        => Copy(sourceFileName, destFileName, false);

    public void Copy(string sourceFileName, string destFileName, bool overwrite)
    {
        // This check and the copy that follows are two separate calls, so another writer can
        // create the destination in between; with overwrite true the check is skipped and the
        // destination is replaced.
        if (!overwrite && Exists(destFileName))
            throw new IOException("Destination file already exists.");

        var (srcContainer, srcBlob) = _mapper.Map(sourceFileName);
        var (destContainer, destBlob) = _mapper.Map(destFileName);

        var srcClient = _factory.GetContainerClient(srcContainer).GetBlobClient(srcBlob);
        var destClient = _factory.GetContainerClient(destContainer).GetBlobClient(destBlob);

        // Blocks until the server-side copy finishes, so Move can delete the source right
        // afterwards without losing data.
        destClient.StartCopyFromUri(srcClient.Uri).WaitForCompletion();
    }

    public void Move(string sourceFileName, string destFileName)
    {
        // Copy then delete: if the delete fails, the file exists in both places, and the
        // destination is always overwritten.
        Copy(sourceFileName, destFileName, true);
        Delete(sourceFileName);
    }

    public FileSystemStream OpenRead(string path)
    {
        var (container, blobName) = _mapper.Map(path);

        var client = _factory.GetContainerClient(container).GetBlobClient(blobName);

        // The whole blob is held in memory, so memory use grows with blob size.
        var ms = new MemoryStream();
        try
        {
            // Only a missing container under a scoped mapper becomes FileNotFoundException; a
            // missing blob or any other failure propagates as RequestFailedException.
            client.DownloadTo(ms);
        }
        catch (RequestFailedException ex)
            when (_mapper.IsScoped && CloudErrors.IsMissingContainer(ex))
        {
            throw new FileNotFoundException(
                string.Format(CloudFileSystemRsrc.FILE_NOT_FOUND, path),
                path);
        }
        // Rewinds after the download so readers start at byte 0.
        ms.Position = 0;

        return new CloudFileStream(ms, path);
    }

    public FileSystemStream OpenWrite(string path)
    {
        var (container, blobName) = _mapper.Map(path);
        // Nothing reaches storage until the stream is disposed; a stream that is never disposed
        // uploads nothing.
        var ms = new MemoryStream();

        return new CloudFileStream(ms,path, onDispose: close =>
        {
            // The buffer's position is at the end after writing, so it must be rewound or Upload
            // would send zero bytes.
            close.Position = 0;
            var blobContainer = _factory.GetContainerClient(container);
            // The container may not exist yet for a first write, so it is created on demand.
            blobContainer.CreateIfNotExists();   // idempotent
            blobContainer.GetBlobClient(blobName).Upload(close, overwrite: true);
        });
    }

    public FileSystemStream Create(string path) => OpenWrite(path);
    public FileSystemStream Open(string path, FileMode mode) => Open(path, mode, FileAccess.ReadWrite);
    public FileSystemStream Open(string path, FileMode mode, FileAccess access)
        => Open(path, mode, access, FileShare.None);

    public FileSystemStream Open(string path, FileMode mode, FileAccess access, FileShare share)
    {
        // Append keeps the existing content; otherwise only FileAccess.Read opens an existing
        // blob, and every other access truncates via OpenWrite, so Open on a non-empty blob starts
        // empty.
        if (mode == FileMode.Append)
            return OpenAppend(path);
        return access == FileAccess.Read
            ? OpenRead(path)
            : OpenWrite(path);   // ignore other mode semantics
    }

    public StreamWriter AppendText(string path)
        => new StreamWriter(OpenAppend(path));

    /// <summary>
    /// Append is emulated by downloading the existing blob, extending it in memory and uploading
    /// the whole thing again on dispose.
    /// </summary>
    private FileSystemStream OpenAppend(string path)
    {
        var (container, blobName) = _mapper.Map(path);

        var ms = new MemoryStream();

        // copy existing content (if any)
        if (Exists(path))
        {
            using var inStream = OpenRead(path);
            inStream.CopyTo(ms);                 // buffered upload later
        }

        // Positions writes after the existing content; on a new file the length is 0, so writes
        // start at the beginning.
        ms.Position = ms.Length;                // seek to end

        return new CloudFileStream(ms, path, onDispose: close =>
        {
            close.Position = 0;
            var blobContainer = _factory.GetContainerClient(container);
            blobContainer.CreateIfNotExists();
            blobContainer.GetBlobClient(blobName).Upload(close, overwrite: true);
        });
    }

    public StreamReader OpenText(string path) =>
        new StreamReader(OpenRead(path));

    public StreamWriter CreateText(string path) =>
        new StreamWriter(OpenWrite(path));

    public string ReadAllText(string path)
    {
        using var reader = OpenText(path);
        return reader.ReadToEnd();
    }

    public void WriteAllText(string path, string contents)
    {
        using var writer = CreateText(path);
        writer.Write(contents);
    }

    public byte[] ReadAllBytes(string path)
    {
        using var inStream = OpenRead(path);
        using var ms = new MemoryStream();
        inStream.CopyTo(ms);
        return ms.ToArray();
    }

    public void WriteAllBytes(string path, byte[] bytes)
    {
        using var outStream = OpenWrite(path);
        outStream.Write(bytes, 0, bytes.Length);
    }

    public string[] ReadAllLines(string path) =>
        ReadAllLines(path, Encoding.UTF8);

    public void WriteAllLines(string path, string[] contents) =>
        WriteAllText(path, string.Join(Environment.NewLine, contents));

    public void AppendAllText(string path, string contents)
    {
        using var writer = AppendText(path);
        writer.Write(contents);
    }

    public void AppendAllLines(string path, IEnumerable<string> contents)
    {
        using var writer = AppendText(path);
        foreach (var line in contents) writer.WriteLine(line);
    }

    public void AppendAllLines(string path, IEnumerable<string> contents, System.Text.Encoding encoding)
    {
        // The writer owns the stream, so disposing it triggers the upload.
        var stream = OpenAppend(path);
        using var writer = new StreamWriter(stream, encoding);
        foreach (var line in contents) writer.WriteLine(line);
    }

    public void AppendAllText(string path, string contents, System.Text.Encoding encoding)
    {
        var stream = OpenAppend(path);
        using var writer = new StreamWriter(stream, encoding);
        writer.Write(contents);
    }

    public FileSystemStream Create(string path, int bufferSize) => Create(path);
    public FileSystemStream Create(string path, int bufferSize, FileOptions options) => Create(path);

    // Hard-coded file attributes
    public FileAttributes GetAttributes(string path) => FileAttributes.Normal;

    /// <summary>
    /// Blobs have no creation or access time here, so all timestamp getters return last-modified.
    /// </summary>
    public DateTime GetCreationTime(string path) =>
        GetLastModifiedUtc(path).ToLocalTime();

    public DateTime GetCreationTimeUtc(string path) =>
        GetLastModifiedUtc(path);

    public DateTime GetLastAccessTime(string path) =>
        (GetLastModifiedUtc(path)).ToLocalTime();

    public DateTime GetLastAccessTimeUtc(string path) =>
        GetLastModifiedUtc(path);

    public DateTime GetLastWriteTime(string path) =>
        GetLastModifiedUtc(path).ToLocalTime();

    public DateTime GetLastWriteTimeUtc(string path) =>
        GetLastModifiedUtc(path);

    public IEnumerable<string> ReadLines(string path) => ReadLines(path, Encoding.UTF8);

    // Helper method to get LastModified metadata from blob
    private DateTime GetLastModifiedUtc(string path)
    {
        var (container, blobName) = _mapper.Map(path);
        var containerClient = _factory.GetContainerClient(container);
        var blobClient = containerClient.GetBlobClient(blobName);
        var props = blobClient.GetProperties();
        return props.Value.LastModified.UtcDateTime;
    }

    public IEnumerable<string> ReadLines(string path, Encoding encoding)
    {
        using var reader = new StreamReader(OpenRead(path), encoding);
        string? line;
        // Lazily yields lines; the download happens on the first enumeration, and the reader is
        // disposed when enumeration ends.
        while ((line = reader.ReadLine()) != null)
            yield return line;
    }

    public void Replace(string sourceFileName, string destinationFileName, string destinationBackupFileName)
    {
        // The backup name is ignored, and no backup copy is made.
        Copy(sourceFileName, destinationFileName, true);
        Delete(sourceFileName);
    }

    public void Replace(string sourceFileName, string destinationFileName, string destinationBackupFileName, bool ignoreMetadataErrors)
    {
        Replace(sourceFileName, destinationFileName, destinationBackupFileName);
    }

    public void SetAttributes(string path, FileAttributes fileAttributes) { }
    public void SetCreationTime(string path, DateTime creationTime) { }
    public void SetCreationTimeUtc(string path, DateTime creationTimeUtc) { }
    public void SetLastAccessTime(string path, DateTime lastAccessTime) { }
    public void SetLastAccessTimeUtc(string path, DateTime lastAccessTimeUtc) { }
    public void SetLastWriteTime(string path, DateTime lastWriteTime) { }
    public void SetLastWriteTimeUtc(string path, DateTime lastWriteTimeUtc) { }

    public void WriteAllLines(string path, IEnumerable<string> contents, System.Text.Encoding encoding)
    {
        using var writer = new StreamWriter(OpenWrite(path), encoding);
        foreach (var line in contents)
            writer.WriteLine(line);
    }

    public void WriteAllLines(string path, string[] contents, System.Text.Encoding encoding)
    {
        using var writer = new StreamWriter(OpenWrite(path), encoding);
        foreach (var line in contents)
            writer.WriteLine(line);
    }

    public void WriteAllLines(string path, IEnumerable<string> contents)
    {
        using var writer = new StreamWriter(OpenWrite(path));
        foreach (var line in contents)
            writer.WriteLine(line);
    }

    public void WriteAllText(string path, string contents, System.Text.Encoding encoding)
    {
        using var writer = new StreamWriter(OpenWrite(path), encoding);
        writer.Write(contents);
    }

    /// <summary>
    /// Blobs have no file-system encryption, so these do nothing, as in CloudFileInfo.
    /// </summary>
    public void Decrypt(string path) { }
    public void Encrypt(string path) { }

#if NET
    // The members that newer frameworks add to the file interface, mapped onto the ones above.
    public void AppendAllBytes(string path, byte[] bytes)
    {
        using var stream = OpenAppend(path);
        stream.Write(bytes, 0, bytes.Length);
    }

    public void AppendAllBytes(string path, ReadOnlySpan<byte> bytes) => AppendAllBytes(path, bytes.ToArray());
    public void AppendAllText(string path, ReadOnlySpan<char> contents) => AppendAllText(path, contents.ToString());
    public void AppendAllText(string path, ReadOnlySpan<char> contents, Encoding encoding) => AppendAllText(path, contents.ToString(), encoding);
    public void WriteAllBytes(string path, ReadOnlySpan<byte> bytes) => WriteAllBytes(path, bytes.ToArray());
    public void WriteAllText(string path, ReadOnlySpan<char> contents) => WriteAllText(path, contents.ToString());
    public void WriteAllText(string path, ReadOnlySpan<char> contents, Encoding encoding) => WriteAllText(path, contents.ToString(), encoding);

    public void Move(string sourceFileName, string destFileName, bool overwrite)
    {
        Copy(sourceFileName, destFileName, overwrite);
        Delete(sourceFileName);
    }

    public FileSystemStream Open(string path, FileStreamOptions options) => Open(path, options.Mode, options.Access, options.Share);

    /// <summary>
    /// The async forms run the blob calls synchronously and return a finished task.
    /// </summary>
    public Task AppendAllBytesAsync(string path, byte[] bytes, CancellationToken cancellationToken = default) => Run(() => AppendAllBytes(path, bytes));
    public Task AppendAllBytesAsync(string path, ReadOnlyMemory<byte> bytes, CancellationToken cancellationToken = default) => Run(() => AppendAllBytes(path, bytes.ToArray()));
    public Task AppendAllLinesAsync(string path, IEnumerable<string> contents, CancellationToken cancellationToken = default) => Run(() => AppendAllLines(path, contents));
    public Task AppendAllLinesAsync(string path, IEnumerable<string> contents, Encoding encoding, CancellationToken cancellationToken = default) => Run(() => AppendAllLines(path, contents, encoding));
    public Task AppendAllTextAsync(string path, string contents, CancellationToken cancellationToken = default) => Run(() => AppendAllText(path, contents));
    public Task AppendAllTextAsync(string path, string contents, Encoding encoding, CancellationToken cancellationToken = default) => Run(() => AppendAllText(path, contents, encoding));
    public Task AppendAllTextAsync(string path, ReadOnlyMemory<char> contents, CancellationToken cancellationToken = default) => Run(() => AppendAllText(path, contents.ToString()));
    public Task AppendAllTextAsync(string path, ReadOnlyMemory<char> contents, Encoding encoding, CancellationToken cancellationToken = default) => Run(() => AppendAllText(path, contents.ToString(), encoding));
    public Task<byte[]> ReadAllBytesAsync(string path, CancellationToken cancellationToken = default) => Task.FromResult(ReadAllBytes(path));
    public Task<string[]> ReadAllLinesAsync(string path, CancellationToken cancellationToken = default) => Task.FromResult(ReadAllLines(path));
    public Task<string[]> ReadAllLinesAsync(string path, Encoding encoding, CancellationToken cancellationToken = default) => Task.FromResult(ReadAllLines(path, encoding));
    public Task<string> ReadAllTextAsync(string path, CancellationToken cancellationToken = default) => Task.FromResult(ReadAllText(path));
    public Task<string> ReadAllTextAsync(string path, Encoding encoding, CancellationToken cancellationToken = default) => Task.FromResult(ReadAllText(path, encoding));
    public IAsyncEnumerable<string> ReadLinesAsync(string path, CancellationToken cancellationToken = default) => ReadLinesAsync(path, Encoding.UTF8, cancellationToken);
    public Task WriteAllBytesAsync(string path, byte[] bytes, CancellationToken cancellationToken = default) => Run(() => WriteAllBytes(path, bytes));
    public Task WriteAllBytesAsync(string path, ReadOnlyMemory<byte> bytes, CancellationToken cancellationToken = default) => Run(() => WriteAllBytes(path, bytes.ToArray()));
    public Task WriteAllLinesAsync(string path, IEnumerable<string> contents, CancellationToken cancellationToken = default) => Run(() => WriteAllLines(path, contents));
    public Task WriteAllLinesAsync(string path, IEnumerable<string> contents, Encoding encoding, CancellationToken cancellationToken = default) => Run(() => WriteAllLines(path, contents, encoding));
    public Task WriteAllTextAsync(string path, string contents, CancellationToken cancellationToken = default) => Run(() => WriteAllText(path, contents));
    public Task WriteAllTextAsync(string path, string contents, Encoding encoding, CancellationToken cancellationToken = default) => Run(() => WriteAllText(path, contents, encoding));
    public Task WriteAllTextAsync(string path, ReadOnlyMemory<char> contents, CancellationToken cancellationToken = default) => Run(() => WriteAllText(path, contents.ToString()));
    public Task WriteAllTextAsync(string path, ReadOnlyMemory<char> contents, Encoding encoding, CancellationToken cancellationToken = default) => Run(() => WriteAllText(path, contents.ToString(), encoding));

    public async IAsyncEnumerable<string> ReadLinesAsync(string path, Encoding encoding, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        using var reader = new StreamReader(OpenRead(path), encoding);
        string? line;
        while ((line = await reader.ReadLineAsync(cancellationToken)) != null)
            yield return line;
    }

    private static Task Run(Action action)
    {
        action();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Blobs have no links, handles or Unix modes.
    /// </summary>
    public IFileSystemInfo CreateSymbolicLink(string path, string pathToTarget) => throw new NotSupportedException();
    public IFileSystemInfo? ResolveLinkTarget(string linkPath, bool returnFinalTarget) => throw new NotSupportedException();
    public SafeFileHandle OpenHandle(string path, FileMode mode = FileMode.Open, FileAccess access = FileAccess.Read, FileShare share = FileShare.Read, FileOptions options = FileOptions.None, long preallocationSize = 0) => throw new NotSupportedException();
    public UnixFileMode GetUnixFileMode(string path) => throw new NotSupportedException();
    public UnixFileMode GetUnixFileMode(SafeFileHandle fileHandle) => throw new NotSupportedException();
    public void SetUnixFileMode(string path, UnixFileMode mode) => throw new NotSupportedException();
    public void SetUnixFileMode(SafeFileHandle fileHandle, UnixFileMode mode) => throw new NotSupportedException();
    public FileAttributes GetAttributes(SafeFileHandle fileHandle) => throw new NotSupportedException();
    public void SetAttributes(SafeFileHandle fileHandle, FileAttributes fileAttributes) => throw new NotSupportedException();
    public DateTime GetCreationTime(SafeFileHandle fileHandle) => throw new NotSupportedException();
    public DateTime GetCreationTimeUtc(SafeFileHandle fileHandle) => throw new NotSupportedException();
    public DateTime GetLastAccessTime(SafeFileHandle fileHandle) => throw new NotSupportedException();
    public DateTime GetLastAccessTimeUtc(SafeFileHandle fileHandle) => throw new NotSupportedException();
    public DateTime GetLastWriteTime(SafeFileHandle fileHandle) => throw new NotSupportedException();
    public DateTime GetLastWriteTimeUtc(SafeFileHandle fileHandle) => throw new NotSupportedException();
    public void SetCreationTime(SafeFileHandle fileHandle, DateTime creationTime) => throw new NotSupportedException();
    public void SetCreationTimeUtc(SafeFileHandle fileHandle, DateTime creationTimeUtc) => throw new NotSupportedException();
    public void SetLastAccessTime(SafeFileHandle fileHandle, DateTime lastAccessTime) => throw new NotSupportedException();
    public void SetLastAccessTimeUtc(SafeFileHandle fileHandle, DateTime lastAccessTimeUtc) => throw new NotSupportedException();
    public void SetLastWriteTime(SafeFileHandle fileHandle, DateTime lastWriteTime) => throw new NotSupportedException();
    public void SetLastWriteTimeUtc(SafeFileHandle fileHandle, DateTime lastWriteTimeUtc) => throw new NotSupportedException();
#endif
}
