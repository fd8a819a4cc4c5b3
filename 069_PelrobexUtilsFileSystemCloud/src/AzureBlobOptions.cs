using Pelrobex.Utils.FileSystem.Common;

namespace Pelrobex.Utils.FileSystem.Cloud
{
    //
    // Auth mode selects how the blob service client authenticates.
    //
    public class AzureBlobOptions
    {
        //
        // How to authenticate (account key only used by tests)
        //
        public AzureAuthMode AuthMode { get; set; }

        //
        // When azure, handle container
        //
        public string StorageAccount { get; set; }
        /// <summary>
        /// Read only by code outside these files. The factory never sets ScopeToContainer, so it
        /// stays false for stored configuration.
        /// </summary>
        public string Container { get; set; }
        public bool ScopeToContainer { get; set; }

        //
        // Targeted for testing purposes
        //
        public string AccountKey { get; set; }
        /// <summary>
        /// When set, this replaces StorageAccount and AccountKey in account-key mode.
        /// </summary>
        public string ConnectionString { get; set; }

        //
        // Microsoft Entra ID + client certificate (production)
        //
        public string TenantId { get; set; }
        public string ClientId { get; set; }
        public AzureCertificateSource Certificate { get; set; }

        //
        // Overrides for sovereign clouds (defaults to blob.core.windows.net)
        public string BlobServiceUri { get; set; }
        /// <summary>
        /// Used only in certificate mode. When empty, the URI is derived from StorageAccount.
        /// </summary>
        public string QueueServiceUri { get; set; }

        //
        // Optional settings to handle CloudWatcher
        //
        public CloudWatchNotificationSettings Notifications { get; set; }
    }
}
