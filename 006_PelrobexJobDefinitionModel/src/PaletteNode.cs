using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Model
{
    /// <summary>
    /// Palette Node
    /// </summary>
    public class PaletteNode
    {
        /// <summary>
        /// Node type settings copied onto a Transform when the node is placed on the diagram.
        /// </summary>
        public string ID { get; set; }
        public string Description { get; set; }
        public TransformTypes TransformType { get; set; }
        public string FormattedType { get; set; }
        public int SubType { get; set; }
        public bool IsEntryNode { get; set; }
        public string Assembly { get; set; }
        public string Url { get; set; }
        /// <summary>The node's icon as SVG text (the WebForms designer embeds its icons).</summary>
        public string SerializedImage { get; set; }
        /// <summary>
        /// Caps how many connections can lead into a node of this type.
        /// </summary>
        public int MaxInboundConnections { get; set; }
    }
}
