namespace Pelrobex.IManWebUI.Blazor.Components.FieldMapping
{
    /// <summary>
    /// A hierarchy record offered as a parent choice, carrying its stored record id and a
    /// display label.
    /// </summary>
    public class RecordOption
    {
        /// <summary>
        /// The stored id sent back on selection; Label is only shown.
        /// </summary>
        public string Id { get; set; }

        public string Label { get; set; }
    }
}
