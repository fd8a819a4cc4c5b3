namespace Pelrobex.IManWebUI
{
    public partial class DescriptionControl
    {
        protected global::System.Web.UI.WebControls.TextBox DescriptionTextBox;
    }
}
