namespace Pelrobex.IManWebUI.Workflow
{
    public partial class DefinitionAdmin
    {
        protected global::Pelrobex.IManWebUI.Controls.DynamicListBox ExistingDefinitionsListBox;

        protected global::System.Web.UI.WebControls.TextBox IdTextBox;

        protected global::System.Web.UI.WebControls.TextBox DescTextBox;

        protected global::System.Web.UI.WebControls.CheckBox RuleSecurityChkBox;

        protected global::System.Web.UI.WebControls.TextBox RuleSelectNameTextBox;

        protected global::Trirand.Web.UI.WebControls.JQGrid AttributeGrid;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl newButton;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl saveButton;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl deleteButton;
    }
}
