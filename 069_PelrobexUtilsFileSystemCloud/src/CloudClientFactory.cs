/*
 * Hands out a fixed BlobServiceClient and its container clients, checking that one configured
 * container exists, and creating it if not, on first request. Checked containers are recorded in a
 * static dictionary keyed by container URI. The check therefore runs once per process for each
 * URI, shared by every factory instance.
 */
using System;
using System.Collections.Concurrent;
using Azure;
using Azure.Storage.Blobs;

namespace Pelrobex.Utils.FileSystem.Cloud
{
    public class CloudClientFactory
    {
        private static readonly ConcurrentDictionary<string, bool> _ensuredContainers =
            new ConcurrentDictionary<string, bool>();

        private readonly BlobServiceClient _client;
        private readonly string _ensuredContainer;

        public CloudClientFactory(BlobServiceClient client)
            : this(client, null)
        {
        }

        public CloudClientFactory(BlobServiceClient client, string ensuredContainer)
        {
            _client = client;
            _ensuredContainer = ensuredContainer;
        }

        public BlobServiceClient Create()
        {
            return _client;
        }

        public BlobContainerClient GetContainerClient(string container)
        {
            BlobContainerClient containerClient = _client.GetBlobContainerClient(container);

            // Only a name matching ensuredContainer exactly, case included, is checked. Any other
            // container is returned unchecked.
            if (_ensuredContainer != null && string.Equals(container, _ensuredContainer, StringComparison.Ordinal))
            {
                EnsureContainer(containerClient);
            }

            return containerClient;
        }

        private void EnsureContainer(BlobContainerClient containerClient)
        {
            string key = containerClient.Uri.AbsoluteUri;
            if (_ensuredContainers.ContainsKey(key))
            {
                return;
            }

            try
            {
                if (!containerClient.Exists())
                {
                    containerClient.CreateIfNotExists();
                }

                // The key is recorded only after success. A RequestFailedException leaves it
                // unrecorded, so the next request retries the check.
                _ensuredContainers[key] = true;
            }
            catch (RequestFailedException)
            {
                // Connectivity, authentication, and authorization failures surface when blobs are used.
            }
        }
    }
}
