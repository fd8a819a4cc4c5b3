/*
 * Lists three matching states, 1 to 3, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum DocumentMatchingStatus
{
    Unmatched = 1,
    PendingMatch = 2,
    Matched = 3
}
