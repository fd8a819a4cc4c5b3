/*
 * Contract for writing one trace record tagged with a format type and a level.
 */
using Pelrobex.Utils.Model;

namespace Pelrobex.Log
{
    public interface ITracerSlim
    {
        void WriteTrace(TraceType traceType, TraceLevel level, string traceName, string data);
    }
}
