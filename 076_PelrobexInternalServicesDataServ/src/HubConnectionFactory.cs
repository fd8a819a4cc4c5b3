/*
 * Builds a new, unstarted SignalR connection on each Get call. It targets hubs/dataServices,
 * joined to the configured base URL by UriUtility.ConditionalURLBuild, and the caller must start
 * and dispose it.
 */
using System;
using Microsoft.AspNetCore.SignalR.Client;
using Pelrobex.Utils.Net;

namespace Pelrobex.InternalServices.DataService.Client;

public class HubConnectionFactory : IHubConnectionFactory
{
    private readonly DataServiceUrlProvider _urlProvider;

    public HubConnectionFactory(DataServiceUrlProvider urlProvider)
    {
        _urlProvider = urlProvider ?? throw new ArgumentNullException(nameof(urlProvider));
    }

    public HubConnection Get()
    {
        string hubUrl = UriUtility.ConditionalURLBuild(_urlProvider.BaseUrl, "hubs/dataServices");

        return new HubConnectionBuilder()
            .WithUrl(hubUrl)
            .Build();
    }
}
