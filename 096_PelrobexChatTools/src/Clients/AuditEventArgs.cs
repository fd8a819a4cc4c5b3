using Pelrobex.Resources;

namespace Pelrobex.Chat.Tools.Clients;

/// <summary>
/// One audit entry of a "ReceiveAudit" batch from the data service hub, as a validate run reports it.
/// </summary>
public class AuditEventArgs
{
    public string TransformId { get; set; }
    public string TransformHash { get; set; }
    public LogEntryType LogType { get; set; }
    public string Message { get; set; }
    public string Source { get; set; }
    public string ResultCode { get; set; }
    public int TenantId { get; set; }
}
