/*
 * Eight frequencies are numbered from 0, so the default value is Now.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum JobScheduleFrequency
{
    Now = 0,
    BySecond = 1,
    ByMinute = 2,
    Hourly = 3,
    Daily = 4,
    Weekly = 5,
    Monthly = 6,
    Yearly = 7
}
