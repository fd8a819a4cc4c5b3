namespace Pelrobex.IManWebUI.Test
{
    public partial class TestPage
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.WebControls.PlaceHolder ScanControlsPlaceHolder;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager PageScriptManager;

        protected global::Syncfusion.Web.UI.WebControls.Tools.GroupBar AdminGroupBar;

        protected global::Syncfusion.Web.UI.WebControls.Tools.GroupBarItem CreatePOItem;

        protected global::Syncfusion.Web.UI.WebControls.Tools.GroupBarItem ApprovePOItem;

        protected global::Syncfusion.Web.UI.WebControls.Tools.GroupBarItem CreateInvoiceItem;

        protected global::Syncfusion.Web.UI.WebControls.Tools.GroupBarItem ApproveInvoiceItem;

        protected global::Trirand.Web.UI.WebControls.JQGrid DetailGrid;
    }
}
