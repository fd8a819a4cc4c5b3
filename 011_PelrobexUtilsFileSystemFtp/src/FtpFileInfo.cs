namespace Pelrobex.Utils.FileSystem.Ftp {
  using System;
  using System.IO;
  using Pelrobex.Utils.FileSystem.Model;

  /// <summary>
  /// <see cref="IFileInfo"/> for a file over an open FTP session. Facts
  /// (<see cref="Exists"/>, <see cref="Length"/>, timestamps) resolve lazily from the
  /// session; <see cref="OpenRead()"/> downloads the file, <see cref="OpenText()"/> wraps it;
  /// uploads and mutation throw <see cref="NotSupportedException"/>.
  /// </summary>
  [Serializable]
  public class FtpFileInfo : FileInfoBase {
    private readonly FtpSession _session;
    private readonly string _path;
    /// <summary>
    /// Cached listing entry; null with _loaded true means the session found nothing at this path.
    /// </summary>
    private Pelrobex.Utils.FTP.FtpEntry _entry;
    private bool _loaded;

    /// <summary>
    /// A listing entry passed in counts as loaded metadata, so its facts need no session call.
    /// </summary>
    internal FtpFileInfo(
      IFileSystem fileSystem, FtpSession session, string path, Pelrobex.Utils.FTP.FtpEntry entry = null)
      : base(fileSystem) {
      _session = session ?? throw new ArgumentNullException("session");
      // Both arguments are checked; the path is normalised so FullName matches listing output.
      _path = FtpPath.Normalise(path ?? throw new ArgumentNullException("path"));
      _entry = entry;
      _loaded = entry != null;
    }

    public override void Refresh() {
      _entry = null;
      _loaded = false;
    }

    public override FileAttributes Attributes {
      get {
        return FileAttributes.Normal | FileAttributes.ReadOnly;
      }
      set {
        throw ReadOnly();
      }
    }

    /// <summary>
    /// True only for a found entry that is not a directory.
    /// </summary>
    public override bool Exists {
      get {
        LoadMetadata();
        return _entry != null && !_entry.IsDirectory;
      }
    }

    public override string Extension {
      get {
        return Path.GetExtension(_path);
      }
    }

    public override string FullName {
      get {
        return _path;
      }
    }

    public override string Name {
      get {
        return FileSystem.Path.GetFileName(_path);
      }
    }

    public override DateTime CreationTime {
      get {
        return LastWriteTime;
      }
      set {
        throw ReadOnly();
      }
    }

    public override DateTime CreationTimeUtc {
      get {
        return LastWriteTimeUtc;
      }
      set {
        throw ReadOnly();
      }
    }

    public override DateTime LastAccessTime {
      get {
        return LastWriteTime;
      }
      set {
        throw ReadOnly();
      }
    }

    public override DateTime LastAccessTimeUtc {
      get {
        return LastWriteTimeUtc;
      }
      set {
        throw ReadOnly();
      }
    }

    public override DateTime LastWriteTimeUtc {
      get {
        return LastWriteTime.ToUniversalTime();
      }
      set {
        throw ReadOnly();
      }
    }

    /// <summary>
    /// Loads the entry at most once until Refresh; a missing file gives the current local time.
    /// </summary>
    public override DateTime LastWriteTime {
      get {
        LoadMetadata();
        return _entry?.Modified ?? DateTime.Now;
      }
      set {
        throw ReadOnly();
      }
    }

    /// <summary>
    /// A missing file reports length 0, so 0 does not tell an empty file from an absent one.
    /// </summary>
    public override long Length {
      get {
        LoadMetadata();
        return _entry?.Size ?? 0L;
      }
    }

    public override IDirectoryInfo Directory {
      get {
        var directoryName = DirectoryName;
        return directoryName == null ? null : FileSystem.DirectoryInfo.New(directoryName);
      }
    }

    public override string DirectoryName {
      get {
        return FileSystem.Path.GetDirectoryName(_path);
      }
    }

    public override bool IsReadOnly {
      get {
        return true;
      }
      set {
        throw ReadOnly();
      }
    }

    /// <summary>
    /// Goes through the owning file system's File, so any mode other than read is rejected there.
    /// </summary>
    public override FileSystemStream OpenRead() {
      return FileSystem.File.OpenRead(_path);
    }

    public override StreamReader OpenText() {
      return FileSystem.File.OpenText(_path);
    }

    public override FileSystemStream Open(FileMode mode) {
      return FileSystem.File.Open(_path, mode);
    }

    public override FileSystemStream Open(FileMode mode, FileAccess access) {
      return FileSystem.File.Open(_path, mode, access);
    }

    public override FileSystemStream Open(FileMode mode, FileAccess access, FileShare share) {
      return FileSystem.File.Open(_path, mode, access, share);
    }

    public override void Delete() {
      throw ReadOnly();
    }

    public override StreamWriter AppendText() {
      throw ReadOnly();
    }

    public override IFileInfo CopyTo(string destFileName) {
      throw ReadOnly();
    }

    public override IFileInfo CopyTo(string destFileName, bool overwrite) {
      throw ReadOnly();
    }

    public override FileSystemStream Create() {
      throw ReadOnly();
    }

    public override StreamWriter CreateText() {
      throw ReadOnly();
    }

    public override void MoveTo(string destFileName) {
      throw ReadOnly();
    }

    public override FileSystemStream OpenWrite() {
      throw ReadOnly();
    }

    public override IFileInfo Replace(string destinationFileName, string destinationBackupFileName) {
      throw ReadOnly();
    }

    public override IFileInfo Replace(
      string destinationFileName,
      string destinationBackupFileName,
      bool ignoreMetadataErrors) {
      throw ReadOnly();
    }

    public override void Decrypt() {
      throw ReadOnly();
    }

    public override void Encrypt() {
      throw ReadOnly();
    }

    public override string ToString() {
      return _path;
    }

    /// <summary>
    /// The lookup runs once; a null result still sets _loaded, so a missing file is not asked again
    /// until Refresh.
    /// </summary>
    private void LoadMetadata() {
      if (_loaded) {
        return;
      }
      _entry = _session.FindEntry(_path);
      _loaded = true;
    }

#if NET
    // The members that newer frameworks add.
    public override FileSystemStream Open(FileStreamOptions options) {
      return FileSystem.File.Open(_path, options);
    }

    public override void MoveTo(string destFileName, bool overwrite) {
      throw ReadOnly();
    }

    /// <summary>
    /// The listing reports no links, so a file is never one.
    /// </summary>
    public override string LinkTarget => null;
    public override IFileSystemInfo ResolveLinkTarget(bool returnFinalTarget) => null;

    public override void CreateAsSymbolicLink(string pathToTarget) {
      throw ReadOnly();
    }
#endif

    private static NotSupportedException ReadOnly() {
      return new NotSupportedException("The FTP file system is read only.");
    }
  }
}
