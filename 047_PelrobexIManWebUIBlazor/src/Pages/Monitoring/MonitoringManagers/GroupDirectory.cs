/*
 * Tracks monitoring group feeds by integration id while also keeping them in first-seen order.
 * Both collections are updated together on add and remove.
 */
using Pelrobex.InternalServices.AuditLog.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring.MonitoringManagers;

internal class GroupDirectory
{
    /// <summary>
    /// Ordinal comparison makes ids that differ only in case separate groups.
    /// </summary>
    private readonly Dictionary<string, IntegrationGroupFeed> _byId = new(StringComparer.Ordinal);

    /// <summary>
    /// First-seen order of the groups, which <see cref="OrderedSnapshot"/> keeps.
    /// </summary>
    private readonly List<IntegrationGroupFeed> _ordered = new();

    public IntegrationGroupFeed GetOrAdd(string integrationId, out bool isNew)
    {
        // isNew is true only on the call that creates the group; later calls for the same id
        // return false.
        isNew = !_byId.TryGetValue(integrationId, out var group);
        if (isNew)
        {
            group = new IntegrationGroupFeed(integrationId);
            _byId.Add(integrationId, group);
            _ordered.Add(group);
        }

        return group!;
    }

    public void Remove(IntegrationGroupFeed group)
    {
        _byId.Remove(group.IntegrationId);
        _ordered.Remove(group);
    }

    /// <summary>Non-empty groups, in first-seen order.</summary>
    public IReadOnlyList<IIntegrationGroupFeed> OrderedSnapshot()
    {
        // Copies the list, so later adds or removes leave the returned snapshot unchanged; groups
        // with no buckets are skipped.
        return _ordered.Where(g => g.Buckets.Count > 0).ToList<IIntegrationGroupFeed>();
    }
}
