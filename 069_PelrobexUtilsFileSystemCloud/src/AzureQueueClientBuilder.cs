/*
 * Turns an AzureBlobOptions into a QueueServiceClient by the same rules AzureBlobClientBuilder
 * uses. It reads QueueServiceUri instead of BlobServiceUri and targets the queue host. Account-key
 * mode uses ConnectionString or a string built from StorageAccount and AccountKey.
 * Client-certificate mode loads options.Certificate into an Entra ID client certificate
 * credential. A missing required value throws ArgumentException before any client exists.
 */
using System;
using Azure;
using Azure.Identity;
using Azure.Storage.Queues;

namespace Pelrobex.Utils.FileSystem.Cloud
{
    public static class AzureQueueClientBuilder
    {
        public static QueueServiceClient Build(AzureBlobOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            // Any other AuthMode value throws ArgumentOutOfRangeException.
            switch (options.AuthMode)
            {
                case AzureAuthMode.AccountKey:
                    return BuildAccountKeyClient(options);
                case AzureAuthMode.ClientCertificate:
                    return BuildClientCertificateClient(options);
                default:
                    throw new ArgumentOutOfRangeException("options", options.AuthMode, "Unsupported Azure auth mode.");
            }
        }

        private static QueueServiceClient BuildAccountKeyClient(AzureBlobOptions options)
        {
            // A non-blank ConnectionString wins over StorageAccount and AccountKey.
            if (!string.IsNullOrWhiteSpace(options.ConnectionString))
            {
                return new QueueServiceClient(options.ConnectionString);
            }

            if (string.IsNullOrWhiteSpace(options.StorageAccount) || string.IsNullOrWhiteSpace(options.AccountKey))
            {
                throw new ArgumentException("StorageAccount and AccountKey (or ConnectionString) are required when AuthMode is AccountKey.", "options");
            }

            string connection = "DefaultEndpointsProtocol=https;AccountName=" + options.StorageAccount +
                ";AccountKey=" + options.AccountKey + ";EndpointSuffix=core.windows.net";

            return new QueueServiceClient(connection);
        }

        private static QueueServiceClient BuildClientCertificateClient(AzureBlobOptions options)
        {
            // Tenant, client, certificate presence and endpoint are all checked before the
            // certificate is loaded.
            if (string.IsNullOrWhiteSpace(options.TenantId) || string.IsNullOrWhiteSpace(options.ClientId))
            {
                throw new ArgumentException("TenantId and ClientId are required when AuthMode is ClientCertificate.", "options");
            }

            if (options.Certificate == null)
            {
                throw new ArgumentException("A Certificate is required when AuthMode is ClientCertificate.", "options");
            }

            string serviceUri = options.QueueServiceUri;
            if (string.IsNullOrWhiteSpace(serviceUri))
            {
                if (string.IsNullOrWhiteSpace(options.StorageAccount))
                {
                    throw new ArgumentException("StorageAccount (or QueueServiceUri) is required when AuthMode is ClientCertificate.", "options");
                }

                serviceUri = "https://" + options.StorageAccount + ".queue.core.windows.net";
            }

            // Certificate load errors surface from Build, and each call loads the certificate
            // again.
            var certificate = options.Certificate.Load();
            var credential = new ClientCertificateCredential(options.TenantId, options.ClientId, certificate);

            return new QueueServiceClient(new Uri(serviceUri), credential);
        }
    }
}
