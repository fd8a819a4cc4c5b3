using Pelrobex.Utils.FileSystem.Common;

namespace Pelrobex.Utils.FileSystem.Aws
{
    /// <summary>
    /// Settings for both client builders; Bucket becomes the file system's RootPath.
    /// </summary>
    public class AwsS3Options
    {
        public string Region { get; set; }
        public string Bucket { get; set; }

        /// <summary>Authentication mechanism.</summary>
        public AwsAuthMode AuthMode { get; set; }

        /// <summary>
        /// IAM user access key id. Used only when AuthMode = AccessKeys, which is
        /// intended for tests / local development (e.g. MinIO). For the standard
        /// AWS Cloud + IAM Roles Anywhere approach stay with AuthMode = RolesAnywhere.
        /// </summary>
        public string AccessKey { get; set; }

        /// <summary>Secret access key paired with AccessKey (AuthMode = AccessKeys only).</summary>
        public string SecretKey { get; set; }

        /// <summary>
        /// Custom endpoint URL for S3-compatible services.
        /// Used by both tests and production against MinIO, LocalStack, Ceph, etc.
        /// </summary>
        public string ServiceUrl { get; set; }

        /// <summary>
        /// Use path-style S3 URLs (http://host/bucket/key) instead of
        /// virtual-hosted-style (http://bucket.host/key). Required for MinIO and most
        /// S3-compatible services when ServiceUrl is set.
        /// </summary>
        public bool ForcePathStyle { get; set; }

        /// <summary>
        /// Use plain HTTP instead of HTTPS. Set to true only when the S3-compatible
        /// endpoint is reachable without TLS (e.g. an internal MinIO deployment).
        /// </summary>
        public bool UseHttp { get; set; }

        /// <summary>
        /// These ARNs and RolesAnywhereEndpoint are read only in RolesAnywhere mode.
        /// </summary>
        public string TrustAnchorArn { get; set; }
        public string ProfileArn { get; set; }
        public string RoleArn { get; set; }

        /// <summary>IAM Roles Anywhere client certificate. Required for production RolesAnywhere mode.</summary>
        public AwsCertificateSource Certificate { get; set; }

        /// <summary>
        /// Used only in RolesAnywhere mode, where it is passed on with the rest of the options.
        /// </summary>
        public string RolesAnywhereEndpoint { get; set; }

        /// <summary>
        /// Optional. Session duration in seconds for temporary credentials.
        /// Defaults to 3600 (one hour).
        /// </summary>
        public int DurationSeconds { get; set; } = 3600;

        /// <summary>Optional CloudWatch notification settings used by file system watchers.</summary>
        public CloudWatchNotificationSettings Notifications { get; set; }
    }
}
