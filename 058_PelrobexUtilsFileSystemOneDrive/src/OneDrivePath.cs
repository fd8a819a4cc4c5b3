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

#if NET
        // Newer frameworks' members, answered by the string forms above; paths have no root, so
        // none is fully qualified.
        public string Combine(params ReadOnlySpan<string> paths) => Combine(paths.ToArray());
        public bool EndsInDirectorySeparator(string path) => !string.IsNullOrEmpty(path) && (path[path.Length - 1] == '/' || path[path.Length - 1] == '\\');
        public bool EndsInDirectorySeparator(ReadOnlySpan<char> path) => EndsInDirectorySeparator(path.ToString());
        public ReadOnlySpan<char> GetDirectoryName(ReadOnlySpan<char> path) => GetDirectoryName(path.ToString());
        public ReadOnlySpan<char> GetExtension(ReadOnlySpan<char> path) => GetExtension(path.ToString());
        public ReadOnlySpan<char> GetFileName(ReadOnlySpan<char> path) => GetFileName(path.ToString());
        public ReadOnlySpan<char> GetFileNameWithoutExtension(ReadOnlySpan<char> path) => GetFileNameWithoutExtension(path.ToString());
        public ReadOnlySpan<char> GetPathRoot(ReadOnlySpan<char> path) => GetPathRoot(path.ToString());
        public bool HasExtension(ReadOnlySpan<char> path) => HasExtension(path.ToString());
        public bool IsPathRooted(ReadOnlySpan<char> path) => false;
        public bool IsPathFullyQualified(string path) => false;
        public bool IsPathFullyQualified(ReadOnlySpan<char> path) => false;
        public string GetFullPath(string path, string basePath) => GetFullPath(Combine(basePath, path));

        /// <summary>
        /// Both paths are taken from the drive root, e.g. ("a/b", "a/c/d.txt") gives "../c/d.txt".
        /// </summary>
        public string GetRelativePath(string relativeTo, string path)
            => Normalize(System.IO.Path.GetRelativePath("/" + GetFullPath(relativeTo), "/" + GetFullPath(path)));

        public string Join(string path1, string path2) => Join(new[] { path1, path2 });
        public string Join(string path1, string path2, string path3) => Join(new[] { path1, path2, path3 });
        public string Join(string path1, string path2, string path3, string path4) => Join(new[] { path1, path2, path3, path4 });
        public string Join(params string[] paths) => Normalize(System.IO.Path.Join(paths.Select(p => p == null ? null : Normalize(p)).ToArray()));
        public string Join(params ReadOnlySpan<string> paths) => Join(paths.ToArray());
        public string Join(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2) => Join(path1.ToString(), path2.ToString());
        public string Join(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2, ReadOnlySpan<char> path3) => Join(path1.ToString(), path2.ToString(), path3.ToString());
        public string Join(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2, ReadOnlySpan<char> path3, ReadOnlySpan<char> path4) => Join(path1.ToString(), path2.ToString(), path3.ToString(), path4.ToString());
        public string TrimEndingDirectorySeparator(string path) => path == null ? null : path.TrimEnd('/', '\\');
        public ReadOnlySpan<char> TrimEndingDirectorySeparator(ReadOnlySpan<char> path) => TrimEndingDirectorySeparator(path.ToString());
        public bool TryJoin(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2, Span<char> destination, out int charsWritten)
            => TryCopy(Join(path1, path2), destination, out charsWritten);
        public bool TryJoin(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2, ReadOnlySpan<char> path3, Span<char> destination, out int charsWritten)
            => TryCopy(Join(path1, path2, path3), destination, out charsWritten);

        private static bool TryCopy(string value, Span<char> destination, out int charsWritten)
        {
            bool copied = value.AsSpan().TryCopyTo(destination);
            charsWritten = copied ? value.Length : 0;
            return copied;
        }
#endif
    }
}
