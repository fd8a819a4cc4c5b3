using System;
using System.IO;
using System.Linq;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.OneDrive
{
    /// <summary>
    /// Drive paths use forward slashes and no root: results are relative and trimmed of leading and
    /// trailing slashes.
    /// </summary>
    public class OneDrivePath : IPath
    {
        readonly IFileSystem _fs;

        public OneDrivePath(IFileSystem fs) { _fs = fs; }
        public IFileSystem FileSystem => _fs;

        public char AltDirectorySeparatorChar => '/';
        public char DirectorySeparatorChar => '/';
        public char PathSeparator => ';';
        public char VolumeSeparatorChar => ':';

        /// <summary>
        /// Backslashes become slashes, so "a\\b" and "a/b" name the same item.
        /// </summary>
        private static string Normalize(string path) => path.Replace("\\", "/");

        public string ChangeExtension(string path, string extension)
        {
            return path == null ? null : System.IO.Path.ChangeExtension(path, extension);
        }

        /// <summary>
        /// Empty parts leave double slashes inside: Combine("a", "", "b") gives "a//b". A rooted
        /// second part never resets the path.
        /// </summary>
        public string Combine(string path1, string path2) =>
            Normalize(path1 + "/" + path2).Trim('/');

        public string Combine(string path1, string path2, string path3) =>
            Normalize(path1 + "/" + path2 + "/" + path3).Trim('/');

        public string Combine(string path1, string path2, string path3, string path4) =>
            Normalize(path1 + "/" + path2 + "/" + path3 + "/" + path4).Trim('/');

        /// <summary>
        /// This overload skips null or empty parts, unlike the fixed-count ones.
        /// </summary>
        public string Combine(params string[] paths) =>
            Normalize(string.Join("/", paths.Where(p => !string.IsNullOrEmpty(p)))).Trim('/');

        /// <summary>
        /// Asks the drive for a file and then a folder, so it may make two remote calls.
        /// </summary>
        public bool Exists(string path) => _fs.File.Exists(path) || _fs.Directory.Exists(path);

        public string GetDirectoryName(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            var p = Normalize(path).Trim('/');
            var idx = p.LastIndexOf('/');
            // Top-level items give an empty string: "/a/b.txt" gives "a", and "b.txt" gives "".
            return idx <= 0 ? string.Empty : p.Substring(0, idx);
        }

        public string GetExtension(string path)
        {
            return path == null ? null : System.IO.Path.GetExtension(path);
        }

        public string GetFileName(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            // A trailing slash is dropped first, so "a/b/" gives "b".
            var p = Normalize(path).TrimEnd('/');
            var idx = p.LastIndexOf('/');
            return idx < 0 ? p : p.Substring(idx + 1);
        }

        public string GetFileNameWithoutExtension(string path)
        {
            var name = GetFileName(path);
            return name == null ? null : System.IO.Path.GetFileNameWithoutExtension(name);
        }

        public string GetFullPath(string path) => Normalize(path).Trim('/');

        public char[] GetInvalidFileNameChars() => System.IO.Path.GetInvalidFileNameChars();
        public char[] GetInvalidPathChars() => System.IO.Path.GetInvalidPathChars();

        /// <summary>
        /// Paths have no root, so this is always empty and IsPathRooted is always false.
        /// </summary>
        public string GetPathRoot(string path) => string.Empty;

        public string GetRandomFileName() => System.IO.Path.GetRandomFileName();

        public string GetTempFileName() => Combine(GetTempPath(), GetRandomFileName());

        /// <summary>
        /// Temp files go under a relative "tmp" folder on the drive.
        /// </summary>
        public string GetTempPath() => "tmp";

        public bool HasExtension(string path) => System.IO.Path.HasExtension(path);

        public bool IsPathRooted(string path) => false;

        public bool IsPathValid(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) return false;
            var invalid = GetInvalidPathChars();
            // Checks against the local platform's invalid path characters, not drive-specific
            // rules.
            return path.All(c => !invalid.Contains(c));
        }
    }
}
