namespace Pelrobex.IManWebUI
{
    public partial class SaveCallBackControl
    {
        protected global::System.Web.UI.UpdatePanel SaveCallbackHiddenUpdatePanel;

        protected global::System.Web.UI.WebControls.HiddenField SaveCallbackHiddenField;
    }
}
