namespace Pelrobex.Utils.FileSystem.Ftp {
  using System;
  using System.Collections.Generic;
  using System.IO;
  using Pelrobex.Utils.FileSystem.Model;

  /// <summary>
  /// <see cref="IDirectoryInfo"/> for a directory over an open FTP session. Timestamps
  /// resolve lazily from the session; listings (<see cref="GetDirectories()"/>,
  /// <see cref="GetFiles()"/>, <see cref="GetFileSystemInfos()"/>) are real and mint child
  /// infos bound to the same session; mutation throws <see cref="NotSupportedException"/>.
  /// </summary>
  [Serializable]
  public class FtpDirectoryInfo : DirectoryInfoBase {
    /// <summary>
    /// "*" is the pattern used by the listing overloads that take none.
    /// </summary>
    private const string SEARCH_ALL = "*";
    private readonly FtpSession _session;
    private readonly string _path;
    /// <summary>
    /// Cached listing entry; null with _loaded true means the session found nothing at this path.
    /// </summary>
    private Pelrobex.Utils.FTP.FtpEntry _entry;
    private bool _loaded;

    /// <summary>
    /// An entry handed in by a parent listing marks metadata as already loaded, so timestamps for
    /// children cost no further round trip.
    /// </summary>
    internal FtpDirectoryInfo(
      IFileSystem fileSystem, FtpSession session, string path, Pelrobex.Utils.FTP.FtpEntry entry = null)
      : base(fileSystem) {
      _session = session ?? throw new ArgumentNullException("session");
      // Both arguments are checked before use; the path is normalised so FullName and ToString
      // match listing output.
      _path = FtpPath.Normalise(path ?? throw new ArgumentNullException("path"));
      _entry = entry;
      _loaded = entry != null;
    }

    /// <summary>
    /// Clears the cache so the next timestamp read asks the session again.
    /// </summary>
    public override void Refresh() {
      _entry = null;
      _loaded = false;
    }

    public override FileAttributes Attributes {
      get {
        return FileAttributes.Directory | FileAttributes.ReadOnly;
      }
      set {
        throw ReadOnly();
      }
    }

    /// <summary>
    /// Existence is never cached; each read goes through Directory.Exists on the owning file
    /// system.
    /// </summary>
    public override bool Exists {
      get {
        return FileSystem.Directory.Exists(_path);
      }
    }

    public override string Extension {
      get {
        return string.Empty;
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
    /// Loads the entry at most once until Refresh; a missing entry gives the current local time.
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
    /// A null directory name, as at a root, yields a null parent.
    /// </summary>
    public override IDirectoryInfo Parent {
      get {
        var parent = FileSystem.Path.GetDirectoryName(_path);
        return parent == null ? null : FileSystem.DirectoryInfo.New(parent);
      }
    }

    public override IDirectoryInfo Root {
      get {
        return FileSystem.DirectoryInfo.New(FileSystem.Path.GetPathRoot(_path));
      }
    }

    public override IDirectoryInfo[] GetDirectories() {
      return GetDirectories(SEARCH_ALL, SearchOption.TopDirectoryOnly);
    }

    public override IDirectoryInfo[] GetDirectories(string searchPattern) {
      return GetDirectories(searchPattern, SearchOption.TopDirectoryOnly);
    }

    public override IDirectoryInfo[] GetDirectories(string searchPattern, SearchOption searchOption) {
      var results = new List<IDirectoryInfo>();
      CollectDirectories(_path, searchPattern, searchOption, results);
      return results.ToArray();
    }

    public override IFileInfo[] GetFiles() {
      return GetFiles(SEARCH_ALL, SearchOption.TopDirectoryOnly);
    }

    public override IFileInfo[] GetFiles(string searchPattern) {
      return GetFiles(searchPattern, SearchOption.TopDirectoryOnly);
    }

    public override IFileInfo[] GetFiles(string searchPattern, SearchOption searchOption) {
      var results = new List<IFileInfo>();
      CollectFiles(_path, searchPattern, searchOption, results);
      return results.ToArray();
    }

    public override IFileSystemInfo[] GetFileSystemInfos() {
      return GetFileSystemInfos(SEARCH_ALL, SearchOption.TopDirectoryOnly);
    }

    public override IFileSystemInfo[] GetFileSystemInfos(string searchPattern) {
      return GetFileSystemInfos(searchPattern, SearchOption.TopDirectoryOnly);
    }

    /// <summary>
    /// Files come first, then directories; each call walks the tree separately, so a recursive
    /// query lists it twice.
    /// </summary>
    public override IFileSystemInfo[] GetFileSystemInfos(string searchPattern, SearchOption searchOption) {
      var results = new List<IFileSystemInfo>();
      results.AddRange(GetFiles(searchPattern, searchOption));
      results.AddRange(GetDirectories(searchPattern, searchOption));
      return results.ToArray();
    }

    public override void Create() {
      throw ReadOnly();
    }

    public override IDirectoryInfo CreateSubdirectory(string path) {
      throw ReadOnly();
    }

    public override void Delete() {
      throw ReadOnly();
    }

    public override void Delete(bool recursive) {
      throw ReadOnly();
    }

    public override void MoveTo(string destDirName) {
      throw ReadOnly();
    }

    public override string ToString() {
      return _path;
    }

    /// <summary>
    /// Only directories are added or descended into; every subdirectory is walked under
    /// AllDirectories, whether or not its name matches.
    /// </summary>
    private void CollectDirectories(
      string directory,
      string searchPattern,
      SearchOption searchOption,
      List<IDirectoryInfo> result) {
      foreach (var entry in _session.ListEntries(directory)) {
        if (!entry.IsDirectory) {
          continue;
        }
        var full = FileSystem.Path.Combine(directory, entry.Name);
        if (FtpPattern.Matches(entry.Name, searchPattern)) {
          // Children reuse the session and keep their listing entry, so their timestamps need no
          // lookup.
          result.Add(new FtpDirectoryInfo((IFileSystem)FileSystem, _session, full, entry));
        }
        if (searchOption == SearchOption.AllDirectories) {
          CollectDirectories(full, searchPattern, searchOption, result);
        }
      }
    }

    /// <summary>
    /// Files matching the pattern are added; directories are only descended into under
    /// AllDirectories and never added.
    /// </summary>
    private void CollectFiles(
      string directory, string searchPattern, SearchOption searchOption, List<IFileInfo> result) {
      foreach (var entry in _session.ListEntries(directory)) {
        var full = FileSystem.Path.Combine(directory, entry.Name);
        if (!entry.IsDirectory) {
          if (FtpPattern.Matches(entry.Name, searchPattern)) {
            result.Add(new FtpFileInfo((IFileSystem)FileSystem, _session, full, entry));
          }
        } else if (searchOption == SearchOption.AllDirectories) {
          CollectFiles(full, searchPattern, searchOption, result);
        }
      }
    }

    /// <summary>
    /// The lookup runs once; a null result still sets _loaded, so a missing path is not asked again
    /// until Refresh.
    /// </summary>
    private void LoadMetadata() {
      if (_loaded) {
        return;
      }
      _entry = _session.FindEntry(_path);
      _loaded = true;
    }

    // The enumerating forms list eagerly through the array forms above.
    public override IEnumerable<IDirectoryInfo> EnumerateDirectories() => GetDirectories();
    public override IEnumerable<IDirectoryInfo> EnumerateDirectories(string searchPattern) => GetDirectories(searchPattern);
    public override IEnumerable<IDirectoryInfo> EnumerateDirectories(string searchPattern, SearchOption searchOption) => GetDirectories(searchPattern, searchOption);
    public override IEnumerable<IFileInfo> EnumerateFiles() => GetFiles();
    public override IEnumerable<IFileInfo> EnumerateFiles(string searchPattern) => GetFiles(searchPattern);
    public override IEnumerable<IFileInfo> EnumerateFiles(string searchPattern, SearchOption searchOption) => GetFiles(searchPattern, searchOption);
    public override IEnumerable<IFileSystemInfo> EnumerateFileSystemInfos() => GetFileSystemInfos();
    public override IEnumerable<IFileSystemInfo> EnumerateFileSystemInfos(string searchPattern) => GetFileSystemInfos(searchPattern);
    public override IEnumerable<IFileSystemInfo> EnumerateFileSystemInfos(string searchPattern, SearchOption searchOption) => GetFileSystemInfos(searchPattern, searchOption);

#if NET
    // The members that newer frameworks add; enumeration options only choose the depth.
    private static SearchOption Depth(EnumerationOptions options) {
      return options.RecurseSubdirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
    }

    public override IDirectoryInfo[] GetDirectories(string searchPattern, EnumerationOptions enumerationOptions) => GetDirectories(searchPattern, Depth(enumerationOptions));
    public override IFileInfo[] GetFiles(string searchPattern, EnumerationOptions enumerationOptions) => GetFiles(searchPattern, Depth(enumerationOptions));
    public override IFileSystemInfo[] GetFileSystemInfos(string searchPattern, EnumerationOptions enumerationOptions) => GetFileSystemInfos(searchPattern, Depth(enumerationOptions));
    public override IEnumerable<IDirectoryInfo> EnumerateDirectories(string searchPattern, EnumerationOptions enumerationOptions) => GetDirectories(searchPattern, enumerationOptions);
    public override IEnumerable<IFileInfo> EnumerateFiles(string searchPattern, EnumerationOptions enumerationOptions) => GetFiles(searchPattern, enumerationOptions);
    public override IEnumerable<IFileSystemInfo> EnumerateFileSystemInfos(string searchPattern, EnumerationOptions enumerationOptions) => GetFileSystemInfos(searchPattern, enumerationOptions);

    /// <summary>
    /// The listing reports no links, so a directory is never one.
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
