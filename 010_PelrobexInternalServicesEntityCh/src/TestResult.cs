/*
 * General check outcome in which Traces starts as an empty list, so callers can add events without
 * a null check.
 */
using System.Collections.Generic;

namespace Pelrobex.InternalServices.EntityCheck.Model
{
    public class TestResult
    {
        public bool Ok { get; set; }
        public List<TraceEvent> Traces { get; set; } = new List<TraceEvent>();
        public string ExceptionMessage { get; set; }
    }
}
