using Pelrobex.JobDefinition.Revisioning;

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// Outcome of applying a user's schema changes: the number of revisions applied and the revisions propagated
    /// to consumers.
    /// </summary>
    public class SchemaChangeApplyResult
    {
        public int AppliedCount
        {
            get;
            set;
        }

        public RevisionList PropagatedRevisions
        {
            get;
            set;
        } = new RevisionList();

        /// <summary>
        /// True only when at least one revision reached consumers; AppliedCount alone does not set
        /// it.
        /// </summary>
        public bool Propagated => PropagatedRevisions.Count > 0;
    }
}
