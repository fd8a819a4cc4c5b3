namespace Pelrobex.IManWebUI.Blazor.Components.FieldMapping
{
    /// <summary>
    /// Request raised when a hierarchy tree node is renamed to a new record key value.
    /// </summary>
    public class HierarchyRenameRequest
    {
        /// <summary>
        /// Current record id; NewRecordId is the replacement key value.
        /// </summary>
        public string RecordId { get; set; }

        public string NewRecordId { get; set; }
    }
}
