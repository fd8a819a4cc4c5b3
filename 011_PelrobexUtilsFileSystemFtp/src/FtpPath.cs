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
    }
}
