/*
 * Lists three mapping styles, 1 to 3, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum MappingStylesType
{
    eByFieldHeadingLoose = 1,
    eByFieldHeadingStrict = 2,
    eByPosition = 3
}
