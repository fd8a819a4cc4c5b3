namespace Pelrobex.IManWebUI.Test
{
    public partial class SyncfusionWindow
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager PageScriptManager;

        protected global::Syncfusion.Web.UI.WebControls.Shared.Window ErrorMsgWindow;

        protected global::System.Web.UI.WebControls.Panel WindowOuterPanel;
    }
}
