using System;

namespace Pelrobex.Utils.FileSystem.Windows
{
    /// <summary>
    /// The local disk: files, folders and paths come from System.IO.Abstractions' file system; its
    /// watchers are <see cref="WindowsFileSystemWatcher"/>s.
    /// </summary>
    public class FileSystem : System.IO.Abstractions.FileSystem
    {
        public FileSystem()
        {
            FileSystemWatcher = new WindowsFileSystemWatcherFactory(this);
        }

        public override IFileSystemWatcherFactory FileSystemWatcher { get; }
    }
}
