namespace Pelrobex.IManWebUI.Workflow
{
    public partial class WorkflowNote
    {
        protected global::System.Web.UI.WebControls.Panel OuterPanel;

        protected global::System.Web.UI.WebControls.Panel ConverationPanel;

        protected global::System.Web.UI.WebControls.Panel CommentEntryPanel;

        protected global::System.Web.UI.WebControls.TextBox CommentTb;
    }
}
