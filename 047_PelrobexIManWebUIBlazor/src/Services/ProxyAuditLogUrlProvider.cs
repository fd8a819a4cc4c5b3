using Pelrobex.InternalServices.AuditLog.Client;

namespace Pelrobex.IManWebUI.Blazor.Services;

/// <summary>
/// The audit log service as the browser reaches it: the proxy's auditLog/ route on the address the app came from
/// (the audit log client's own provider reads the server's configuration, which the browser has not got).
/// </summary>
public class ProxyAuditLogUrlProvider : IAuditLogUrlProvider
{
    private const string AUDIT_LOG_ROUTE = "auditLog/";

    public ProxyAuditLogUrlProvider(IUrlProvider urlProvider)
    {
        BaseUrl = urlProvider.BaseUrl.TrimEnd('/') + "/" + AUDIT_LOG_ROUTE;
    }

    public string BaseUrl { get; }
}
