/*
 * Gives the polling watcher base two things from a drive file system: the file system's shared
 * change pump and a per-watcher change source. Both depend on the file system being a
 * OneDriveFileSystem with a delta query; otherwise the pump is null and the source does nothing.
 */
using System;
using Pelrobex.Utils.FileSystem.Common;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.OneDrive
{
    [Serializable]
    public class OneDriveFileSystemWatcher : PollingFileSystemWatcherBase
    {
        public OneDriveFileSystemWatcher(IFileSystem fileSystem)
            : base(fileSystem)
        {
        }
 
        public OneDriveFileSystemWatcher(IFileSystem fileSystem, string path)
            : base(fileSystem)
        {
            Path = path;
        }
 
        public OneDriveFileSystemWatcher(IFileSystem fileSystem, string path, string filter)
            : base(fileSystem)
        {
            Path = path;
            Filter = filter;
        }

        protected override IWatcherChangePump GetSharedPump()
        {
            // Any other file system type, or disabled notifications, yields null.
            return (FileSystem as OneDriveFileSystem)?.ChangePump;
        }

        protected override IWatcherChangeSource CreateChangeSource()
        {
            var fileSystem = FileSystem as OneDriveFileSystem;
            var source = fileSystem?.CreateDeltaChangeSource();
            if (source != null)
            {
                // Notification settings are copied onto the watcher only when a delta source
                // exists.
                NotificationSettings = fileSystem.Notifications;
                return source;
            }

            // The fallback for file systems that are not OneDriveFileSystem or that have no delta
            // query.
            return new NullWatcherChangeSource();
        }
    }
}
