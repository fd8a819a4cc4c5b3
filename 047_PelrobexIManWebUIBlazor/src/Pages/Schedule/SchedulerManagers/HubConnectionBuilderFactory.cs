using System.Net.Http;
using Microsoft.AspNetCore.SignalR.Client;

namespace Pelrobex.IManWebUI.Blazor.Pages.Schedule.SchedulerManagers;

public class HubConnectionBuilderFactory : IHubConnectionBuilderFactory
{
    /// <summary>
    /// Relative hub path for the log service's error-entry stream.
    /// </summary>
    private const string LOG_SERVICE_HUB_PATH = "logService/hubs/errorEntries";

    /// <summary>
    /// The connection goes through the proxy the app came from, which carries the signed-in session, and
    /// keeps reconnecting after a drop.
    /// </summary>
    public HubConnection CreateLogServiceConnection(IHttpClientFactory httpClientFactory, IUrlProvider urlProvider)
    {
        return new HubConnectionBuilder()
            .WithUrl(new System.Uri(new System.Uri(urlProvider.BaseUrl), LOG_SERVICE_HUB_PATH))
            .WithAutomaticReconnect()
            .Build();
    }
}
