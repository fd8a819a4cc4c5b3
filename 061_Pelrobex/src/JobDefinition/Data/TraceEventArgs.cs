/*
 * Property bag for one trace event: RunTimeTraceWriter filters on Level, picks a writer by
 * TraceName, and writes TransformId with Data.
 */
using Pelrobex.Log;

namespace Pelrobex.JobDefinition.Data
{
    public class TraceEventArgs
    {
        public string TransformId { get; set; }
        public string TransformHash { get; set; }
        public TraceType TraceType { get; set; }
        public TraceLevel Level { get; set; }
        public string TraceName { get; set; }
        public string Data { get; set; }
        public int TenantId { get; set; }
    }
}
