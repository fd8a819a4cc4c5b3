namespace Pelrobex.IManWebUI.Setup
{
    public partial class CommonFunctions
    {
        protected global::System.Web.UI.UpdatePanel GridPanel;

        protected global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl CommonFunctionsGrid;

        protected ExceptionHandler ExceptionDisplayHandler;
    }
}
