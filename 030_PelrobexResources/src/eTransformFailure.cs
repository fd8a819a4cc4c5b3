/*
 * Lists two failure choices, 1 and 2, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum eTransformFailure
{
    eTransformFailureAbort = 1,
    eTransformFailureContinue = 2
}
