/*
 * Turns an AzureBlobOptions into a BlobServiceClient. Build dispatches on AuthMode to one of two
 * private builders. The account-key path uses a connection string, either given or assembled from
 * StorageAccount and AccountKey. The certificate path loads options.Certificate into an Entra ID
 * client certificate credential for the blob endpoint. A missing required value throws
 * ArgumentException before any client is created.
 */
using System;
using Azure;
using Azure.Identity;
using Azure.Storage.Blobs;

namespace Pelrobex.Utils.FileSystem.Cloud
{
    public static class AzureBlobClientBuilder
    {
        public static BlobServiceClient Build(AzureBlobOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            // Any AuthMode other than the two handled values ends in ArgumentOutOfRangeException,
            // so a new mode needs its own case here.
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

        private static BlobServiceClient BuildAccountKeyClient(AzureBlobOptions options)
        {
            // A non-blank ConnectionString wins, and StorageAccount and AccountKey are then
            // ignored even if set.
            if (!string.IsNullOrWhiteSpace(options.ConnectionString))
            {
                return new BlobServiceClient(options.ConnectionString);
            }

            if (string.IsNullOrWhiteSpace(options.StorageAccount) || string.IsNullOrWhiteSpace(options.AccountKey))
            {
                throw new ArgumentException("StorageAccount and AccountKey (or ConnectionString) are required when AuthMode is AccountKey.", "options");
            }

            // For example, account "demo" with key K gives
            // "DefaultEndpointsProtocol=https;AccountName=demo;AccountKey=K;EndpointSuffix=core.windows.net".
            string connection = "DefaultEndpointsProtocol=https;AccountName=" + options.StorageAccount +
                ";AccountKey=" + options.AccountKey + ";EndpointSuffix=core.windows.net";

            return new BlobServiceClient(connection);
        }

        private static BlobServiceClient BuildClientCertificateClient(AzureBlobOptions options)
        {
            // The checks run in this order, so the certificate is never loaded when tenant, client
            // or endpoint data is missing.
            if (string.IsNullOrWhiteSpace(options.TenantId) || string.IsNullOrWhiteSpace(options.ClientId))
            {
                throw new ArgumentException("TenantId and ClientId are required when AuthMode is ClientCertificate.", "options");
            }

            if (options.Certificate == null)
            {
                throw new ArgumentException("A Certificate is required when AuthMode is ClientCertificate.", "options");
            }

            string serviceUri = options.BlobServiceUri;
            if (string.IsNullOrWhiteSpace(serviceUri))
            {
                if (string.IsNullOrWhiteSpace(options.StorageAccount))
                {
                    throw new ArgumentException("StorageAccount (or BlobServiceUri) is required when AuthMode is ClientCertificate.", "options");
                }

                serviceUri = "https://" + options.StorageAccount + ".blob.core.windows.net";
            }

            // The certificate is loaded here, when the client is built. A missing file, bad
            // password, absent store entry or certificate without a private key therefore makes
            // Build itself throw.
            var certificate = options.Certificate.Load();
            var credential = new ClientCertificateCredential(options.TenantId, options.ClientId, certificate);

            return new BlobServiceClient(new Uri(serviceUri), credential);
        }
    }
}
