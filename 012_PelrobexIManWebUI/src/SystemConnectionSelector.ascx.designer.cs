namespace Pelrobex.IManWebUI
{
    public partial class SystemConnectionSelector
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel;

        protected global::System.Web.UI.WebControls.DropDownList SystemTypeDD;

        protected global::Pelrobex.IManWebUI.Controls.DynamicListBox VersionListBox;

        protected global::System.Web.UI.WebControls.Label SystemConnectorVersionCommentLabel;
    }
}
