/*
 * Reports that FTP has no drives. GetDrives returns an empty array, while making or wrapping a
 * single drive throws NotSupportedException with one shared message.
 */
namespace Pelrobex.Utils.FileSystem.Ftp {
  using System;
  using System.IO;
  using Pelrobex.Utils.FileSystem.Model;

  internal class FtpDriveInfoFactory : IDriveInfoFactory {
    private const string NO_DRIVES_MESSAGE = "Drives are not supported for FTP.";
    private readonly IFileSystem _fileSystem;

    internal FtpDriveInfoFactory(IFileSystem fileSystem) {
      _fileSystem = fileSystem ?? throw new ArgumentNullException("fileSystem");
    }

    public IFileSystem FileSystem {
      get {
        return _fileSystem;
      }
    }

    System.IO.Abstractions.IFileSystem IFileSystemEntity.FileSystem => _fileSystem;

    /// <summary>
    /// Returns an empty array rather than throwing, so a caller that enumerates drives simply finds
    /// none.
    /// </summary>
    public IDriveInfo[] GetDrives() {
      return new IDriveInfo[0];
    }

    public IDriveInfo New(string driveName) {
      throw new NotSupportedException(NO_DRIVES_MESSAGE);
    }

    public IDriveInfo Wrap(DriveInfo driveInfo) {
      throw new NotSupportedException(NO_DRIVES_MESSAGE);
    }

    [Obsolete("Use `IDriveInfoFactory.New(string)` instead")]
    public IDriveInfo FromDriveName(string driveName) {
      // Forwards to New, so it throws the same NotSupportedException.
      return New(driveName);
    }
  }
}
