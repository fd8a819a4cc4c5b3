/*
 * Builds the SignalR log service connection from a URL provider.
 */
using System.Net.Http;
using Microsoft.AspNetCore.SignalR.Client;

namespace Pelrobex.IManWebUI.Blazor.Pages.Schedule.SchedulerManagers;

public interface IHubConnectionBuilderFactory
{
    HubConnection CreateLogServiceConnection(IHttpClientFactory httpClientFactory, IUrlProvider urlProvider);
}
