/*
 * Lists four states, 1 to 4, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum IISState
{
    Start = 1,
    Stop = 2,
    Recycle = 3,
    Unknown = 4
}
