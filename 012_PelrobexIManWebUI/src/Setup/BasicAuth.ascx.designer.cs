namespace Pelrobex.IManWebUI.Setup
{
    public partial class BasicAuth
    {
        protected global::System.Web.UI.UpdatePanel GridPanel;

        protected global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl BasicAuthGrid;

        protected global::System.Web.UI.UpdatePanel OuterExceptionPanel;

        protected global::System.Web.UI.WebControls.Label OuterExceptionLabel;

        protected global::Pelrobex.IManWebUI.Setup.ExceptionHandler ExceptionDisplayHandler;
    }
}
