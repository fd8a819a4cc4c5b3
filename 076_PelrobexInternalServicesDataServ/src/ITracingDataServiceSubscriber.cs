namespace Pelrobex.InternalServices.DataService.Client;

/// <summary>
/// A subscriber that also takes the trace batches the hub sends on "ReceiveTrace".
/// </summary>
public interface ITracingDataServiceSubscriber : IDataServiceSubscriber
{
    void OnTraceReceived(TraceEvent[] traceBatch);
}
