/*
 * Lists two mail server kinds, 1 and 2, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum EMailServerType
{
    POP3 = 1,
    IMAP = 2
}
