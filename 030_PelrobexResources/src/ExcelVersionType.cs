/*
 * Two version choices are numbered from 0, so the default value is eVersion2003.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum ExcelVersionType
{
    eVersion2003 = 0,
    eVersion2007 = 1
}
