namespace Pelrobex.IManWebUI.Setup
{
    public partial class CustomPropertiesSetup
    {
        protected global::System.Web.UI.WebControls.Button SaveRtnBtn;
    }
}
