namespace Pelrobex.IManWebUI.Test
{
    public partial class DeleteConfirmButtonTest
    {
        protected SaveCallBackControl SaveCallbackCtl;

        protected global::Pelrobex.IManWebUI.Controls.DeleteWithConfirmButton DeleteButton;

        protected global::System.Web.UI.UpdatePanel PostBackEventPanel;

        protected global::System.Web.UI.WebControls.TextBox PostBackEvent;
    }
}
