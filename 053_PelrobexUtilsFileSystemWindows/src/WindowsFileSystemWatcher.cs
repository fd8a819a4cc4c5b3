using System;
using System.IO;
using Pelrobex.Utils.FileSystem.Common;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Windows
{
    /// <summary>
    /// File-system watcher for the Windows adapter.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This keeps the polling engine behind the stable <see cref="IFileSystemWatcher"/>
    /// contract, so the watcher logic stays decoupled from the native watcher (wrapped by a
    /// <see cref="FileSystemWatcherChangeSource"/>).
    /// </para>
    /// </remarks>
    [Serializable]
    public class WindowsFileSystemWatcher : PollingFileSystemWatcherBase
    {
        public WindowsFileSystemWatcher(IFileSystem fileSystem) : base(fileSystem)
        {
            // Zero disables debouncing in the base watcher; the change source already hands over
            // each queued burst as one batch.
            DebounceWindow = TimeSpan.Zero;
        }

        /// <param name="fileSystem">The file system the watcher observes; all I/O is scoped to it.</param>
        /// <param name="path">
        /// The directory whose contents are monitored, in the form the native watcher expects (rooted
        /// directory or UNC path).
        /// </param>
        public WindowsFileSystemWatcher(IFileSystem fileSystem, string path) : this(fileSystem)
        {
            // Set after the base is constructed; the change source reads Path only when
            // CreateChangeSource is called.
            Path = path;
        }

        /// <param name="fileSystem">The file system the watcher observes; all I/O is scoped to it.</param>
        /// <param name="path">
        /// The directory whose contents are monitored, in the form the native watcher expects (rooted
        /// directory or UNC path).
        /// </param>
        /// <param name="filter">
        /// A case-insensitive wildcard ("*" or "?") matched against each change's path; an empty
        /// string matches every change.
        /// </param>
        public WindowsFileSystemWatcher(IFileSystem fileSystem, string path, string filter) : this(fileSystem)
        {
            Path = path;
            Filter = filter;
        }

        /// <summary>
        /// Constructs the Windows change backend: the native watcher wrapper, consumed through the
        /// common contract.
        /// </summary>
        protected override IWatcherChangeSource CreateChangeSource()
        {
            // The current Path, IncludeSubdirectories, NotifyFilter and InternalBufferSize are
            // captured here, so changing them later has no effect on a source that already exists.
            return new FileSystemWatcherChangeSource(Path, IncludeSubdirectories, NotifyFilter, InternalBufferSize);
        }
    }
}
