using System.Net.Http;
using Microsoft.AspNetCore.SignalR.Client;

namespace Pelrobex.IManWebUI.Blazor.Pages.Schedule.SchedulerManagers;

public class HubConnectionBuilderFactory : IHubConnectionBuilderFactory
{
    /// <summary>
    /// Relative hub path for the log service's error-entry stream.
    /// </summary>
    private const string LOG_SERVICE_HUB_PATH = "logService/hubs/errorEntries";
}
