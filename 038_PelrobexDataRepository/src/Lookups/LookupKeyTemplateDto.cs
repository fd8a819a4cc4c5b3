/*
 * Holds a lookup key template's id, key type and name as settable properties.
 */
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    public class LookupKeyTemplateDto
    {
        public int Id { get; set; }
        public LookupKeyType LookupKeyType { get; set; }
        public string KeyName { get; set; }
    }
}
