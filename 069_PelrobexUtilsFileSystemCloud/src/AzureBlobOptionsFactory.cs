/*
 * Builds AzureBlobOptions from stored JSON configuration and accepts only authMode
 * "clientCertificate", in any letter case. FromConfigJson parses the text, then fills the options
 * from top-level string properties and two helpers. BuildCertificateSource picks where the
 * certificate comes from, and BuildNotifications reads an optional nested "notifications" object.
 * Lookups go through GetString, GetBool and GetInt, which turn missing or wrongly typed values
 * into null, false or no change instead of throwing. AccountKey and ConnectionString are never set
 * from JSON.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using Pelrobex.Utils.FileSystem.Common;

namespace Pelrobex.Utils.FileSystem.Cloud
{
    //
    // Contains the code to build the AzureBlobOptions.
    //
    public static class AzureBlobOptionsFactory
    {
        public static AzureBlobOptions FromConfigJson (string json)
        {
            if (string.IsNullOrWhiteSpace (json))
            {
                throw new ArgumentException ("Azure Blob configuration JSON is null or empty.", "json");
            }

            JsonElement root;
            try
            {
                // Clone copies the root out of the document so it stays usable after the using
                // block disposes the document. Without it, the reads below would touch a disposed
                // document.
                using (var document = JsonDocument.Parse (json))
                {
                    root = document.RootElement.Clone ();
                }
            }
            catch (JsonException ex)
            {
                throw new ArgumentException ("Azure Blob configuration is not valid JSON.", "json", ex);
            }

            string authMode = GetString (root, "authMode");
            // A missing or non-string authMode is null here. It is rejected as well, and the
            // message then shows empty quotes.
            if (!IsClientCertificate (authMode))
            {
                throw new ArgumentException (
                    "Unsupported Azure Blob 'authMode' '" + authMode + "'. " +
                    "Stored configuration must use 'clientCertificate' (account key is for tests only).",
                    "json");
            }

            // Values such as tenantId or storageAccount may still be null here. They are checked
            // only when a client builder runs.
            return new AzureBlobOptions
            {
                AuthMode = AzureAuthMode.ClientCertificate,
                StorageAccount = GetString (root, "storageAccount"),
                Container = GetString (root, "container"),
                TenantId = GetString (root, "tenantId"),
                ClientId = GetString (root, "clientId"),
                BlobServiceUri = GetString (root, "blobServiceUri"),
                QueueServiceUri = GetString (root, "queueServiceUri"),
                Certificate = BuildCertificateSource (root),
                Notifications = BuildNotifications (root)
            };
        }

        private static AzureCertificateSource BuildCertificateSource (JsonElement root)
        {
            string pfxBase64 = GetString (root, "pfxBase64");
            string path = GetString (root, "pfxPath");
            string thumbprint = GetString (root, "thumbprint");

            // The priority is pfxBase64, then pfxPath, then thumbprint. The first non-blank one
            // wins and the others are ignored. Both PFX kinds read the same "password" property.
            if (!string.IsNullOrWhiteSpace (pfxBase64))
            {
                return new AzureCertificateSource
                {
                    Kind = CertSourceKind.EmbeddedPfx,
                    PfxBase64 = pfxBase64,
                    Password = GetString (root, "password")
                };
            }

            if (!string.IsNullOrWhiteSpace (path))
            {
                return new AzureCertificateSource
                {
                    Kind = CertSourceKind.PfxFile,
                    PfxPath = path,
                    Password = GetString (root, "password")
                };
            }

            if (!string.IsNullOrWhiteSpace (thumbprint))
            {
                var windowsStoreSource = new AzureCertificateSource
                {
                    Kind = CertSourceKind.WindowsStore,
                    Thumbprint = thumbprint
                };

                // Only "LocalMachine", in any case, changes the store. Any other or missing value
                // keeps the CurrentUser default from AzureCertificateSource.
                if (string.Equals (GetString (root, "storeLocation"), "LocalMachine", StringComparison.OrdinalIgnoreCase))
                {
                    windowsStoreSource.StoreLocation = StoreLocation.LocalMachine;
                }

                return windowsStoreSource;
            }

            // Reached when all three properties are missing or blank.
            throw new ArgumentException (
                "Azure client-certificate configuration must contain 'pfxBase64', 'pfxPath', or 'thumbprint'.");
        }

        private static bool IsClientCertificate (string authMode)
        {
            return !string.IsNullOrWhiteSpace (authMode) &&
                authMode.Equals ("clientCertificate", StringComparison.OrdinalIgnoreCase);
        }

        private static CloudWatchNotificationSettings BuildNotifications (JsonElement root)
        {
            JsonElement notifications;
            // An absent or non-object "notifications" gives null Notifications rather than default
            // settings.
            if (!root.TryGetProperty ("notifications", out notifications) ||
                notifications.ValueKind != JsonValueKind.Object)
            {
                return null;
            }

            // GetBool gives false for a missing or non-boolean "enabled", so notifications stay
            // off unless it is literally true.
            var settings = new CloudWatchNotificationSettings
            {
                Enabled = GetBool (notifications, "enabled"),
                QueueName = GetString (notifications, "queueName"),
                QueueUrl = GetString (notifications, "queueUrl"),
                SubscriptionId = GetString (notifications, "subscriptionId")
            };

            // The interval and batch size are assigned only when they read as Int32. Otherwise the
            // initial values of CloudWatchNotificationSettings remain.
            int? pollInterval = GetInt (notifications, "pollIntervalSeconds");
            if (pollInterval.HasValue)
            {
                settings.PollIntervalSeconds = pollInterval.Value;
            }

            int? maxBatch = GetInt (notifications, "maxBatchSize");
            if (maxBatch.HasValue)
            {
                settings.MaxBatchSize = maxBatch.Value;
            }

            return settings;
        }

        private static string GetString (JsonElement root, string name)
        {
            JsonElement value;
            if (!root.TryGetProperty (name, out value) || value.ValueKind != JsonValueKind.String)
            {
                return null;
            }

            return value.GetString ();
        }

        private static bool GetBool (JsonElement root, string name)
        {
            JsonElement value;
            return root.TryGetProperty (name, out value) &&
                (value.ValueKind == JsonValueKind.True || value.ValueKind == JsonValueKind.False) &&
                value.GetBoolean ();
        }

        private static int? GetInt (JsonElement root, string name)
        {
            JsonElement value;
            if (!root.TryGetProperty (name, out value))
            {
                return null;
            }

            int number;
            // Examples: 30 and "30" both give 30, while 30.5, "abc", true or a number outside the
            // Int32 range give null.
            if (value.ValueKind == JsonValueKind.Number && value.TryGetInt32 (out number))
            {
                return number;
            }

            if (value.ValueKind == JsonValueKind.String && int.TryParse (value.GetString (), out number))
            {
                return number;
            }

            return null;
        }
    }
}
