/*
 * Shared suffixes for the IDs of the hidden fields that hold the document ID and the palette ID.
 */
namespace Syncfusion.Web.UI.WebControls.Diagram
{
	internal class DiagramConstants
	{
		#region Public constants
		public const string DocumentIdHiddenFieldIdSuffix = "_DocumentIdHiddenField";
		public const string PaletteIdHiddenFieldIdSuffix = "_PaletteIdHiddenField";
		#endregion
	}
}
