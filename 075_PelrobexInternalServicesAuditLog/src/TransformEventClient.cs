using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using Pelrobex.InternalServices.AuditLog.Model;

namespace Pelrobex.InternalServices.AuditLog.Client {
    /// <summary>
    /// Client for receiving transform change events at an integration endpoint.
    /// Each integration service creates its own instance.
    /// Uses shared TransformEventSubscribers registry.
    /// </summary>
    public partial class TransformEventClient : ITransformEventClient, IAsyncDisposable {
        private readonly ITransformEventHubConnectionFactory _hubConnectionFactory;
        private readonly TransformEventSubscribers _subscribers;

        private HubConnection? _hubConnection;
        private bool _handlersRegistered;

        /// <summary>
        /// Ensures hub connection exists and is connected.
        /// </summary>
        private async Task<HubConnection> GetOrCreateConnectionAsync() {
            // Handlers are registered only when a new connection is created, so each connection
            // gets them once and events are not dispatched twice.
            if (_hubConnection == null) {
                _hubConnection = _hubConnectionFactory.Create();
                RegisterHandlers();
            }

            // Only a Disconnected connection is started; a connection that is Connecting or
            // Reconnecting is returned as is, and the following invoke may then fail.
            if (_hubConnection.State == HubConnectionState.Disconnected) {
                await _hubConnection.StartAsync();
            }

            return _hubConnection;
        }

        /// <summary>
        /// Asks the server for events of an integration missed since the given sequence.
        /// </summary>
        public async Task RequestMissedEventsAsync(string integrationId, long lastSequence) {
            var connection = await GetOrCreateConnectionAsync();
            await connection.InvokeAsync("RequestMissedEventsForIntegration", integrationId, lastSequence);
        }

        public async Task SubscribeAsync(ITransformEventSubscriber subscriber) {
            // The subscriber is added before connecting, so events that arrive right after the
            // join are already dispatched to it. If connecting or joining throws, the subscriber
            // stays registered.
            _subscribers.Add(subscriber);

            var connection = await GetOrCreateConnectionAsync();
            await connection.InvokeAsync("JoinIntegration", subscriber.IntegrationId);
        }

        public async Task UnsubscribeAsync(ITransformEventSubscriber subscriber) {
            _subscribers.Remove(subscriber);

            // When the connection is not connected there is no server group to leave, so only the
            // local registry entry is removed.
            if (_hubConnection?.State == HubConnectionState.Connected
                && !_subscribers.Any(s => s.IntegrationId == subscriber.IntegrationId)) {
                await _hubConnection.InvokeAsync("UnJoinIntegration", subscriber.IntegrationId);
            }
        }

        public async ValueTask DisposeAsync() {
            if (_hubConnection != null) {
                await _hubConnection.DisposeAsync();
                _hubConnection = null;
                // Resetting the flag lets a later call build a fresh connection and register
                // handlers on it again.
                _handlersRegistered = false;
            }
        }

        //  Hub event handlers -> dispatch to subscribers

        /// <summary>
        /// Handles received events by dispatching to all subscribers.
        /// </summary>
        private void OnReceiveEventsResult(TransformEventDto[] events) {
            // Iterating a snapshot lets a subscriber subscribe or unsubscribe from inside its
            // callback without changing the collection during enumeration. An exception from one
            // subscriber stops delivery to the rest.
            foreach (var subscriber in _subscribers.ToList()) {
                subscriber.OnEventsReceived(events);
            }
        }

        /// <summary>
        /// Called by server when missed event processing is complete.
        /// </summary>
        private void OnEventCatchupComplete(long fromSequence, long currentSequence) {
            // Same snapshot rule as event dispatch: every subscriber gets the catch-up range, even
            // one that unsubscribes during the loop.
            foreach (var subscriber in _subscribers.ToList()) {
                subscriber.OnCatchUpComplete(fromSequence, currentSequence);
            }
        }
    }
}
