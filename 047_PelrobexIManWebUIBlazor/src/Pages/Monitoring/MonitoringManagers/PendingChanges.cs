/*
 * Accumulates monitoring changes between flushes: the dirty group feeds and whether group
 * membership changed. Drain returns both as one FlushWork and resets. Because a set holds the
 * groups, a group marked several times appears only once.
 */
using System.Diagnostics;
using Microsoft.AspNetCore.SignalR.Client;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring.MonitoringManagers;

[DebuggerDisplay("{_dirtyGroups.Count} dirty groups, membership changed: {_membershipChanged}")]
internal class PendingChanges
{
    private readonly HashSet<IntegrationGroupFeed> _dirtyGroups = new();
    private bool _membershipChanged;

    public void MarkDirty(IntegrationGroupFeed group) => _dirtyGroups.Add(group);

    public void MarkMembershipChanged() => _membershipChanged = true;

    /// <summary>Hands over what changed since the last drain and starts afresh.</summary>
    public FlushWork Drain()
    {
        // ToList copies the set before the Clear below empties it.
        var work = new FlushWork(_dirtyGroups.ToList(), _membershipChanged);
        _dirtyGroups.Clear();
        _membershipChanged = false;
        return work;
    }
}
