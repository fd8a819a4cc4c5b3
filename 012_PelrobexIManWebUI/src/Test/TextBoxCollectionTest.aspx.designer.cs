namespace Pelrobex.IManWebUI.Test
{
    public partial class TextBoxCollectionTest
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel;

        protected global::Pelrobex.IManWebUI.Controls.TextBoxCollectionCtl TextBoxCollectionCtl;

        protected global::System.Web.UI.WebControls.Button PostBtn;

        protected global::System.Web.UI.WebControls.Label ValueLabel;
    }
}
