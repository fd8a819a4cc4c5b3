namespace Pelrobex.InternalServices.DataService.Client;

/// <summary>
/// One trace entry of a "ReceiveTrace" batch, as the data service hub sends it.
/// </summary>
public class TraceEvent
{
    public string TransformId { get; set; }
    public string TransformHash { get; set; }
    public int TraceType { get; set; }
    public int Level { get; set; }
    public string TraceName { get; set; }
    public string Data { get; set; }
    public int TenantId { get; set; }
}
