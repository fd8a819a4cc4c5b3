namespace Pelrobex.IManWebUI.Test
{
	public partial class ErrorReportTest
	{
		protected global::Pelrobex.IManWebUI.ErrorReport ErrorReport;

		protected global::System.Web.UI.UpdatePanel BtnUpdatePanel;

		protected global::System.Web.UI.WebControls.TextBox MsgCntTBox;

		protected global::System.Web.UI.WebControls.TextBox MsgLengthTBox;

		protected global::System.Web.UI.WebControls.CheckBox CallFromClientChkBox;

		protected global::System.Web.UI.WebControls.Button OpenSingleMsgBtn;

		protected global::System.Web.UI.WebControls.Button OpenMultiMsgBtn;
	}
}
