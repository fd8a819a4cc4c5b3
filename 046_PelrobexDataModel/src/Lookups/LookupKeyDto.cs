/*
 * Holds one lookup key row with six key positions. Each position has a minimum value, a maximum
 * value and an optional multi-key value set. The row also holds a result id, a result value and
 * the definition it belongs to.
 */
namespace Pelrobex.Data.Model.Lookups
{
    public class LookupKeyDto
    {
        /// <summary>
        /// Each Min and Max starts as an empty string converted to VariantObject, so an unset bound
        /// is an empty value, not null.
        /// </summary>
        public int Id { get; set; }
        public string LookupId { get; set; }
        public VariantObject Key1Min { get; set; } = string.Empty;
        public VariantObject Key1Max { get; set; } = string.Empty;
        /// <summary>
        /// Multi-key members have no initializer and stay null until a value set is attached.
        /// </summary>
        public LookupMultiKeyDto Key1MultiKey { get; set; }
        public VariantObject Key2Min { get; set; } = string.Empty;
        public VariantObject Key2Max { get; set; } = string.Empty;
        public LookupMultiKeyDto Key2MultiKey { get; set; }
        public VariantObject Key3Min { get; set; } = string.Empty;
        public VariantObject Key3Max { get; set; } = string.Empty;
        public LookupMultiKeyDto Key3MultiKey { get; set; }
        public VariantObject Key4Min { get; set; } = string.Empty;
        public VariantObject Key4Max { get; set; } = string.Empty;
        public LookupMultiKeyDto Key4MultiKey { get; set; }
        public VariantObject Key5Min { get; set; } = string.Empty;
        public VariantObject Key5Max { get; set; } = string.Empty;
        public LookupMultiKeyDto Key5MultiKey { get; set; }
        public VariantObject Key6Min { get; set; } = string.Empty;
        public VariantObject Key6Max { get; set; } = string.Empty;
        public LookupMultiKeyDto Key6MultiKey { get; set; }
        /// <summary>
        /// ResultId and ResultValue are separate members with no link kept between them here.
        /// </summary>
        public int ResultId { get; set; }
        public VariantObject ResultValue { get; set; } = string.Empty;
        /// <summary>
        /// Null until assigned; the definition's own Parent chain stays reachable through it.
        /// </summary>
        public LookupKeyDefinitionDto Definition { get; set; }
    }
}
