/*
 * Lists three error actions, numbered 1 to 3, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum eTransformErrorAction
{
    eTransformErrorActionAbort = 1,
    eTransformErrorActionRejectRecord = 2,
    eTransformErrorActionContinue = 3
}
