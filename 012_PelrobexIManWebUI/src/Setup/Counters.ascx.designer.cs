namespace Pelrobex.IManWebUI.Setup
{
    public partial class Counters
    {
        protected global::System.Web.UI.UpdatePanel GridPanel;

        protected global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl CountersGrid;

        protected global::System.Web.UI.WebControls.SqlDataSource CountersDS;

        protected ExceptionHandler ExceptionDisplayHandler;
    }
}
