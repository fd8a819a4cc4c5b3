/*
 * Event payload for one trace entry: which transform it concerns, the kind and level of the trace,
 * its name and its data.
 */
using Pelrobex.JobDefinition;
using System;
using Pelrobex.Log;

namespace Pelrobex.Data.Transform
{
    public class TraceEventArgs : EventArgs
    {
        public string TransformId { get; set; }
        public TraceType TraceType { get; set; }
        public TraceLevel Level { get; set; }
        public string TraceName { get; set; }
        public string Data { get; set; }
    }
}
