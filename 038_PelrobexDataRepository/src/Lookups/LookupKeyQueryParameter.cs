/*
 * One condition in a lookup key query. Its position in the request's list picks the key slot, and
 * MatchType, defaulting to Exact, is read only for MultiKey keys.
 */
using Pelrobex.Data.Model;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.Lookups
{
    public class LookupKeyQueryParameter
    {
        public LookupKeyType LookupKeyType { get; set; }
        public IntManFieldTypeEnum LookupKeyValueType { get; set; }
        public VariantObject Value { get; set; }
        public LookupKeyMatchType MatchType { get; set; } = LookupKeyMatchType.Exact;
    }
}
