namespace Pelrobex.IManWebUI
{
    public partial class RedirectWriter
    {
        protected global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl TranformModelSignaler;
        protected TransformIdControl TransformIdControl;
        protected DescriptionControl DescriptionControl;
        protected TransformPriority TransformPriorityControl;
        protected IOControllerCoordinator IOControllerCoordinator;
        protected global::System.Web.UI.WebControls.DropDownList RedirectUrlFieldDD;
        protected global::System.Web.UI.WebControls.DropDownList StatusCodeFieldDD;
        protected global::System.Web.UI.UpdatePanel ButtonUpdatePanel;
        protected global::System.Web.UI.WebControls.Button RefreshButton;
        protected global::System.Web.UI.WebControls.Button SaveChangesButton;
        protected global::System.Web.UI.WebControls.Button CloseButton;
        protected global::System.Web.UI.UpdatePanel TransactionUpdatePanel;
        protected global::System.Web.UI.WebControls.Panel TransactionControlsPanel;
        protected global::System.Web.UI.WebControls.Panel HeirarchicalSelectionPanel;
        protected global::System.Web.UI.WebControls.DropDownList TransactionIdentifierDropDown;
        protected global::System.Web.UI.UpdatePanel FieldMappingGridUpdatePanel;
        protected global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl FieldMappingGrid;
        protected global::Pelrobex.IManWebUI.Controls.NumericTextbox KeyNumTextBox;
        protected global::System.Web.UI.UpdatePanel FldMapButtonUpdatePanel;
        protected global::System.Web.UI.WebControls.Button FldMapRefreshBtn;
        protected global::System.Web.UI.WebControls.Button FldMapSaveBtn;
        protected global::System.Web.UI.WebControls.Button FldMapCloseBtn;
        protected AuditControl AuditControl;
        protected global::System.Web.UI.UpdatePanel AuditUpdatePanel;
        protected global::System.Web.UI.WebControls.Button AuditRefreshBtn;
        protected global::System.Web.UI.WebControls.Button AuditSaveBtn;
        protected global::System.Web.UI.WebControls.Button AuditCloseBtn;
        protected PreviewGridControl PreviewGridControl;
        protected SaveCallBackControl ErrorReport;
    }
}
