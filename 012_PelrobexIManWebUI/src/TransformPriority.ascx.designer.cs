namespace Pelrobex.IManWebUI
{
    public partial class TransformPriority
    {
        protected global::System.Web.UI.WebControls.Panel PriorityControlPanel;

        protected global::System.Web.UI.WebControls.DropDownList PriorityDropDown;
    }
}
