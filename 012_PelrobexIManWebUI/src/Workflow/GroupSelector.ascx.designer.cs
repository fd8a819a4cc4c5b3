namespace Pelrobex.IManWebUI.Workflow
{
    public partial class GroupSelector
    {
        protected global::System.Web.UI.WebControls.Panel GroupPanel;

        protected global::System.Web.UI.WebControls.Label GroupNameLabel;

        protected global::System.Web.UI.WebControls.DropDownList GroupDropDown;
    }
}
