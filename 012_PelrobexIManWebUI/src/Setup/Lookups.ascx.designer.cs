namespace Pelrobex.IManWebUI.Setup
{
    public partial class Lookups
    {
        protected global::System.Web.UI.UpdatePanel GridPanel;

        protected global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl LookupsGrid;

        protected global::System.Web.UI.WebControls.SqlDataSource LookupsDS;

        protected global::System.Web.UI.WebControls.SqlDataSource LookupTablesDS;

        protected ExceptionHandler ExceptionDisplayHandler;
    }
}
