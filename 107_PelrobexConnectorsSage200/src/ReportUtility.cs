/*
 * Sets a report criterion to a single value by storing that value as both its "_FROM" and "_TO"
 * bounds.
 */
using System.Collections.Generic;

namespace Pelrobex.Connectors.Sage200
{
    class ReportUtility
    {
        public static void SetCriteria(Dictionary<string, object> reportCriteria, string criteriaId, object value)
        {
            // Dictionary.Add throws if either key already exists, so each criterion id can be set
            // only once per dictionary.
            reportCriteria.Add(criteriaId + "_FROM", value);
            reportCriteria.Add(criteriaId + "_TO", value);
        }
    }
}
