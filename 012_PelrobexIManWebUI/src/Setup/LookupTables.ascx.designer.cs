namespace Pelrobex.IManWebUI.Setup
{
    public partial class LookupTables
    {
        protected global::System.Web.UI.UpdatePanel GridUpdatePanel;

        protected global::System.Web.UI.WebControls.Panel GridPanel;

        protected global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl LookupTablesGrid;

        protected global::System.Web.UI.WebControls.Panel LookupSetupPanel;

        protected global::System.Web.UI.UpdatePanel LookupTableSetupUpdatePanel;

        protected global::System.Web.UI.WebControls.TextBox LookupTablesIdTB;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator TextFieldDelimiterFldValidator;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator TransformIdTBValidator;

        protected global::System.Web.UI.WebControls.TextBox DescriptionTB;

        protected global::System.Web.UI.WebControls.TextBox LookupResultLabelTB;

        protected global::System.Web.UI.UpdatePanel ExceptionPanel;

        protected global::System.Web.UI.WebControls.Label ExceptionLabel;

        protected LookupTableDynamicFldSetup DynamicFieldSetup;

        protected global::System.Web.UI.WebControls.Button SaveLookupButton;

        protected global::System.Web.UI.WebControls.Button CancelLookupButton;

        protected LookupTableSecurity LookupSecurity;

        protected global::System.Web.UI.WebControls.SqlDataSource LookupTablesDS;

        protected global::System.Web.UI.WebControls.SqlDataSource LookupValuesDS;

        protected ExceptionHandler ExceptionDisplayHandler;
    }
}
