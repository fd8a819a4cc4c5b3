namespace Pelrobex.IManWebUI
{
    public partial class DetectScreen
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager PageScriptManager;
    }
}
