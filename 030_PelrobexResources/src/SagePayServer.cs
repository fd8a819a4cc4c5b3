/*
 * Lists three server choices, 1 to 3, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum SagePayServer
{
    Live = 1,
    Test = 2,
    Simulator = 3
}
