/*
 * Makes FtpDirectoryInfo objects for paths, giving each one the file system and FTP session held
 * here, which both must be non-null. The obsolete name-based method and Wrap both forward to New.
 */
namespace Pelrobex.Utils.FileSystem.Ftp {
  using System;
  using System.IO;
  using Pelrobex.Utils.FileSystem.Model;

  internal class FtpDirectoryInfoFactory : IDirectoryInfoFactory {
    private readonly IFileSystem _fileSystem;
    private readonly FtpSession _session;

    internal FtpDirectoryInfoFactory(IFileSystem fileSystem, FtpSession session) {
      _fileSystem = fileSystem ?? throw new ArgumentNullException("fileSystem");
      _session = session ?? throw new ArgumentNullException("session");
    }

    public IFileSystem FileSystem {
      get {
        return _fileSystem;
      }
    }

    System.IO.Abstractions.IFileSystem IFileSystemEntity.FileSystem => _fileSystem;

    [Obsolete("Use `IDirectoryInfoFactory.New(string)` instead")]
    public IDirectoryInfo FromDirectoryName(string directoryName) {
      return New(directoryName);
    }

    public IDirectoryInfo New(string path) {
      // No listing entry is passed, so the new info asks the session for its timestamp on first
      // read and caches the result until Refresh.
      return new FtpDirectoryInfo(_fileSystem, _session, path);
    }

    public IDirectoryInfo Wrap(DirectoryInfo directoryInfo) {
      // A null input gives null. Otherwise only FullName is kept, and it is normalised as an FTP
      // path.
      return directoryInfo == null ? null : New(directoryInfo.FullName);
    }
  }
}
