/*
 * Assembles a drive-backed file system: one graph client, built from the context with a path
 * mapper, is shared by the file, directory and file-info facades, while the other facades receive
 * only the file system itself. Chained constructors add notification settings and a delta query on
 * top of that base setup. The delta query feeds both per-watcher change sources and a single
 * lazily created queue pump, which polls at the configured interval and stores checkpoints under a
 * key built from the drive resource path.
 */
using System;
using System.IO;
using Pelrobex.Utils.FileSystem.Common;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.FileSystem.OneDrive.Internal;

namespace Pelrobex.Utils.FileSystem.OneDrive
{
   public class OneDriveFileSystem : FileSystemBase
   {
        readonly CloudWatchNotificationSettings _notifications;
        readonly GraphClient _graph;
        /// <summary>
        /// Maps a delta link and cancellation token to one page of changes; while null,
        /// CreateDeltaChangeSource and ChangePump both return null.
        /// </summary>
        readonly Func<string, System.Threading.CancellationToken, System.Threading.Tasks.Task<OneDriveDeltaPage>> _deltaQuery;
        readonly IWatcherCheckpointStore _checkpointStore;
        /// <summary>
        /// Built from the drive resource path, so checkpoints for different drives get distinct
        /// keys when they share a store.
        /// </summary>
        readonly string _checkpointKey;
        /// <summary>
        /// Created at most once, under _pumpLock, by the ChangePump getter.
        /// </summary>
        IWatcherChangePump _changePump;
        readonly object _pumpLock = new object();

        public OneDriveFileSystem(OneDriveGraphContext context)
        {
            if (context == null) { throw new ArgumentNullException("context"); }

            var mapper = new GraphPathMapper();
            var graph = new GraphClient(context, mapper);
            _graph = graph;
            File = new OneDriveFile(this, graph);
            Directory = new OneDriveDirectory(this, graph);
            Path = new OneDrivePath(this);
            FileInfo = new OneDriveFileInfoFactory(this, graph);
            DirectoryInfo = new OneDriveDirectoryInfoFactory(this);
            FileStream = new OneDriveFileStreamFactory(this);
            DriveInfo = new OneDriveDriveInfoFactory(this);
            FileSystemWatcher = new OneDriveFileSystemWatcherFactory(this);
            StreamWriter = new OneDriveFileSystemStreamWriter(this);
            StreamReader = new OneDriveFileSystemStreamReader(this);
            _checkpointKey = "OneDriveDelta|" + context.DriveResourcePath;
            // In-memory by default; only the four-argument constructor can replace it.
            _checkpointStore = new InMemoryWatcherCheckpointStore();
        }
 
        /// <summary>
        /// A null options object passes null notifications, so no delta query is wired.
        /// </summary>
        public OneDriveFileSystem(OneDriveOptions options)
            : this(OneDriveClientBuilder.Build(options), options == null ? null : options.Notifications)
        {
        }
 
        public OneDriveFileSystem(OneDriveGraphContext context, CloudWatchNotificationSettings notifications)
            : this(context)
        {
            _notifications = notifications;
            // Only enabled notifications bind the delta query to the graph client; with disabled
            // or null settings _deltaQuery stays null and no change tracking is offered.
            if (notifications != null && notifications.Enabled)
            {
                _deltaQuery = (deltaLink, cancellationToken) => _graph.GetDeltaPageAsync(deltaLink, cancellationToken);
            }
        }

        /// <summary>
        /// Takes the delta query as given, even if notifications are disabled; then
        /// CreateDeltaChangeSource still returns a source while ChangePump returns null.
        /// </summary>
        public OneDriveFileSystem(
            OneDriveGraphContext context,
            CloudWatchNotificationSettings notifications,
            Func<string, System.Threading.CancellationToken, System.Threading.Tasks.Task<OneDriveDeltaPage>> deltaQuery,
            IWatcherCheckpointStore checkpointStore = null)
            : this(context)
        {
            _notifications = notifications;
            _deltaQuery = deltaQuery;
            // A null store keeps the in-memory default set by the base constructor.
            if (checkpointStore != null)
            {
                _checkpointStore = checkpointStore;
            }
        }

        #region Properties

        public override IDirectory Directory { get; }

        public override IFile File { get; }

        public override IFileInfoFactory FileInfo { get; }

        public override IFileStreamFactory FileStream { get; }

        public override IPath Path { get; }

        public override IDirectoryInfoFactory DirectoryInfo { get; }

        public override IDriveInfoFactory DriveInfo { get; }

        public override IFileSystemWatcherFactory FileSystemWatcher { get; }

        public override IFileSystemStreamWriter StreamWriter { get; }

        public override IFileSystemStreamReader StreamReader { get; }

        /// <summary>
        /// The drive root is the empty path.
        /// </summary>
        public override string RootPath => string.Empty;

        #endregion

        internal CloudWatchNotificationSettings Notifications
        {
            get { return _notifications; }
        }

        internal IWatcherChangeSource CreateDeltaChangeSource()
        {
            return _deltaQuery == null ? null : new OneDriveDeltaChangeSource(_deltaQuery);
        }

        internal IWatcherChangePump ChangePump
        {
            get
            {
                // The shared pump needs settings, the enabled flag and a delta query together;
                // missing any one gives null.
                if (_notifications == null || !_notifications.Enabled || _deltaQuery == null)
                {
                    return null;
                }

                lock (_pumpLock)
                {
                    // The pump calls the factory for a fresh change source whenever it needs one;
                    // the interval is read once, e.g. PollIntervalSeconds 30 gives 30 seconds, so
                    // later edits to the settings do not change the cached pump.
                    return _changePump ?? (_changePump = new QueueChangePump(
                        () => new OneDriveDeltaChangeSource(_deltaQuery),
                        TimeSpan.FromSeconds(_notifications.PollIntervalSeconds),
                        _checkpointStore,
                        _checkpointKey));
                }
            }
        }
    }
}
