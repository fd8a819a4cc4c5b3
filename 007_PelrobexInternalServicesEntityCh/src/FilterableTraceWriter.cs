/*
 * Passes trace events to a callback only when a filter accepts them. Until SetFilter is called,
 * WriteTrace drops every event.
 */
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Data;

namespace Pelrobex.InternalServices.EntityCheck;

public class FilterableTraceWriter : ITraceWriter
{
    Func<string, TraceEventArgs, bool> _filter;
    Action<string, TraceEventArgs> _callback;

    public void SetFilter(Func<string, TraceEventArgs, bool> filter, Action<string, TraceEventArgs> callback)
    {
        // Both delegates are required, so a set filter is never paired with a null callback in
        // WriteTrace.
        if (filter == null) { throw new ArgumentNullException(nameof(filter)); }
        if (callback == null) { throw new ArgumentNullException(nameof(callback)); }
        _filter = filter;
        _callback = callback;
    }

    public void WriteTrace(string jobId, TraceEventArgs traceEventArgs)
    {
        if (_filter != null)
        {
            if (_filter(jobId, traceEventArgs))
            {
                _callback(jobId, traceEventArgs);
            }
        }
    }

    public void Dispose()
    {

    }
}
