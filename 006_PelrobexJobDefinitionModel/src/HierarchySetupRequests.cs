using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model
{
    /// <summary>
    /// Hierarchy Setup request handling
    /// </summary>
    public class AddHierarchyRecordRequest
    {
        /// <summary>
        /// All hierarchy requests name the target transform by its hash rather than by its
        /// transform id.
        /// </summary>
        public string TransformHash { get; set; }
        public string RecordId { get; set; }
        /// <summary>
        /// Names an existing record by its RecordId, so the parent must already be in the
        /// hierarchy.
        /// </summary>
        public string ParentRecordId { get; set; }
    }

    /// <summary>
    /// Removes the record named by RecordId from the hierarchy of the transform named by
    /// TransformHash.
    /// </summary>
    public class DeleteHierarchyRecordRequest
    {
        public string TransformHash { get; set; }
        public string RecordId { get; set; }
    }

    /// <summary>
    /// Moves a record under a different parent; the new parent is expected to be one of
    /// HierarchySetupDto.ReparentTargets.
    /// </summary>
    public class ReparentHierarchyRecordRequest
    {
        public string TransformHash { get; set; }
        public string RecordId { get; set; }
        public string NewParentRecordId { get; set; }
    }

    /// <summary>
    /// Changes a record's id, so any ParentRecordId that held the old id refers to a record that is
    /// no longer present under that name.
    /// </summary>
    public class RenameHierarchyRecordRequest
    {
        public string TransformHash { get; set; }
        public string RecordId { get; set; }
        public string NewRecordId { get; set; }
    }

    public class UpdateHierarchySetupRequest
    {
        public string TransformHash { get; set; }

        /// <summary>
        /// Updating to the new schema definition, none is the existing schema
        /// </summary>
        public string HierarchyFromRecordId { get; set; }
        /// <summary>
        /// Copy children on update from record token
        /// </summary>
        public string CopyChildrenToRecordId { get; set; }
    }

    /// <summary>
    /// Full hierarchy state for one transform, sent to the editor; the request classes above each
    /// change one part of it.
    /// </summary>
    public class HierarchySetupDto
    {
        public string TransformHash { get; set; }

        /// <summary>
        /// Updating to the new schema definition, none is the existing schema
        /// </summary>
        public string HierarchyFromRecordId { get; set; }
        /// <summary>
        /// Copy children on update from record token
        /// </summary>
        public string CopyChildrenToRecordId { get; set; }

        /// <summary>
        /// Can change the from definition
        /// </summary>
        public bool CanChangeHierarchyFrom { get; set; }

        /// <summary>
        /// Whether the from lavel can have children
        /// </summary>
        public bool MakeFromHasChildren { get; set; }

        /// <summary>
        /// List of hierarchy records defined 
        /// </summary>
        public List<HierarchyRecordDto> Records { get; set; } = new();

        /// <summary>
        /// The Reparent targets, i.e all record mappings that can be target parents
        /// </summary>
        public List<string> ReparentTargets { get; set; }

        /// <summary>
        /// The hierarchy SchemaDefinition token
        /// </summary>
        public string SchemaDefinitionToken { get; set; }

        /// <summary>
        /// The hashes of child transforms of this hierarchy
        /// </summary>
        public List<string> ChildTransformHashes { get; set; }

        /// <summary>
        /// Whether the transform has any child transforms
        /// </summary>
        public bool HasChildTransforms { get; set; }
    }

    /// <summary>
    /// One record in the hierarchy; ParentRecordId links records into a tree by RecordId, not by
    /// RecordHash.
    /// </summary>
    public class HierarchyRecordDto
    {
        public string RecordId { get; set; }
        public string RecordHash { get; set; }
        public string ParentRecordId { get; set; }
        /// <summary>
        /// Set when the record comes from the parent transform rather than being defined here.
        /// </summary>
        public bool IsParentSourced { get; set; }
        public bool IsInherited { get; set; }
    }
}
