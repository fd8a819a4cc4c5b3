namespace Pelrobex.IManWebUI.Test
{
    public partial class SaveCallbackTest
    {
        protected global::System.Web.UI.WebControls.TextBox CtlTestTxtBox;

        protected SaveCallBackControl SaveCallbackCtl;

        protected global::System.Web.UI.UpdatePanel BtnUpdatePanel;

        protected global::System.Web.UI.WebControls.Button OpenBtn;

        protected global::System.Web.UI.WebControls.Label SaveCallBackResultLbl;
    }
}
