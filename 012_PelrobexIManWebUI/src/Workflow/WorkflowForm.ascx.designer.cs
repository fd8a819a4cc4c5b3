namespace Pelrobex.IManWebUI.Workflow
{
    public partial class WorkflowForm
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl HeaderLabel;

        protected global::Pelrobex.IManWebUI.Workflow.EditForm EditForm;

        protected global::Pelrobex.IManWebUI.Workflow.WorkflowNote WorkflowNote;

        protected global::Pelrobex.IManWebUI.Workflow.DocumentViewer DocumentViewer;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl clearButton;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl saveButton;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl postButton;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl printButton;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl acceptButton;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl rejectButton;
    }
}
