/*
 * Carries a script check's Function string and named parameters in, and its outcome out: separate
 * syntax and check flags, an untyped Result, trace events and exception text.
 */
using System.Collections.Generic;

namespace Pelrobex.InternalServices.EntityCheck.Model
{
    public class CustomScriptCheckRequest
    {
        public string Function { get; set; }

        public List<ExpandoStringParameter> Parameters { get; set; }
    }

    public class CustomScriptCheckResult
    {
        public bool SyntaxOk { get; set; }
        public bool CheckOk { get; set; }
        public object Result { get; set; }
        public List<TraceEvent> Traces { get; set; }
        public string ExceptionMessage { get; set; }
    }
}
