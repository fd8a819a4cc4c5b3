/*
 * Plugs the cloud file system into the polling watcher base. It hands out the file system's shared
 * change pump and, when asked for its own source, builds one on the notification queue. It falls
 * back to a do-nothing source when notifications are unavailable.
 */
using System;
using Azure.Storage.Queues;
using Pelrobex.Utils.FileSystem.Common;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Cloud;

[Serializable]
public class CloudFileSystemWatcher : PollingFileSystemWatcherBase
{
    public CloudFileSystemWatcher(IFileSystem fileSystem)
        : base(fileSystem)
    {
    }

    public CloudFileSystemWatcher(IFileSystem fileSystem, string path)
        : base(fileSystem)
    {
        Path = path;
    }

    public CloudFileSystemWatcher(IFileSystem fileSystem, string path, string filter)
        : base(fileSystem)
    {
        Path = path;
        Filter = filter;
    }

    protected override IWatcherChangePump? GetSharedPump() => (FileSystem as CloudFileSystem)?.ChangePump;

    protected override IWatcherChangeSource CreateChangeSource()
    {
        // A non-cloud file system, disabled notifications or a blank queue name all yield a
        // null-object source rather than null.
        var settings = (FileSystem as CloudFileSystem)?.Notifications;
        if (settings == null || !settings.Enabled || string.IsNullOrWhiteSpace(settings.QueueName))
        {
            return new NullWatcherChangeSource();
        }

        var queue = ((CloudFileSystem)FileSystem).GetQueueClient(settings.QueueName);
        if (queue == null)
        {
            return new NullWatcherChangeSource();
        }

        // Settings are recorded only when a real queue-backed source is returned.
        NotificationSettings = settings;
        return new AzureBlobQueueChangeSource(queue, settings.MaxBatchSize);
    }
}
