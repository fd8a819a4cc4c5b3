using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring.MonitoringManagers;

/// <summary>
/// What the coalesce timer flush needs to publish once. <see cref="DirtyGroups"/> are rebuilt
/// this flush (their change notification must fire); <see cref="MembershipChanged"/> means the set
/// of groups changed since the last flush (the GroupsChanged path).
/// </summary>
internal readonly struct FlushWork
{
    /// <summary>
    /// Groups whose events changed since the last drain; their Changed event fires after the lock
    /// is released.
    /// </summary>
    public FlushWork(IReadOnlyList<IntegrationGroupFeed> dirtyGroups, bool membershipChanged)
    {
        DirtyGroups = dirtyGroups;
        MembershipChanged = membershipChanged;
    }

    public IReadOnlyList<IntegrationGroupFeed> DirtyGroups { get; }

    public bool MembershipChanged { get; }
}
