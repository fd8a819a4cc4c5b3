namespace Pelrobex.InternalServices.AuditLog.Hubs;

/// <summary>
/// Builds the per-tenant SignalR group membership key, so that clients of different tenants
/// watching the same group key are not interleaved with each other.
/// </summary>
public static class TenantGroup
{
    public static string For(int tenantId, string groupKey)
    {
        // With groupKey "runs" and tenant 5 this yields "5_runs"; the tenant prefix keeps equal
        // group keys from colliding.
        return $"{tenantId}_{groupKey}";
    }
}
