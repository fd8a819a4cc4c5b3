namespace Pelrobex.IManWebUI
{
    public partial class TaskFile
    {
        protected TransformIdControl TransformIdControl;
        protected DescriptionControl DescriptionControl;
        protected TransformPriority TransformPriorityControl;
        protected global::System.Web.UI.WebControls.DropDownList ActionDropDown;
        protected global::System.Web.UI.WebControls.TextBox SourceDirTextBox;
        protected global::System.Web.UI.WebControls.TextBox SourceFileTextBox;
        protected global::System.Web.UI.WebControls.TextBox DestinationDirTextBox;
        protected global::System.Web.UI.WebControls.CheckBox AutoCreateDestDirectoryChkBox;
        protected global::System.Web.UI.WebControls.TextBox DestinationFileTextBox;
        protected global::System.Web.UI.WebControls.Panel CompressionControls;
        protected global::System.Web.UI.WebControls.TextBox PasswordTextBox;
        protected global::System.Web.UI.WebControls.CheckBox AddExistingOverwriteChkBox;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.Button RefreshPreview;
        protected global::System.Web.UI.WebControls.Button SaveButtonP1;
        protected global::System.Web.UI.WebControls.Button CloseButtonP1;
        protected AuditControl AuditControl;
        protected global::System.Web.UI.UpdatePanel AuditUpdatePanel;
        protected global::System.Web.UI.WebControls.Button AuditRefreshBtn;
        protected global::System.Web.UI.WebControls.Button AuditSaveBtn;
        protected global::System.Web.UI.WebControls.Button AuditCloseBtn;
        protected PreviewGridControl PreviewGridControl;
        protected SaveCallBackControl ErrorReport;
    }
}
