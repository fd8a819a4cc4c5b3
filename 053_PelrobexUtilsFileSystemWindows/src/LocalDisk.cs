/*
 * Exposes a single shared IFileSystem instance through a static holder.
 */
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Windows
{
    public static class LocalDisk
    {
        /// <summary>
        /// Initialized once and getter-only, so every caller gets this same instance.
        /// </summary>
        public static IFileSystem FileSystem { get; } = new FileSystem();
    }
}
