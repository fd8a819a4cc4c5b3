namespace Pelrobex.IManWebUI.Setup
{
    public partial class ProxyServers
    {
        protected global::System.Web.UI.UpdatePanel GridPanel;

        protected global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl ProxyServerGrid;

        protected global::System.Web.UI.WebControls.SqlDataSource ProxyDS;

        protected ExceptionHandler ExceptionDisplayHandler;
    }
}
