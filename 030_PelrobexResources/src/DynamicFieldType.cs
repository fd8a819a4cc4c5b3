namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum DynamicFieldType : int
{
    eStringFld = 1,
    eNumericFld = 2,
    eDateTime = 3,
    eCheckBox = 4,
    eLookup = 5,
    eLabel = 6,
    eHidden = 7,
    eGroup = 8,
    eCounter = 9,
    eDocumentMatch = 10,
    /// <summary>The field whose value names the workflow rule a document takes (026).</summary>
    eRule = 11,

    /// <summary>
    /// Set apart at 100, so the numbers 12 to 99 stay unused between the groups.
    /// </summary>
    eNonFormField = 100
}
