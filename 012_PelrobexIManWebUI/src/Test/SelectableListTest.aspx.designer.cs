namespace Pelrobex.IManWebUI.Test
{
    public partial class SelectableListTest
    {
        protected global::System.Web.UI.UpdatePanel UP;

        protected global::Pelrobex.IManWebUI.Controls.SelectableList SelectableListCtl;

        protected global::System.Web.UI.WebControls.Button PostBtn;

        protected global::System.Web.UI.WebControls.Label ValueLabel;
    }
}
