namespace Pelrobex.IManWebUI.Setup
{
    public partial class WorkflowSetupOptions
    {
        protected global::System.Web.UI.UpdatePanel WorkflowOptionUpdatePanel;

        protected global::System.Web.UI.WebControls.DropDownList MailServerDropDown;

        protected global::System.Web.UI.WebControls.TextBox ReplyEmailAddressTB;

        protected global::System.Web.UI.WebControls.CheckBox DisableNotificationChkBox;

        protected global::System.Web.UI.WebControls.DropDownList AdminUserDropDown;

        protected global::System.Web.UI.WebControls.Button SaveButton;
    }
}
