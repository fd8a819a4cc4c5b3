namespace Pelrobex.IManWebUI
{
    public partial class EditableListBox
    {
        protected global::System.Web.UI.WebControls.Panel EditableListBoxPanel;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl NameText;

        protected global::System.Web.UI.WebControls.TextBox EditTextBox;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl HelpText;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator EditDynListBoxValidator;

        protected global::Pelrobex.IManWebUI.Controls.DynamicListBox EditDynListBox;

        protected global::System.Web.UI.WebControls.Button AddButton;

        protected global::System.Web.UI.WebControls.Button EditButton;

        protected global::System.Web.UI.WebControls.Button RemoveButton;

        protected global::System.Web.UI.WebControls.Button MoveUpButton;

        protected global::System.Web.UI.WebControls.Button MoveDownButton;
    }
}
