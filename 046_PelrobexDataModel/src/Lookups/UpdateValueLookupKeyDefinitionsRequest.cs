/*
 * Same shape as UpdateLookupKeyDefinitionsRequest: a lookup id, a parent definition and a list of
 * key definitions.
 */
using System.Collections.Generic;

namespace Pelrobex.Data.Model.Lookups
{
    public class UpdateValueLookupKeyDefinitionsRequest
    {
        public string LookupId { get; set; }
        public LookupKeyDefinitionDto ParentLookupKeyDefinition { get; set; }
        public List<LookupKeyDefinitionDto> LookupKeyDefinitions { get; set; }
    }
}
