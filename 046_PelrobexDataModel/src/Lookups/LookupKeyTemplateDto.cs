/*
 * A key template's id, key type and name, defaulting to Fixed and an empty name.
 */
using Pelrobex.Resources;

namespace Pelrobex.Data.Model.Lookups
{
    public class LookupKeyTemplateDto
    {
        public int Id { get; set; }
        public LookupKeyType LookupKeyType { get; set; } = LookupKeyType.Fixed;
        public string KeyName{ get; set; } = string.Empty;
    }
}
