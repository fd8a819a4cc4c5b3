/*
 * Lists two property kinds, 1 and 2, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum CustomPropertyType
{
    String = 1,
    Boolean = 2
}
