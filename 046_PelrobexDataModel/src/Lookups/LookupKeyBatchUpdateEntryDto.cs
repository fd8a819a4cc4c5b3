/*
 * Pairs one lookup key with the kind of batch change for it.
 */
namespace Pelrobex.Data.Model.Lookups
{
    public class LookupKeyBatchUpdateEntryDto
    {
        public LookupKeyBatchUpdateEntryType LookupKeyBatchUpdateEntryType { get; set; }
        public LookupKeyDto LookupKey { get; set; }
    }
}
