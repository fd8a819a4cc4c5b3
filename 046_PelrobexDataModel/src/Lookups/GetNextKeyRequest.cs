/*
 * Pairs a lookup id with a parent key definition.
 */
namespace Pelrobex.Data.Model.Lookups
{
    public class GetNextKeyRequest
    {
        public string LookupId { get; set; }
        public LookupKeyDefinitionDto ParentDefintion { get; set; }
    }
}
