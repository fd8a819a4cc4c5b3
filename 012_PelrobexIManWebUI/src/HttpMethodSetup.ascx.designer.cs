namespace Pelrobex.IManWebUI
{
    public partial class HttpMethodSetup
    {
        protected global::System.Web.UI.WebControls.DropDownList HttpMethodDD;
    }
}
