using Microsoft.AspNetCore.SignalR.Client;

namespace Pelrobex.InternalServices.AuditLog.Client
{
    /// <summary>
    /// Creates HubConnection instances for the AuditLog SignalR hub.
    /// </summary>
    public partial class AuditLogHubConnectionFactory : IAuditLogHubConnectionFactory {
        /// <summary>
        /// Relative path without a leading slash, meant to sit after BaseUrl, which always ends in
        /// one slash.
        /// </summary>
        private const string HUB_PATH = "hubs/auditLog";
        private readonly IAuditLogUrlProvider _urlProvider;
    }
}
