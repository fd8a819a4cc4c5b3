/*
 * Turns slash-separated logical paths into Graph path-based drive addresses and maps Graph parent
 * paths back to logical form. Every method first runs Normalize, so backslashes, stray whitespace
 * and outer slashes do not matter, and the empty string stands for the drive root.
 */
using System;
using System.Linq;

namespace Pelrobex.Utils.FileSystem.OneDrive.Internal
{
    /// <summary>
    /// Converts logical plugin paths ("/Documents/report.txt") into Microsoft Graph
    /// drive item addresses relative to a drive root.
    /// </summary>
    public class GraphPathMapper
    {
        /// <summary>
        /// For example, " \Docs\a.txt " becomes "Docs/a.txt", and null or whitespace-only input
        /// becomes empty. Inner doubled slashes are kept.
        /// </summary>
        public string Normalize(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return string.Empty;
            }

            return path.Replace("\\", "/").Trim().Trim('/');
        }

        public string GetName(string path)
        {
            string normalized = Normalize(path);
            if (normalized.Length == 0)
            {
                return string.Empty;
            }

            int idx = normalized.LastIndexOf('/');
            return idx < 0 ? normalized : normalized.Substring(idx + 1);
        }

        /// <summary>
        /// "Docs/Sub/a.txt" gives "Docs/Sub", and a single segment such as "a.txt" gives empty,
        /// meaning the root.
        /// </summary>
        public string GetParent(string path)
        {
            string normalized = Normalize(path);
            int idx = normalized.LastIndexOf('/');
            return idx <= 0 ? string.Empty : normalized.Substring(0, idx);
        }

        /// <summary>
        /// "Docs/my file.txt" becomes "/root:/Docs/my%20file.txt:", and an empty path addresses
        /// "/root".
        /// </summary>
        public string ItemAddress(string path)
        {
            string normalized = Normalize(path);
            if (normalized.Length == 0)
            {
                return "/root";
            }

            return "/root:/" + Escape(normalized) + ":";
        }

        public string ChildrenAddress(string path)
        {
            string normalized = Normalize(path);
            if (normalized.Length == 0)
            {
                return "/root/children";
            }

            return "/root:/" + Escape(normalized) + ":/children";
        }

        /// <summary>
        /// Unlike the other addresses this one is left unescaped, because it is placed in a JSON
        /// parentReference rather than in a URL.
        /// </summary>
        public string ParentReferencePath(string path)
        {
            string normalized = Normalize(path);
            return normalized.Length == 0 ? "/root:" : "/root:/" + normalized;
        }

        /// <summary>
        /// The root has no file content, so an empty path throws instead of building an address.
        /// </summary>
        public string ContentAddress(string path)
        {
            string normalized = Normalize(path);
            if (normalized.Length == 0)
            {
                throw new ArgumentException("A file path is required for content addressing.", "path");
            }

            return "/root:/" + Escape(normalized) + ":/content";
        }

        /// <summary>
        /// Escapes each segment separately so the separating slashes survive while "/" characters
        /// inside names cannot occur.
        /// </summary>
        private static string Escape(string normalizedPath)
        {
            return string.Join("/", normalizedPath.Split('/').Select(Uri.EscapeDataString).ToArray());
        }

        public string RelativeParentPath(string parentReferencePath)
        {
            if (string.IsNullOrEmpty(parentReferencePath))
            {
                return string.Empty;
            }

            // Graph returns parent paths like "/drive/root:/Documents" or "/root:/Documents".
            int idx = parentReferencePath.IndexOf("root:", StringComparison.Ordinal);
            // When "root:" is absent, the whole string is normalized as the relative path.
            string rest = idx >= 0 ? parentReferencePath.Substring(idx + "root:".Length) : parentReferencePath;
            return Normalize(rest);
        }

    }
}
