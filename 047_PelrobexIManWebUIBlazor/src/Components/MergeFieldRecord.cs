/*
 * Groups a record id with its list of merge fields; the parameterless constructor leaves both
 * null.
 */
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Components
{
    public class MergeFieldRecord
    {
        public string RecordId { get; set; }
        public List<MergeField> Fields { get; set; }
    
        public MergeFieldRecord()
        {
        }

        public MergeFieldRecord(string recordId, List<MergeField> fields)
        {
            RecordId = recordId;
            Fields = fields;
        }
}
}
