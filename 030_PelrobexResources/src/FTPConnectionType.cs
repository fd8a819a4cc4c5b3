/*
 * Lists three connection modes, 1 to 3, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum FTPConnectionType
{
    Active = 1,
    Passive = 2,
    ExtendedPassive = 3
}
