namespace Pelrobex.IManWebUI.Test
{
    public partial class TestHarness
    {
        protected global::System.Web.UI.WebControls.PlaceHolder ScanControlsPlaceHolder;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager PageScriptManager;

        protected global::Syncfusion.Web.UI.WebControls.Shared.WaitingPopup PopUp;

        protected global::System.Web.UI.WebControls.ImageButton PreferencesImage;

        protected global::System.Web.UI.WebControls.ImageButton LogoutImage;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder MainContentPlaceHolder;
    }
}
