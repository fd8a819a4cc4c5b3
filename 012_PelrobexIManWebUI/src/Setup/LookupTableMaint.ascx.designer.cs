namespace Pelrobex.IManWebUI.Setup
{
    public partial class LookupTableMaint
    {
        protected global::System.Web.UI.UpdatePanel GridPanel;

        protected global::System.Web.UI.WebControls.DropDownList LookupTablesDropDown;

        protected global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl LookupGrid;

        protected global::System.Web.UI.WebControls.SqlDataSource LookupTableDS;

        protected global::System.Web.UI.WebControls.SqlDataSource LookupDS;

        protected ExceptionHandler ExceptionDisplayHandler;
    }
}
