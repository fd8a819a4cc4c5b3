namespace Pelrobex.IManWebUI.Setup
{
    public partial class MailOAuthSetup
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager PageScriptManager;

        protected global::System.Web.UI.UpdatePanel AuthBtnUpdatePanel;
    }
}
