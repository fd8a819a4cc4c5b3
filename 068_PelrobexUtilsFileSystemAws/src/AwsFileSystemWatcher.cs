/*
 * A polling watcher whose change events come from an SQS queue configured on an AwsFileSystem.
 * Path and Filter are stored on the base class. Both hooks fall back to no pump or an inert source
 * when FileSystem is another type or the notification settings are incomplete.
 */
using System;
using Pelrobex.Utils.FileSystem.Common;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Aws
{
    [Serializable]
    public class AwsFileSystemWatcher : PollingFileSystemWatcherBase
    {
        public AwsFileSystemWatcher(IFileSystem fileSystem)
            : base(fileSystem)
        {
        }

        public AwsFileSystemWatcher(IFileSystem fileSystem, string path)
            : base(fileSystem)
        {
            Path = path;
        }

        public AwsFileSystemWatcher(IFileSystem fileSystem, string path, string filter)
            : base(fileSystem)
        {
            Path = path;
            Filter = filter;
        }

        protected override IWatcherChangePump GetSharedPump()
        {
            // Returns the file system's lazily created pump, or null when FileSystem is not an
            // AwsFileSystem.
            var awsFs = FileSystem as AwsFileSystem;
            return awsFs?.ChangePump;
        }

        protected override IWatcherChangeSource CreateChangeSource()
        {
            var awsFs = FileSystem as AwsFileSystem;
            var settings = awsFs?.Notifications;
            if (settings == null || !settings.Enabled || string.IsNullOrWhiteSpace(settings.QueueUrl))
                return new NullWatcherChangeSource();

            // This cast cannot fail, because settings is non-null only when FileSystem is an
            // AwsFileSystem.
            var sqsClient = ((AwsFileSystem)FileSystem).SqsClient;
            if (sqsClient == null)
                return new NullWatcherChangeSource();

            // Ensure polling interval is set for per-watcher source
            NotificationSettings = settings;

            return new AwsS3QueueChangeSource(sqsClient, settings.QueueUrl, settings.MaxBatchSize);
        }
    }
}
