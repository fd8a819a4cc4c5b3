/*
 * Turns stored JSON configuration into drive options. The text is parsed once and its root is
 * cloned so that it outlives the disposed document. Next the auth mode is checked and string
 * fields are read, and helpers build the certificate and notification sections. Lookups treat
 * missing or mistyped properties as null or false, while a missing auth mode, certificate source
 * or drive target raises ArgumentException.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using Pelrobex.Utils.FileSystem.Common;

namespace Pelrobex.Utils.FileSystem.OneDrive
{
    public static class OneDriveOptionsFactory
    {
        public static OneDriveOptions FromConfigJson(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                throw new ArgumentException("OneDrive configuration JSON is null or empty.", "json");
            }

            JsonElement root;
            try
            {
                using (var document = JsonDocument.Parse(json))
                {
                    // Elements of a disposed JsonDocument are no longer usable, so the clone is
                    // what lets root be read after the using block.
                    root = document.RootElement.Clone();
                }
            }
            catch (JsonException ex)
            {
                // The parser error is kept as the inner exception.
                throw new ArgumentException("OneDrive configuration is not valid JSON.", "json", ex);
            }

            // Property names must match case exactly, but the value is compared without regard to
            // case.
            var authMode = GetString(root, "authMode");
            if (!IsClientCertificate(authMode))
            {
                // A missing authMode shows as '' in the message, because concatenating null adds
                // nothing.
                throw new ArgumentException("Unsupported OneDrive 'authMode' '" + authMode + "'. Stored configuration must use 'clientCertificate'.", "json");
            }

            // The initializer builds the certificate source before the drive target check, so a
            // config lacking both reports the certificate problem first.
            var options = new OneDriveOptions
            {
                AuthMode = OneDriveAuthMode.ClientCertificate,
                TenantId = GetString(root, "tenantId"),
                ClientId = GetString(root, "clientId"),
                DriveId = GetString(root, "driveId"),
                UserPrincipalName = GetString(root, "userPrincipalName"),
                SiteId = GetString(root, "siteId"),
                GraphBaseUrl = GetString(root, "graphBaseUrl"),
                Certificate = BuildCertificateSource(root),
                Notifications = BuildNotifications(root),
            };

            // Whitespace-only values count as missing; any one of the three targets is enough.
            if (string.IsNullOrWhiteSpace(options.DriveId) &&
                string.IsNullOrWhiteSpace(options.UserPrincipalName) &&
                string.IsNullOrWhiteSpace(options.SiteId))
            {
                throw new ArgumentException("OneDrive configuration must contain a drive target ('driveId', 'userPrincipalName', or 'siteId').", "json");
            }

            return options;
        }

        /// <summary>
        /// Precedence is pfxBase64, then pfxPath, then thumbprint; if both pfxBase64 and pfxPath
        /// are given, the embedded PFX wins and the path is ignored.
        /// </summary>
        static OneDriveCertificateSource BuildCertificateSource(JsonElement root)
        {
            var pfxBase64 = GetString(root, "pfxBase64");
            var pfxPath = GetString(root, "pfxPath");
            var thumbprint = GetString(root, "thumbprint");

            if (!string.IsNullOrWhiteSpace(pfxBase64))
            {
                return new OneDriveCertificateSource
                {
                    Kind = CertSourceKind.EmbeddedPfx,
                    PfxBase64 = pfxBase64,
                    Password = GetString(root, "password"),
                };
            }

            if (!string.IsNullOrWhiteSpace(pfxPath))
            {
                return new OneDriveCertificateSource
                {
                    Kind = CertSourceKind.PfxFile,
                    PfxPath = pfxPath,
                    Password = GetString(root, "password"),
                };
            }

            if (!string.IsNullOrWhiteSpace(thumbprint))
            {
                var source = new OneDriveCertificateSource
                {
                    Kind = CertSourceKind.WindowsStore,
                    Thumbprint = thumbprint,
                };

                // Only "LocalMachine", in any letter case, changes the location; any other value,
                // or none, leaves the source's default.
                if (string.Equals(GetString(root, "storeLocation"), "LocalMachine", StringComparison.OrdinalIgnoreCase))
                {
                    source.StoreLocation = StoreLocation.LocalMachine;
                }

                return source;
            }

            throw new ArgumentException("OneDrive client-certificate configuration must contain 'pfxBase64', 'pfxPath', or 'thumbprint'.");
        }

        static bool IsClientCertificate(string authMode)
        {
            // Matches "ClientCertificate" or "CLIENTCERTIFICATE"; null or whitespace never
            // matches.
            return !string.IsNullOrWhiteSpace(authMode) && authMode.Equals("clientCertificate", StringComparison.OrdinalIgnoreCase);
        }

        static CloudWatchNotificationSettings BuildNotifications(JsonElement root)
        {
            JsonElement notifications;
            // An absent or non-object section gives null, which leaves the file system without a
            // delta query.
            if (!root.TryGetProperty("notifications", out notifications) || notifications.ValueKind != JsonValueKind.Object)
            {
                return null;
            }

            var settings = new CloudWatchNotificationSettings
            {
                Enabled = GetBool(notifications, "enabled"),
                QueueName = GetString(notifications, "queueName"),
                QueueUrl = GetString(notifications, "queueUrl"),
                SubscriptionId = GetString(notifications, "subscriptionId"),
            };

            // Accepts 30 or "30"; an absent or unparseable value keeps the settings' default.
            var pollInterval = GetInt(notifications, "pollIntervalSeconds");
            if (pollInterval.HasValue)
            {
                settings.PollIntervalSeconds = pollInterval.Value;
            }

            var maxBatchSize = GetInt(notifications, "maxBatchSize");
            if (maxBatchSize.HasValue)
            {
                settings.MaxBatchSize = maxBatchSize.Value;
            }

            return settings;
        }

        static string GetString(JsonElement root, string name)
        {
            JsonElement value;
            // Non-string values give null, so "driveId": 123 counts as missing.
            return root.TryGetProperty(name, out value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;
        }

        static bool GetBool(JsonElement root, string name)
        {
            JsonElement value;
            // Only JSON true or false literals count; the string "true" gives false.
            return root.TryGetProperty(name, out value) && (value.ValueKind == JsonValueKind.True || value.ValueKind == JsonValueKind.False) && value.GetBoolean();
        }

        static int? GetInt(JsonElement root, string name)
        {
            JsonElement value;
            if (root.TryGetProperty(name, out value))
            {
                int number;
                // TryGetInt32 fails for 1.5 or 3000000000, and since the kind is Number the string
                // branch is skipped too, so such values give null.
                if (value.ValueKind == JsonValueKind.Number && value.TryGetInt32(out number))
                {
                    return number;
                }

                if (value.ValueKind == JsonValueKind.String && int.TryParse(value.GetString(), out number))
                {
                    return number;
                }
            }

            return null;
        }
    }
}
