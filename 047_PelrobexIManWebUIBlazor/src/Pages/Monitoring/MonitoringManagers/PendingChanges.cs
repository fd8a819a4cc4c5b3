using System.Diagnostics;
using Microsoft.AspNetCore.SignalR.Client;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring.MonitoringManagers;

[DebuggerDisplay("{_dirtyGroups.Count} dirty groups, membership changed: {_membershipChanged}")]
internal class PendingChanges
{
    /// <summary>
    /// A set, so a group marked dirty twice is held once.
    /// </summary>
    private readonly HashSet<IntegrationGroupFeed> _dirtyGroups;
    private bool _membershipChanged;
}
