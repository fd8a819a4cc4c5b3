using System;
using System.IO;
using System.Linq;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Aws
{
    /// <summary>
    /// Path helpers for S3 keys: backslashes become '/', and most methods are string operations
    /// without storage calls.
    /// </summary>
    public class AwsPath : IPath
    {
        private readonly IFileSystem _fs;

        public AwsPath(IFileSystem fs) { _fs = fs; }

        public IFileSystem FileSystem => _fs;

        // S3 keys always use '/' as separator
        public char AltDirectorySeparatorChar => '/';
        public char DirectorySeparatorChar    => '/';
        public char PathSeparator             => ';';
        public char VolumeSeparatorChar       => ':';

        // ── path string helpers ──────────────────────────────────────────────

        private static string Normalize(string path) => path.Replace("\\", "/");

        // System.IO.Path uses platform separators; AWS S3 keys always use '/'.

        public string ChangeExtension(string path, string extension)
        {
            if (path == null) return null;
            return System.IO.Path.ChangeExtension(path, extension);
        }

        public string Combine(string path1, string path2)
            => CombineSegments(path1, path2);

        public string Combine(string path1, string path2, string path3)
            => CombineSegments(path1, path2, path3);

        public string Combine(string path1, string path2, string path3, string path4)
            => CombineSegments(path1, path2, path3, path4);

        public string Combine(params string[] paths)
            => CombineSegments(paths);

        /// <summary>
        /// Example: ("/a\\b", "", "c/") gives "/a/b/c"; empty segments and duplicate separators
        /// vanish, and only the leading '/' of the first argument survives.
        /// </summary>
        private static string CombineSegments(params string[] paths)
        {
            // Detect absolute path: first argument is null, empty, or starts with '/'
            bool isAbsolute = paths.Length > 0
                && (string.IsNullOrEmpty(paths[0]) || Normalize(paths[0]).StartsWith("/"));

            string combined = string.Join("/", paths
                .Where(p => !string.IsNullOrEmpty(p))
                .SelectMany(p => Normalize(p).Split('/'))
                .Where(s => !string.IsNullOrEmpty(s)));

            return isAbsolute ? "/" + combined : combined;
        }

        /// <summary>
        /// Unlike the other helpers, this one calls S3 through File and Directory and can make up
        /// to two remote requests.
        /// </summary>
        public bool Exists(string path)
        {
            // A path exists if it resolves to an object (file) or a common prefix (directory)
            return _fs.File.Exists(path) || _fs.Directory.Exists(path);
        }

        public string GetDirectoryName(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            path = Normalize(path);
            int last = path.LastIndexOf('/');
            // "file" and "/file" both give the empty string instead of null or "/".
            if (last <= 0) return string.Empty;
            return path.Substring(0, last);
        }

        public string GetExtension(string path)
        {
            if (path == null) return null;
            return System.IO.Path.GetExtension(path);
        }

        public string GetFileName(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            path = Normalize(path);
            int last = path.LastIndexOf('/');
            if (last < 0) return path;
            return path.Substring(last + 1);
        }

        public string GetFileNameWithoutExtension(string path)
        {
            string name = GetFileName(path);
            if (name == null) return null;
            return System.IO.Path.GetFileNameWithoutExtension(name);
        }

        /// <summary>
        /// Does not resolve "." or "..", or prepend any base path; it only replaces backslashes.
        /// </summary>
        public string GetFullPath(string path) => Normalize(path);

        public char[] GetInvalidFileNameChars()  => System.IO.Path.GetInvalidFileNameChars();

        public char[] GetInvalidPathChars()      => System.IO.Path.GetInvalidPathChars();

        /// <summary>
        /// "/bucket/a/b" gives "bucket", and "/" gives null.
        /// </summary>
        public string GetPathRoot(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            // In S3, the "root" is the bucket name segment
            string[] parts = Normalize(path).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            // Return just the first segment (bucket or top-level prefix)
            return parts[0];
        }

        public string GetRandomFileName() => System.IO.Path.GetRandomFileName();

        /// <summary>
        /// Example: "/tmp" + random name gives "/tmp/xxxxxxxx.xxx", a key string only; nothing is
        /// created.
        /// </summary>
        public string GetTempFileName() => Combine(GetTempPath(), GetRandomFileName());

        public string GetTempPath() => "/tmp";

        public bool HasExtension(string path) => System.IO.Path.HasExtension(path);

        // Paths are rooted when they start with '/' or contain ':'
        public bool IsPathRooted(string path)
        {
            if (string.IsNullOrEmpty(path)) return false;
            // Anything containing ':' counts as rooted, so "a:b" is true.
            return path.StartsWith("/") || path.Contains(":");
        }

        /// <summary>
        /// Uses the host platform's invalid path characters, which may differ from what S3 accepts
        /// in keys.
        /// </summary>
        public bool IsPathValid(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) return false;
            char[] invalidChars = GetInvalidPathChars();
            return !path.Any(c => invalidChars.Contains(c));
        }

#if NET
        // The members that newer frameworks add, on the same rules as the string forms above.
        public string Combine(params ReadOnlySpan<string> paths) => CombineSegments(paths.ToArray());

        /// <summary>
        /// Joins the parts with one '/' between them where neither side has one; unlike Combine, a
        /// rooted part does not restart the path and no leading slash is added.
        /// </summary>
        public string Join(params string[] paths)
        {
            var result = string.Empty;
            foreach (var part in paths)
            {
                if (string.IsNullOrEmpty(part)) continue;
                var s = Normalize(part);
                result = result.Length == 0 || result.EndsWith("/") || s.StartsWith("/") ? result + s : result + "/" + s;
            }
            return result;
        }

        public string Join(params ReadOnlySpan<string> paths) => Join(paths.ToArray());
        public string Join(string path1, string path2) => Join(new[] { path1, path2 });
        public string Join(string path1, string path2, string path3) => Join(new[] { path1, path2, path3 });
        public string Join(string path1, string path2, string path3, string path4) => Join(new[] { path1, path2, path3, path4 });
        public string Join(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2) => Join(path1.ToString(), path2.ToString());
        public string Join(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2, ReadOnlySpan<char> path3) => Join(path1.ToString(), path2.ToString(), path3.ToString());
        public string Join(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2, ReadOnlySpan<char> path3, ReadOnlySpan<char> path4) => Join(path1.ToString(), path2.ToString(), path3.ToString(), path4.ToString());

        public bool TryJoin(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2, Span<char> destination, out int charsWritten)
            => TryCopy(Join(path1, path2), destination, out charsWritten);

        public bool TryJoin(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2, ReadOnlySpan<char> path3, Span<char> destination, out int charsWritten)
            => TryCopy(Join(path1, path2, path3), destination, out charsWritten);

        private static bool TryCopy(string value, Span<char> destination, out int charsWritten)
        {
            charsWritten = value.TryCopyTo(destination) ? value.Length : 0;
            return charsWritten == value.Length;
        }

        public bool EndsInDirectorySeparator(string path) => !string.IsNullOrEmpty(path) && (path.EndsWith("/") || path.EndsWith("\\"));
        public bool EndsInDirectorySeparator(ReadOnlySpan<char> path) => EndsInDirectorySeparator(path.ToString());

        /// <summary>
        /// Drops one trailing separator, but leaves a lone "/" as it is.
        /// </summary>
        public string TrimEndingDirectorySeparator(string path) => EndsInDirectorySeparator(path) && path.Length > 1 ? path.Substring(0, path.Length - 1) : path;
        public ReadOnlySpan<char> TrimEndingDirectorySeparator(ReadOnlySpan<char> path) => TrimEndingDirectorySeparator(path.ToString()).AsSpan();

        public string GetFullPath(string path, string basePath) => IsPathRooted(path) ? GetFullPath(path) : Combine(basePath, path);

        /// <summary>
        /// Both paths are taken as they are written, with '/' separators, e.g. ("a/b", "a/b/c/d")
        /// gives "c/d".
        /// </summary>
        public string GetRelativePath(string relativeTo, string path)
            => Normalize(System.IO.Path.GetRelativePath("/" + Normalize(relativeTo).TrimStart('/'), "/" + Normalize(path).TrimStart('/')));

        public bool IsPathFullyQualified(string path) => IsPathRooted(path);
        public bool IsPathFullyQualified(ReadOnlySpan<char> path) => IsPathRooted(path.ToString());
        public bool IsPathRooted(ReadOnlySpan<char> path) => IsPathRooted(path.ToString());
        public bool HasExtension(ReadOnlySpan<char> path) => HasExtension(path.ToString());
        public ReadOnlySpan<char> GetDirectoryName(ReadOnlySpan<char> path) => GetDirectoryName(path.ToString()).AsSpan();
        public ReadOnlySpan<char> GetExtension(ReadOnlySpan<char> path) => GetExtension(path.ToString()).AsSpan();
        public ReadOnlySpan<char> GetFileName(ReadOnlySpan<char> path) => GetFileName(path.ToString()).AsSpan();
        public ReadOnlySpan<char> GetFileNameWithoutExtension(ReadOnlySpan<char> path) => GetFileNameWithoutExtension(path.ToString()).AsSpan();
        public ReadOnlySpan<char> GetPathRoot(ReadOnlySpan<char> path) => GetPathRoot(path.ToString()).AsSpan();
#endif
    }
}
