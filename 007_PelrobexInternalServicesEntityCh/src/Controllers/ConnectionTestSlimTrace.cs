/*
 * Adapts ITracerSlim to a callback supplied by the caller, turning each WriteTrace call straight
 * into a TraceEvent.
 */
using Pelrobex.InternalServices.EntityCheck.Model;
using Pelrobex.Log;
using System;

namespace Pelrobex.InternalServices.EntityCheck.Controllers
{
    class ConnectionTestSlimTrace : ITracerSlim
    {
        private readonly Action<TraceEvent> _writeTraceCallback;
        public ConnectionTestSlimTrace(Action<TraceEvent> writeTraceCallback)
        {
            _writeTraceCallback = writeTraceCallback;
        }


        public void WriteTrace(TraceType traceType, TraceLevel level, string traceName, string data)
        {
            // The level argument is not passed on, and TraceType is stored as its integer value.
            _writeTraceCallback.Invoke(new TraceEvent() { TraceName = traceName, TraceType = (int)traceType, Data = data});
        }
    }
}
