namespace Pelrobex.IManWebUI.Test
{
    public partial class TestForm
    {
        protected global::System.Web.UI.WebControls.PlaceHolder ScanControlsPlaceHolder;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager PageScriptManager;

        protected global::Pelrobex.IManWebUI.Workflow.DocumentViewer Viewer;
    }
}
