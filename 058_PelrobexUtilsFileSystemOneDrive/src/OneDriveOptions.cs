/*
 * Settings for connecting to a drive: tenant, client, certificate source, drive target fields, an
 * optional graph base URL and notification settings; auth mode defaults to client certificate.
 */
using Pelrobex.Utils.FileSystem.Common;

namespace Pelrobex.Utils.FileSystem.OneDrive
{
    public class OneDriveOptions
    {
        public string TenantId { get; set; }
        public string ClientId { get; set; }
        public OneDriveCertificateSource Certificate { get; set; }
        public string DriveId { get; set; }
        public string UserPrincipalName { get; set; }
        public string SiteId { get; set; }
        public OneDriveAuthMode AuthMode { get; set; } = OneDriveAuthMode.ClientCertificate;
        public string GraphBaseUrl { get; set; }
        public CloudWatchNotificationSettings Notifications { get; set; }
    }
}
