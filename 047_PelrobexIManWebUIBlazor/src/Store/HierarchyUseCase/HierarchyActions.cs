using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.HierarchyUseCase
{
    // Load dispatched when the Hierarchy editor tab is opened for a given transform
    public class LoadHierarchySetupAction
    {
        /// <summary>
        /// Hash of the transform whose hierarchy setup is fetched; the result comes back keyed by
        /// the same hash.
        /// </summary>
        public string TransformHash { get; }
        public LoadHierarchySetupAction(string transformHash) => TransformHash = transformHash;
    }

    // Dispatched by the effect on successful GET
    public class HierarchySetupLoadedAction
    {
        /// <summary>
        /// Same hash as the request, so the reducer updates the matching entry in Entries.
        /// </summary>
        public string TransformHash { get; }
        /// <summary>
        /// Full setup returned by the server; effects dispatch this after every record operation as
        /// well, so it replaces rather than merges.
        /// </summary>
        public HierarchySetupDto Setup { get; }
        public HierarchySetupLoadedAction(string transformHash, HierarchySetupDto setup)
        {
            TransformHash = transformHash;
            Setup = setup;
        }
    }

    // Dispatched by the effect on any failure
    public class HierarchySetupFailureAction
    {
        public string TransformHash { get; }
        /// <summary>
        /// Exception message only; no status code or response body is carried.
        /// </summary>
        public string ErrorMessage { get; }
        public HierarchySetupFailureAction(string transformHash, string errorMessage)
        {
            TransformHash = transformHash;
            ErrorMessage = errorMessage;
        }
    }

    // Add a new record to the hierarchy
    public class AddHierarchyRecordAction
    {
        public string TransformHash { get; }
        public string RecordId { get; }
        /// <summary>
        /// Null adds the record at root level rather than under a parent.
        /// </summary>
        public string ParentRecordId { get; }  // null = root record

        public AddHierarchyRecordAction(string transformHash, string recordId, string parentRecordId)
        {
            TransformHash = transformHash;
            RecordId = recordId;
            ParentRecordId = parentRecordId;
        }
    }

    // Delete a record and reassign its children to the deleted record's parent.
    public class DeleteHierarchyRecordAction
    {
        public string TransformHash { get; }
        /// <summary>
        /// Any children of this record are moved to its parent on the server, not deleted with it.
        /// </summary>
        public string RecordId { get; }

        public DeleteHierarchyRecordAction(string transformHash, string recordId)
        {
            TransformHash = transformHash;
            RecordId = recordId;
        }
    }

    // Change the parent of a record
    public class ReparentHierarchyRecordAction
    {
        public string TransformHash { get; }
        public string RecordId { get; }
        /// <summary>
        /// Null promotes the record to root level.
        /// </summary>
        public string NewParentRecordId { get; }  // null = promote to root

        public ReparentHierarchyRecordAction(string transformHash, string recordId, string newParentRecordId)
        {
            TransformHash = transformHash;
            RecordId = recordId;
            NewParentRecordId = newParentRecordId;
        }
    }

    // Rename a record and reassign any children to the new id.
    public class RenameHierarchyRecordAction
    {
        public string TransformHash { get; }
        public string RecordId { get; }
        /// <summary>
        /// Children pointing at RecordId are reassigned to this id, so parent links stay valid
        /// after the rename.
        /// </summary>
        public string NewRecordId { get; }

        public RenameHierarchyRecordAction(string transformHash, string recordId, string newRecordId)
        {
            TransformHash = transformHash;
            RecordId = recordId;
            NewRecordId = newRecordId;
        }
    }

    // Edit the top-level hierarchy setup properties
    public class UpdateHierarchySetupAction
    {
        public string TransformHash { get; }
        public string HierarchyFromRecordId { get; }
        public string CopyChildrenToRecordId { get; }

        public UpdateHierarchySetupAction(string transformHash, string hierarchyFromRecordId, string copyChildrenToRecordId)
        {
            TransformHash = transformHash;
            HierarchyFromRecordId = hierarchyFromRecordId;
            CopyChildrenToRecordId = copyChildrenToRecordId;
        }
    }
}
