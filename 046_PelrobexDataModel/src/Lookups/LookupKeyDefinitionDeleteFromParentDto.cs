/*
 * Names a lookup and a parent key definition for a delete.
 */
namespace Pelrobex.Data.Model.Lookups
{
    public class LookupKeyDefinitionDeleteFromParentDto
    {
        public string LookupId { get; set; }
        public LookupKeyDefinitionDto ParentDefinition { get; set; }
    }
}
