/*
 * Carries keys for one aggregate calculation record with its description, condition and fields;
 * Fields has no initializer and stays null unless set.
 */
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model
{
    public class UpdateAggregateCalcRecordRequest
    {
        public string TransformHash { get; set; }
        public string RecordHash { get; set; }
        public string CalcRecordId { get; set; }
        public string Description { get; set; }
        public string Condition { get; set; }
        public List<FieldMapFieldDto> Fields { get; set; }
    }
}
