namespace Pelrobex.IManWebUI
{
    public partial class IntManAdmin
    {
        protected global::System.Web.UI.WebControls.PlaceHolder ScanControlsPlaceHolder;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager PageScriptManager;

        protected global::System.Web.UI.WebControls.Label LicenseStatusLabel;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder MainContentPlaceHolder;
    }
}
