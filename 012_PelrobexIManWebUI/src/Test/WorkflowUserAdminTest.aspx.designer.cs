namespace Pelrobex.IManWebUI.Test
{
    public partial class WorflowUserAdminTest
    {
        protected global::Pelrobex.IManWebUI.Workflow.WorkflowUsers WorkflowUsers;
    }
}
