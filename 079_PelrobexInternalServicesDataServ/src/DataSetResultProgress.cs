/*
 * Progress states of a dataset result, whose type conversion goes through ResourceConverter.
 */
using System.ComponentModel;

namespace Pelrobex.InternalServices.DataService.Model
{
    [TypeConverter(typeof(ResourceConverter))]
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
