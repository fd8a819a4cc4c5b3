/*
 * Returns a lookup id with a list of key names; null unless set.
 */
using System.Collections.Generic;

namespace Pelrobex.Data.Model.Lookups
{
    public class LookupKeyDistinctDefinitionByNameResult
    {
        public string LookupId { get; set; }
        public List<string> LookupKeyNames { get; set; }
    }
}
