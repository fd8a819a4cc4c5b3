namespace Pelrobex.IManWebUI.Workflow
{
    public partial class WorkflowUI
    {
        protected System.Web.UI.WebControls.PlaceHolder ScanControlsPlaceHolder;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.ScriptManager PageScriptManager;
        protected Syncfusion.Web.UI.WebControls.Tools.TabStrip PageOptionsTabStrip;
        protected Syncfusion.Web.UI.WebControls.Tools.TabStripItem DesignTabItem;
        protected Syncfusion.Web.UI.WebControls.Tools.TabStripItem ScheduleTabItem;
        protected Syncfusion.Web.UI.WebControls.Tools.TabStripItem SetupTabItem;
        protected Syncfusion.Web.UI.WebControls.Tools.TabStripItem WorkflowTabItem;
        protected System.Web.UI.WebControls.Panel WaitingControlPanel;
        protected Syncfusion.Web.UI.WebControls.Shared.WaitingPopup PopUp;
        protected System.Web.UI.WebControls.ImageButton PreferencesImage;
        protected System.Web.UI.WebControls.ImageButton LogoutImage;
        protected System.Web.UI.WebControls.ContentPlaceHolder MainContentPlaceHolder;
    }
}
