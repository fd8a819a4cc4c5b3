using Pelrobex.InternalServices.AuditLog.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring.MonitoringManagers;

internal class GroupDirectory
{
    /// <summary>
    /// Keyed by id, so each id maps to at most one feed.
    /// </summary>
    private readonly Dictionary<string, IntegrationGroupFeed> _byId;
}
