/*
 * A described value set. Values starts empty, and because entries lack Equals overrides, it
 * compares them by reference.
 */
using System.Collections.Generic;

namespace Pelrobex.Data.Model.Lookups
{
    public class LookupMultiKeyDto
    {
        public int Id { get; set; }
        public HashSet<LookupMultiKeyValueDto> Values { get; set; } = new HashSet<LookupMultiKeyValueDto>();
        public string Description { get; set; }
    }
}
