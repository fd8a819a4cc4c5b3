/*
 * Exposes Azure Blob Storage through the file system abstraction. Every constructor funnels
 * through the private one, which builds one client factory from the blob client and the mapper's
 * scope container and shares it, with the mapper, among the file, directory and info facades. The
 * options constructor also derives the mapper from the options and creates a queue client only
 * when notifications are enabled. Watchers get change notifications through ChangePump, which
 * lazily creates one pump per instance that they all share.
 */
using System;
using System.IO;
using Azure.Storage.Blobs;
using Azure.Storage.Queues;
using Pelrobex.Utils.FileSystem.Cloud.Internal;
using Pelrobex.Utils.FileSystem.Common;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Cloud;

public class CloudFileSystem : FileSystemBase
{
    private readonly string? _container;
    private readonly QueueServiceClient? _queueServiceClient;
    private readonly CloudWatchNotificationSettings? _notifications;
    private IWatcherChangePump? _changePump;
    private readonly object _pumpLock = new();
    /// <summary>
    /// Copied from the mapper so RootPath can tell scoped paths, which carry no container segment,
    /// from unscoped ones.
    /// </summary>
    private readonly bool _scoped;

    public CloudFileSystem(BlobServiceClient blobServiceClient)
        : this(blobServiceClient, new BlobPathMapper())
    {
    }

    private CloudFileSystem(BlobServiceClient blobServiceClient, BlobPathMapper mapper)
    {
        if (blobServiceClient == null)
        {
            throw new ArgumentNullException(nameof(blobServiceClient));
        }

        var clientFactory = new CloudClientFactory(blobServiceClient, mapper.ScopeContainer);
        _scoped = mapper.IsScoped;

        File = new CloudFile(this, clientFactory, mapper);
        Directory = new CloudDirectory(this, clientFactory, mapper);
        Path = new CloudPath(this);
        FileInfo = new CloudFileInfoFactory(this, clientFactory, mapper);
        DirectoryInfo = new CloudDirectoryInfoFactory(this, clientFactory, mapper);
        FileStream = new CloudFileStreamFactory(this);
        DriveInfo = new CloudDriveInfoFactory(this);
        FileSystemWatcher = new CloudFileSystemWatcherFactory(this);
        StreamWriter = new CloudFileSystemStreamWriter(this);
        StreamReader = new CloudFileSystemStreamReader(this);
    }

    /// <summary>
    /// Unscoped, the first path segment names the container. Scoped, a container name is required
    /// and every path maps into that container.
    /// </summary>
    private static BlobPathMapper CreateMapper(AzureBlobOptions options)
    {
        if (!options.ScopeToContainer)
        {
            return new BlobPathMapper();
        }

        if (string.IsNullOrEmpty(options.Container))
        {
            throw new ArgumentException(CloudFileSystemRsrc.SCOPE_REQUIRES_CONTAINER, nameof(options));
        }

        return new BlobPathMapper(options.Container);
    }

    public CloudFileSystem(AzureBlobOptions options)
        : this(AzureBlobClientBuilder.Build(options), CreateMapper(options))
    {
        // Only this constructor records a container, so with the blob-client constructors an
        // unscoped RootPath is empty.
        _container = options.Container;
        _notifications = options.Notifications;
        if (_notifications != null && _notifications.Enabled)
        {
            _queueServiceClient = AzureQueueClientBuilder.Build(options);
        }
    }

    /// <summary>
    /// Goes through the single-argument constructor, so the mapper is always unscoped here and the
    /// caller decides whether a queue client exists.
    /// </summary>
    public CloudFileSystem(BlobServiceClient blobServiceClient, QueueServiceClient? queueServiceClient, CloudWatchNotificationSettings? notifications)
        : this(blobServiceClient)
    {
        _queueServiceClient = queueServiceClient;
        _notifications = notifications;
    }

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
    /// Scoped paths are relative inside the container, so the root is empty. Unscoped, it is the
    /// configured container, or empty when none was given.
    /// </summary>
    public override string RootPath => _scoped ? string.Empty : (_container ?? string.Empty);

    internal CloudWatchNotificationSettings? Notifications => _notifications;

    internal QueueClient? GetQueueClient(string queueName) => _queueServiceClient?.GetQueueClient(queueName);

    internal IWatcherChangePump? ChangePump
    {
        get
        {
            // Returns null when notifications are off, the queue name is blank, or no queue client
            // exists, so no pump is created in those cases.
            if (_notifications == null || !_notifications.Enabled || string.IsNullOrWhiteSpace(_notifications.QueueName))
            {
                return null;
            }

            var queue = GetQueueClient(_notifications.QueueName);
            if (queue == null)
            {
                return null;
            }
            // The lock makes concurrent callers get one pump. The queue client is looked up on
            // every call, but only the first one is captured.
            lock (_pumpLock)
            {
                if (_changePump == null)
                {
                    // The pump takes a factory rather than a source, and each source reads up to
                    // MaxBatchSize messages. The interval is given in seconds, so for example 5
                    // becomes a 5-second poll.
                    _changePump = new QueueChangePump(
                        () => new AzureBlobQueueChangeSource(queue, _notifications.MaxBatchSize),
                        TimeSpan.FromSeconds(_notifications.PollIntervalSeconds));
                }
                return _changePump;
            }
        }
    }
}
