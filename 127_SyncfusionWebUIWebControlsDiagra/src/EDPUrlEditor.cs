/*
 * Sets the design-time URL picker's dialog caption and file filter to .edp files, with an
 * all-files option.
 */
using System.Web.UI.Design ; 


namespace Syncfusion.Web.UI.WebControls.Diagram
{
	/// <summary>
	/// Designer for palette file
	/// </summary>
	internal class EDPUrlEditor: UrlEditor
	{
		#region Properties
		protected override string Filter
		{
			get
			{
				return "Diagram Files (*.edp)|*.edp|All Files (*.*)|*.*";
			}
		}
		protected override string Caption
		{
			get
			{
				return "Select Palette File";
			}
		}
		#endregion
	}

}
