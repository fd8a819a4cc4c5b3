using System;
using System.Threading.Tasks;
using Pelrobex.InternalServices.AuditLog.Model;

namespace Pelrobex.InternalServices.AuditLog.Client {
    /// <summary>
    /// Client for querying the AuditLog service.
    /// Each caller creates its own instance.
    /// </summary>
    public interface IAuditLogQueryClient : IAsyncDisposable {
        /// <summary>
        /// Starts a new query via HTTP POST.
        /// </summary>
        Task<AuditLogQueryResponse> StartQueryAsync(AuditLogQueryRequest request, Guid queryId);

        /// <summary>
        /// Cancels an in-progress query via HTTP DELETE.
        /// </summary>
        Task CancelQueryAsync(Guid queryId);

        /// <summary>
        /// Subscribes to query results via SignalR.
        /// </summary>
        Task SubscribeAsync(IAuditLogQuerySubscriber subscriber);

        /// <summary>
        /// Unsubscribes from query results.
        /// </summary>
        Task UnsubscribeAsync(IAuditLogQuerySubscriber subscriber);
    }
}
