/*
 * Builds SignalR connections to the audit log hub at the provider's BaseUrl plus HUB_PATH,
 * reconnecting with InfiniteRetryPolicy. Each Create call returns a new connection that is not yet
 * started.
 */
using System;
using Microsoft.AspNetCore.SignalR.Client;

namespace Pelrobex.InternalServices.AuditLog.Client
{
    public partial class AuditLogHubConnectionFactory
    {
        public AuditLogHubConnectionFactory(IAuditLogUrlProvider urlProvider)
        {
            _urlProvider = urlProvider ?? throw new ArgumentNullException(nameof(urlProvider));
        }

        public HubConnection Create()
        {
            return new HubConnectionBuilder()
                .WithUrl(_urlProvider.BaseUrl + HUB_PATH)
                .WithAutomaticReconnect(new InfiniteRetryPolicy())
                .Build();
        }
    }
}
