/*
 * Members carry no explicit numbers, so eBoolean is 0 and eBinary is 5, and reordering the members
 * renumbers them.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum IntManFieldTypeEnum
{
    eBoolean,
    eLongInt,
    eDecimal,
    eString,
    eDate,
    eBinary
}
