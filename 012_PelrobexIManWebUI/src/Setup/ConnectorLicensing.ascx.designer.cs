namespace Pelrobex.IManWebUI.Setup
{
    public partial class ConnectorLicensing
    {
        protected global::System.Web.UI.UpdatePanel GridPanel;

        protected global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl ConnectorGrid;

        protected global::Pelrobex.IManWebUI.Setup.ExceptionHandler ExceptionDisplayHandler;
    }
}
