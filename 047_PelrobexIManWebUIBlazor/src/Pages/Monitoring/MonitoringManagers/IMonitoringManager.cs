/*
 * Contract for the monitoring feed, started and stopped asynchronously and disposed
 * asynchronously. It exposes the latest sequence number; the connection state, the groups and the
 * busy runs each have their own change event. It also looks up a run's transform events by
 * integration and instance id.
 */
using Fluxor;
using Microsoft.AspNetCore.SignalR.Client;
using Pelrobex.IManWebUI.Blazor.Store.MonitoringUseCase;
using Pelrobex.InternalServices.AuditLog.Model;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring.MonitoringManagers;

public interface IMonitoringManager : IAsyncDisposable
{
    long LastSequence { get; }
    HubConnectionState ConnectionState { get; }

    /// <summary>
    /// Non-empty groups, in first-seen order
    /// </summary>
    IReadOnlyList<IIntegrationGroupFeed> Groups { get; }

    /// <summary>
    /// All currently busy runs across all groups
    /// </summary>
    IReadOnlyList<IntegrationRunViewModel> RunningRuns { get; }

    event Action GroupsChanged;
    event Action RunningChanged;
    event Action ConnectionStateChanged;

    Task StartAsync();
    Task StopAsync();

    IReadOnlyList<TransformEventDto> GetRunEvents(string integrationId, string instanceId);
}
