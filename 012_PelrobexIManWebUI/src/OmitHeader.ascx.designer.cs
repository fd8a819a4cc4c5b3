namespace Pelrobex.IManWebUI
{
    public partial class OmitHeader
    {
        protected global::System.Web.UI.WebControls.Panel OmitHeaderPanel;

        protected global::System.Web.UI.WebControls.CheckBox OmitHeaderCheckBox;
    }
}
