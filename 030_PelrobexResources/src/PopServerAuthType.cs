/*
 * Lists two authentication kinds, 1 and 2, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum PopServerAuthType
{
    POPAuth = 1,
    Office365 = 2
}
