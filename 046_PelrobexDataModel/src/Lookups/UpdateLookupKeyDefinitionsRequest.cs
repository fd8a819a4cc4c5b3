/*
 * Carries key definitions for one lookup under a parent definition; the list stays null unless
 * set.
 */
using System.Collections.Generic;

namespace Pelrobex.Data.Model.Lookups
{
    public class UpdateLookupKeyDefinitionsRequest
    {
        public string LookupId { get; set; }
        public LookupKeyDefinitionDto ParentLookupKeyDefinition { get; set; }
        public List<LookupKeyDefinitionDto> LookupKeyDefinitions { get; set; }
    }
}
