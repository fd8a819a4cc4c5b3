/*
 * Carries a flatten setup: the target record id, the parent record ids and three flags.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Model
{
    public class FlattenSetupDto
    {
        public string FlattenToRecordId { get; set; }
        /// <summary>
        /// Starts as an empty list rather than null.
        /// </summary>
        public List<string> ParentRecordIds { get; set; } = new();
        public bool HasChildTransforms { get; set; }
        public bool JoinType { get; set; }
        public bool UseV3Logic { get; set; }
    }
}
