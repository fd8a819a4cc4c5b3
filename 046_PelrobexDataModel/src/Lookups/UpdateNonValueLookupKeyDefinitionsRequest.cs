/*
 * A lookup id and a deepest child definition, reachable upward through Parent.
 */
namespace Pelrobex.Data.Model.Lookups
{
    public class UpdateNonValueLookupKeyDefinitionsRequest
    {
        public string LookupId { get; set; }
        public LookupKeyDefinitionDto DeepestChild { get; set; }
    }
}
