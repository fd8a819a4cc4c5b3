/*
 * One multi-key value: an id and text defaulting to empty.
 */
namespace Pelrobex.Data.Model.Lookups
{
    [System.Serializable]
    public class LookupMultiKeyValueDto
    {
        public int Id { get; set; }
        public string LookupValue { get; set; } = string.Empty;
    }
}
