using System.IO.Abstractions;

namespace Pelrobex.Utils
{
    /// <summary>
    /// Path checks over the file system abstraction.
    /// </summary>
    public static class PathExtensions
    {
        /// <summary>True for a non-empty path holding none of the platform's invalid path characters.</summary>
        public static bool IsPathValid(this IPath pathApi, string path)
        {
            return !string.IsNullOrEmpty(path) && path.IndexOfAny(pathApi.GetInvalidPathChars()) < 0;
        }
    }
}
