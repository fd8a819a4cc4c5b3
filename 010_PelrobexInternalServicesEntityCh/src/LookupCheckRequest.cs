/*
 * Sends a lookup with two parameter lists, one general and one for connection-string tokens, and
 * returns an ok flag, exception text and a table of column names and rows.
 */
using System.Collections.Generic;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.InternalServices.EntityCheck.Model
{
    public class LookupCheckRequest
    {
        public LookupDto Lookup { get; set; }
        public List<ExpandoStringParameter> Parameters { get; set; }
        /// <summary>
        /// Values of the connection string's numbered tokens (%1, %2, ...), named "1", "2", ...
        /// </summary>
        public List<ExpandoStringParameter> ConnectionParameters { get; set; }
    }

    public class LookupCheckResult
    {
        public bool Ok { get; set; }
        public string ExceptionMessage { get; set; }
        public List<string> Columns { get; set; }
        /// <summary>
        /// Columns and Rows are separate lists, and nothing here ties each row's length to the
        /// column count.
        /// </summary>
        public List<object[]> Rows { get; set; }
    }
}
