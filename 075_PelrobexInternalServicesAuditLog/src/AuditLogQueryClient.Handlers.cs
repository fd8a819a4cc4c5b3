/*
 * Wires the audit log hub's four client methods to the shared subscriber set, so each result
 * batch, completion, cancellation or error goes to every subscriber. The constructor stores its
 * dependencies unchecked. RegisterHandlers reads _hubConnection, so it must run after the
 * connection is assigned. Its flag turns later calls into no-ops, so each message reaches a
 * subscriber once, not once per registration.
 */
using System;
using System.Linq;
using System.Net.Http;
using Microsoft.AspNetCore.SignalR.Client;
using Pelrobex.Data.Model.AuditLogs;

namespace Pelrobex.InternalServices.AuditLog.Client
{
    public partial class AuditLogQueryClient
    {
        public AuditLogQueryClient(
            IHttpClientFactory httpClientFactory,
            IAuditLogUrlProvider urlProvider,
            IAuditLogHubConnectionFactory hubConnectionFactory,
            AuditLogQuerySubscribers subscribers,
            string httpClientName)
        {
            _httpClientFactory = httpClientFactory;
            _urlProvider = urlProvider;
            _hubConnectionFactory = hubConnectionFactory;
            _subscribers = subscribers;
            _httpClientName = httpClientName;
        }

        /// <summary>
        /// Hub events -> every subscriber, over a snapshot so a subscriber may unsubscribe from
        /// inside its callback.
        /// </summary>
        private void RegisterHandlers()
        {
            if (_handlersRegistered) {
                return;
            }

            // The ! only tells the compiler the field is set; nothing here checks it.
            var connection = _hubConnection!;
            connection.On<AuditLogDto[]>(AuditLogSignalRMethods.RECEIVE_RESULTS, results => {
                // Copying with ToList matters because changing a HashSet while a foreach runs over
                // it throws InvalidOperationException.
                foreach (var subscriber in _subscribers.ToList()) subscriber.OnResultsReceived(results);
            });
            connection.On<Guid>(AuditLogSignalRMethods.QUERY_COMPLETE, queryId => {
                foreach (var subscriber in _subscribers.ToList()) subscriber.OnQueryComplete(queryId);
            });
            connection.On<Guid>(AuditLogSignalRMethods.QUERY_CANCELLED, queryId => {
                foreach (var subscriber in _subscribers.ToList()) subscriber.OnQueryCancelled(queryId);
            });
            connection.On<Guid, string>(AuditLogSignalRMethods.QUERY_ERROR, (queryId, errorMessage) => {
                foreach (var subscriber in _subscribers.ToList()) subscriber.OnQueryError(queryId, errorMessage);
            });
            // Set only after all four On calls have succeeded.
            _handlersRegistered = true;
        }
    }
}
