/*
 * Tracer that ignores every call and writes nothing anywhere.
 */
namespace Pelrobex.Log
{
    public class NullTracerSlim : ITracerSlim
    {
        public void WriteTrace(TraceType traceType, TraceLevel level, string traceName, string data)
        {            
        }
    }
}
