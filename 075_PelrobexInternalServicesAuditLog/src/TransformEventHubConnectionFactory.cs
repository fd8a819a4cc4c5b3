using Microsoft.AspNetCore.SignalR.Client;

namespace Pelrobex.InternalServices.AuditLog.Client;

/// <summary>
/// Factory for creating SignalR HubConnections for TransformEventHub.
/// </summary>
public partial class TransformEventHubConnectionFactory : ITransformEventHubConnectionFactory
{
    /// <summary>
    /// Relative hub path, resolved against the base URL that the URL provider supplies without a
    /// hub path.
    /// </summary>
    private const string HUB_PATH = "hubs/transformevent";
    private readonly IAuditLogUrlProvider _urlProvider;
}
