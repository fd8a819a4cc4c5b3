/*
 * Reports, for one lookup id, whether it has keys.
 */
namespace Pelrobex.Data.Model.Lookups
{
    public class HasKeysResult
    {
        public string LookupId { get; set; }
        public bool HasKeys { get; set; }
    }
}
