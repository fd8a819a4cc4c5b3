/*
 * Data for one row of the visualisation: its own label, an optional target label, whether it is
 * mapped, and how deep it sits in the tree.
 */
namespace Pelrobex.IManWebUI.Blazor.Components.Visualisation
{
    public class TransactionVisualisationNode
    {
        private string? label;
        private string? mappedLabel;
        private bool mapped;
        private int depth;

        public string? Label { get => label; set => label = value; }

        public string? MappedLabel { get => mappedLabel; set => mappedLabel = value; }

        public bool Mapped { get => mapped; set => mapped = value; }

        public int Depth { get => depth; set => depth = value; }
    }
}
