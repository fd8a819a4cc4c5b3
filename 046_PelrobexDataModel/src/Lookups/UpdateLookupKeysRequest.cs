/*
 * Same shape as LookupKeyBatchUpdateRequestDto: a lookup id, a key context array and batch
 * entries.
 */
using System.Collections.Generic;

namespace Pelrobex.Data.Model.Lookups
{
    public class UpdateLookupKeysRequest
    {
        public string LookupId { get; set; }
        public string[] LookupKeyContext { get; set; }
        public List<LookupKeyBatchUpdateEntryDto> LookupKeyBatchEntries { get; set; }
    }

}
