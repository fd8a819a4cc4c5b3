/*
 * Lists two constraint kinds, 1 and 2, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum CustomPropertyConstraintType
{
    MinLength = 1,
    MaxLength = 2
}
