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
    }
}
