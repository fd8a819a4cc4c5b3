namespace Pelrobex.IManWebUI {
    public partial class TaskScript {
        protected TransformIdControl TransformIdControl;
        protected DescriptionControl DescriptionControl;
        protected TransformPriority TransformPriorityControl;
        protected Pelrobex.IManWebUI.Controls.NumericTextbox ScriptTimeoutNumTextBox;
        protected System.Web.UI.WebControls.TextBox ScriptTextBox;
        protected System.Web.UI.UpdatePanel ButtonUpdatePanel;
        protected System.Web.UI.WebControls.Button RefreshButton;
        protected System.Web.UI.WebControls.Button SaveChangesButton;
        protected System.Web.UI.WebControls.Button CloseButton;
        protected AuditControl AuditControl;
        protected System.Web.UI.UpdatePanel AuditUpdatePanel;
        protected System.Web.UI.WebControls.Button AuditRefreshBtn;
        protected System.Web.UI.WebControls.Button AuditSaveBtn;
        protected System.Web.UI.WebControls.Button AuditCloseBtn;
        protected PreviewGridControl PreviewGridControl;
        protected SaveCallBackControl ErrorReport;
    }
}
