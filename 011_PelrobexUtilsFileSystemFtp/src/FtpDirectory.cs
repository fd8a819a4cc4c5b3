namespace Pelrobex.Utils.FileSystem.Ftp {
  using System;
  using System.Collections.Generic;
  using System.IO;
  using Pelrobex.Utils.FileSystem.Model;

  /// <summary>
  /// <see cref="IDirectory"/> over an FTP server. Existence, listing
  /// (<c>GetFiles</c>/<c>GetDirectories</c>) and timestamp queries go through the session;
  /// mutation throws <see cref="NotSupportedException"/>.
  /// </summary>
  public class FtpDirectory : IDirectory {
    /// <summary>
    /// "*" is passed to FtpPattern.Matches by the overloads without a pattern, so they list every
    /// entry.
    /// </summary>
    private const string SEARCH_ALL = "*";
    private readonly IFileSystem _fs;
    private readonly FtpSession _session;

    internal FtpDirectory(IFileSystem fs, FtpSession session) {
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
    /// A null or empty path yields false before the session is asked, so such a path never reaches
    /// DirectoryExists.
    /// </summary>
    public bool Exists(string path) {
      if (string.IsNullOrEmpty(path)) {
        return false;
      }
      return _session.DirectoryExists(path);
    }

    public string[] GetFiles(string path) {
      return GetFiles(path, SEARCH_ALL, SearchOption.TopDirectoryOnly);
    }

    public string[] GetFiles(string path, string searchPattern) {
      return GetFiles(path, searchPattern, SearchOption.TopDirectoryOnly);
    }

    /// <summary>
    /// The path is normalised once here; every returned path is built by Path.Combine from that
    /// normalised base, so results share one form.
    /// </summary>
    public string[] GetFiles(string path, string searchPattern, SearchOption searchOption) {
      var results = new List<string>();
      Collect(FtpPath.Normalise(path), searchPattern, searchOption, directories: false, result: results);
      return results.ToArray();
    }

    public string[] GetDirectories(string path) {
      return GetDirectories(path, SEARCH_ALL, SearchOption.TopDirectoryOnly);
    }

    public string[] GetDirectories(string path, string searchPattern) {
      return GetDirectories(path, searchPattern, SearchOption.TopDirectoryOnly);
    }

    public string[] GetDirectories(string path, string searchPattern, SearchOption searchOption) {
      var results = new List<string>();
      Collect(FtpPath.Normalise(path), searchPattern, searchOption, directories: true, result: results);
      return results.ToArray();
    }

    /// <summary>
    /// Walks one listing per directory. A matching entry of the wanted kind is added before
    /// descending, so a directory's own path precedes the paths found beneath it. Recursion follows
    /// every subdirectory, matching or not, so a pattern filters results but never prunes the walk.
    /// </summary>
    private void Collect(
      string directory,
      string searchPattern,
      SearchOption searchOption,
      bool directories,
      List<string> result) {
      foreach (var entry in _session.ListEntries(directory)) {
        var full = _fs.Path.Combine(directory, entry.Name);
        // Kind and name are both tested; with directories false only files are added, with true
        // only directories.
        if (entry.IsDirectory == directories && FtpPattern.Matches(entry.Name, searchPattern)) {
          result.Add(full);
        }
        // Descends only under AllDirectories; TopDirectoryOnly lists the one folder and stops.
        if (entry.IsDirectory && searchOption == SearchOption.AllDirectories) {
          Collect(full, searchPattern, searchOption, directories, result);
        }
      }
    }

    public IDirectoryInfo GetParent(string path) {
      // A null directory name, as for a root, gives a null parent instead of an info for it.
      var parent = _fs.Path.GetDirectoryName(path);
      return parent == null ? null : _fs.DirectoryInfo.New(parent);
    }

    /// <summary>
    /// Reports the session's home directory; changing it is rejected below.
    /// </summary>
    public string GetCurrentDirectory() {
      return _session.HomeDirectory;
    }

    public string GetDirectoryRoot(string path) {
      return _fs.Path.GetPathRoot(path);
    }

    /// <summary>
    /// No drives exist on FTP, so an empty array is returned rather than an exception.
    /// </summary>
    public string[] GetLogicalDrives() {
      return new string[0];
    }

    /// <summary>
    /// The listing carries one timestamp, so creation and access times all report the last write
    /// time.
    /// </summary>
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

    /// <summary>
    /// A path the session cannot find gives the current local time, not an error;
    /// FtpFile.GetLastWriteTime throws instead for a missing file.
    /// </summary>
    public DateTime GetLastWriteTime(string path) {
      var entry = _session.FindEntry(path);
      return entry?.Modified ?? DateTime.Now;
    }

    /// <summary>
    /// Converts from local time, so it assumes Modified and DateTime.Now are local or unspecified.
    /// </summary>
    public DateTime GetLastWriteTimeUtc(string path) {
      return GetLastWriteTime(path).ToUniversalTime();
    }

    public IDirectoryInfo CreateDirectory(string path) {
      throw ReadOnly();
    }

    public void Delete(string path) {
      throw ReadOnly();
    }

    public void Delete(string path, bool recursive) {
      throw ReadOnly();
    }

    public void Move(string sourceDirName, string destDirName) {
      throw ReadOnly();
    }

    public void SetCurrentDirectory(string path) {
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

    // The enumerating forms list eagerly through the array forms above.
    public IEnumerable<string> EnumerateDirectories(string path) => GetDirectories(path);
    public IEnumerable<string> EnumerateDirectories(string path, string searchPattern) => GetDirectories(path, searchPattern);
    public IEnumerable<string> EnumerateDirectories(string path, string searchPattern, SearchOption searchOption) => GetDirectories(path, searchPattern, searchOption);
    public IEnumerable<string> EnumerateFiles(string path) => GetFiles(path);
    public IEnumerable<string> EnumerateFiles(string path, string searchPattern) => GetFiles(path, searchPattern);
    public IEnumerable<string> EnumerateFiles(string path, string searchPattern, SearchOption searchOption) => GetFiles(path, searchPattern, searchOption);
    public IEnumerable<string> EnumerateFileSystemEntries(string path) => GetFileSystemEntries(path);
    public IEnumerable<string> EnumerateFileSystemEntries(string path, string searchPattern) => GetFileSystemEntries(path, searchPattern);
    public IEnumerable<string> EnumerateFileSystemEntries(string path, string searchPattern, SearchOption searchOption) => GetFileSystemEntries(path, searchPattern, searchOption);
    public string[] GetFileSystemEntries(string path) => GetFileSystemEntries(path, SEARCH_ALL, SearchOption.TopDirectoryOnly);
    public string[] GetFileSystemEntries(string path, string searchPattern) => GetFileSystemEntries(path, searchPattern, SearchOption.TopDirectoryOnly);

    /// <summary>
    /// Files first, then directories, as FtpDirectoryInfo.GetFileSystemInfos lists them.
    /// </summary>
    public string[] GetFileSystemEntries(string path, string searchPattern, SearchOption searchOption) {
      var results = new List<string>(GetFiles(path, searchPattern, searchOption));
      results.AddRange(GetDirectories(path, searchPattern, searchOption));
      return results.ToArray();
    }

#if NET
    // The members that newer frameworks add; enumeration options only choose the depth.
    private static SearchOption Depth(EnumerationOptions options) {
      return options.RecurseSubdirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
    }

    public string[] GetDirectories(string path, string searchPattern, EnumerationOptions enumerationOptions) => GetDirectories(path, searchPattern, Depth(enumerationOptions));
    public string[] GetFiles(string path, string searchPattern, EnumerationOptions enumerationOptions) => GetFiles(path, searchPattern, Depth(enumerationOptions));
    public string[] GetFileSystemEntries(string path, string searchPattern, EnumerationOptions enumerationOptions) => GetFileSystemEntries(path, searchPattern, Depth(enumerationOptions));
    public IEnumerable<string> EnumerateDirectories(string path, string searchPattern, EnumerationOptions enumerationOptions) => GetDirectories(path, searchPattern, enumerationOptions);
    public IEnumerable<string> EnumerateFiles(string path, string searchPattern, EnumerationOptions enumerationOptions) => GetFiles(path, searchPattern, enumerationOptions);
    public IEnumerable<string> EnumerateFileSystemEntries(string path, string searchPattern, EnumerationOptions enumerationOptions) => GetFileSystemEntries(path, searchPattern, enumerationOptions);

    public IDirectoryInfo CreateDirectory(string path, UnixFileMode unixCreateMode) {
      throw ReadOnly();
    }

    public IDirectoryInfo CreateTempSubdirectory(string prefix = null) {
      throw ReadOnly();
    }

    public IFileSystemInfo CreateSymbolicLink(string path, string pathToTarget) {
      throw ReadOnly();
    }

    /// <summary>
    /// The listing reports no links, so there is never a target.
    /// </summary>
    public IFileSystemInfo ResolveLinkTarget(string linkPath, bool returnFinalTarget) {
      return null;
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
