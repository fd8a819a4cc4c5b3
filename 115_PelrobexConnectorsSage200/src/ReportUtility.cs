/*
 * Adds a criterion as a range whose _FROM and _TO bounds are the same value.
 */
using System.Collections.Generic;

namespace Pelrobex.Connectors.Sage200
{
    internal class ReportUtility
    {

        public static void SetCriteria(Dictionary<string, object> reportCriteria, string criteriaId, object value)
        {
            // Dictionary.Add throws on duplicate keys, so setting the same criterion twice fails.
            reportCriteria.Add(criteriaId + "_FROM", value);
            reportCriteria.Add(criteriaId + "_TO", value);
        }
    }
}
