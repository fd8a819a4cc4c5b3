namespace Pelrobex.Utils.FileSystem.Model
{
    /// <summary>
    /// The storage abstraction the product registers and injects (local disk, FTP, mail, cloud):
    /// System.IO.Abstractions' file system with the text readers and writers, the root path and the
    /// read-only flag that every storage adds.
    /// </summary>
    public interface IFileSystem : System.IO.Abstractions.IFileSystem
    {
        IFileSystemStreamWriter StreamWriter { get; }

        IFileSystemStreamReader StreamReader { get; }

        string RootPath { get; }

        bool IsReadOnly { get; }

        string InitialPath { get; }
    }
}
