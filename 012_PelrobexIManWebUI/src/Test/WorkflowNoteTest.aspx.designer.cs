namespace Pelrobex.IManWebUI.Test
{
    public partial class WorkflowNoteTest
    {
        protected global::Pelrobex.IManWebUI.Workflow.WorkflowNote WorkflowNote;
    }
}
