using Amazon.S3;
using Amazon.S3.Model;
using Pelrobex.Utils.FileSystem.Aws.Internal;
using Pelrobex.Utils.FileSystem.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32.SafeHandles;

namespace Pelrobex.Utils.FileSystem.Aws
{
    /// <summary>IFile implementation backed by AWS S3.</summary>
    public class AwsFile : IFile
    {
        /// <summary>
        /// Every S3 call below blocks on the async client with GetAwaiter().GetResult(), so each
        /// member returns only after its request completes. S3 exceptions surface unwrapped rather
        /// than as AggregateException.
        /// </summary>
        private readonly IFileSystem _fs;
        private readonly IAmazonS3 _s3;
        private readonly S3PathMapper _mapper;

        public AwsFile(IFileSystem fs, AwsClientFactory factory, S3PathMapper mapper)
        {
            _fs = fs;
            // The client is created once per instance and reused by every member.
            _s3 = factory.Create();
            _mapper = mapper;
        }

        public IFileSystem FileSystem => _fs;

        /// <summary>
        /// Reads the contents of a file into a string using the specified encoding.
        /// </summary>
        public string ReadAllText(string path, Encoding encoding)
        {
            // OpenRead has already buffered the whole object in memory, and disposing the reader
            // also disposes that buffer.
            using var reader = new StreamReader(OpenRead(path), encoding);
            return reader.ReadToEnd();
        }

        /// <summary>
        /// Reads all lines from a text file and returns them as an array of strings.
        /// </summary>
        public string[] ReadAllLines(string path, Encoding encoding)
        {
            using var reader = new StreamReader(OpenRead(path), encoding);
            var lines = new List<string>();
            // While EndOfStream is false, ReadLine returns a line, so the null-forgiving operator
            // holds. Empty lines are kept here, as in ReadAllLines(string).
            while (!reader.EndOfStream)
            {
                lines.Add(reader.ReadLine()!);
            }
            return lines.ToArray();
        }

        /// <summary>
        /// Determines whether a file exists at the specified path.
        /// </summary>
        public bool Exists(string path)
        {
            // A null or empty path returns false without sending any request.
            if (string.IsNullOrEmpty(path))
                return false;
            var (bucket, key) = _mapper.Map(path);

            // Only NotFound maps to false. Other S3 errors, such as access denied, propagate to
            // the caller.
            try
            {
                // Attempt to retrieve the metadata for the specified object.  If the object does not exist,
                // an AmazonS3Exception with StatusCode NotFound will be thrown.  We catch that and return
                // false, mirroring the semantics of System.IO.File.Exists.
                _s3.GetObjectMetadataAsync(bucket, key).GetAwaiter().GetResult();
                return true;
            }
            catch (AmazonS3Exception ex) when (ex.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes an S3 object at the specified path.
        /// </summary>
        public void Delete(string path)
        {
            var (bucket, key) = _mapper.Map(path);
            _s3.DeleteObjectAsync(bucket, key).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Copies an S3 object from the source location to the destination. Throws
        /// if the destination already exists.  Use <see cref="Copy(string,string,bool)"/>
        /// to specify overwrite behaviour.
        /// </summary>
        public void Copy(string sourceFileName, string destFileName)
            => Copy(sourceFileName, destFileName, false);

        /// <summary>
        /// Copies an S3 object from the source location to the destination. Optionally
        /// overwrites the destination if it exists. When <paramref name="overwrite"/>
        /// is <c>false</c> and the destination already exists, an
        /// <see cref="IOException"/> will be thrown.
        /// </summary>
        public void Copy(string sourceFileName, string destFileName, bool overwrite)
        {
            // The destination is checked before mapping, so with overwrite false every copy costs
            // one extra metadata request.
            if (!overwrite && Exists(destFileName))
                throw new IOException("Destination file already exists.");

            // Source and destination may map to different buckets, and the copy request carries
            // both.
            var (srcBucket, srcKey) = _mapper.Map(sourceFileName);
            var (destBucket, destKey) = _mapper.Map(destFileName);
            var request = new CopyObjectRequest
            {
                SourceBucket = srcBucket,
                SourceKey = srcKey,
                DestinationBucket = destBucket,
                DestinationKey = destKey
            };
            _s3.CopyObjectAsync(request).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Moves an S3 object by copying it to the destination and deleting the source.  The
        /// destination will be overwritten if it already exists.
        /// </summary>
        public void Move(string sourceFileName, string destFileName)
        {
            // The copy runs first, so the source is deleted only after the copy succeeded. If Copy
            // throws, the source is untouched; if Delete throws, both objects exist.
            Copy(sourceFileName, destFileName, true);
            Delete(sourceFileName);
        }

        /// <summary>
        /// Opens an S3 object for reading.  The object is downloaded into a memory
        /// stream and returned as a read-only <see cref="FileSystemStream"/>.
        /// </summary>
        public FileSystemStream OpenRead(string path)
        {
            var (bucket, key) = _mapper.Map(path);
            // The entire object is downloaded before this returns, so memory use grows with object
            // size.
            var response = _s3.GetObjectAsync(bucket, key).GetAwaiter().GetResult();
            var ms = new MemoryStream();
            response.ResponseStream.CopyTo(ms);
            // The position is rewound so that readers start at byte 0 rather than at the end of
            // the copy.
            ms.Position = 0;
            return new AwsFileStream(ms, path);
        }

        /// <summary>
        /// Opens an S3 object for writing.  A memory stream is returned and its
        /// contents are uploaded to S3 when the stream is disposed.  Existing
        /// objects are overwritten.
        /// </summary>
        public FileSystemStream OpenWrite(string path)
        {
            var (bucket, key) = _mapper.Map(path);
            var memory = new MemoryStream();
            // Nothing is sent to S3 until the returned stream is disposed. An exception thrown by
            // this upload is caught in AwsFileStream.Dispose and does not reach the caller.
            return new AwsFileStream(memory, path, onDispose: ms =>
            {
                // Writing leaves the position at the end. Without this rewind the upload would
                // start at the end and send no bytes.
                ms.Position = 0;
                var req = new PutObjectRequest
                {
                    BucketName = bucket,
                    Key = key,
                    InputStream = ms
                };
                _s3.PutObjectAsync(req).GetAwaiter().GetResult();
            });
        }

        /// <summary>
        /// Creates or overwrites a file at the specified path and returns a stream
        /// for writing.  Equivalent to <see cref="OpenWrite"/>.
        /// </summary>
        public FileSystemStream Create(string path)
        {
            return OpenWrite(path);
        }

        /// <summary>
        /// Opens a file with the specified FileMode.  The file is opened with
        /// read/write access, which results in a writable stream.
        /// </summary>
        public FileSystemStream Open(string path, System.IO.FileMode mode)
        {
            return Open(path, mode, System.IO.FileAccess.ReadWrite);
        }

        public FileSystemStream Open(string path, System.IO.FileMode mode, System.IO.FileAccess access)
        {
            return Open(path, mode, access, System.IO.FileShare.None);
        }

        public FileSystemStream Open(string path, System.IO.FileMode mode, System.IO.FileAccess access, System.IO.FileShare share)
        {
            // Respect writable streams requested via OpenWrite or Create.  When
            // FileAccess is FileAccess.Read we return an in-memory snapshot of
            // the remote object.  Otherwise (Write or ReadWrite) we return a
            // writable stream that uploads the whole object when disposed.
            // Append, Open and OpenOrCreate start it with the existing content;
            // the other modes (Create, CreateNew, etc.) start it empty, because
            // an S3 object cannot be partially updated in this emulation.
            if (mode == System.IO.FileMode.Append)
                return OpenAppend(path);
            if (access != System.IO.FileAccess.Read)
            {
                // FileShare is not consulted here.
                if (mode == System.IO.FileMode.Open || mode == System.IO.FileMode.OpenOrCreate)
                {
                    var stream = OpenAppend(path);
                    stream.Position = 0;
                    return stream;
                }
                return OpenWrite(path);
            }

            // With Read access the object must exist, because OpenRead issues a GET.
            return OpenRead(path);
        }

        /// <summary>
        /// Opens a StreamWriter for appending text to the file.  Since S3 objects
        /// cannot be partially appended in place this implementation downloads the
        /// existing content (if any), appends the new text and uploads the
        /// entire file on dispose.
        /// </summary>
        public System.IO.StreamWriter AppendText(string path)
        {
            // A StreamWriter built without an encoding writes UTF-8 without a byte order mark.
            return new StreamWriter(OpenAppend(path));
        }

        /// <summary>
        /// Opens a stream positioned at the end of the existing content, which is
        /// uploaded in full when the stream is disposed.
        /// </summary>
        private FileSystemStream OpenAppend(string path)
        {
            // read existing content into memory
            var (bucket, key) = _mapper.Map(path);
            var ms = new MemoryStream();
            // A missing object starts the buffer empty, so appending creates the file. Two
            // requests are made: a metadata check and then a download.
            if (Exists(path))
            {
                using var source = OpenRead(path);
                source.CopyTo(ms);
            }
            // With the position at the end, new writes follow the old bytes. For a 10-byte object,
            // the first appended byte lands at offset 10.
            ms.Position = ms.Length;
            return new AwsFileStream(ms, path, onDispose: mem =>
            {
                // The buffer is rewound so the upload sends the old content plus the appended
                // bytes as one whole object.
                mem.Position = 0;
                var req = new PutObjectRequest
                {
                    BucketName = bucket,
                    Key = key,
                    InputStream = mem
                };
                _s3.PutObjectAsync(req).GetAwaiter().GetResult();
            });
        }

        /// <summary>
        /// Opens a StreamReader on an existing file.
        /// </summary>
        public System.IO.StreamReader OpenText(string path)
        {
            return new StreamReader(OpenRead(path));
        }

        /// <summary>
        /// Creates a StreamWriter which writes to the file on close.  If the key
        /// already exists it will be overwritten.
        /// </summary>
        public System.IO.StreamWriter CreateText(string path)
        {
            return new StreamWriter(OpenWrite(path));
        }

        /// <summary>
        /// Reads the entire contents of the specified file into a string using
        /// UTF‑8 encoding.
        /// </summary>
        public string ReadAllText(string path)
        {
            // OpenText's reader honours a byte order mark and otherwise decodes UTF-8.
            using var reader = OpenText(path);
            return reader.ReadToEnd();
        }

        /// <summary>
        /// Writes all text to a file, overwriting any existing content.  Uses
        /// UTF‑8 encoding.
        /// </summary>
        public void WriteAllText(string path, string contents)
        {
            using var writer = CreateText(path);
            writer.Write(contents);
        }

        /// <summary>
        /// Reads all bytes from a file.
        /// </summary>
        public byte[] ReadAllBytes(string path)
        {
            using var fs = OpenRead(path);
            using var ms = new MemoryStream();
            fs.CopyTo(ms);
            return ms.ToArray();
        }

        /// <summary>
        /// Writes a byte array to the file, overwriting existing content.
        /// </summary>
        public void WriteAllBytes(string path, byte[] bytes)
        {
            using var fs = OpenWrite(path);
            // An empty array still uploads a zero-length object when the stream is disposed.
            fs.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Reads all lines from a file and returns them as an array of strings.
        /// </summary>
        public string[] ReadAllLines(string path)
        {
            var text = ReadAllText(path);
            // Lines are read one at a time so blank lines are kept. For example,
            // "a\r\n\r\nb" yields ["a", "", "b"], matching ReadAllLines(path, encoding).
            var lines = new List<string>();
            using var lineReader = new StringReader(text);
            string? line;
            while ((line = lineReader.ReadLine()) != null)
                lines.Add(line);
            return lines.ToArray();
        }

        /// <summary>
        /// Writes an array of strings to a file, each element on its own line.
        /// </summary>
        public void WriteAllLines(string path, string[] contents)
        {
            // join using OS newline
            WriteAllText(path, string.Join(Environment.NewLine, contents));
        }

        /// <summary>
        /// Appends a string to the end of the file without overwriting existing content.
        /// </summary>
        public void AppendAllText(string path, string contents)
        {
            // Disposing the writer flushes the text into the buffer and then disposes the stream,
            // which triggers the upload.
            using var writer = AppendText(path);
            writer.Write(contents);
        }

        /// <summary>
        /// Appends all lines to the file.
        /// </summary>
        public void AppendAllLines(string path, IEnumerable<string> contents)
        {
            using var writer = AppendText(path);
            foreach (var line in contents)
            {
                writer.WriteLine(line);
            }
        }

        /// <summary>
        /// Appends all lines to the file using the specified encoding.
        /// </summary>
        public void AppendAllLines(string path, IEnumerable<string> contents, Encoding encoding)
        {
            // The encoding applies only to the appended text; the existing bytes are copied
            // unchanged.
            using var writer = new StreamWriter(OpenAppend(path), encoding);
            foreach (var line in contents)
            {
                writer.WriteLine(line);
            }
        }

        /// <summary>
        /// Appends text to the file using the specified encoding.
        /// </summary>
        public void AppendAllText(string path, string contents, Encoding encoding)
        {
            using var writer = new StreamWriter(OpenAppend(path), encoding);
            writer.Write(contents);
        }

        /// <summary>
        /// Creates a file and returns a write stream.  The buffer size is ignored
        /// and the call is delegated to <see cref="Create(string)"/>.
        /// </summary>
        public FileSystemStream Create(string path, int bufferSize)
        {
            // Buffer size hints are ignored; delegate to non-buffered Create
            return Create(path);
        }

        /// <summary>
        /// Creates a file and returns a write stream.  Buffer size and options are
        /// ignored and the call is delegated to <see cref="Create(string)"/>.
        /// </summary>
        public FileSystemStream Create(string path, int bufferSize, FileOptions options)
        {
            // FileOptions such as DeleteOnClose or Asynchronous are not supported;
            // delegate to non-buffered Create
            return Create(path);
        }

        /// <summary>
        /// Gets the attributes of the specified file; always returns Normal.
        /// </summary>
        public FileAttributes GetAttributes(string path)
        {
            // No attribute lookup is made, so this returns Normal even for a path that does not
            // exist.
            return FileAttributes.Normal;
        }

        /// <summary>
        /// Gets the creation time of the specified file. Returns the last modified time converted to local time.
        /// </summary>
        public DateTime GetCreationTime(string path)
        {
            // S3 keeps no creation time, so every timestamp getter here returns the object's
            // last-modified time.
            return GetLastModifiedUtc(path).ToLocalTime();
        }

        /// <summary>
        /// Gets the creation time in UTC format of the specified file. Returns the last modified time.
        /// </summary>
        public DateTime GetCreationTimeUtc(string path)
        {
            return GetLastModifiedUtc(path);
        }

        /// <summary>
        /// Gets the last access time of the specified file in local time. Returns last modified time converted to local time.
        /// </summary>
        public DateTime GetLastAccessTime(string path)
        {
            return GetLastModifiedUtc(path).ToLocalTime();
        }

        /// <summary>
        /// Gets the last access time of the specified file in UTC format. Returns the last modified time.
        /// </summary>
        public DateTime GetLastAccessTimeUtc(string path)
        {
            return GetLastModifiedUtc(path);
        }

        /// <summary>
        /// Gets the last write time of the specified file in local time. Returns last modified time converted to local time.
        /// </summary>
        public DateTime GetLastWriteTime(string path)
        {
            return GetLastModifiedUtc(path).ToLocalTime();
        }

        /// <summary>
        /// Gets the last write time of the specified file in UTC format. Returns last modified time.
        /// </summary>
        public DateTime GetLastWriteTimeUtc(string path)
        {
            return GetLastModifiedUtc(path);
        }

        /// <summary>
        /// Read all lines (UTF8)
        /// </summary>
        public IEnumerable<string> ReadLines(string path)
        {
            return ReadLines(path, Encoding.UTF8);
        }

        /// <summary>
        /// Helper to get LastModified UTC from S3 metadata
        /// </summary>
        private DateTime GetLastModifiedUtc(string path)
        {
            var (bucket, key) = _mapper.Map(path);
            var metadata = _s3.GetObjectMetadataAsync(bucket, key).GetAwaiter().GetResult();
            // When LastModified is absent, the current time is used, so repeated calls can return
            // different values.
            var lastModified = metadata.LastModified ?? DateTime.UtcNow;
            // Local and Utc values are converted, while an Unspecified value is relabelled as UTC
            // without shifting it by the local offset.
            return lastModified.Kind != DateTimeKind.Unspecified
                ? lastModified.ToUniversalTime()
                : DateTime.SpecifyKind(lastModified, DateTimeKind.Utc);
        }

        /// <summary>
        /// Read all lines based on encoding
        /// </summary>
        public IEnumerable<string> ReadLines(string path, Encoding encoding)
        {
            // This is an iterator, so the download happens on the first MoveNext rather than at
            // the call. The reader is disposed when enumeration ends or the enumerator is
            // disposed.
            using var reader = new StreamReader(OpenRead(path), encoding);
            while (!reader.EndOfStream)
            {
                var line = reader.ReadLine();
                if (line != null)
                    yield return line;
            }
        }

        /// <summary>
        /// Replaces the destination file with the source file; no backup is made.
        /// </summary>
        public void Replace(string sourceFileName, string destinationFileName, string destinationBackupFileName)
        {
            // Simple implementation: Copy source over dest, then delete source. Ignore backup.
            Copy(sourceFileName, destinationFileName, true);
            // The source is deleted only after it has been copied over the destination. The backup
            // name is not used.
            Delete(sourceFileName);
        }

        public void Replace(string sourceFileName, string destinationFileName, string destinationBackupFileName, bool ignoreMetadataErrors)
        {
            // Ignore metadata errors
            Replace(sourceFileName, destinationFileName, destinationBackupFileName);
        }

        /// <summary>
        /// The attribute and timestamp setters below change nothing in S3.
        /// </summary>
        public void SetAttributes(string path, FileAttributes fileAttributes) { /* read-only */ }

        public void SetCreationTime(string path, DateTime creationTime) { }

        public void SetCreationTimeUtc(string path, DateTime creationTimeUtc) { }

        public void SetLastAccessTime(string path, DateTime lastAccessTime) { }

        public void SetLastAccessTimeUtc(string path, DateTime lastAccessTimeUtc) { }

        public void SetLastWriteTime(string path, DateTime lastWriteTime) { }

        public void SetLastWriteTimeUtc(string path, DateTime lastWriteTimeUtc) { }

        public void WriteAllLines(string path, IEnumerable<string> contents, Encoding encoding)
        {
            // The using declarations dispose in reverse order, so the writer flushes into the
            // buffer before the stream's disposal uploads it.
            using var fs = OpenWrite(path);
            using var writer = new StreamWriter(fs, encoding);
            foreach (var line in contents)
                writer.WriteLine(line);
        }

        public void WriteAllLines(string path, string[] contents, Encoding encoding)
        {
            using var fs = OpenWrite(path);
            using var writer = new StreamWriter(fs, encoding);
            foreach (var line in contents)
                writer.WriteLine(line);
        }

        public void WriteAllLines(string path, IEnumerable<string> contents)
        {
            using var fs = OpenWrite(path);
            using var writer = new StreamWriter(fs);
            foreach (var line in contents)
                writer.WriteLine(line);
        }

        public void WriteAllText(string path, string contents, Encoding encoding)
        {
            using var fs = OpenWrite(path);
            using var writer = new StreamWriter(fs, encoding);
            writer.Write(contents);
        }

        /// <summary>
        /// S3 has no file-system encryption, so these do nothing, as in AwsFileInfo.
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
        /// The async forms run the S3 calls synchronously and return a finished task.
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
            string line;
            while ((line = await reader.ReadLineAsync(cancellationToken)) != null)
                yield return line;
        }

        private static Task Run(Action action)
        {
            action();
            return Task.CompletedTask;
        }

        /// <summary>
        /// S3 objects have no links, handles or Unix modes.
        /// </summary>
        public IFileSystemInfo CreateSymbolicLink(string path, string pathToTarget) => throw new NotSupportedException();
        public IFileSystemInfo ResolveLinkTarget(string linkPath, bool returnFinalTarget) => throw new NotSupportedException();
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
}
