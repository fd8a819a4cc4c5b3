namespace Pelrobex.IManWebUI
{
	public partial class ErrorReport
	{
		protected global::Syncfusion.Web.UI.WebControls.Shared.Window ErrorMsgWindow;

		protected global::System.Web.UI.WebControls.Panel WindowOuterPanel;
	}
}
