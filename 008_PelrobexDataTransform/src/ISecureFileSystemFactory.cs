using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Data.Transform
{
    // Creates a secured IFileSystem.
    public interface ISecureFileSystemFactory
    {
        /// <summary>
        /// Each call returns an IFileSystem.
        /// </summary>
        IFileSystem Get();
    }
}
