using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model
{
    //Transform setups are things like sort order (priority), and audit (etc.)
    public class TransformSetupModel
    {
        /// <summary>
        /// Priority is read together with SiblingCount, so its meaning depends on the sibling set.
        /// </summary>
        public int Priority { get; set; } //sort order of this transform compared to siblings
        public int SiblingCount { get; set; } //the number of siblings
        public AuditDefinitionDto Audit { get; set; }
        public List<ReportGroupModel> ReportGroups { get; set; }
        public string TransformId { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// Counters are plain strings here, separate from the Audit definition itself.
        /// </summary>
        public List<string> AuditCounters { get; set; }
    }
}
