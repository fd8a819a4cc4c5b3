namespace Pelrobex.IManWebUI.Setup
{
    public partial class CustomPropertySetsSetup
    {
        protected global::System.Web.UI.WebControls.HiddenField CustomPropertySetId;

        protected global::System.Web.UI.WebControls.Button CustomPropertySetIdButton;
    }
}
