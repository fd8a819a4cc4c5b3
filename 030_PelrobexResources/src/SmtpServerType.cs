/*
 * Lists three server kinds, 1 to 3, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum SmtpServerType
{
    Smtp = 1,
    Proxied = 2,
    Office365 = 3
}
