/*
 * Routes the transform event hub's two messages, event batches and catch-up completion carrying
 * two long values, to this client's own handlers. The constructor only stores the factory and the
 * shared subscriber set.
 */
using Microsoft.AspNetCore.SignalR.Client;
using Pelrobex.InternalServices.AuditLog.Model;

namespace Pelrobex.InternalServices.AuditLog.Client
{
    public partial class TransformEventClient
    {
        public TransformEventClient(ITransformEventHubConnectionFactory hubConnectionFactory, TransformEventSubscribers subscribers)
        {
            _hubConnectionFactory = hubConnectionFactory;
            _subscribers = subscribers;
        }

        private void RegisterHandlers()
        {
            // Later calls add nothing, so no handler runs twice for one message.
            if (_handlersRegistered) {
                return;
            }

            var connection = _hubConnection!;
            connection.On<TransformEventDto[]>(TransformEventSignalRMethods.RECEIVE_EVENTS, OnReceiveEventsResult);
            connection.On<long, long>(TransformEventSignalRMethods.CATCHUP_COMPLETE, OnEventCatchupComplete);
            _handlersRegistered = true;
        }
    }
}
