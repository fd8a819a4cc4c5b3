namespace Pelrobex.IManWebUI.Setup
{
    public partial class SchedulingOptions
    {
        protected global::System.Web.UI.UpdatePanel SchedulingwOptionUpdatePanel;

        protected global::System.Web.UI.WebControls.CheckBox PauseSchedulesChkBox;
    }
}
