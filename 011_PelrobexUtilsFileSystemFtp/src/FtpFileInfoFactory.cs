/*
 * Makes FtpFileInfo objects for paths, giving each one the file system and FTP session stored
 * here. Both are required when this factory is built.
 */
namespace Pelrobex.Utils.FileSystem.Ftp {
  using System;
  using System.IO;
  using Pelrobex.Utils.FileSystem.Model;

  internal class FtpFileInfoFactory : IFileInfoFactory {

    private readonly IFileSystem _fileSystem;
    private readonly FtpSession _session;

    internal FtpFileInfoFactory(IFileSystem fileSystem, FtpSession session) {
      _fileSystem = fileSystem ?? throw new ArgumentNullException("fileSystem");
      _session = session ?? throw new ArgumentNullException("session");
    }

    public IFileSystem FileSystem {
      get {
        return _fileSystem;
      }
    }

    System.IO.Abstractions.IFileSystem IFileSystemEntity.FileSystem => _fileSystem;

    [Obsolete("Use `IFileInfoFactory.New(string)` instead")]
    public IFileInfo FromFileName(string fileName) {
      return New(fileName);
    }

    public IFileInfo New(string fileName) {
      // No listing entry is supplied, so Exists, Length and timestamps ask the session once, on
      // first read, and cache the answer until Refresh.
      return new FtpFileInfo(_fileSystem, _session, fileName);
    }

    public IFileInfo Wrap(FileInfo fileInfo) {
      // A null input stays null. Otherwise only the local FullName is passed on and normalised as
      // an FTP path.
      return fileInfo == null ? null : New(fileInfo.FullName);
    }

  }
}
