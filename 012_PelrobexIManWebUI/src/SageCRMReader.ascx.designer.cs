using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.Controls.Wizard;

namespace Pelrobex.IManWebUI
{
    public partial class SageCRMReader
    {
        protected global::System.Web.UI.UpdatePanel TransformSetupTabStripUpdatePanel;
        protected global::Syncfusion.Web.UI.WebControls.Tools.TabStrip TransformSetupTabStrip;
        protected global::Syncfusion.Web.UI.WebControls.Tools.MultiPage TransformSetupMultiPage;
        protected global::Syncfusion.Web.UI.WebControls.Tools.PageView TransformSetupPage;
        protected TransformIdControl TransformIdControl;
        protected DescriptionControl DescriptionControl;
        protected TransformPriority TransformPriorityControl;
        protected global::System.Web.UI.UpdatePanel SystemUpdatePanel;
        protected global::System.Web.UI.WebControls.DropDownList ERPSystemDD;
        protected global::System.Web.UI.UpdatePanel ImportTypeUpdatePanel;
        protected global::System.Web.UI.WebControls.DropDownList ImportTypeDD;
        protected SaveCallBackControl ImportTypeSaveCallBack;
        protected global::System.Web.UI.WebControls.CheckBox AllFieldsCheckBox;
        protected global::System.Web.UI.WebControls.TextBox FilterTextBox;
        protected SaveCallBackControl DestructiveChangesSaveCallBack;
        protected global::Syncfusion.Web.UI.WebControls.Tools.PageView FieldMappingPage;
        protected global::System.Web.UI.UpdatePanel TransactionUpdatePanel;
        protected global::System.Web.UI.WebControls.Panel TransactionControlsPanel;
        protected global::System.Web.UI.WebControls.Panel HeirarchicalSelectionPanel;
        protected global::System.Web.UI.WebControls.DropDownList TransactionIdentifierDropDown;
        protected global::System.Web.UI.WebControls.TextBox ParentIdTextBox;
        protected global::System.Web.UI.UpdatePanel FieldMappingGridUpdatePanel;
        protected global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl FieldMappingGrid;
        protected global::Syncfusion.Web.UI.WebControls.Tools.PageView AuditSetupPage;
        protected AuditControl AuditControl;
        protected global::Syncfusion.Web.UI.WebControls.Tools.PageView FlowSetupPage;
        protected WorkflowSetup WorkflowSetup;
        protected global::System.Web.UI.UpdatePanel ButtonP1UpdatePanel;
        protected global::System.Web.UI.WebControls.Button SaveChangesButton;
        protected global::System.Web.UI.WebControls.Button RefreshPreviewButton;
        protected PreviewGridControl PreviewGridControl;
        protected ErrorReport ErrorReport;
    }
}
