/*
 * Lists two system kinds, 1 and 2, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum eOEMSystemTypeEnum
{
    eMYS = 1,
    eConcur = 2
}
