namespace Pelrobex.IManWebUI.Test
{
    public partial class FormViewerTest
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager ScriptMgr;

        protected global::Pelrobex.IManWebUI.Workflow.FormViewer FormViewer;
    }
}
