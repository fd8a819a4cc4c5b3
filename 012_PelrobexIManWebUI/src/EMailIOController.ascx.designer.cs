namespace Pelrobex.IManWebUI
{
    public partial class EMailIOController
    {
        protected global::System.Web.UI.WebControls.DropDownList EmailServerDD;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator HostNameValidator;

        protected global::System.Web.UI.WebControls.CheckBox MonitorEnabledChkBox;

        protected global::System.Web.UI.WebControls.TextBox FromFilterTextBox;

        protected global::System.Web.UI.WebControls.TextBox SubjectFilterTextBox;

        protected global::System.Web.UI.WebControls.TextBox AttachFilterTextBox;

        protected global::System.Web.UI.WebControls.CheckBox DataAsAttachmentCheckBox;

        protected global::System.Web.UI.WebControls.CheckBox DeleteFromServerCheckBox;

        protected EncodingMethod EncodingMethod;
    }
}
