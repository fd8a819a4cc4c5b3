/*
 * Builds an IFileSystem over an S3 client by handing the same file-system instance to every
 * component, and a shared path mapper to File, Directory and the two info factories. The options
 * constructor first builds the S3 client, then records the bucket as RootPath and creates an SQS
 * client only when notifications are enabled. ChangePump lazily builds one queue-polling pump and
 * returns it to every caller, but only when notification settings, a queue URL and an SQS client
 * are all present.
 */
using System;
using Amazon.S3;
using Amazon.SQS;
using Pelrobex.Utils.FileSystem.Aws.Internal;
using Pelrobex.Utils.FileSystem.Common;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Aws
{
    public class AwsFileSystem : FileSystemBase
    {
        private readonly string _bucket;
        private readonly IAmazonSQS _sqsClient;
        private readonly CloudWatchNotificationSettings _notifications;
        private readonly object _pumpLock = new object();
        private IWatcherChangePump _changePump;

        /// <summary>
        /// The other constructors chain here, so the components always exist; when only this one
        /// runs, _bucket stays null and RootPath is empty.
        /// </summary>
        public AwsFileSystem(IAmazonS3 s3Client)
        {
            if (s3Client == null)
                throw new ArgumentNullException(nameof(s3Client));

            var clients = new AwsClientFactory(s3Client);
            var pathMapper = new S3PathMapper();

            File = new AwsFile(this, clients, pathMapper);
            Directory = new AwsDirectory(this, clients, pathMapper);
            Path = new AwsPath(this);
            FileInfo = new AwsFileInfoFactory(this, s3Client, pathMapper);
            DirectoryInfo = new AwsDirectoryInfoFactory(this, s3Client, pathMapper);
            FileStream = new AwsFileStreamFactory(this);
            DriveInfo = new AwsDriveInfoFactory(this);
            FileSystemWatcher = new AwsFileSystemWatcherFactory(this);
            StreamWriter = new AwsFileSystemStreamWriter(this);
            StreamReader = new AwsFileSystemStreamReader(this);
        }

        /// <summary>
        /// A null options object makes Build throw ArgumentNullException before this body runs; the
        /// bucket and notifications are assigned only after the client and components exist.
        /// </summary>
        public AwsFileSystem(AwsS3Options options)
            : this(AwsS3ClientBuilder.Build(options))
        {
            _bucket = options.Bucket;
            _notifications = options.Notifications;
            if (_notifications != null && _notifications.Enabled)
                _sqsClient = AwsSqsClientBuilder.Build(options);
        }

        /// <summary>
        /// Test/DI constructor that accepts pre-built S3 and SQS clients.
        /// </summary>
        public AwsFileSystem(IAmazonS3 s3Client, IAmazonSQS sqsClient, CloudWatchNotificationSettings notifications)
            : this(s3Client)
        {
            // Unlike the options constructor, this stores the SQS client even when notifications
            // are disabled, so ChangePump must still check Enabled.
            _sqsClient = sqsClient;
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
        public override string RootPath => _bucket ?? string.Empty;

        internal CloudWatchNotificationSettings Notifications => _notifications;

        internal IAmazonSQS SqsClient => _sqsClient;

        internal IWatcherChangePump ChangePump
        {
            get
            {
                // These fields are readonly, so they are checked outside the lock; any missing
                // piece yields null rather than a pump.
                if (_notifications == null || !_notifications.Enabled
                    || string.IsNullOrWhiteSpace(_notifications.QueueUrl)
                    || _sqsClient == null)
                    return null;

                lock (_pumpLock)
                {
                    // The null check under _pumpLock means concurrent first callers get one pump;
                    // the source is passed as a lambda, so the pump decides when to build it. An
                    // interval of 30 seconds becomes TimeSpan.FromSeconds(30).
                    if (_changePump == null)
                    {
                        _changePump = new QueueChangePump(
                            () => new AwsS3QueueChangeSource(_sqsClient, _notifications.QueueUrl,
                                                             _notifications.MaxBatchSize),
                            TimeSpan.FromSeconds(_notifications.PollIntervalSeconds));
                    }
                    return _changePump;
                }
            }
        }
    }
}
