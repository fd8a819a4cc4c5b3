/*
 * Sends transform requests to a data service over HTTP and relays the service's SignalR pushes to
 * registered subscribers. ExecuteTransform posts through ApiClient to a URL built from the
 * authority part of the configured base URL plus "/DataService/". Subscribe adds to the shared
 * subscriber set and lazily creates one hub connection. On that connection it registers, once, two
 * handlers that fan each pushed message out to every subscriber in the set. If the connection is
 * disconnected, it starts it and joins a group built from the tenant id, the subscriber's job id
 * and the JSON format. Unsubscribe only removes from the set, and the connection stays open until
 * DisposeAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using Pelrobex.InternalServices.Client;
using Pelrobex.InternalServices.DataService.Model;
using Pelrobex.Tenancy.Model;

namespace Pelrobex.InternalServices.DataService.Client;

public class DataServiceClient : IDataServiceClient
{
    private readonly DataServiceUrlProvider _urlProvider;
    private readonly ApiClient _apiClient;
    private readonly ITenantProvider _tenantProvider;
    private readonly IHubConnectionFactory _hubConnectionFactory;
    /// <summary>
    /// Kept as the injected instance itself, so the handlers registered below see subscribers added
    /// or removed later.
    /// </summary>
    private readonly HashSet<IDataServiceSubscriber> _dataServiceSubscribers;
    private HubConnection? _hubConnection;
    /// <summary>
    /// HubConnection.On adds a handler on each call, so without this flag every message would reach
    /// each subscriber once per Subscribe call.
    /// </summary>
    private bool _handlersRegistered;

    public DataServiceClient(
        DataServiceUrlProvider urlProvider,
        ApiClient apiClient,
        ITenantProvider tenantProvider,
        IHubConnectionFactory hubConnectionFactory,
        DataServiceSubscribers dataServiceSubscribers
        )
    {
        _urlProvider = urlProvider;
        _apiClient = apiClient;
        _tenantProvider = tenantProvider;
        _hubConnectionFactory = hubConnectionFactory;
        _dataServiceSubscribers = dataServiceSubscribers;
    }

    public async Task<DataServiceResponse> ExecuteTransform(DataServiceRequest dataServiceRequest) => await Post<DataServiceRequest, DataServiceResponse>("ExecuteTransform", dataServiceRequest);

    private async Task<TResponse?> Post<TRequest, TResponse>(string uri, TRequest request)
    {
        uri = GetUri(uri);

        return await _apiClient.Post<TRequest, TResponse>(uri, request);
    }

    public async Task Subscribe(IDataServiceSubscriber dataServiceSubscriber)
    {
        _dataServiceSubscribers.Add(dataServiceSubscriber);
        await InitialiseHubConnection(dataServiceSubscriber);
    }

    public async Task Unsubscribe(IDataServiceSubscriber dataServiceSubscriber)
    {
        if (_dataServiceSubscribers.Contains(dataServiceSubscriber))
        {
            _dataServiceSubscribers.Remove(dataServiceSubscriber);
        }
    }

    private async Task InitialiseHubConnection(IDataServiceSubscriber dataServiceSubscriber)
    {
        string hubUrl = $"{GetBaseUrl()}/hubs/dataServices";

        if (!_handlersRegistered)
        {
            // Set before registering, so the block runs at most once per client.
            _handlersRegistered = true;

            GetHubConnection().On<TransformStatus>("ReceiveTransformStatusFromSignalR", (status) =>
            {
                foreach (var subscriber in _dataServiceSubscribers)
                {
                    subscriber.TransformStatusChange(status);
                }
            });

            GetHubConnection().On<DataServiceResult>("ReceiveDataFromSignalR", (data) =>
            {
                foreach (var subscriber in _dataServiceSubscribers)
                {
                    subscriber.OnDataServiceResult(data);
                }
            });
        }

        // The group join happens only when a connection is started, so it uses the job id of the
        // subscriber whose Subscribe call started it.
        if (GetHubConnection().State == HubConnectionState.Disconnected)
        {
            string signalRGroup = new SignalRGroup(_tenantProvider.GetTenant().Id, dataServiceSubscriber.JobId, DataSetFormat.JSON).ToString();
            await GetHubConnection().StartAsync();
            // Invoked after StartAsync, since a hub method can only be invoked on a connected
            // connection.
            await GetHubConnection().InvokeAsync("JoinJob", signalRGroup);
        }
    }

    /// <summary>
    /// Creates the connection on first use and then reuses it for handlers, starting and disposal.
    /// </summary>
    private HubConnection GetHubConnection()
    {
        if (_hubConnection == null) {
            _hubConnection = _hubConnectionFactory.Get();
        }

        return _hubConnection;
    }

    private string GetUri(string uri)
    {
        return $"{GetBaseUrl()}/DataService/{uri}";
    }

    private string GetBaseUrl()
    {
        // GetLeftPart keeps scheme, host and port; a relative or malformed base URL makes the Uri
        // constructor throw.
        return new Uri(_urlProvider.BaseUrl)
            .GetLeftPart(UriPartial.Authority);
    }

    public async ValueTask DisposeAsync()
    {
        // Only a connection that was actually created is disposed.
        if (_hubConnection != null)
        {
            await _hubConnection.DisposeAsync();
        }
    }
}
