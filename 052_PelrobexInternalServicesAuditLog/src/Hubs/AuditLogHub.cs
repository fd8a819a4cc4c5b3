/*
 * Lets a SignalR connection join or leave a group named by a query id string, so that anything
 * sent to that group reaches only the connections that joined it.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;

namespace Pelrobex.InternalServices.AuditLog.Hubs
{
    public class AuditLogHub : Hub
    {
        public AuditLogHub() { }

        public async Task JoinQuery(string queryId)
        {
            await Groups.AddToGroupAsync(Context.ConnectionId, queryId);
        }

        public async Task UnJoinQuery(string queryId)
        {
            await Groups.RemoveFromGroupAsync(Context.ConnectionId, queryId);
        }
    }
}
