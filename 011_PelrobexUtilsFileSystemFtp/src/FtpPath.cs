namespace Pelrobex.Utils.FileSystem.Ftp
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Pelrobex.Utils.FileSystem.Model;

    /// <summary>
    /// Forward-slash ('/') string manipulation performed entirely within the
    /// FTP file system; the local file system's <see cref="System.IO.Path"/>
    /// conventions are not relied upon.
    /// </summary>
    public class FtpPath : IPath
    {
        /// <summary>
        /// Every path produced here uses only this separator; backslashes are accepted on input and
        /// rewritten.
        /// </summary>
        private const char SEPARATOR = '/';
        private const string ROOT = "/";
        private const string CURRENT_DIRECTORY = ".";
        private const string PARENT_DIRECTORY = "..";

        private readonly IFileSystem _fs;

        /// <summary>
        /// fs is not null-checked; Exists fails on first use if it is null.
        /// </summary>
        public FtpPath(IFileSystem fs)
        {
            this._fs = fs;
        }

        /// <summary>
        /// The file system that resolves these paths.
        /// </summary>
        public IFileSystem FileSystem => this._fs;

        System.IO.Abstractions.IFileSystem IFileSystemEntity.FileSystem => this._fs;

        /// <inheritdoc />
        public char AltDirectorySeparatorChar => SEPARATOR;

        /// <inheritdoc />
        public char DirectorySeparatorChar => SEPARATOR;

        /// <inheritdoc />
        public char PathSeparator => ';';

        /// <inheritdoc />
        public char VolumeSeparatorChar => ':';

        /// <summary>
        /// Collapse backslashes into forward slashes, expand '.' and '..'
        /// segments and ensure a leading separator.
        /// </summary>
        internal static string Normalise(string path)
        {
            // Null or empty resolves to the root, not to a current directory.
            if (string.IsNullOrEmpty(path))
            {
                return ROOT;
            }

            var segments = new List<string>();

            // Backslashes are rewritten first, so "a\\b" and "a/b" split the same way.
            foreach (var segment in path.Replace('\\', SEPARATOR).Split(SEPARATOR))
            {
                // Empty segments from doubled or trailing slashes are skipped, as are "."
                // segments.
                if (segment.Length == 0 || segment == CURRENT_DIRECTORY)
                {
                    continue;
                }

                if (segment == PARENT_DIRECTORY)
                {
                    // A ".." at the root is dropped instead of throwing, so "/../a" becomes "/a".
                    if (segments.Count > 0)
                    {
                        segments.RemoveAt(segments.Count - 1);
                    }

                    continue;
                }

                segments.Add(segment);
            }

            // The result always has exactly one leading slash and no trailing slash; for example
            // "x//y/./../z/" becomes "/x/z".
            return ROOT + string.Join(SEPARATOR.ToString(), segments);
        }

        /// <summary>
        /// Examples: "/a/b" gives "/a", and "/a" gives "/" because its only slash is at index 0.
        /// </summary>
        internal static string ParentOf(string path)
        {
            var normalised = Normalise(path);
            var slash = normalised.LastIndexOf(SEPARATOR);

            return slash <= 0
                ? ROOT
                : normalised.Substring(0, slash);
        }

        /// <summary>
        /// The root normalises to "/", so its name is the empty string.
        /// </summary>
        internal static string NameOf(string path)
        {
            var normalised = Normalise(path);

            return normalised.Substring(normalised.LastIndexOf(SEPARATOR) + 1);
        }

        /// <inheritdoc />
        public string ChangeExtension(string path, string extension)
        {
            // A null path returns null before the System.IO call is reached.
            if (path == null)
            {
                return null;
            }

            // extension handling is identical to the local convention
            return System.IO.Path.ChangeExtension(path, extension);
        }

        /// <inheritdoc />
        public string Combine(string path1, string path2)
            => Normalise(path1 + SEPARATOR + path2);

        /// <inheritdoc />
        public string Combine(string path1, string path2, string path3)
            => Normalise(path1 + SEPARATOR + path2 + SEPARATOR + path3);

        /// <inheritdoc />
        public string Combine(string path1, string path2, string path3, string path4)
            => Normalise(
                path1 + SEPARATOR + path2 + SEPARATOR + path3 + SEPARATOR
                + path4);

        /// <inheritdoc />
        public string Combine(params string[] paths)
            => Normalise(string.Join(SEPARATOR.ToString(), paths.Where(p => !string.IsNullOrEmpty(p))));

        /// <inheritdoc />
        public bool Exists(string path)
            => this.FileSystem.File.Exists(path)
               || this.FileSystem.Directory.Exists(path);

        /// <inheritdoc />
        public string GetDirectoryName(string path)
        {
            // Null or empty returns null, matching the root, which has no parent.
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            var normalised = Normalise(path);
            return normalised == ROOT ? null : ParentOf(normalised);
        }

        /// <inheritdoc />
        public string GetExtension(string path)
        {
            if (path == null)
            {
                return null;
            }

            return System.IO.Path.GetExtension(path);
        }

        /// <inheritdoc />
        public string GetFileName(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            // Trailing slashes are trimmed first, so "/a/b/" yields "b". Unlike Normalise, "." and
            // ".." segments are left as they are.
            var trimmed = path.Replace('\\', SEPARATOR).TrimEnd(SEPARATOR);
            var slash = trimmed.LastIndexOf(SEPARATOR);

            // With no slash, the whole trimmed string is the name.
            return slash < 0
                ? trimmed
                : trimmed.Substring(slash + 1);
        }

        /// <inheritdoc />
        public string GetFileNameWithoutExtension(string path)
        {
            var name = this.GetFileName(path);

            return name == null
                ? null
                : System.IO.Path.GetFileNameWithoutExtension(name);
        }

        /// <inheritdoc />
        public string GetFullPath(string path)
            => Normalise(path);

        /// <inheritdoc />
        public char[] GetInvalidFileNameChars()
            => System.IO.Path.GetInvalidFileNameChars();

        /// <inheritdoc />
        public char[] GetInvalidPathChars()
            => System.IO.Path.GetInvalidPathChars();

        /// <inheritdoc />
        public string GetPathRoot(string path)
            => ROOT;

        /// <inheritdoc />
        public string GetRandomFileName()
            => System.IO.Path.GetRandomFileName();

        /// <inheritdoc />
        public string GetTempFileName()
            => this.Combine(GetTempPath(), GetRandomFileName());

        /// <inheritdoc />
        public string GetTempPath()
            => "/tmp";

        /// <inheritdoc />
        public bool HasExtension(string path)
            => System.IO.Path.HasExtension(path);

        /// <inheritdoc />
        public bool IsPathRooted(string path)
            => !string.IsNullOrEmpty(path)
               && (path[0] == SEPARATOR || path[0] == '\\');

        /// <inheritdoc />
        public bool IsPathValid(string path)
        {
            // Blank paths are invalid even though Normalise would map them to the root.
            if (string.IsNullOrWhiteSpace(path))
            {
                return false;
            }

            var invalidChars = this.GetInvalidPathChars();

            return !path.Any(c => invalidChars.Contains(c));
        }

#if NET
        // The members that newer frameworks add, on the same '/' rules as the string forms above.
        public string Combine(params ReadOnlySpan<string> paths) => this.Combine(paths.ToArray());

        /// <summary>
        /// Joins the parts with one '/' between them where neither side has one; unlike Combine,
        /// nothing is normalised, so ("a", "b") gives "a/b".
        /// </summary>
        public string Join(params string[] paths)
        {
            var result = string.Empty;
            foreach (var part in paths.Where(p => !string.IsNullOrEmpty(p)))
            {
                result = result.Length == 0 || result[result.Length - 1] == SEPARATOR || part[0] == SEPARATOR
                    ? result + part
                    : result + SEPARATOR + part;
            }

            return result;
        }

        public string Join(params ReadOnlySpan<string> paths) => this.Join(paths.ToArray());
        public string Join(string path1, string path2) => this.Join(new[] { path1, path2 });
        public string Join(string path1, string path2, string path3) => this.Join(new[] { path1, path2, path3 });
        public string Join(string path1, string path2, string path3, string path4) => this.Join(new[] { path1, path2, path3, path4 });
        public string Join(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2) => this.Join(path1.ToString(), path2.ToString());
        public string Join(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2, ReadOnlySpan<char> path3) => this.Join(path1.ToString(), path2.ToString(), path3.ToString());
        public string Join(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2, ReadOnlySpan<char> path3, ReadOnlySpan<char> path4) => this.Join(path1.ToString(), path2.ToString(), path3.ToString(), path4.ToString());

        public bool TryJoin(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2, Span<char> destination, out int charsWritten)
            => TryCopy(this.Join(path1, path2), destination, out charsWritten);

        public bool TryJoin(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2, ReadOnlySpan<char> path3, Span<char> destination, out int charsWritten)
            => TryCopy(this.Join(path1, path2, path3), destination, out charsWritten);

        private static bool TryCopy(string value, Span<char> destination, out int charsWritten)
        {
            charsWritten = value.AsSpan().TryCopyTo(destination) ? value.Length : 0;
            return charsWritten == value.Length;
        }

        public bool EndsInDirectorySeparator(string path) => !string.IsNullOrEmpty(path) && (path[path.Length - 1] == SEPARATOR || path[path.Length - 1] == '\\');
        public bool EndsInDirectorySeparator(ReadOnlySpan<char> path) => this.EndsInDirectorySeparator(path.ToString());

        /// <summary>
        /// Drops one trailing separator, but leaves the root "/" as it is.
        /// </summary>
        public string TrimEndingDirectorySeparator(string path) => this.EndsInDirectorySeparator(path) && path.Length > 1 ? path.Substring(0, path.Length - 1) : path;
        public ReadOnlySpan<char> TrimEndingDirectorySeparator(ReadOnlySpan<char> path) => this.TrimEndingDirectorySeparator(path.ToString()).AsSpan();

        public string GetFullPath(string path, string basePath) => this.IsPathRooted(path) ? Normalise(path) : this.Combine(basePath, path);

        /// <summary>
        /// Both paths are normalised first, e.g. ("/a/b", "/a/b/c/d") gives "c/d".
        /// </summary>
        public string GetRelativePath(string relativeTo, string path)
            => System.IO.Path.GetRelativePath(Normalise(relativeTo), Normalise(path)).Replace('\\', SEPARATOR);

        public bool IsPathFullyQualified(string path) => this.IsPathRooted(path);
        public bool IsPathFullyQualified(ReadOnlySpan<char> path) => this.IsPathRooted(path.ToString());
        public bool IsPathRooted(ReadOnlySpan<char> path) => this.IsPathRooted(path.ToString());
        public bool HasExtension(ReadOnlySpan<char> path) => this.HasExtension(path.ToString());
        public ReadOnlySpan<char> GetDirectoryName(ReadOnlySpan<char> path) => this.GetDirectoryName(path.ToString()).AsSpan();
        public ReadOnlySpan<char> GetExtension(ReadOnlySpan<char> path) => this.GetExtension(path.ToString()).AsSpan();
        public ReadOnlySpan<char> GetFileName(ReadOnlySpan<char> path) => this.GetFileName(path.ToString()).AsSpan();
        public ReadOnlySpan<char> GetFileNameWithoutExtension(ReadOnlySpan<char> path) => this.GetFileNameWithoutExtension(path.ToString()).AsSpan();
        public ReadOnlySpan<char> GetPathRoot(ReadOnlySpan<char> path) => this.GetPathRoot(path.ToString()).AsSpan();
#endif
    }
}
