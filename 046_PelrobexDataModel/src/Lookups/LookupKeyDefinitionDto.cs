/*
 * Describes one key definition in a tiered lookup. It holds its template, key and value types,
 * name, value, match type and flags, and links upward through Parent, so definitions form a chain
 * toward the top tier. Clone is a shallow copy, so it also shares LookupKeyTemplate and
 * LookupValue with the original.
 */
using Pelrobex.Resources;

namespace Pelrobex.Data.Model.Lookups
{
    public class LookupKeyDefinitionDto
    {
        public int Id { get; set; }
        public string LookupId { get; set; }
        public LookupKeyTemplateDto LookupKeyTemplate { get; set; }
        public LookupKeyType LookupKeyType { get; set; } = LookupKeyType.Fixed;
        public IntManFieldTypeEnum LookupKeyValueType { get; set; } = IntManFieldTypeEnum.eString;
        public string KeyName { get; set; } = string.Empty;
        /// <summary>
        /// The initializer converts an empty string into a VariantObject.
        /// </summary>
        public VariantObject LookupValue { get; set; } = string.Empty;
        public bool HasFurtherTier { get; set; }
        /// <summary>
        /// Following Parent until it is null reaches the top tier.
        /// </summary>
        public LookupKeyDefinitionDto Parent { get; set; }
        public LookupKeyMatchType MatchType { get; set; } = LookupKeyMatchType.Exact;
        public bool ValueBasedLookup { get; set; }
        public bool AllowCatchAll { get; set; }

        /// <summary>A copy of the definition's members (the Parent is the same instance).</summary>
        public LookupKeyDefinitionDto Clone() => (LookupKeyDefinitionDto)MemberwiseClone();
    }
}
