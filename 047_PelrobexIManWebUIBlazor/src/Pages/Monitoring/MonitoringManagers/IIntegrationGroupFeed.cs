/*
 * Read-only view of one integration's monitoring group: its runs, run and error counts, summary
 * flags, and a Changed event that subscribers can watch.
 */
using Blazor.BroadcastChannel;
using Fluxor;
using Microsoft.AspNetCore.Http.Connections.Client;
using Microsoft.AspNetCore.SignalR.Client;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.InternalServices.AuditLog.Model;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring.MonitoringManagers;

public interface IIntegrationGroupFeed
{
    string IntegrationId { get; }
    IReadOnlyList<IntegrationRunViewModel> Runs { get; }
    int TotalRunCount { get; }
    int AbortedErrorCount { get; }
    int RejectedErrorCount { get; }
    int FailedRunCount { get; }
    bool HasErrors { get; }
    bool AllEmpty { get; }
    event Action Changed;
}
