/*
 * Progress states for a data set result, with fixed numeric values, converted through
 * ResourceConverter.
 */
using System.ComponentModel;

namespace Pelrobex.DataService.Model
{
    [TypeConverter( typeof(ResourceConverter) )]
	public enum DataSetResultProgress
    {
		Complete = 0,
		UpdateAvailable = 1,
		PartialResults = 2,
		Queued = 3,
		NotStarted = 4,
		Error = 5
    }
}
