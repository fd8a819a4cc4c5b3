/*
 * Defines an enum whose conversion to and from text goes through the type converter named on it.
 */
namespace Pelrobex.Resources
{
using System.ComponentModel;

[TypeConverter(typeof(Pelrobex.Resources.LocalisedEnumConverter))]
public enum DataSetResultProgress
{
    Complete,
    UpdateAvailable,
    PartialResults,
    Queued,
    NotStarted,
    Error
}
}
