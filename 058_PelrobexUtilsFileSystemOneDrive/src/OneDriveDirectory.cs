using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.FileSystem.OneDrive.Internal;

namespace Pelrobex.Utils.FileSystem.OneDrive
{
    public class OneDriveDirectory : IDirectory
    {
        private readonly IFileSystem _fs;
        private readonly GraphClient _graph;
        internal OneDriveDirectory(IFileSystem fs, GraphClient graph)
        {
            _fs = fs;
            _graph = graph;
        }

        public IFileSystem FileSystem => _fs;
        public bool Exists(string path)
        {
            // Null or empty path reports false rather than throwing.
            if (string.IsNullOrEmpty(path)) return false;
            string normalized = _graph.Mapper.Normalize(path);
            // An empty normalized path is the drive root, which always exists, so no Graph call is
            // made.
            if (normalized.Length == 0) return true;
            GraphItem item = _graph.GetItem(normalized);
            return item != null && item.IsFolder;
        }
        public string[] GetFiles(string path) => GetFiles(path, "*", SearchOption.TopDirectoryOnly);
        public string[] GetFiles(string path, string searchPattern) => GetFiles(path, searchPattern, SearchOption.TopDirectoryOnly);
        public string[] GetFiles(string path, string searchPattern, SearchOption searchOption)
        {
            string normalized = _graph.Mapper.Normalize(path);
            List<string> files = new List<string>();
            CollectFiles(normalized, searchPattern, searchOption, files);
            return files.ToArray();
        }

        private void CollectFiles(string normalizedPath, string searchPattern, SearchOption searchOption, List<string> result)
        {
            // One Graph listing per folder visited; with AllDirectories the whole subtree is
            // walked and the pattern only filters files, not which folders are descended.
            foreach (GraphItem child in _graph.ListChildren(normalizedPath))
            {
                string childPath = Combine(normalizedPath, child.Name);
                if (!child.IsFolder)
                {
                    if (MatchesPattern(child.Name, searchPattern)) result.Add(childPath);
                }
                else if (searchOption == SearchOption.AllDirectories)
                {
                    CollectFiles(childPath, searchPattern, searchOption, result);
                }
            }
        }
        public string[] GetDirectories(string path) => GetDirectories(path, "*", SearchOption.TopDirectoryOnly);
        public string[] GetDirectories(string path, string searchPattern) => GetDirectories(path, searchPattern, SearchOption.TopDirectoryOnly);
        public string[] GetDirectories(string path, string searchPattern, SearchOption searchOption)
        {
            string normalized = _graph.Mapper.Normalize(path);
            List<string> directories = new List<string>();
            CollectDirectories(normalized, searchPattern, searchOption, directories);
            return directories.ToArray();
        }

        private void CollectDirectories(string normalizedPath, string searchPattern, SearchOption searchOption, List<string> result)
        {
            foreach (GraphItem child in _graph.ListChildren(normalizedPath))
            {
                // Unlike files, folders are recursed into whether or not their name matches the
                // pattern.
                if (!child.IsFolder) continue;
                string childPath = Combine(normalizedPath, child.Name);
                if (MatchesPattern(child.Name, searchPattern)) result.Add(childPath);
                if (searchOption == SearchOption.AllDirectories) CollectDirectories(childPath, searchPattern, searchOption, result);
            }
        }
        public IDirectoryInfo CreateDirectory(string path)
        {
            _graph.EnsureFolder(path);
            return _fs.DirectoryInfo.New(path);
        }

        public void Delete(string path) => Delete(path, false);
        public void Delete(string path, bool recursive)
        {
            if (string.IsNullOrEmpty(path)) throw new ArgumentException("Path cannot be null or empty", nameof(path));
            string normalized = _graph.Mapper.Normalize(path);
            // The emptiness check lists children first and then deletes, so a child added in
            // between is deleted with the folder.
            if (!recursive && _graph.ListChildren(normalized).Count > 0) throw new IOException("The directory '" + path + "' is not empty.");
            _graph.Delete(normalized);
        }
        public void Move(string sourceDirName, string destDirName)
        {
            if (string.IsNullOrEmpty(sourceDirName)) throw new ArgumentException("Source directory name cannot be null or empty", nameof(sourceDirName));
            if (string.IsNullOrEmpty(destDirName)) throw new ArgumentException("Destination directory name cannot be null or empty", nameof(destDirName));
            // Paths are passed without normalizing, unlike Delete and Exists.
            _graph.Move(sourceDirName, destDirName);
        }

        public IDirectoryInfo GetParent(string path)
        {
            string parent = _fs.Path.GetDirectoryName(path);
            return parent != null ? _fs.DirectoryInfo.New(parent) : null;
        }

        private static string Combine(string parent, string name)
        {
            // Empty parent means the root, so children there are returned without a leading '/'.
            return string.IsNullOrEmpty(parent) ? name : parent + "/" + name;
        }

        /// <summary>
        /// Supports only "*", "*x", "x*", "*x*" and exact names, case-insensitive; '?' and inner
        /// '*' are compared literally, e.g. "a*b" matches only a name equal to "a*b".
        /// </summary>
        private static bool MatchesPattern(string input, string pattern)
        {
            if (pattern == "*" || string.IsNullOrEmpty(pattern)) return true;
            if (pattern.StartsWith("*") && pattern.EndsWith("*")) return input.IndexOf(pattern.Trim('*'), StringComparison.OrdinalIgnoreCase) >= 0;
            if (pattern.StartsWith("*")) return input.EndsWith(pattern.TrimStart('*'), StringComparison.OrdinalIgnoreCase);
            if (pattern.EndsWith("*")) return input.StartsWith(pattern.TrimEnd('*'), StringComparison.OrdinalIgnoreCase);
            return string.Equals(input, pattern, StringComparison.OrdinalIgnoreCase);
        }

        // Timestamps are not tracked on a Graph drive: getters return the current time and setters are ignored
        public DateTime GetCreationTime(string path) => DateTime.Now;

        public DateTime GetCreationTimeUtc(string path) => DateTime.UtcNow;

        public DateTime GetLastAccessTime(string path) => DateTime.Now;

        public DateTime GetLastAccessTimeUtc(string path) => DateTime.UtcNow;

        public DateTime GetLastWriteTime(string path) => DateTime.Now;

        public DateTime GetLastWriteTimeUtc(string path) => DateTime.UtcNow;

        public void SetCreationTime(string path, DateTime creationTime) { }

        public void SetCreationTimeUtc(string path, DateTime creationTimeUtc) { }

        public void SetLastAccessTime(string path, DateTime lastAccessTime) { }

        public void SetLastAccessTimeUtc(string path, DateTime lastAccessTimeUtc) { }

        public void SetLastWriteTime(string path, DateTime lastWriteTime) { }

        public void SetLastWriteTimeUtc(string path, DateTime lastWriteTimeUtc) { }

        public string GetCurrentDirectory() => throw new NotSupportedException("Current directory is not supported for OneDrive.");

        public void SetCurrentDirectory(string path) => throw new NotSupportedException("Setting current directory is not supported for OneDrive.");

        public string GetDirectoryRoot(string path) => _fs.Path.GetPathRoot(path) ?? string.Empty;

        /// <summary>
        /// No logical drives exist for a Graph drive, so an empty array is returned.
        /// </summary>
        public string[] GetLogicalDrives() => new string[0];

        // The enumerations and entry lists of the directory interface, answered by the listings
        // above; entries list files before folders.
        public IEnumerable<string> EnumerateDirectories(string path) => GetDirectories(path);
        public IEnumerable<string> EnumerateDirectories(string path, string searchPattern) => GetDirectories(path, searchPattern);
        public IEnumerable<string> EnumerateDirectories(string path, string searchPattern, SearchOption searchOption) => GetDirectories(path, searchPattern, searchOption);
        public IEnumerable<string> EnumerateFiles(string path) => GetFiles(path);
        public IEnumerable<string> EnumerateFiles(string path, string searchPattern) => GetFiles(path, searchPattern);
        public IEnumerable<string> EnumerateFiles(string path, string searchPattern, SearchOption searchOption) => GetFiles(path, searchPattern, searchOption);
        public IEnumerable<string> EnumerateFileSystemEntries(string path) => GetFileSystemEntries(path);
        public IEnumerable<string> EnumerateFileSystemEntries(string path, string searchPattern) => GetFileSystemEntries(path, searchPattern);
        public IEnumerable<string> EnumerateFileSystemEntries(string path, string searchPattern, SearchOption searchOption) => GetFileSystemEntries(path, searchPattern, searchOption);
        public string[] GetFileSystemEntries(string path) => GetFileSystemEntries(path, "*", SearchOption.TopDirectoryOnly);
        public string[] GetFileSystemEntries(string path, string searchPattern) => GetFileSystemEntries(path, searchPattern, SearchOption.TopDirectoryOnly);
        public string[] GetFileSystemEntries(string path, string searchPattern, SearchOption searchOption)
            => GetFiles(path, searchPattern, searchOption).Concat(GetDirectories(path, searchPattern, searchOption)).ToArray();

#if NET
        // Newer frameworks' members: only RecurseSubdirectories of the enumeration options is
        // read; a drive has no links or Unix modes.
        public IEnumerable<string> EnumerateDirectories(string path, string searchPattern, EnumerationOptions enumerationOptions) => GetDirectories(path, searchPattern, enumerationOptions);
        public IEnumerable<string> EnumerateFiles(string path, string searchPattern, EnumerationOptions enumerationOptions) => GetFiles(path, searchPattern, enumerationOptions);
        public IEnumerable<string> EnumerateFileSystemEntries(string path, string searchPattern, EnumerationOptions enumerationOptions) => GetFileSystemEntries(path, searchPattern, enumerationOptions);
        public string[] GetDirectories(string path, string searchPattern, EnumerationOptions enumerationOptions) => GetDirectories(path, searchPattern, ToSearchOption(enumerationOptions));
        public string[] GetFiles(string path, string searchPattern, EnumerationOptions enumerationOptions) => GetFiles(path, searchPattern, ToSearchOption(enumerationOptions));
        public string[] GetFileSystemEntries(string path, string searchPattern, EnumerationOptions enumerationOptions) => GetFileSystemEntries(path, searchPattern, ToSearchOption(enumerationOptions));

        internal static SearchOption ToSearchOption(EnumerationOptions enumerationOptions)
            => enumerationOptions != null && enumerationOptions.RecurseSubdirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;

        public IDirectoryInfo CreateDirectory(string path, UnixFileMode unixCreateMode) => CreateDirectory(path);
        public IDirectoryInfo CreateTempSubdirectory(string prefix = null) => CreateDirectory(_fs.Path.Combine(_fs.Path.GetTempPath(), prefix + _fs.Path.GetRandomFileName()));
        public IFileSystemInfo CreateSymbolicLink(string path, string pathToTarget) => throw new NotSupportedException("Symbolic links are not supported for OneDrive.");
        public IFileSystemInfo ResolveLinkTarget(string linkPath, bool returnFinalTarget) => throw new NotSupportedException("Symbolic links are not supported for OneDrive.");
#endif
    }
}
