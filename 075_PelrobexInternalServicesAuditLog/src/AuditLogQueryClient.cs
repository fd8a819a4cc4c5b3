/*
 * Starts and cancels audit log queries over HTTP and tracks query progress over one SignalR hub
 * connection per instance. Query IDs come from the caller and go into the POST body, the DELETE
 * path and the hub join/leave calls. The hub connection is created on the first subscribe, when
 * handlers are registered on it, and it is started whenever it is found disconnected. Subscribers
 * are added to the collection before the hub join, so one is already listed when the connection's
 * handlers first run. Disposing drops the connection, so a later subscribe builds and wires a new
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.Http;
using Microsoft.AspNetCore.SignalR.Client;
using Pelrobex.InternalServices.AuditLog.Model;

namespace Pelrobex.InternalServices.AuditLog.Client {
    /// <summary>
    /// HTTP + SignalR client for querying the AuditLog.
    /// Each caller creates its own instance.
    /// </summary>
    public partial class AuditLogQueryClient : IAuditLogQueryClient {
        private const string API_CONTROLLER_PATH = "/api/auditlog";

        /// <summary>
        /// Only responses are read with these options, so property names in the reply match
        /// regardless of case; the request body uses the serializer defaults.
        /// </summary>
        private static readonly JsonSerializerOptions JSON_OPTIONS = new() {
            PropertyNameCaseInsensitive = true,
        };

        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IAuditLogUrlProvider _urlProvider;
        private readonly IAuditLogHubConnectionFactory _hubConnectionFactory;
        private readonly AuditLogQuerySubscribers _subscribers;
        private readonly string _httpClientName;

        /// <summary>
        /// Null until the first SubscribeAsync; reset to null by DisposeAsync.
        /// </summary>
        private HubConnection? _hubConnection;
        private bool _handlersRegistered;

        /// <summary>
        /// Ensures hub connection exists and is connected.
        /// </summary>
        private async Task<HubConnection> GetOrCreateConnectionAsync() {
            // Handlers are registered only when a connection is newly created, so a reused
            // connection never gets them twice.
            if (_hubConnection == null) {
                _hubConnection = _hubConnectionFactory.Create();
                RegisterHandlers();
            }

            // The connection is started only from Disconnected; in any other state it is returned
            // as is.
            if (_hubConnection.State == HubConnectionState.Disconnected) {
                await _hubConnection.StartAsync();
            }

            return _hubConnection;
        }

        /// <summary>
        /// Starts a new query via HTTP POST.
        /// </summary>
        public async Task<AuditLogQueryResponse> StartQueryAsync(
            AuditLogQueryRequest request, Guid queryId) {
            // This overwrites the caller's request object, so the ID sent is always the queryId
            // argument.
            request.QueryId = queryId;

            // BaseUrl is trimmed first, so a base of "base/" gives "base/api/auditlog/query" with
            // no double slash.
            var url = $"{_urlProvider.BaseUrl.TrimEnd('/')}{API_CONTROLLER_PATH}/query";
            var httpRequest = new HttpRequestMessage(HttpMethod.Post, url);
            httpRequest.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            httpRequest.Content = new StringContent(
                JsonSerializer.Serialize(request),
                Encoding.UTF8,
                "application/json");

            var httpClient = _httpClientFactory.CreateClient(_httpClientName);
            var response = await httpClient.SendAsync(httpRequest);
            response.EnsureSuccessStatusCode();

            var content = await response.Content.ReadAsStringAsync();
            // A body of JSON null deserializes to null and is turned into an exception rather than
            // returned.
            return JsonSerializer.Deserialize<AuditLogQueryResponse>(content, JSON_OPTIONS)
                ?? throw new InvalidOperationException("Failed to deserialize query response");
        }

        /// <summary>
        /// Cancels an in-progress query.
        /// </summary>
        public async Task CancelQueryAsync(Guid queryId) {
            var url = $"{_urlProvider.BaseUrl.TrimEnd('/')}{API_CONTROLLER_PATH}/query/{queryId}";
            var httpRequest = new HttpRequestMessage(HttpMethod.Delete, url);
            httpRequest.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            var httpClient = _httpClientFactory.CreateClient(_httpClientName);
            var response = await httpClient.SendAsync(httpRequest);

            // 404 is acceptable - query may have already completed
            if (!response.IsSuccessStatusCode &&
                response.StatusCode != System.Net.HttpStatusCode.NotFound) {
                // Reached only for failures other than 404, and it throws for them.
                response.EnsureSuccessStatusCode();
            }
        }

        /// <summary>
        /// Subscribes to SignalR notifications for a query.
        /// </summary>
        public async Task SubscribeAsync(IAuditLogQuerySubscriber subscriber) {
            // Added before the hub join, so the subscriber stays listed even if starting or
            // joining throws.
            _subscribers.Add(subscriber);

            var connection = await GetOrCreateConnectionAsync();
            await connection.InvokeAsync(
                AuditLogSignalRMethods.JOIN,
                subscriber.QueryId.ToString());
        }

        /// <summary>
        /// Unsubscribes from SignalR notifications for a query.
        /// </summary>
        public async Task UnsubscribeAsync(IAuditLogQuerySubscriber subscriber) {
            _subscribers.Remove(subscriber);

            // Leaving needs a live connection; if it is not connected, only the local removal
            // happens and no connection is started.
            if (_hubConnection?.State == HubConnectionState.Connected) {
                await _hubConnection.InvokeAsync(
                    AuditLogSignalRMethods.UNJOIN,
                    subscriber.QueryId.ToString());
            }
        }

        /// <summary>
        /// Disposes the client and hub connection.
        /// </summary>
        public async ValueTask DisposeAsync() {
            if (_hubConnection != null) {
                await _hubConnection.DisposeAsync();
                _hubConnection = null;
                // Cleared so that a connection created after disposal gets its handlers registered
                // again.
                _handlersRegistered = false;
            }
        }
    }
}
