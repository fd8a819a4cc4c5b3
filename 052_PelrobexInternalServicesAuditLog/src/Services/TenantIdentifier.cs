namespace Pelrobex.InternalServices.AuditLog.Services;

/// <summary>
/// Parses a tenant identifier string (such as <c>"5."</c>) into its numeric tenant id.
/// </summary>
public static class TenantIdentifier
{
    /// <summary>
    /// Parses <paramref name="tenantId"/> into its numeric tenant id. Returns <c>false</c> when the
    /// identifier is unrecognisable, in which case <paramref name="id"/> is set to zero.
    /// </summary>
    public static bool TryParse(string? tenantId, out int id)
    {
        // Set before the guard so every false return reports zero, matching ParseOrDefault.
        id = 0;

        if (string.IsNullOrWhiteSpace(tenantId))
        {
            return false;
        }

        // Only trailing dots are stripped, so "5." and "5" both give 5; leading or inner dots, or
        // any other suffix, make parsing fail and leave id at zero.
        return int.TryParse(tenantId.TrimEnd('.'), out id);
    }

    /// <summary>Parses <paramref name="tenantId"/> into its numeric tenant id, falling back to zero when it is unrecognisable.</summary>
    public static int ParseOrDefault(string? tenantId)
    {
        // A zero result cannot tell an unparseable identifier from a real tenant 0; use TryParse
        // when that matters.
        return TryParse(tenantId, out int id) ? id : 0;
    }
}
