namespace Pelrobex.IManWebUI.Blazor.Components.FieldMapping
{
    /// <summary>
    /// Request raised when a hierarchy tree node is dragged to a new parent.
    /// </summary>
    public class HierarchyReparentRequest
    {
        /// <summary>
        /// The record being moved; NewParentId is the node it was dropped onto.
        /// </summary>
        public string RecordId { get; set; }

        public string NewParentId { get; set; }
    }
}
