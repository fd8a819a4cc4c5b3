/*
 * Reports delete success together with a list of distinct key names.
 */
using System.Collections.Generic;

namespace Pelrobex.Data.Model.Lookups
{
    public class LookupKeyDefinitionDeleteFromParentResult
    {
        public bool Success { get; set; }
        public List<string> DistinctKeyNames { get; set; }
    }
}
