namespace Pelrobex.IManWebUI
{
    public partial class GenerateTransform
    {
        protected System.Web.UI.UpdatePanel TransformSetupTabStripUpdatePanel;
        protected Syncfusion.Web.UI.WebControls.Tools.TabStrip TransformSetupTabStrip;
        protected Syncfusion.Web.UI.WebControls.Tools.MultiPage TransformSetupMultiPage;
        protected Syncfusion.Web.UI.WebControls.Tools.PageView TransformSetupPage;
        protected TransformIdControl TransformIdControl;
        protected DescriptionControl DescriptionControl;
        protected TransformPriority TransformPriorityControl;
        protected SaveCallBackControl DestructiveChangesSaveCallBack;
        protected Syncfusion.Web.UI.WebControls.Tools.PageView FieldMappingPage;
        protected System.Web.UI.UpdatePanel TransactionSetupUpdatePanel;
        protected System.Web.UI.WebControls.Panel TransactionSetupPanel;
        protected System.Web.UI.WebControls.TextBox NewTranIDTextBox;
        protected System.Web.UI.WebControls.RegularExpressionValidator TranIdRegExValidator;
        protected System.Web.UI.WebControls.Button AddNewTranButton;
        protected System.Web.UI.WebControls.DropDownList TransactionIdDropDown;
        protected System.Web.UI.WebControls.DropDownList ParentTransactionIdDropDown;
        protected System.Web.UI.WebControls.Button EditRecordButton;
        protected System.Web.UI.WebControls.Button RemoveRecordButton;
        protected SaveCallBackControl DeleteRecordsSaveCallBack;
        protected System.Web.UI.UpdatePanel FieldMappingGridUpdatePanel;
        protected System.Web.UI.WebControls.Panel FieldMappingPanel;
        protected Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl FieldMappingGrid;
        protected SaveCallBackControl DeleteFieldCallBack;
        protected Syncfusion.Web.UI.WebControls.Tools.PageView AuditSetupPage;
        protected AuditControl AuditControl;
        protected System.Web.UI.UpdatePanel ButtonUpdatePanel;
        protected System.Web.UI.WebControls.Button SaveChangesButton;
        protected System.Web.UI.WebControls.Button CloseChangesButton;
        protected System.Web.UI.WebControls.Button RefreshPreviewButton;
        protected PreviewGridControl PreviewGridControl;
        protected ErrorReport ErrorReport;
    }
}
