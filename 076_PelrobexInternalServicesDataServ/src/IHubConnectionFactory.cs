/*
 * Source of hub connections, which DataServiceClient calls lazily on first use.
 */
using Microsoft.AspNetCore.SignalR.Client;

namespace Pelrobex.InternalServices.DataService.Client;

public interface IHubConnectionFactory
{
    HubConnection Get();
}
