/*
 * Returns a parent definition, a lookup-value flag, key definitions and distinct key names; the
 * collections stay null unless set.
 */
using System.Collections.Generic;

namespace Pelrobex.Data.Model.Lookups
{
    public class GetNextKeysResult
    {
        public LookupKeyDefinitionDto ParentDefinition { get; set; }
        public bool IsLookupValueResult { get; set; }
        public List<LookupKeyDefinitionDto> LookupKeyDefinitions { get; set; }
        public IEnumerable<string> DistinctKeyNames { get; set; }

    }
}
