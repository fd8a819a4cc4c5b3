using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.InternalServices.FileOperations.Security
{
    /// <summary>
    /// Paths of a file system that the file explorer must not show or touch.
    /// </summary>
    public interface IFileExplorerPathFilter
    {
        bool IsExcluded(IFileSystem fileSystem, string path);
    }
}
