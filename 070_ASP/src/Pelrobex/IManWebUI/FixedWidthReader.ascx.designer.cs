namespace Pelrobex.IManWebUI {
    
    
    /// <summary>
    /// FixedWidthReader class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    public partial class FixedWidthReader {
        
        /// <summary>
        /// TranformModelSignaler control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl TranformModelSignaler;
        
        /// <summary>
        /// TransformIdControl control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::ASP.transformidcontrol_ascx TransformIdControl;
        
        /// <summary>
        /// DescriptionControl control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::ASP.descriptioncontrol_ascx DescriptionControl;
        
        /// <summary>
        /// TransformPriorityControl control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::ASP.transformpriority_ascx TransformPriorityControl;
        
        /// <summary>
        /// IOControllerCoordinator control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::ASP.iocontrollercoordinator_ascx IOControllerCoordinator;
        
        /// <summary>
        /// FieldHeaderTextBox control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Pelrobex.IManWebUI.Controls.NumericTextbox FieldHeaderTextBox;
        
        /// <summary>
        /// FooterTextBox control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Pelrobex.IManWebUI.Controls.NumericTextbox FooterTextBox;
        
        /// <summary>
        /// HierarchicalDSChkBox control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.CheckBox HierarchicalDSChkBox;
        
        /// <summary>
        /// UpdatePanel2 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        
        /// <summary>
        /// RecTypeFldLengthNumTB control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Pelrobex.IManWebUI.Controls.NumericTextbox RecTypeFldLengthNumTB;
        
        /// <summary>
        /// HeirarchyStatus control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label HeirarchyStatus;
        
        /// <summary>
        /// DestructiveChangesSaveCallBack control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::ASP.savecallback_savecallbackcontrol_ascx DestructiveChangesSaveCallBack;
        
        /// <summary>
        /// ButtonUpdatePanel control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.UpdatePanel ButtonUpdatePanel;
        
        /// <summary>
        /// RefreshPreviewButton control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Button RefreshPreviewButton;
        
        /// <summary>
        /// SaveChangesButton control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Button SaveChangesButton;
        
        /// <summary>
        /// CloseButton control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Button CloseButton;
        
        /// <summary>
        /// TransactionUpdatePanel control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.UpdatePanel TransactionUpdatePanel;
        
        /// <summary>
        /// HeirarchicalSelectionPanel control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Panel HeirarchicalSelectionPanel;
        
        /// <summary>
        /// TransactionIdentifierDropDown control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.DropDownList TransactionIdentifierDropDown;
        
        /// <summary>
        /// TransactionIdTextBox control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox TransactionIdTextBox;
        
        /// <summary>
        /// RegularExpressionValidator1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        
        /// <summary>
        /// ParentIdentifierPanel control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Panel ParentIdentifierPanel;
        
        /// <summary>
        /// ParentIdentifierDropDown control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.DropDownList ParentIdentifierDropDown;
        
        /// <summary>
        /// TransactionControlsPanel control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Panel TransactionControlsPanel;
        
        /// <summary>
        /// FieldMappingGridUpdatePanel control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.UpdatePanel FieldMappingGridUpdatePanel;
        
        /// <summary>
        /// FieldMappingGrid control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl FieldMappingGrid;
        
        /// <summary>
        /// DeleteFieldCallBack control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::ASP.savecallback_savecallbackcontrol_ascx DeleteFieldCallBack;
        
        /// <summary>
        /// FldMapButtonUpdatePanel control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.UpdatePanel FldMapButtonUpdatePanel;
        
        /// <summary>
        /// FldMapRefreshBtn control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Button FldMapRefreshBtn;
        
        /// <summary>
        /// FldMapSaveBtn control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Button FldMapSaveBtn;
        
        /// <summary>
        /// FldMapCloseBtn control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Button FldMapCloseBtn;
        
        /// <summary>
        /// AuditControl control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::ASP.auditcontrol_ascx AuditControl;
        
        /// <summary>
        /// AuditUpdatePanel control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.UpdatePanel AuditUpdatePanel;
        
        /// <summary>
        /// AuditRefreshBtn control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Button AuditRefreshBtn;
        
        /// <summary>
        /// AuditSaveBtn control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Button AuditSaveBtn;
        
        /// <summary>
        /// AuditCloseBtn control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Button AuditCloseBtn;
        
        /// <summary>
        /// PreviewGridControl control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::ASP.previewgrid_previewgridcontrol_ascx PreviewGridControl;
        
        /// <summary>
        /// ErrorReport control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::ASP.savecallback_savecallbackcontrol_ascx ErrorReport;
        
        /// <summary>
        /// Profile property.
        /// </summary>
        /// <remarks>
        /// Auto-generated property.
        /// </remarks>
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// ApplicationInstance property.
        /// </summary>
        /// <remarks>
        /// Auto-generated property.
        /// </remarks>
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }

        public void __DataBindingTranformModelSignaler(object sender, System.EventArgs e)
        {
            Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl tMS = (Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)sender;
            System.Web.UI.Control bindingContainer = tMS.BindingContainer;
            ((Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)sender).TransformHash = System.Convert.ToString(this.GetTransformDef().HashCode, (System.IFormatProvider) System.Globalization.CultureInfo.CurrentCulture);
            ((Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)sender).UpdatePanelUniqueId = System.Convert.ToString(this.FieldMappingGridUpdatePanel.UniqueID, (System.IFormatProvider) System.Globalization.CultureInfo.CurrentCulture);
            ((Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)sender).FieldMappingGridUniqueId = System.Convert.ToString(this.FieldMappingGrid.UniqueID, (System.IFormatProvider) System.Globalization.CultureInfo.CurrentCulture);
        }

        public void __DataBindingTransformIdControl(object sender, System.EventArgs e)
        {
            global::ASP.transformidcontrol_ascx transformIdControl = (global::ASP.transformidcontrol_ascx)sender;
            System.Web.UI.Control bindingContainer = transformIdControl.BindingContainer;
            transformIdControl.TransformDefinition = this.GetTransformDef();
        }

        public void __DataBindingDescriptionControl(object sender, System.EventArgs e)
        {
            global::ASP.descriptioncontrol_ascx descriptionControl = (global::ASP.descriptioncontrol_ascx)sender;
            System.Web.UI.Control bindingContainer = descriptionControl.BindingContainer;
            descriptionControl.TransformDefinition = this.GetTransformDef();
        }

        public void __DataBindingTransformPriorityControl(object sender, System.EventArgs e)
        {
            global::ASP.transformpriority_ascx transformPriorityControl = (global::ASP.transformpriority_ascx)sender;
            System.Web.UI.Control bindingContainer = transformPriorityControl.BindingContainer;
            transformPriorityControl.TransformDefinition = this.GetTransformDef();
        }

        public void HashCodeHiddenFld_DataBinding(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.HiddenField hiddenField = (System.Web.UI.WebControls.HiddenField)sender;
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell bindingContainer = (Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)hiddenField.BindingContainer;
            ((System.Web.UI.WebControls.HiddenField)sender).Value = System.Convert.ToString(bindingContainer.CurrentRecord is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord ? this.GetFieldText("hashcode", bindingContainer) : this.GenerateNewFldHash(), (System.IFormatProvider) System.Globalization.CultureInfo.CurrentCulture);
        }

        public void NameTB_DataBinding(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.TextBox textBox = (System.Web.UI.WebControls.TextBox)sender;
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell bindingContainer = (Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)textBox.BindingContainer;
            ((System.Web.UI.WebControls.TextBox)sender).Text = System.Convert.ToString(bindingContainer.CurrentRecord is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord ? this.GetFieldText("name", bindingContainer) : "", (System.IFormatProvider) System.Globalization.CultureInfo.CurrentCulture);
        }

        public void FieldTypeDropDown_DataBinding(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.DropDownList dropDownList = (System.Web.UI.WebControls.DropDownList)sender;
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell bindingContainer = (Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)dropDownList.BindingContainer;
            ((System.Web.UI.WebControls.DropDownList)sender).DataSource = (object)this.GetFieldTypeList();
            ((System.Web.UI.WebControls.DropDownList)sender).SelectedIndex = bindingContainer.CurrentRecord is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord ? this.GetTypeDropDownValue("type", bindingContainer) : 3;
        }

        public void StartingPositionTextBox_DataBinding(object sender, System.EventArgs e)
        {
            Pelrobex.IManWebUI.Controls.NumericTextbox numericTextbox = (Pelrobex.IManWebUI.Controls.NumericTextbox)sender;
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell bindingContainer = (Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)numericTextbox.BindingContainer;
            ((Pelrobex.IManWebUI.Controls.NumericTextbox)sender).Value = (decimal)(bindingContainer.CurrentRecord is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord ? this.GetIntFieldValue("position", bindingContainer) : 0);
        }

        public void FieldLengthTextBox_DataBinding(object sender, System.EventArgs e)
        {
            Pelrobex.IManWebUI.Controls.NumericTextbox numericTextbox = (Pelrobex.IManWebUI.Controls.NumericTextbox)sender;
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell bindingContainer = (Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)numericTextbox.BindingContainer;
            ((Pelrobex.IManWebUI.Controls.NumericTextbox)sender).Value = (decimal)(bindingContainer.CurrentRecord is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord ? this.GetIntFieldValue("length", bindingContainer) : 0);
        }
    }
}

namespace ASP {
    using System.Drawing;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Pelrobex.IManWebUI.Controls;
    using Grouping = Syncfusion.Web.UI.WebControls.Grid.Grouping;

    public class fixedwidthreader_ascx : global::Pelrobex.IManWebUI.FixedWidthReader {

        private const string GroupBottomButtonsHtml = "\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    ";

        public fixedwidthreader_ascx()
        {
            this.AppRelativeVirtualPath = "~/FixedWidthReader.ascx";
        }

        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            IParserAccessor tree = this;

            TranformModelSignalerCtl signaler = new TranformModelSignalerCtl();
            this.TranformModelSignaler = signaler;
            signaler.ApplyStyleSheetSkin(this.Page);
            signaler.ID = "TranformModelSignaler";
            signaler.DataBinding += this.__DataBindingTranformModelSignaler;
            tree.AddParsedSubObject(signaler);

            tree.AddParsedSubObject(new LiteralControl("\r\n\r\n<div id=\"formlayout\">\r\n    <div class=\"content\">\r\n        <div id=\"tabElement\" style=\"overflow: hidden;\"></div>\r\n        <div id=\"setupTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    "));

            this.TransformIdControl = this.InitUserControl(new transformidcontrol_ascx(), "TransformIdControl");
            this.TransformIdControl.DataBinding += this.__DataBindingTransformIdControl;
            tree.AddParsedSubObject(this.TransformIdControl);
            tree.AddParsedSubObject(new LiteralControl("\r\n                    "));

            this.DescriptionControl = this.InitUserControl(new descriptioncontrol_ascx(), "DescriptionControl");
            this.DescriptionControl.DataBinding += this.__DataBindingDescriptionControl;
            tree.AddParsedSubObject(this.DescriptionControl);
            tree.AddParsedSubObject(new LiteralControl("\r\n                    "));

            this.TransformPriorityControl = this.InitUserControl(new transformpriority_ascx(), "TransformPriorityControl");
            this.TransformPriorityControl.DataBinding += this.__DataBindingTransformPriorityControl;
            tree.AddParsedSubObject(this.TransformPriorityControl);
            tree.AddParsedSubObject(new LiteralControl("\r\n                    "));

            this.IOControllerCoordinator = this.InitUserControl(new iocontrollercoordinator_ascx(), "IOControllerCoordinator");
            tree.AddParsedSubObject(this.IOControllerCoordinator);

            tree.AddParsedSubObject(new LiteralControl("\r\n                    <p>\r\n                        <span class=\"inputname\">Header Records</span>\r\n                        "));
            this.FieldHeaderTextBox = this.CreateNumericTextbox("FieldHeaderTextBox", 99m, false);
            tree.AddParsedSubObject(this.FieldHeaderTextBox);

            tree.AddParsedSubObject(new LiteralControl("\r\n                        <span class=\"formhelp\">The number of header records or lines.</span>\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">Footer Records</span>\r\n                        "));
            this.FooterTextBox = this.CreateNumericTextbox("FooterTextBox", 99m, false);
            tree.AddParsedSubObject(this.FooterTextBox);

            tree.AddParsedSubObject(new LiteralControl("\r\n                        <span class=\"formhelp\">The number of footer records or lines.</span>\r\n                    </p>\r\n                    <div class=\"ExpandableHeader\">\r\n                        <img alt=\"plus\" src=\"images/plus.svg\" class=\"expandicon\" />\r\n                        Heirarchical Dataset Options\r\n                    </div>\r\n                    <div class=\"ExpandableBody\">\r\n                        <p>\r\n                            <span class=\"inputname\">Hierarchical Dataset</span>\r\n                            "));

            CheckBox hierarchicalCheckBox = new CheckBox();
            this.HierarchicalDSChkBox = hierarchicalCheckBox;
            hierarchicalCheckBox.ApplyStyleSheetSkin(this.Page);
            hierarchicalCheckBox.EnableViewState = true;
            hierarchicalCheckBox.ID = "HierarchicalDSChkBox";
            tree.AddParsedSubObject(hierarchicalCheckBox);

            tree.AddParsedSubObject(new LiteralControl("\r\n                            <span class=\"formhelp\">Enable hierarchical file read.</span>\r\n                        </p>\r\n                        "));

            this.UpdatePanel2 = this.CreateUpdatePanel("UpdatePanel2", this.BuildHierarchyTemplate, false, "RefreshPreviewButton");
            tree.AddParsedSubObject(this.UpdatePanel2);

            tree.AddParsedSubObject(new LiteralControl("\r\n                    </div>\r\n                    "));

            savecallback_savecallbackcontrol_ascx destructiveChanges = this.InitUserControl(new savecallback_savecallbackcontrol_ascx(), "DestructiveChangesSaveCallBack");
            this.DestructiveChangesSaveCallBack = destructiveChanges;
            destructiveChanges.ConfirmationTitle = "Changes Detected";
            destructiveChanges.ConfirmationText = "Are you sure you want to delete these fields?";
            destructiveChanges.IsSaveDialog = true;
            destructiveChanges.Save += this.DestructiveChangesSaveCallBack_Confirm;
            destructiveChanges.Cancel += this.DestructiveChangesSaveCallBack_Confirm;
            tree.AddParsedSubObject(destructiveChanges);

            tree.AddParsedSubObject(new LiteralControl(GroupBottomButtonsHtml));

            this.ButtonUpdatePanel = this.CreateUpdatePanel("ButtonUpdatePanel", this.BuildSetupButtons, true);
            tree.AddParsedSubObject(this.ButtonUpdatePanel);

            tree.AddParsedSubObject(new LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div id=\"fieldMappingTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    "));

            this.TransactionUpdatePanel = this.CreateUpdatePanel("TransactionUpdatePanel", this.BuildTransactionTemplate, true, "RefreshPreviewButton");
            tree.AddParsedSubObject(this.TransactionUpdatePanel);

            tree.AddParsedSubObject(new LiteralControl("\r\n                    "));

            this.FieldMappingGridUpdatePanel = this.CreateUpdatePanel("FieldMappingGridUpdatePanel", this.BuildFieldMappingTemplate, true, "RefreshPreviewButton", "TransactionIdentifierDropDown");
            tree.AddParsedSubObject(this.FieldMappingGridUpdatePanel);

            tree.AddParsedSubObject(new LiteralControl(GroupBottomButtonsHtml));

            this.FldMapButtonUpdatePanel = this.CreateUpdatePanel("FldMapButtonUpdatePanel", this.BuildFieldMappingButtons, true);
            tree.AddParsedSubObject(this.FldMapButtonUpdatePanel);

            tree.AddParsedSubObject(new LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div id=\"auditTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    "));

            this.AuditControl = this.InitUserControl(new auditcontrol_ascx(), "AuditControl");
            tree.AddParsedSubObject(this.AuditControl);

            tree.AddParsedSubObject(new LiteralControl(GroupBottomButtonsHtml));

            this.AuditUpdatePanel = this.CreateUpdatePanel("AuditUpdatePanel", this.BuildAuditButtons, true);
            tree.AddParsedSubObject(this.AuditUpdatePanel);

            tree.AddParsedSubObject(new LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n    </div>\r\n    <div class=\"content\">\r\n        "));

            this.PreviewGridControl = this.InitUserControl(new previewgrid_previewgridcontrol_ascx(), "PreviewGridControl");
            tree.AddParsedSubObject(this.PreviewGridControl);

            tree.AddParsedSubObject(new LiteralControl("\r\n    </div>\r\n</div>\r\n<div>\r\n    "));

            savecallback_savecallbackcontrol_ascx errorReport = this.InitUserControl(new savecallback_savecallbackcontrol_ascx(), "ErrorReport");
            this.ErrorReport = errorReport;
            errorReport.ClientObjectID = "errorReport";
            tree.AddParsedSubObject(errorReport);

            tree.AddParsedSubObject(new LiteralControl("\r\n</div>\r\n"));
        }

        private T InitUserControl<T>(T control, string id) where T : UserControl
        {
            control.InitializeAsUserControl(this.Page);
            control.ID = id;
            return control;
        }

        private LiteralControl TemplateLiteral(string html)
        {
            LiteralControl literal = new LiteralControl(html);
            literal.TemplateControl = this;
            return literal;
        }

        private NumericTextbox CreateNumericTextbox(string id, decimal? maximum, bool inTemplate)
        {
            NumericTextbox textbox = new NumericTextbox();
            if (inTemplate)
            {
                textbox.TemplateControl = this;
            }
            textbox.ID = id;
            textbox.CssClass = "textfield small";
            textbox.Decimals = 0;
            textbox.Minimum = 0m;
            if (maximum.HasValue)
            {
                textbox.Maximum = maximum.Value;
            }
            return textbox;
        }

        private UpdatePanel CreateUpdatePanel(string id, BuildTemplateMethod content, bool conditional, params string[] triggerControlIds)
        {
            UpdatePanel panel = new UpdatePanel();
            panel.ContentTemplate = new CompiledTemplateBuilder(content);
            panel.ID = id;
            if (conditional)
            {
                panel.UpdateMode = UpdatePanelUpdateMode.Conditional;
            }
            foreach (string controlId in triggerControlIds)
            {
                AsyncPostBackTrigger trigger = new AsyncPostBackTrigger();
                trigger.ControlID = controlId;
                panel.Triggers.Add(trigger);
            }
            return panel;
        }

        private Button CreateButton(string id, string cssClass, string text)
        {
            Button button = new Button();
            button.TemplateControl = this;
            button.ApplyStyleSheetSkin(this.Page);
            button.ID = id;
            button.CssClass = cssClass;
            button.Text = text;
            return button;
        }

        private Button CreateRefreshButton(string id)
        {
            Button button = this.CreateButton(id, "button refresh", "Refresh");
            button.Click += this.RefreshPreview_Click;
            return button;
        }

        private Button CreateSaveButton(string id)
        {
            Button button = this.CreateButton(id, "button save", "Apply");
            button.ValidationGroup = "AllControls";
            button.Click += this.SaveChangesButton_Click;
            return button;
        }

        private void AddButtonGroup(Control container, Button refreshButton, Button saveButton, Button closeButton)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(this.TemplateLiteral("\r\n                            <div class=\"leftbuttongrp\">\r\n                                "));
            parser.AddParsedSubObject(refreshButton);
            parser.AddParsedSubObject(this.TemplateLiteral("\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                "));
            parser.AddParsedSubObject(saveButton);
            parser.AddParsedSubObject(this.TemplateLiteral("\r\n\r\n                                "));
            parser.AddParsedSubObject(closeButton);
            parser.AddParsedSubObject(this.TemplateLiteral("\r\n                            </div>\r\n                        "));
        }

        private void BuildSetupButtons(Control container)
        {
            this.RefreshPreviewButton = this.CreateRefreshButton("RefreshPreviewButton");
            this.SaveChangesButton = this.CreateSaveButton("SaveChangesButton");
            this.CloseButton = this.CreateButton("CloseButton", "button close", "Close");
            this.AddButtonGroup(container, this.RefreshPreviewButton, this.SaveChangesButton, this.CloseButton);
        }

        private void BuildFieldMappingButtons(Control container)
        {
            this.FldMapRefreshBtn = this.CreateRefreshButton("FldMapRefreshBtn");
            this.FldMapSaveBtn = this.CreateSaveButton("FldMapSaveBtn");
            this.FldMapCloseBtn = this.CreateButton("FldMapCloseBtn", "button close", "Close");
            this.AddButtonGroup(container, this.FldMapRefreshBtn, this.FldMapSaveBtn, this.FldMapCloseBtn);
        }

        private void BuildAuditButtons(Control container)
        {
            this.AuditRefreshBtn = this.CreateRefreshButton("AuditRefreshBtn");
            this.AuditSaveBtn = this.CreateSaveButton("AuditSaveBtn");
            this.AuditCloseBtn = this.CreateButton("AuditCloseBtn", "button close", "Close");
            this.AddButtonGroup(container, this.AuditRefreshBtn, this.AuditSaveBtn, this.AuditCloseBtn);
        }

        private void BuildHierarchyTemplate(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(this.TemplateLiteral("\r\n                                <div>\r\n                                    <p>\r\n                                        <span class=\"inputname\">Record Type Field Length</span>\r\n                                        "));

            this.RecTypeFldLengthNumTB = this.CreateNumericTextbox("RecTypeFldLengthNumTB", 200m, true);
            parser.AddParsedSubObject(this.RecTypeFldLengthNumTB);

            parser.AddParsedSubObject(this.TemplateLiteral("\r\n                                    </p>\r\n                                </div>\r\n                                <div class=\"hierarchy-preview\" title=\"Hierarchy Detection Results\">\r\n                                    "));

            Label status = new Label();
            this.HeirarchyStatus = status;
            status.TemplateControl = this;
            status.ApplyStyleSheetSkin(this.Page);
            status.ID = "HeirarchyStatus";
            status.Width = new Unit(100d, UnitType.Percentage);
            parser.AddParsedSubObject(status);

            parser.AddParsedSubObject(this.TemplateLiteral("\r\n                                </div>\r\n                            "));
        }

        private void BuildTransactionTemplate(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(this.TemplateLiteral("\r\n                            "));
            parser.AddParsedSubObject(this.BuildTransactionControlsPanel());
            parser.AddParsedSubObject(this.TemplateLiteral("\r\n                        "));
        }

        private Panel BuildTransactionControlsPanel()
        {
            Panel panel = new Panel();
            this.TransactionControlsPanel = panel;
            panel.TemplateControl = this;
            panel.ApplyStyleSheetSkin(this.Page);
            panel.ID = "TransactionControlsPanel";
            IParserAccessor parser = panel;

            parser.AddParsedSubObject(new LiteralControl("\r\n                                "));
            parser.AddParsedSubObject(this.BuildHeirarchicalSelectionPanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n                                <p>\r\n                                    <span class=\"inputname\">Transaction Id</span>\r\n                                    "));

            TextBox transactionId = new TextBox();
            this.TransactionIdTextBox = transactionId;
            transactionId.ApplyStyleSheetSkin(this.Page);
            transactionId.ID = "TransactionIdTextBox";
            transactionId.CssClass = "textfield medium";
            transactionId.CausesValidation = true;
            parser.AddParsedSubObject(transactionId);

            parser.AddParsedSubObject(new LiteralControl("\r\n                                    "));

            RegularExpressionValidator validator = new RegularExpressionValidator();
            this.RegularExpressionValidator1 = validator;
            validator.ApplyStyleSheetSkin(this.Page);
            validator.ID = "RegularExpressionValidator1";
            validator.ErrorMessage = "Transaction Ids can only contain alphanumeric characters.";
            validator.ValidationExpression = "^[a-zA-Z0-9]+$";
            validator.SetFocusOnError = true;
            validator.ControlToValidate = "TransactionIdTextBox";
            validator.Display = ValidatorDisplay.Dynamic;
            validator.ValidationGroup = "AllControls";
            parser.AddParsedSubObject(validator);

            parser.AddParsedSubObject(new LiteralControl("\r\n                                </p>\r\n                                "));
            parser.AddParsedSubObject(this.BuildParentIdentifierPanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n                            "));
            return panel;
        }

        private Panel BuildHeirarchicalSelectionPanel()
        {
            Panel panel = new Panel();
            this.HeirarchicalSelectionPanel = panel;
            panel.ApplyStyleSheetSkin(this.Page);
            panel.ID = "HeirarchicalSelectionPanel";
            IParserAccessor parser = panel;

            parser.AddParsedSubObject(new LiteralControl("\r\n                                    <p>\r\n                                        <span class=\"inputname\">Transaction Identifier</span>\r\n                                        "));

            DropDownList transactionIdentifier = new DropDownList();
            this.TransactionIdentifierDropDown = transactionIdentifier;
            transactionIdentifier.ApplyStyleSheetSkin(this.Page);
            transactionIdentifier.ID = "TransactionIdentifierDropDown";
            transactionIdentifier.AutoPostBack = true;
            transactionIdentifier.SelectedIndexChanged += this.TransactionIdentifierDropDown_OnSelectedIndexChanged;
            parser.AddParsedSubObject(transactionIdentifier);

            parser.AddParsedSubObject(new LiteralControl("\r\n                                        <span class=\"formhelp\">Select the transaction id to edit.</span>\r\n                                    </p>\r\n                                "));
            return panel;
        }

        private Panel BuildParentIdentifierPanel()
        {
            Panel panel = new Panel();
            this.ParentIdentifierPanel = panel;
            panel.ApplyStyleSheetSkin(this.Page);
            panel.ID = "ParentIdentifierPanel";
            IParserAccessor parser = panel;

            parser.AddParsedSubObject(new LiteralControl("\r\n                                    <p>\r\n                                        <span class=\"inputname\">Parent Id</span>\r\n                                        "));

            DropDownList parentIdentifier = new DropDownList();
            this.ParentIdentifierDropDown = parentIdentifier;
            parentIdentifier.ApplyStyleSheetSkin(this.Page);
            parentIdentifier.ID = "ParentIdentifierDropDown";
            parser.AddParsedSubObject(parentIdentifier);

            parser.AddParsedSubObject(new LiteralControl("\r\n                                        <span class=\"formhelp\">If this is a child transaction select the parent transaction\r\n                                        identifier, otherwise</span> <span class=\"formhelp\">select blank if transaction is topmost\r\n                                            in heirarchy. NB Only one transaction may be designated topmost.</span>\r\n                                    </p>\r\n                                "));
            return panel;
        }

        private void BuildFieldMappingTemplate(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(this.TemplateLiteral("\r\n                            <div class=\"fieldMappingGrid\">\r\n                                "));
            parser.AddParsedSubObject(this.BuildFieldMappingGrid());
            parser.AddParsedSubObject(this.TemplateLiteral("\r\n                            </div>\r\n                            "));

            savecallback_savecallbackcontrol_ascx deleteField = this.InitUserControl(new savecallback_savecallbackcontrol_ascx(), "DeleteFieldCallBack");
            this.DeleteFieldCallBack = deleteField;
            deleteField.ConfirmationText = "Are you sure you want to delete this field?";
            deleteField.ConfirmationTitle = "Delete";
            deleteField.SaveButtonText = "Delete";
            deleteField.IsSaveDialog = true;
            deleteField.Save += this.DeleteFieldCallBack_Save;
            parser.AddParsedSubObject(deleteField);

            parser.AddParsedSubObject(this.TemplateLiteral("\r\n                        "));
        }

        private Grouping.GridGroupingControl BuildFieldMappingGrid()
        {
            Grouping.GridGroupingControl grid = new Grouping.GridGroupingControl();
            this.FieldMappingGrid = grid;
            grid.TemplateControl = this;
            grid.ApplyStyleSheetSkin(this.Page);
            grid.ID = "FieldMappingGrid";
            grid.BorderCollapse = Grouping.BorderCollapse.Collapse;
            grid.DragSelectionBackColor = Color.Yellow;
            grid.AutoFormat = "VS 2008";
            grid.DataMember = "DefaultView";
            grid.DataSourceCachingMode = Grouping.Common.DataSourceCachingMode.ViewState;
            grid.ShowGroupDropArea = false;
            grid.EnableCallbacks = false;
            grid.PageSize = 15;
            grid.PageIndexButtonCount = 7;
            grid.PostBackOnRowDblClick = true;
            this.ConfigureFieldTable(grid.TableDescriptor);
            grid.ButtonBars.Add(this.BuildPagerBar());
            grid.BarButtonItemClicked += this.FieldMappingGrid_BarButtonItemClicked;
            grid.DataSourceControlRowUpdating += this.FieldMappingGrid_DataSourceControlRowUpdating;
            grid.DataSourceControlRowAdding += this.FieldMappingGrid_DataSourceControlRowAdding;
            return grid;
        }

        private void ConfigureFieldTable(Grouping.GridTableDescriptor table)
        {
            table.FormModeTemplate = new CompiledTemplateBuilder(this.BuildFieldEditForm);
            table.AllowNew = true;
            table.AllowEdit = true;
            table.AllowRemove = true;

            foreach (string columnName in new[] { "name", "type", "position", "length" })
            {
                Grouping.GridVisibleColumnDescriptor visibleColumn = new Grouping.GridVisibleColumnDescriptor();
                visibleColumn.Name = columnName;
                table.VisibleColumns.Add(visibleColumn);
            }

            this.AddColumn(table.Columns, "hashcode", "HashCode");
            this.AddColumn(table.Columns, "name", "Field Name");
            this.AddColumn(table.Columns, "type", "Type");
            this.AddColumn(table.Columns, "position", "Position");
            this.AddColumn(table.Columns, "length", "Length");

            Grouping.EditFormSettings editFormSettings = new Grouping.EditFormSettings();
            editFormSettings.FormEditMode = Grouping.TableEditMode.InlineFormTemplate;
            table.EditFormSettings = editFormSettings;

            table.CurrentRecordContextChange += this.Table_CurrentRecordContextChange;
        }

        private void AddColumn(Grouping.GridColumnDescriptorCollection columns, string name, string headerText)
        {
            Grouping.GridColumnDescriptor column = new Grouping.GridColumnDescriptor();
            column.Name = name;
            column.MappingName = name;
            column.HeaderText = headerText;
            column.Width = 80;
            columns.Add(column);
        }

        private Grouping.PagerBar BuildPagerBar()
        {
            Grouping.PagerBar pager = new Grouping.PagerBar();
            pager.ButtonBackColor = SystemColors.Control;
            pager.BarItems.Add(this.CreateBarItem(Grouping.ButtonBarItemType.AddNew));
            pager.BarItems.Add(this.CreateBarItem(Grouping.ButtonBarItemType.Edit));
            pager.BarItems.Add(this.CreateBarItem(Grouping.ButtonBarItemType.Update));
            pager.BarItems.Add(this.CreateBarItem(Grouping.ButtonBarItemType.Pager));

            Grouping.ButtonBarItem deleteItem = this.CreateBarItem(Grouping.ButtonBarItemType.Delete);
            deleteItem.Text = "";
            deleteItem.Tooltip = "Delete Field";
            pager.BarItems.Add(deleteItem);
            return pager;
        }

        private Grouping.ButtonBarItem CreateBarItem(Grouping.ButtonBarItemType itemType)
        {
            Grouping.ButtonBarItem item = new Grouping.ButtonBarItem();
            item.ButtonBarItemType = itemType;
            return item;
        }

        private void BuildFieldEditForm(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(this.TemplateLiteral("\r\n                                            <div class=\"contentfld\">\r\n                                                "));

            HiddenField hashCode = new HiddenField();
            hashCode.TemplateControl = this;
            hashCode.ID = "HashCodeHiddenFld";
            hashCode.DataBinding += this.HashCodeHiddenFld_DataBinding;
            parser.AddParsedSubObject(hashCode);

            parser.AddParsedSubObject(this.TemplateLiteral("\r\n                                                <span class=\"inputname\">Field Name</span>\r\n                                                "));

            TextBox name = new TextBox();
            name.TemplateControl = this;
            name.ApplyStyleSheetSkin(this.Page);
            name.CssClass = "textfield small";
            name.Enabled = true;
            name.ID = "NameTB";
            name.DataBinding += this.NameTB_DataBinding;
            parser.AddParsedSubObject(name);

            parser.AddParsedSubObject(this.TemplateLiteral("\r\n                                                "));

            Label nameException = new Label();
            nameException.TemplateControl = this;
            nameException.ApplyStyleSheetSkin(this.Page);
            nameException.ID = "NameFieldExceptionLabel";
            nameException.ForeColor = Color.Red;
            parser.AddParsedSubObject(nameException);

            parser.AddParsedSubObject(this.TemplateLiteral("\r\n                                                <span class=\"inputname\">Field Type</span>\r\n                                                "));

            DropDownList fieldType = new DropDownList();
            fieldType.TemplateControl = this;
            fieldType.ApplyStyleSheetSkin(this.Page);
            fieldType.ID = "FieldTypeDropDown";
            fieldType.DataValueField = "Value";
            fieldType.DataBinding += this.FieldTypeDropDown_DataBinding;
            parser.AddParsedSubObject(fieldType);

            parser.AddParsedSubObject(this.TemplateLiteral("\r\n                                                <span class=\"inputname\">Field Starting Position</span>\r\n                                                "));

            NumericTextbox startingPosition = this.CreateNumericTextbox("StartingPositionTextBox", null, true);
            startingPosition.DataBinding += this.StartingPositionTextBox_DataBinding;
            parser.AddParsedSubObject(startingPosition);

            parser.AddParsedSubObject(this.TemplateLiteral("\r\n                                                <span class=\"inputname\">Field Length</span>\r\n                                                "));

            NumericTextbox fieldLength = this.CreateNumericTextbox("FieldLengthTextBox", null, true);
            fieldLength.DataBinding += this.FieldLengthTextBox_DataBinding;
            parser.AddParsedSubObject(fieldLength);

            parser.AddParsedSubObject(this.TemplateLiteral("\r\n                                            </div>\r\n                                        "));
        }
    }
}
