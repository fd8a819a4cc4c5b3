/*
 * Describes a lookup table's layout. Twenty numbered field slots each have an enabled flag, a
 * name, a field type and a definition string. The table also has a key display flag, a value label
 * and authorisation entries. A separate field class carries one field's settings as a single
 * object with a loosely typed definition. Both classes are serializable holders without logic.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Data.Model.LookupAuthorisations;
using Pelrobex.Resources;

namespace Pelrobex.Data.Model.Lookups
{
    /// <summary>
    /// Binary serialization copies every auto-property backing field, including the authorisation
    /// dictionary.
    /// </summary>
    [Serializable]
    public class LookupTableDto
    {
        /// <summary>
        /// No initializer, so null until set, like every string here except LookupValueLabel.
        /// </summary>
        public string LookupId { get; set; }
        public string Description { get; set; }
        public bool ShowKey { get; set; }
        /// <summary>
        /// Each slot nn has four members: FldnnEnabled, FldnnName, FldnnType and FldnnDef. The
        /// numbering matches the Fld01 to Fld20 text members of LookupEntryDto.
        /// </summary>
        public bool Fld01Enabled { get; set; }
        public string Fld01Name { get; set; }
        /// <summary>
        /// Unset, the type holds the enum's default value, whereas LookupTableFieldDto starts at
        /// eNumericFld.
        /// </summary>
        public DynamicFieldType Fld01Type { get; set; }
        /// <summary>
        /// Kept as a string here; the matching member in LookupTableFieldDto is DefinitionObject,
        /// typed object.
        /// </summary>
        public string Fld01Def { get; set; }
        public bool Fld02Enabled { get; set; }
        public string Fld02Name { get; set; }
        public DynamicFieldType Fld02Type { get; set; }
        public string Fld02Def { get; set; }
        public bool Fld03Enabled { get; set; }
        public string Fld03Name { get; set; }
        public DynamicFieldType Fld03Type { get; set; }
        public string Fld03Def { get; set; }
        public bool Fld04Enabled { get; set; }
        public string Fld04Name { get; set; }
        public DynamicFieldType Fld04Type { get; set; }
        public string Fld04Def { get; set; }
        public bool Fld05Enabled { get; set; }
        public string Fld05Name { get; set; }
        public DynamicFieldType Fld05Type { get; set; }
        public string Fld05Def { get; set; }
        /// <summary>
        /// Slots are independent; a disabled slot may still hold a name, a type and a definition.
        /// </summary>
        public bool Fld06Enabled { get; set; }
        public string Fld06Name { get; set; }
        public DynamicFieldType Fld06Type { get; set; }
        public string Fld06Def { get; set; }
        public bool Fld07Enabled { get; set; }
        public string Fld07Name { get; set; }
        public DynamicFieldType Fld07Type { get; set; }
        public string Fld07Def { get; set; }
        public bool Fld08Enabled { get; set; }
        public string Fld08Name { get; set; }
        public DynamicFieldType Fld08Type { get; set; }
        public string Fld08Def { get; set; }
        public bool Fld09Enabled { get; set; }
        public string Fld09Name { get; set; }
        public DynamicFieldType Fld09Type { get; set; }
        public string Fld09Def { get; set; }
        public bool Fld10Enabled { get; set; }
        public string Fld10Name { get; set; }
        public DynamicFieldType Fld10Type { get; set; }
        public string Fld10Def { get; set; }
        public bool Fld11Enabled { get; set; }
        public string Fld11Name { get; set; }
        public DynamicFieldType Fld11Type { get; set; }
        public string Fld11Def { get; set; }
        public bool Fld12Enabled { get; set; }
        public string Fld12Name { get; set; }
        public DynamicFieldType Fld12Type { get; set; }
        public string Fld12Def { get; set; }
        public bool Fld13Enabled { get; set; }
        public string Fld13Name { get; set; }
        public DynamicFieldType Fld13Type { get; set; }
        public string Fld13Def { get; set; }
        public bool Fld14Enabled { get; set; }
        public string Fld14Name { get; set; }
        public DynamicFieldType Fld14Type { get; set; }
        public string Fld14Def { get; set; }
        public bool Fld15Enabled { get; set; }
        public string Fld15Name { get; set; }
        public DynamicFieldType Fld15Type { get; set; }
        public string Fld15Def { get; set; }
        public bool Fld16Enabled { get; set; }
        public string Fld16Name { get; set; }
        public DynamicFieldType Fld16Type { get; set; }
        public string Fld16Def { get; set; }
        public bool Fld17Enabled { get; set; }
        public string Fld17Name { get; set; }
        public DynamicFieldType Fld17Type { get; set; }
        public string Fld17Def { get; set; }
        public bool Fld18Enabled { get; set; }
        public string Fld18Name { get; set; }
        public DynamicFieldType Fld18Type { get; set; }
        public string Fld18Def { get; set; }
        public bool Fld19Enabled { get; set; }
        public string Fld19Name { get; set; }
        public DynamicFieldType Fld19Type { get; set; }
        public string Fld19Def { get; set; }
        /// <summary>
        /// Fld20 is the last slot; a twenty-first field needs new members here and on
        /// LookupEntryDto.
        /// </summary>
        public bool Fld20Enabled { get; set; }
        public string Fld20Name { get; set; }
        public DynamicFieldType Fld20Type { get; set; }
        public string Fld20Def { get; set; }
        /// <summary>
        /// The only string with an initializer, so it is never null on a new instance.
        /// </summary>
        public string LookupValueLabel { get; set; } = string.Empty;
        /// <summary>
        /// Null unless assigned, so readers must check it before indexing. Each value holds a
        /// record id and a job id.
        /// </summary>
        public IDictionary<string, LookupAuthorisationsDto> LookupAuthorisation { get; set; }
    }

    /// <summary>
    /// Gives one field's settings as a single object instead of the table's numbered members.
    /// </summary>
    [Serializable]
    public class LookupTableFieldDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Starts at eNumericFld, unlike the table's slot types, which start at the enum default.
        /// </summary>
        public DynamicFieldType FieldType { get; set; } = DynamicFieldType.eNumericFld;
        public bool Enabled { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// A new field is editable and not required.
        /// </summary>
        public bool IsEditableFlag { get; set; } = true;
        public bool IsRequiredFlag { get; set; }
        /// <summary>
        /// Typed object, so readers must cast to the definition class they expect; an "as" cast
        /// yields null on mismatch and a direct cast throws.
        /// </summary>
        public object DefinitionObject { get; set; }
    }
}
