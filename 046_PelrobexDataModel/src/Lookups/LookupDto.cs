/*
 * Defines serializable shapes for lookups. A definition keeps its query as separate select, from
 * and where parts with a connection string or internal table. An entry row has a key, a result, a
 * description and twenty generic text slots. Three small classes hold per-type field settings for
 * string, numeric and boolean fields. None has logic. String members start empty, so only the ids
 * and key are null on a new instance.
 */
using System;

namespace Pelrobex.Data.Model.Lookups
{
    /// <summary>
    /// This class represents a row in the Lookupdefitions table.  (same SQL as lookup.cs)
    /// </summary>
    [Serializable]
    public class LookupDto
    {
        /// <summary>
        /// Not initialized, unlike the other strings, so it is null until set.
        /// </summary>
        public string Id { get; set; }

        public string Description { get; set; } = string.Empty;

        /// <summary>
        /// Stored as three fragments; this class never joins them into one statement.
        /// </summary>
        public string SqlSelect { get; set; } = string.Empty;

        public string SqlFrom { get; set; } = string.Empty;

        public string SqlWhere { get; set; } = string.Empty;

        public string ConnectionString { get; set; } = string.Empty;

        /// <summary>
        /// IsInternal and InternalLookupTable are independent members; nothing here ties the table
        /// name to the flag.
        /// </summary>
        public bool IsInternal { get; set; }

        public string InternalLookupTable { get; set; } = string.Empty;

        public bool CacheLookup { get; set; }
        public bool UseSafeLookup { get; set; }
    }

    /// <summary>
    /// This class is used when loading a complete lookup definition (same SQL as lookupEntries.cs)
    /// </summary>
    [Serializable]
    public class LookupEntryDto
    {
        /// <summary>
        /// LookupId and LookupKey have no initializer, so they start null.
        /// </summary>
        public string LookupId { get; set; }
        public string LookupKey { get; set; }
        public string LookupResult { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        /// <summary>
        /// The twenty slots Fld01 to Fld20 each default to "", so an unused slot reads as empty
        /// text, not null.
        /// </summary>
        public string Fld01 { get; set; } = string.Empty;
        public string Fld02 { get; set; } = string.Empty;
        public string Fld03 { get; set; } = string.Empty;
        public string Fld04 { get; set; } = string.Empty;
        public string Fld05 { get; set; } = string.Empty;
        public string Fld06 { get; set; } = string.Empty;
        public string Fld07 { get; set; } = string.Empty;
        public string Fld08 { get; set; } = string.Empty;
        public string Fld09 { get; set; } = string.Empty;
        public string Fld10 { get; set; } = string.Empty;
        public string Fld11 { get; set; } = string.Empty;
        public string Fld12 { get; set; } = string.Empty;
        public string Fld13 { get; set; } = string.Empty;
        public string Fld14 { get; set; } = string.Empty;
        public string Fld15 { get; set; } = string.Empty;
        public string Fld16 { get; set; } = string.Empty;
        public string Fld17 { get; set; } = string.Empty;
        public string Fld18 { get; set; } = string.Empty;
        public string Fld19 { get; set; } = string.Empty;
        public string Fld20 { get; set; } = string.Empty;
    }

    /// <summary>
    /// This class is used when loading the Lookupdefinition.
    /// </summary>
    [Serializable]
    public class StringFieldDefinitionDto
    {
        /// <summary>
        /// Starts at 20 on construction; binary deserialization does not run initializers, so
        /// stored values replace it.
        /// </summary>
        public int Length { get; set; } = 20;
        public bool CaseSensitiveFlag { get; set; }
        public bool UppercaseFlag { get; set; }
        public bool RightJustifyFlag { get; set; }
    }

    /// <summary>
    /// All three numeric settings default to 0 on a new instance.
    /// </summary>
    [Serializable]
    public class NumericFieldDefinitionDto
    {
        public int Decimals { get; set; }
        public int MinVal { get; set; }
        public int MaxVal { get; set; }
    }

    [Serializable]
    public class BooleanFieldDefinitionDto
    {
        /// <summary>
        /// Defaults equal bool.ToString() output: true gives "True", false gives "False".
        /// </summary>
        public string TrueVal { get; set; } = "True";
        public string FalseVal { get; set; } = "False";
    }
}
