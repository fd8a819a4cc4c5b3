/*
 * Returns a lookup id with its key definitions and distinct key names; both lists are null unless
 * set.
 */
using System.Collections.Generic;

namespace Pelrobex.Data.Model.Lookups
{
    public class UpdateLookupKeyDefinitionsResult
    {
        public string LookupId { get; set; }
        public List<LookupKeyDefinitionDto> LookupKeyDefinitions { get; set; }
        public List<string> DistinctKeyNames { get; set; }
    }
}
