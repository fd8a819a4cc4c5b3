/*
 * Lists two throttle choices, 1 and 2, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum HttpThrottle
{
    eNone = 1,
    eLeakyBucket = 2
}
