using System.Collections.Generic;

using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Design {
	/// <summary>
	/// A palette group, holding an identifier, a display description and the nodes listed under it
	/// in the job designer.
	/// </summary>
	class Palette {
		public string ID { get; set; }
		public string Description { get; set; }
		public List<PaletteNode> Nodes { get; set; }
	}

	/// <summary>
	/// One node a user can drag from the palette, carrying its transform type, its display data and
	/// the assembly it comes from.
	/// </summary>
	class PaletteNode {
		public string ID { get; set; }
		/// <summary>
		/// Node Description
		/// </summary>
		public string Description { get; set; }
		/// <summary>
		/// Transform Type
		/// </summary>
		public TransformTypes TransformType { get; set; }
		/// <summary>
		/// Type
		/// </summary>
		public string FormattedType { get; set; }
		/// <summary>
		/// Sub Type
		/// </summary>
		public int SubType { get; set; }
		/// <summary>
		/// MaxInboundConnections is documented only for entry nodes, so it applies when this flag
		/// is set.
		/// </summary>
		public bool IsEntryNode { get; set; }
		public string Assembly { get; set; }
		/// <summary>
		/// Serialized Image
		/// </summary>
		public string SerializedImage { get; set; }
		/// <summary>
		/// Url
		/// </summary>
		public string Url { get; set; }
		/// <summary>
		/// Max inbound connections permitted for entry node.
		/// </summary>
		public int MaxInboundConnections { get; set; }
	}
}
