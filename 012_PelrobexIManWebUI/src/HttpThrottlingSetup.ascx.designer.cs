namespace Pelrobex.IManWebUI
{
    public partial class HttpThrottlingSetup
    {
        protected global::System.Web.UI.WebControls.DropDownList ThottleTypeDD;

        protected global::Pelrobex.IManWebUI.Controls.NumericTextbox HttpStatusCodeTextBox;

        protected global::Pelrobex.IManWebUI.Controls.NumericTextbox ReqestsPerSecondTextBox;
    }
}
