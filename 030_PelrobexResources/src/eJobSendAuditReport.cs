/*
 * Lists four audit report policies, 1 to 4, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum eJobSendAuditReport
{
    eSendAlways = 1,
    eSendWhenData = 2,
    eSendOnlyOnError = 3,
    eSendNever = 4
}
