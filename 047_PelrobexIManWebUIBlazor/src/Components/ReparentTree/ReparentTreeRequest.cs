namespace Pelrobex.IManWebUI.Blazor.Components.ReparentTree
{
    /// <summary>
    /// Raised by <see cref="ReparentTreeView"/> when the user drags a row onto another row.
    /// <see cref="NewParentId"/> is the new parent of the dragged node. The consumer persists
    /// the move and re-supplies <c>Nodes</c> itself.
    /// </summary>
    public class ReparentTreeRequest
    {
        /// <summary>
        /// Id of the dragged node.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Id of the row it was dropped on, which becomes its new parent.
        /// </summary>
        public string NewParentId { get; set; }
    }
}
