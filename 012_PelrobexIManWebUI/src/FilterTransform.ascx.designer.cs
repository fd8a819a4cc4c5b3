namespace Pelrobex.IManWebUI
{
    public partial class FilterTransform
    {
        protected global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl TranformModelSignaler;

        protected global::Pelrobex.IManWebUI.TransformIdControl TransformIdControl;

        protected global::Pelrobex.IManWebUI.DescriptionControl DescriptionControl;

        protected global::Pelrobex.IManWebUI.TransformPriority TransformPriorityControl;

        protected global::System.Web.UI.WebControls.CheckBox VerboseLogCheckBox;

        protected global::System.Web.UI.UpdatePanel ButtonUpdatePanel;

        protected global::System.Web.UI.WebControls.Button RefreshPreviewButton;

        protected global::System.Web.UI.WebControls.Button SaveChangesButton;

        protected global::System.Web.UI.WebControls.Button CloseButton;

        protected global::System.Web.UI.UpdatePanel FieldMappingGridUpdatePanel;

        protected global::System.Web.UI.WebControls.Panel HeirarchicalSelectionPanel;

        protected global::System.Web.UI.WebControls.DropDownList TransactionIdentifierDropDown;

        protected global::Pelrobex.IManWebUI.VBScriptEvaluatorControl VBScriptEvaluator;

        protected global::System.Web.UI.UpdatePanel FldMapButtonUpdatePanel;

        protected global::System.Web.UI.WebControls.Button FldMapRefreshBtn;

        protected global::System.Web.UI.WebControls.Button FldMapSaveBtn;

        protected global::System.Web.UI.WebControls.Button FldMapCloseBtn;

        protected global::Pelrobex.IManWebUI.AuditControl AuditControl;

        protected global::System.Web.UI.UpdatePanel AuditUpdatePanel;

        protected global::System.Web.UI.WebControls.Button AuditRefreshBtn;

        protected global::System.Web.UI.WebControls.Button AuditSaveBtn;

        protected global::System.Web.UI.WebControls.Button AuditCloseBtn;

        protected global::Pelrobex.IManWebUI.PreviewGridControl PreviewGridControl;

        protected global::Pelrobex.IManWebUI.SaveCallBackControl ErrorReport;
    }
}
