namespace Pelrobex.IManWebUI
{
	public partial class WorkflowSetup
	{
		protected global::System.Web.UI.UpdatePanel WorkflowSetupUpdatePanel;

		protected global::System.Web.UI.WebControls.Panel WorkflowSetupPanel;

		protected global::System.Web.UI.WebControls.CheckBox EnabledChkBox;

		protected global::System.Web.UI.WebControls.CheckBox ActiveChkBox;

		protected global::System.Web.UI.WebControls.TextBox NameTextBox;

		protected global::System.Web.UI.WebControls.DropDownList CaptureTypeDropDown;

		protected global::System.Web.UI.WebControls.TextBox FilterTextBox;

		protected global::System.Web.UI.WebControls.DropDownList WorkflowDefDropDown;

		protected global::System.Web.UI.UpdatePanel FieldMappingGridUpdatePanel;

		protected global::System.Web.UI.WebControls.Panel HeirarchicalSelectionPanel;

		protected global::System.Web.UI.WebControls.DropDownList TransactionIdentifierDropDown;

		protected global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl FieldMappingGrid;
	}
}
