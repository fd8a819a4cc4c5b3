namespace Pelrobex.IManWebUI.Setup
{
    public partial class DBConnections
    {
        protected global::System.Web.UI.UpdatePanel GridPanel;

        protected global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl DBConnectionsGrid;

        protected ExceptionHandler ExceptionDisplayHandler;
    }
}
