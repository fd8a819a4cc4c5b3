namespace Pelrobex.IManWebUI.Blazor.Components.ReparentTree
{
    /// <summary>
    /// Raised by <see cref="ReparentTreeView"/> when a row's checkbox is clicked. The consumer
    /// applies <see cref="Checked"/> to its backing model and re-supplies <c>Nodes</c>.
    /// </summary>
    public class ReparentTreeCheckRequest
    {
        /// <summary>
        /// Id of the node whose checkbox changed.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// New checkbox state taken from the change event.
        /// </summary>
        public bool Checked { get; set; }
    }
}
