namespace Pelrobex.Utils.FileSystem.Ftp {
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Text;
  using System.Threading;
  using System.Threading.Tasks;
  using Microsoft.Win32.SafeHandles;
  using Pelrobex.Utils.FileSystem.Model;

  /// <summary>
  /// <see cref="IFile"/> over an FTP server. Reads (<see cref="OpenRead"/>,
  /// <see cref="Exists"/>, <see cref="ReadAllText(string)"/>, timestamp reads) go through
  /// the session; uploads and mutation throw <see cref="NotSupportedException"/>.
  /// </summary>
  public class FtpFile : IFile {
    private readonly IFileSystem _fs;
    private readonly FtpSession _session;

    internal FtpFile(IFileSystem fs, FtpSession session) {
      _fs = fs;
      _session = session;
    }

    public IFileSystem FileSystem {
      get {
        return _fs;
      }
    }

    System.IO.Abstractions.IFileSystem IFileSystemEntity.FileSystem => _fs;

    /// <summary>
    /// The whole file is downloaded into memory before the stream is returned; the stream is not
    /// writable.
    /// </summary>
    public FileSystemStream OpenRead(string path) {
      var bytes = _session.Download(path);
      return new FtpFileStream(new MemoryStream(bytes, writable: false), FtpPath.Normalise(path));
    }

    public FileSystemStream Open(string path, FileMode mode) {
      return Open(path, mode, FileAccess.Read);
    }

    public FileSystemStream Open(string path, FileMode mode, FileAccess access) {
      return Open(path, mode, access, FileShare.Read);
    }

    /// <summary>
    /// Any access other than Read throws; mode and share are ignored, so even Create or Truncate
    /// modes open the file for reading.
    /// </summary>
    public FileSystemStream Open(string path, FileMode mode, FileAccess access, FileShare share) {
      if (access != FileAccess.Read) {
        throw ReadOnly();
      }
      return OpenRead(path);
    }

    public StreamReader OpenText(string path) {
      return new StreamReader(OpenRead(path));
    }

    /// <summary>
    /// Null or empty is false without a lookup; a directory at the path also counts as not
    /// existing.
    /// </summary>
    public bool Exists(string path) {
      if (string.IsNullOrEmpty(path)) {
        return false;
      }
      var entry = _session.FindEntry(path);
      return entry != null && !entry.IsDirectory;
    }

    public string ReadAllText(string path) {
      using (var reader = OpenText(path)) {
        return reader.ReadToEnd();
      }
    }

    public string ReadAllText(string path, Encoding encoding) {
      using (var reader = new StreamReader(OpenRead(path), encoding)) {
        return reader.ReadToEnd();
      }
    }

    public byte[] ReadAllBytes(string path) {
      return _session.Download(path);
    }

    /// <summary>
    /// Reads as UTF-8 through the encoding overload, so blank lines are kept. For "a\r\n\r\nb"
    /// this gives ["a", "", "b"].
    /// </summary>
    public string[] ReadAllLines(string path) {
      return ReadAllLines(path, Encoding.UTF8);
    }

    public string[] ReadAllLines(string path, Encoding encoding) {
      var lines = new List<string>();
      using (var reader = new StreamReader(OpenRead(path), encoding)) {
        string line;
        while ((line = reader.ReadLine()) != null) {
          lines.Add(line);
        }
      }
      return lines.ToArray();
    }

    public IEnumerable<string> ReadLines(string path) {
      return ReadLines(path, Encoding.UTF8);
    }

    /// <summary>
    /// Iterator: the download happens on first enumeration, not when called, and the reader is
    /// disposed when enumeration ends.
    /// </summary>
    public IEnumerable<string> ReadLines(string path, Encoding encoding) {
      using (var reader = new StreamReader(OpenRead(path), encoding)) {
        string line;
        while ((line = reader.ReadLine()) != null) {
          yield return line;
        }
      }
    }

    /// <summary>
    /// The same attributes for every path, without asking the server.
    /// </summary>
    public FileAttributes GetAttributes(string path) {
      return FileAttributes.Normal | FileAttributes.ReadOnly;
    }

    public DateTime GetCreationTime(string path) {
      return GetLastWriteTime(path);
    }

    public DateTime GetCreationTimeUtc(string path) {
      return GetLastWriteTimeUtc(path);
    }

    public DateTime GetLastAccessTime(string path) {
      return GetLastWriteTime(path);
    }

    public DateTime GetLastAccessTimeUtc(string path) {
      return GetLastWriteTimeUtc(path);
    }

    public DateTime GetLastWriteTimeUtc(string path) {
      return GetLastWriteTime(path).ToUniversalTime();
    }

    /// <summary>
    /// A missing path throws FileNotFoundException here, unlike the directory and info variants,
    /// which fall back to the current time.
    /// </summary>
    public DateTime GetLastWriteTime(string path) {
      var entry = _session.FindEntry(path);
      if (entry == null) {
        throw new FileNotFoundException("The remote file '" + path + "' was not found.", path);
      }
      return entry.Modified;
    }

    public FileSystemStream OpenWrite(string path) {
      throw ReadOnly();
    }

    public FileSystemStream Create(string path) {
      throw ReadOnly();
    }

    public FileSystemStream Create(string path, int bufferSize) {
      throw ReadOnly();
    }

    public FileSystemStream Create(string path, int bufferSize, FileOptions options) {
      throw ReadOnly();
    }

    public StreamWriter AppendText(string path) {
      throw ReadOnly();
    }

    public StreamWriter CreateText(string path) {
      throw ReadOnly();
    }

    public void Delete(string path) {
      throw ReadOnly();
    }

    public void Copy(string sourceFileName, string destFileName) {
      throw ReadOnly();
    }

    public void Copy(string sourceFileName, string destFileName, bool overwrite) {
      throw ReadOnly();
    }

    public void Move(string sourceFileName, string destFileName) {
      throw ReadOnly();
    }

    public void Replace(string sourceFileName, string destinationFileName, string destinationBackupFileName) {
      throw ReadOnly();
    }

    public void Replace(
      string sourceFileName,
      string destinationFileName,
      string destinationBackupFileName,
      bool ignoreMetadataErrors) {
      throw ReadOnly();
    }

    public void WriteAllText(string path, string contents) {
      throw ReadOnly();
    }

    public void WriteAllText(string path, string contents, Encoding encoding) {
      throw ReadOnly();
    }

    public void WriteAllBytes(string path, byte[] bytes) {
      throw ReadOnly();
    }

    public void WriteAllLines(string path, string[] contents) {
      throw ReadOnly();
    }

    public void WriteAllLines(string path, string[] contents, Encoding encoding) {
      throw ReadOnly();
    }

    public void WriteAllLines(string path, IEnumerable<string> contents) {
      throw ReadOnly();
    }

    public void WriteAllLines(string path, IEnumerable<string> contents, Encoding encoding) {
      throw ReadOnly();
    }

    public void AppendAllText(string path, string contents) {
      throw ReadOnly();
    }

    public void AppendAllText(string path, string contents, Encoding encoding) {
      throw ReadOnly();
    }

    public void AppendAllLines(string path, IEnumerable<string> contents) {
      throw ReadOnly();
    }

    public void AppendAllLines(string path, IEnumerable<string> contents, Encoding encoding) {
      throw ReadOnly();
    }

    public void SetAttributes(string path, FileAttributes fileAttributes) {
      throw ReadOnly();
    }

    public void SetCreationTime(string path, DateTime creationTime) {
      throw ReadOnly();
    }

    public void SetCreationTimeUtc(string path, DateTime creationTimeUtc) {
      throw ReadOnly();
    }

    public void SetLastAccessTime(string path, DateTime lastAccessTime) {
      throw ReadOnly();
    }

    public void SetLastAccessTimeUtc(string path, DateTime lastAccessTimeUtc) {
      throw ReadOnly();
    }

    public void SetLastWriteTime(string path, DateTime lastWriteTime) {
      throw ReadOnly();
    }

    public void SetLastWriteTimeUtc(string path, DateTime lastWriteTimeUtc) {
      throw ReadOnly();
    }

    public void Decrypt(string path) {
      throw ReadOnly();
    }

    public void Encrypt(string path) {
      throw ReadOnly();
    }

#if NET
    // The members that newer frameworks add: reads go through the forms above, writes are refused.
    public FileSystemStream Open(string path, FileStreamOptions options) {
      return Open(path, options.Mode, options.Access, options.Share);
    }

    /// <summary>
    /// The async reads download synchronously and return a finished task.
    /// </summary>
    public Task<byte[]> ReadAllBytesAsync(string path, CancellationToken cancellationToken = default) => Task.FromResult(ReadAllBytes(path));
    public Task<string[]> ReadAllLinesAsync(string path, CancellationToken cancellationToken = default) => Task.FromResult(ReadAllLines(path));
    public Task<string[]> ReadAllLinesAsync(string path, Encoding encoding, CancellationToken cancellationToken = default) => Task.FromResult(ReadAllLines(path, encoding));
    public Task<string> ReadAllTextAsync(string path, CancellationToken cancellationToken = default) => Task.FromResult(ReadAllText(path));
    public Task<string> ReadAllTextAsync(string path, Encoding encoding, CancellationToken cancellationToken = default) => Task.FromResult(ReadAllText(path, encoding));
    public IAsyncEnumerable<string> ReadLinesAsync(string path, CancellationToken cancellationToken = default) => ReadLinesAsync(path, Encoding.UTF8, cancellationToken);

    public async IAsyncEnumerable<string> ReadLinesAsync(
      string path, Encoding encoding, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken = default) {
      using (var reader = new StreamReader(OpenRead(path), encoding)) {
        string line;
        while ((line = await reader.ReadLineAsync(cancellationToken)) != null) {
          yield return line;
        }
      }
    }

    public void AppendAllBytes(string path, byte[] bytes) => throw ReadOnly();
    public void AppendAllBytes(string path, ReadOnlySpan<byte> bytes) => throw ReadOnly();
    public void AppendAllText(string path, ReadOnlySpan<char> contents) => throw ReadOnly();
    public void AppendAllText(string path, ReadOnlySpan<char> contents, Encoding encoding) => throw ReadOnly();
    public void WriteAllBytes(string path, ReadOnlySpan<byte> bytes) => throw ReadOnly();
    public void WriteAllText(string path, ReadOnlySpan<char> contents) => throw ReadOnly();
    public void WriteAllText(string path, ReadOnlySpan<char> contents, Encoding encoding) => throw ReadOnly();
    public void Move(string sourceFileName, string destFileName, bool overwrite) => throw ReadOnly();
    public Task AppendAllBytesAsync(string path, byte[] bytes, CancellationToken cancellationToken = default) => throw ReadOnly();
    public Task AppendAllBytesAsync(string path, ReadOnlyMemory<byte> bytes, CancellationToken cancellationToken = default) => throw ReadOnly();
    public Task AppendAllLinesAsync(string path, IEnumerable<string> contents, CancellationToken cancellationToken = default) => throw ReadOnly();
    public Task AppendAllLinesAsync(string path, IEnumerable<string> contents, Encoding encoding, CancellationToken cancellationToken = default) => throw ReadOnly();
    public Task AppendAllTextAsync(string path, string contents, CancellationToken cancellationToken = default) => throw ReadOnly();
    public Task AppendAllTextAsync(string path, string contents, Encoding encoding, CancellationToken cancellationToken = default) => throw ReadOnly();
    public Task AppendAllTextAsync(string path, ReadOnlyMemory<char> contents, CancellationToken cancellationToken = default) => throw ReadOnly();
    public Task AppendAllTextAsync(string path, ReadOnlyMemory<char> contents, Encoding encoding, CancellationToken cancellationToken = default) => throw ReadOnly();
    public Task WriteAllBytesAsync(string path, byte[] bytes, CancellationToken cancellationToken = default) => throw ReadOnly();
    public Task WriteAllBytesAsync(string path, ReadOnlyMemory<byte> bytes, CancellationToken cancellationToken = default) => throw ReadOnly();
    public Task WriteAllLinesAsync(string path, IEnumerable<string> contents, CancellationToken cancellationToken = default) => throw ReadOnly();
    public Task WriteAllLinesAsync(string path, IEnumerable<string> contents, Encoding encoding, CancellationToken cancellationToken = default) => throw ReadOnly();
    public Task WriteAllTextAsync(string path, string contents, CancellationToken cancellationToken = default) => throw ReadOnly();
    public Task WriteAllTextAsync(string path, string contents, Encoding encoding, CancellationToken cancellationToken = default) => throw ReadOnly();
    public Task WriteAllTextAsync(string path, ReadOnlyMemory<char> contents, CancellationToken cancellationToken = default) => throw ReadOnly();
    public Task WriteAllTextAsync(string path, ReadOnlyMemory<char> contents, Encoding encoding, CancellationToken cancellationToken = default) => throw ReadOnly();
    public IFileSystemInfo CreateSymbolicLink(string path, string pathToTarget) => throw ReadOnly();
    public void SetUnixFileMode(string path, UnixFileMode mode) => throw ReadOnly();

    /// <summary>
    /// The listing reports no links, so there is never a target.
    /// </summary>
    public IFileSystemInfo ResolveLinkTarget(string linkPath, bool returnFinalTarget) => null;

    /// <summary>
    /// A remote file has no local handle, and the listing carries no Unix mode.
    /// </summary>
    public SafeFileHandle OpenHandle(string path, FileMode mode = FileMode.Open, FileAccess access = FileAccess.Read, FileShare share = FileShare.Read, FileOptions options = FileOptions.None, long preallocationSize = 0) => throw NoHandles();
    public UnixFileMode GetUnixFileMode(string path) => throw new NotSupportedException();
    public UnixFileMode GetUnixFileMode(SafeFileHandle fileHandle) => throw NoHandles();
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

    private static NotSupportedException NoHandles() {
      return new NotSupportedException("File handles are not supported for FTP.");
    }
#endif

    /// <summary>
    /// Shared by every mutating member so all rejections carry the same message.
    /// </summary>
    private static NotSupportedException ReadOnly() {
      return new NotSupportedException("The FTP file system is read only.");
    }
  }
}
