/*
 * Lists four job events, numbered 1 to 4, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum eJobEvent
{
    eJobEventStart = 1,
    eJobEventSucessEnd = 2,
    eJobEventFailureEnd = 3,
    eJobEventNoData = 4
}
