namespace Pelrobex.InternalServices.AuditLog.Client;

/// <summary>
/// Provides the base URL for the audit log service.
/// Implement this interface to supply configuration-specific URLs.
/// </summary>
public interface IAuditLogUrlProvider
{
    /// <summary>
    /// Gets the base URL for the audit log service (without the hub path).
    /// </summary>
    string BaseUrl { get; }
}
