namespace Pelrobex.IManWebUI
{
    public partial class Sidebar
    {
        protected global::System.Web.UI.WebControls.Image LogoImage;

        protected global::System.Web.UI.WebControls.Image LogoTextImage;

        protected global::System.Web.UI.WebControls.LinkButton LogoutButton;
    }
}
