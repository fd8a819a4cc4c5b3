namespace Pelrobex.IManWebUI.Workflow
{
    public partial class FormViewerPage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.ScriptManager ScriptManager1;
        protected FormViewer FormViewer;
    }
}
