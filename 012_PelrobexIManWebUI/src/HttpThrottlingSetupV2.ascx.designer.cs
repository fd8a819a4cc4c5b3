namespace Pelrobex.IManWebUI
{
    public partial class HttpThrottlingSetupV2
    {
        protected global::System.Web.UI.WebControls.DropDownList ThottleTypeDD;

        protected global::Pelrobex.IManWebUI.Controls.NumericTextbox RequestPerSecondTB;
    }
}
