using Pelrobex.JobDefinition.Revisioning;

namespace Pelrobex.JobDefinition.FieldMaps
{
    /// <summary>
    /// The options of a field map save.
    /// </summary>
    public class FieldMapSaveOptions
    {
        /// <summary>
        /// Whether to force the save.
        /// </summary>
        public bool Force
        {
            get;
            set;
        }

        /// <summary>
        /// Whether the saved document is returned in the result.
        /// </summary>
        public bool ReturnCanonical
        {
            get;
            set;
        }

        /// <summary>
        /// The new record to save as, if any.
        /// </summary>
        public RecordRevision NewRecord
        {
            get;
            set;
        }

        /// <summary>
        /// Whether revisions are propagated. True by default.
        /// </summary>
        public bool PropagateRevisions
        {
            get;
            // Callers must set this to false explicitly to stop propagation.
            set;
        } = true;
    }

    /// <summary>
    /// The results of a field map save.
    /// </summary>
    public class FieldMapSaveResult
    {
        /// <summary>Whether the save happened.</summary>
        public bool Saved
        {
            get;
            set;
        }

        /// <summary>
        /// Messages about destructive changes pending for the save.
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<string>
                PendingDestructiveMessages
        {
            get;
            // Starts as an empty list, never null, unless a caller assigns null.
            set;
        } = new System.Collections.Generic.List<string>();

        /// <summary>
        /// The revisions resulting from the save.
        /// </summary>
        public Pelrobex.JobDefinition.Revisioning.RevisionList Revisions
        {
            get;
            set;
        }

        /// <summary>
        /// Whether the record was renamed by the save.
        /// </summary>
        public bool RecordRenamed
        {
            get;
            set;
        }

        /// <summary>
        /// The saved document, when requested via
        /// <see cref="FieldMapSaveOptions.ReturnCanonical"/>.
        /// </summary>
        public FieldMapDocument Canonical
        {
            get;
            set;
        }
    }
}
