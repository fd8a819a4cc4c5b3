namespace Pelrobex.IManWebUI.Test
{
    public partial class WorkflowSetupTest
    {
        protected global::System.Web.UI.WebControls.DropDownList InstanceDropDown;

        protected global::Pelrobex.IManWebUI.WorkflowSetup WorkflowSetup;

        protected global::System.Web.UI.WebControls.Button SaveBtn;
    }
}
