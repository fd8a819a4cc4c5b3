/*
 * One page of a query result: total count, a done flag kept as text, and typed records.
 */
using System.Collections.Generic;

namespace Pelrobex.Connectors.Salesforce.Model.OAuth
{
    

    public class QueryResult<T>
    {
        public int totalSize { get; set; }
        public string done { get; set; }
        public List<T> records { get; set; }
    }

}
