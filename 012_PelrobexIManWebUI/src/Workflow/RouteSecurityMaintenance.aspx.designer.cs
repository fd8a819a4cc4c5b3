namespace Pelrobex.IManWebUI.Workflow
{
    public partial class RouteSecurityMaintenance
    {
        protected global::System.Web.UI.WebControls.DropDownList WorkflowDefDD;

        protected global::System.Web.UI.WebControls.TextBox NewRuleTextBox;

        protected global::System.Web.UI.WebControls.Button AddRuleButton;

        protected global::Pelrobex.IManWebUI.Controls.DynamicListBox WorkflowRuleDD;

        protected global::System.Web.UI.WebControls.Panel WorkflowRulePanel;

        protected global::System.Web.UI.WebControls.TextBox RuleConditionTextBox;

        protected global::Trirand.Web.UI.WebControls.JQGrid RouteGrid;

        protected global::Trirand.Web.UI.WebControls.JQGrid AttributesGrid;

        protected global::Trirand.Web.UI.WebControls.JQGrid SecurityGrid;

        protected global::System.Web.UI.WebControls.DropDownList UserDropDownList;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl saveButton;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl deleteButton;
    }
}
