using Microsoft.AspNetCore.SignalR.Client;

namespace Pelrobex.InternalServices.AuditLog.Client {
    /// <summary>
    /// Factory abstraction for creating SignalR HubConnection instances.
    /// Enables testing AuditLogQueryClient without requiring a live SignalR server.
    /// </summary>
    public interface IAuditLogHubConnectionFactory {
        /// <summary>
        /// Returns a new connection each call; the caller owns it, starts it and disposes it.
        /// </summary>
        HubConnection Create();
    }
}
