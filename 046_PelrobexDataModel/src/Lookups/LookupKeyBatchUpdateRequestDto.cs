/*
 * Groups batch entries for one lookup with a key context array; both stay null unless set.
 */
using System.Collections.Generic;

namespace Pelrobex.Data.Model.Lookups
{
    public class LookupKeyBatchUpdateRequestDto
    {
        public string LookupId { get; set; }
        public string[] LookupKeyContext { get; set; }
        public List<LookupKeyBatchUpdateEntryDto> LookupKeyBatchEntries { get; set; }
    }
}
