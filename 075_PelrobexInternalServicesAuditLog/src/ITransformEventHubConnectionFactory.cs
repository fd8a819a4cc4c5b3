using Microsoft.AspNetCore.SignalR.Client;

namespace Pelrobex.InternalServices.AuditLog.Client;

/// <summary>
/// Factory for creating SignalR HubConnections for TransformEventHub.
/// </summary>
public interface ITransformEventHubConnectionFactory
{
    /// <summary>
    /// Creates and configures a new HubConnection for the TransformEventHub.
    /// </summary>
    /// <returns>A configured HubConnection instance.</returns>
    HubConnection Create();
}
