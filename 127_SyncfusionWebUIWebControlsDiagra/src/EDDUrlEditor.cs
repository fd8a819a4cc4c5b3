using System.Web.UI.Design;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
	/// <summary>
	/// Design-time URL editor for selecting diagram files.
	/// </summary>
	internal class EDDUrlEditor : UrlEditor
	{
		/// <summary>
		/// Caption and Filter feed the standard UrlEditor dialog; the filter lists .edd files first
		/// so they are the default choice.
		/// </summary>
		protected override string Caption{get {return "Select Diagram File";}}
		protected override string Filter{get {return "Diagram Files (*.edd)|*.edd|All Files (*.*)|*.*";}}
	}
}
