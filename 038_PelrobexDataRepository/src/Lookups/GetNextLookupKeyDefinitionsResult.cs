/*
 * Reply of GetNextLookupKeyDefinitionsHandler. IsLookupValueResult is true when several sibling
 * definitions were returned or the parent is Tiered.
 */
namespace Pelrobex.Data.Repository.Lookups
{
    using System.Collections.Generic;
    using Pelrobex.Data.Model.Lookups;

    public class GetNextLookupKeyDefinitionsResult
    {
        public LookupKeyDefinitionDto ParentDefinition { get; internal set; }

        public bool IsLookupValueResult { get; internal set; }

        public List<LookupKeyDefinitionDto> LookupKeyDefinitions { get; internal set; }

        public IEnumerable<string> DistinctKeyNames { get; set; }
    }
}
