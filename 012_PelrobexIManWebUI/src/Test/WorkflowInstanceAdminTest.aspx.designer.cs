namespace Pelrobex.IManWebUI.Test
{
    public partial class WorkflowInstanceAdminTest
    {
        protected global::System.Web.UI.WebControls.DropDownList WorkflowInstanceDropDown;

        protected global::Pelrobex.IManWebUI.Workflow.InstanceAdmin WorkflowInstanceAdmin;
    }
}
