namespace Pelrobex.IManWebUI
{
    public partial class HttpPagingSetup
    {
        protected global::System.Web.UI.WebControls.DropDownList PagingTypeDD;

        protected global::Pelrobex.IManWebUI.Controls.NumericTextbox PagingStartTextBox;

        protected global::System.Web.UI.WebControls.TextBox PagingPathTextBox;

        protected global::Pelrobex.IManWebUI.Controls.NumericTextbox PagingIncrementTextBox;

        protected global::System.Web.UI.WebControls.TextBox PageIncrementPathTextBox;

        protected global::System.Web.UI.WebControls.TextBox EndOfRequestTextBox;
    }
}
