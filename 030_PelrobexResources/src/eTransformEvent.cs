/*
 * Lists two transform events, 1 and 2, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum eTransformEvent
{
    eTransformEventStart = 1,
    eTransformEventEnd = 2
}
