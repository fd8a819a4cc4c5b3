/*
 * Lists three authentication choices, 1 to 3, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum HttpAuthenticationType
{
    eNone = 1,
    eBasicAuthentication = 2,
    eOAuth20 = 3
}
