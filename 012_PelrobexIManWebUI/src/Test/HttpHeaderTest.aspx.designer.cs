namespace Pelrobex.IManWebUI.Test
{
    public partial class HttpHeaderTest
    {
        protected global::System.Web.UI.UpdatePanel UP;

        protected global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl HttpHeaderCtl;

        protected global::System.Web.UI.WebControls.Button PostBtn;

        protected global::System.Web.UI.WebControls.Label ValueLabel;
    }
}
