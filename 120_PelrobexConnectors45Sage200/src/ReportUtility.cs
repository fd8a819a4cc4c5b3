/*
 * Expands one criterion into a _FROM and _TO pair holding the same value, so the range selects one
 * value.
 */
namespace Pelrobex.Connectors45.Sage200
{
    using System.Collections.Generic;

    class ReportUtility
    {
        public static void SetCriteria(Dictionary<string, object> reportCriteria, string criteriaId, object value)
        {
            reportCriteria.Add(criteriaId + "_FROM", value);
            reportCriteria.Add(criteriaId + "_TO", value);
        }
    }
}
