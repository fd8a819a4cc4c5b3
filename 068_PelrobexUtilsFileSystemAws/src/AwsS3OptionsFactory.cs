/*
 * Parses a JSON configuration into AwsS3Options that always use Roles Anywhere. FromConfigJson
 * rejects blank or malformed JSON and any other authMode. It then copies string fields, takes
 * durationSeconds when present, requires a certificate source and reads optional notification
 * settings. The Get helpers never throw on missing or wrongly typed properties; they return null
 * or false, so absent fields stay unset.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using Pelrobex.Utils.FileSystem.Common;

namespace Pelrobex.Utils.FileSystem.Aws
{
    public static class AwsS3OptionsFactory
    {
        public static AwsS3Options FromConfigJson(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
                throw new ArgumentException("AWS S3 configuration JSON is null or empty.", nameof(json));

            JsonElement root;
            try
            {
                // The root is cloned because the JsonDocument is disposed when the using block
                // ends, and the clone stays valid after that.
                using (JsonDocument doc = JsonDocument.Parse(json))
                    root = doc.RootElement.Clone();
            }
            catch (JsonException ex)
            {
                throw new ArgumentException("AWS S3 configuration is not valid JSON.", nameof(json), ex);
            }

            // A missing or non-string authMode reads as null, fails the check below and appears as
            // '' in the message.
            string authMode = GetString(root, "authMode");
            // Stored provider configs (tenant/admin UI) use IAM Roles Anywhere only.
            // Long-lived access keys are allowed only for tests via direct usage /
            // test harness, never through the admin UI provider path.
            if (!IsRolesAnywhere(authMode))
                throw new ArgumentException(
                    "Unsupported AWS S3 'authMode' '" + authMode +
                    "'. Stored configuration must use 'rolesAnywhere' (access keys are for tests only).",
                    nameof(json));

            // AuthMode is fixed to RolesAnywhere; AccessKey, SecretKey, ServiceUrl, ForcePathStyle
            // and UseHttp are never read from JSON and keep their defaults.
            var options = new AwsS3Options
            {
                Region = GetString(root, "region"),
                Bucket = GetString(root, "bucket"),
                AuthMode = AwsAuthMode.RolesAnywhere,
                TrustAnchorArn = GetString(root, "trustAnchorArn"),
                ProfileArn = GetString(root, "profileArn"),
                RoleArn = GetString(root, "roleArn"),
                RolesAnywhereEndpoint = GetString(root, "rolesAnywhereEndpoint"),
            };

            // Accepts a number or a numeric string, such as 900 or "900"; absent or unparsable
            // values keep the default of 3600.
            int? durationSeconds = GetInt(root, "durationSeconds");
            if (durationSeconds.HasValue)
                options.DurationSeconds = durationSeconds.Value;

            // The certificate is read first, so a config without one throws even when its
            // notifications are valid.
            options.Certificate = BuildCertificateSource(root);
            options.Notifications = BuildNotifications(root);
            return options;
        }

        private static CloudWatchNotificationSettings BuildNotifications(JsonElement root)
        {
            JsonElement node;
            // Absent or non-object notifications yield null, which makes the file system's
            // ChangePump return null.
            if (!root.TryGetProperty("notifications", out node) || node.ValueKind != JsonValueKind.Object)
                return null;

            // Enabled is true only for a JSON true literal; the string "true" gives false.
            var settings = new CloudWatchNotificationSettings
            {
                Enabled = GetBool(node, "enabled"),
                QueueName = GetString(node, "queueName"),
                QueueUrl = GetString(node, "queueUrl"),
                SubscriptionId = GetString(node, "subscriptionId")
            };

            // Poll interval and batch size keep the settings' own defaults unless they are given
            // as integers.
            int? pollInterval = GetInt(node, "pollIntervalSeconds");
            if (pollInterval.HasValue)
                settings.PollIntervalSeconds = pollInterval.Value;

            int? maxBatch = GetInt(node, "maxBatchSize");
            if (maxBatch.HasValue)
                settings.MaxBatchSize = maxBatch.Value;

            return settings;
        }

        private static AwsCertificateSource BuildCertificateSource(JsonElement root)
        {
            // Precedence is pfxBase64, then pfxPath, then thumbprint; with both pfxBase64 and
            // pfxPath set, an EmbeddedPfx source is built and the path is ignored.
            string pfxBase64 = GetString(root, "pfxBase64");
            string pfxPath = GetString(root, "pfxPath");
            string thumbprint = GetString(root, "thumbprint");

            if (!string.IsNullOrWhiteSpace(pfxBase64))
            {
                // password is read for both PFX kinds and is null when absent.
                return new AwsCertificateSource
                {
                    Kind = CertSourceKind.EmbeddedPfx,
                    PfxBase64 = pfxBase64,
                    Password = GetString(root, "password")
                };
            }

            if (!string.IsNullOrWhiteSpace(pfxPath))
            {
                return new AwsCertificateSource
                {
                    Kind = CertSourceKind.PfxFile,
                    PfxPath = pfxPath,
                    Password = GetString(root, "password")
                };
            }

            if (!string.IsNullOrWhiteSpace(thumbprint))
            {
                var source = new AwsCertificateSource
                {
                    Kind = CertSourceKind.WindowsStore,
                    Thumbprint = thumbprint
                };

                // Only "LocalMachine", in any letter case, changes StoreLocation; any other value
                // leaves the source's own default.
                string store = GetString(root, "storeLocation");
                if (string.Equals(store, "LocalMachine", StringComparison.OrdinalIgnoreCase))
                    source.StoreLocation = StoreLocation.LocalMachine;

                return source;
            }

            throw new ArgumentException(
                "IAM Roles Anywhere configuration must contain 'pfxBase64', 'pfxPath', or 'thumbprint'.");
        }

        private static bool IsRolesAnywhere(string authMode)
        {
            // The comparison ignores case, so "RolesAnywhere" and "ROLESANYWHERE" both pass.
            return !string.IsNullOrWhiteSpace(authMode) &&
                   authMode.Equals("rolesAnywhere", StringComparison.OrdinalIgnoreCase);
        }

        private static string GetString(JsonElement root, string name)
        {
            JsonElement value;
            // Non-string values count as absent; for example, "bucket": 5 gives null.
            if (!root.TryGetProperty(name, out value) || value.ValueKind != JsonValueKind.String)
                return null;
            return value.GetString();
        }

        private static bool GetBool(JsonElement root, string name)
        {
            JsonElement value;
            if (root.TryGetProperty(name, out value) &&
                (value.ValueKind == JsonValueKind.True || value.ValueKind == JsonValueKind.False))
            {
                return value.GetBoolean();
            }
            return false;
        }

        private static int? GetInt(JsonElement root, string name)
        {
            JsonElement value;
            if (root.TryGetProperty(name, out value))
            {
                int parsed;
                // Fractions and values beyond Int32 fail TryGetInt32 and fall through to null, as
                // do non-numeric strings such as "abc".
                if (value.ValueKind == JsonValueKind.Number && value.TryGetInt32(out parsed))
                    return parsed;
                if (value.ValueKind == JsonValueKind.String && int.TryParse(value.GetString(), out parsed))
                    return parsed;
            }
            return null;
        }
    }
}
