namespace ASP {
    using System;
    
    
    /// <summary>
    ///GenerateTransform
    ///</summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class generatetransform_ascx : global::Pelrobex.IManWebUI.GenerateTransform {
        
        private static bool __initialized;
        
        private static object @__stringResource;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public generatetransform_ascx() {
            this.AppRelativeVirtualPath = "~/GenerateTransform.ascx";
            if ((global::ASP.generatetransform_ascx.__initialized == false)) {
                global::ASP.generatetransform_ascx.@__stringResource = this.ReadStringResource();
                global::ASP.generatetransform_ascx.__initialized = true;
            }
        }
        
        protected global::ASP.ProfileCommon Profile {
            get {
                return ((global::ASP.ProfileCommon)(this.Context.Profile));
            }
        }
        
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Tools.TabStripItem @__BuildControl__control4() {
            global::Syncfusion.Web.UI.WebControls.Tools.TabStripItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Tools.TabStripItem();
            @__ctrl.Text = "File Layout";
            @__ctrl.PageViewID = "TransformSetupPage";
            @__ctrl.Selected = true;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Tools.TabStripItem @__BuildControl__control5() {
            global::Syncfusion.Web.UI.WebControls.Tools.TabStripItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Tools.TabStripItem();
            @__ctrl.Text = "Field Mapping";
            @__ctrl.PageViewID = "FieldMappingPage";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Tools.TabStripItem @__BuildControl__control6() {
            global::Syncfusion.Web.UI.WebControls.Tools.TabStripItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Tools.TabStripItem();
            @__ctrl.Text = "Audit";
            @__ctrl.PageViewID = "AuditSetupPage";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control3(global::Syncfusion.Web.UI.WebControls.Tools.TabItemCollection @__ctrl) {
            global::Syncfusion.Web.UI.WebControls.Tools.TabStripItem @__ctrl4;
            @__ctrl4 = this.@__BuildControl__control4();
            @__ctrl.Add(@__ctrl4);
            global::Syncfusion.Web.UI.WebControls.Tools.TabStripItem @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control5();
            @__ctrl.Add(@__ctrl5);
            global::Syncfusion.Web.UI.WebControls.Tools.TabStripItem @__ctrl6;
            @__ctrl6 = this.@__BuildControl__control6();
            @__ctrl.Add(@__ctrl6);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Tools.TabStrip @__BuildControlTransformSetupTabStrip() {
            global::Syncfusion.Web.UI.WebControls.Tools.TabStrip @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Tools.TabStrip();
            this.TransformSetupTabStrip = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TransformSetupTabStrip";
            @__ctrl.MultiPageID = "TransformSetupMultiPage";
            @__ctrl.Width = new global::System.Web.UI.WebControls.Unit(100, global::System.Web.UI.WebControls.UnitType.Percentage);
            @__ctrl.Height = new global::System.Web.UI.WebControls.Unit(45, global::System.Web.UI.WebControls.UnitType.Pixel);
            @__ctrl.CustomCSS = "css/IntManWebSite.css";
            this.@__BuildControl__control3(@__ctrl.Items);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control2(global::System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                        "));
            global::Syncfusion.Web.UI.WebControls.Tools.TabStrip @__ctrl7;
            @__ctrl7 = this.@__BuildControlTransformSetupTabStrip();
            @__parser.AddParsedSubObject(@__ctrl7);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                    "));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlTransformSetupTabStripUpdatePanel() {
            global::System.Web.UI.UpdatePanel @__ctrl;
            @__ctrl = new global::System.Web.UI.UpdatePanel();
            this.TransformSetupTabStripUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control2));
            @__ctrl.ID = "TransformSetupTabStripUpdatePanel";
            @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.transformidcontrol_ascx @__BuildControlTransformIdControl() {
            global::ASP.transformidcontrol_ascx @__ctrl;
            @__ctrl = new global::ASP.transformidcontrol_ascx();
            this.TransformIdControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "TransformIdControl";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingTransformIdControl);
            return @__ctrl;
        }
        
        public void @__DataBindingTransformIdControl(object sender, System.EventArgs e) {
            global::ASP.transformidcontrol_ascx @__ctrl = ((global::ASP.transformidcontrol_ascx)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.TransformDefinition = this.GetTransformDef();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.descriptioncontrol_ascx @__BuildControlDescriptionControl() {
            global::ASP.descriptioncontrol_ascx @__ctrl;
            @__ctrl = new global::ASP.descriptioncontrol_ascx();
            this.DescriptionControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "DescriptionControl";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingDescriptionControl);
            return @__ctrl;
        }
        
        public void @__DataBindingDescriptionControl(object sender, System.EventArgs e) {
            global::ASP.descriptioncontrol_ascx @__ctrl = ((global::ASP.descriptioncontrol_ascx)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.TransformDefinition = this.GetTransformDef();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.transformpriority_ascx @__BuildControlTransformPriorityControl() {
            global::ASP.transformpriority_ascx @__ctrl;
            @__ctrl = new global::ASP.transformpriority_ascx();
            this.TransformPriorityControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "TransformPriorityControl";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingTransformPriorityControl);
            return @__ctrl;
        }
        
        public void @__DataBindingTransformPriorityControl(object sender, System.EventArgs e) {
            global::ASP.transformpriority_ascx @__ctrl = ((global::ASP.transformpriority_ascx)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.TransformDefinition = this.GetTransformDef();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.savecallback_savecallbackcontrol_ascx @__BuildControlDestructiveChangesSaveCallBack() {
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl;
            @__ctrl = new global::ASP.savecallback_savecallbackcontrol_ascx();
            this.DestructiveChangesSaveCallBack = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "DestructiveChangesSaveCallBack";
            @__ctrl.ConfirmationTitle = "Changes Detected";
            @__ctrl.Save -= new global::Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
            @__ctrl.Save += new global::Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
            @__ctrl.Cancel -= new global::Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
            @__ctrl.Cancel += new global::Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Tools.PageView @__BuildControlTransformSetupPage() {
            global::Syncfusion.Web.UI.WebControls.Tools.PageView @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Tools.PageView();
            this.TransformSetupPage = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TransformSetupPage";
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl(@"
            <div class=""inputarea"">
                "));
            global::ASP.transformidcontrol_ascx @__ctrl8;
            @__ctrl8 = this.@__BuildControlTransformIdControl();
            @__parser.AddParsedSubObject(@__ctrl8);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                "));
            global::ASP.descriptioncontrol_ascx @__ctrl9;
            @__ctrl9 = this.@__BuildControlDescriptionControl();
            @__parser.AddParsedSubObject(@__ctrl9);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                "));
            global::ASP.transformpriority_ascx @__ctrl10;
            @__ctrl10 = this.@__BuildControlTransformPriorityControl();
            @__parser.AddParsedSubObject(@__ctrl10);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n            </div>\r\n            "));
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl11;
            @__ctrl11 = this.@__BuildControlDestructiveChangesSaveCallBack();
            @__parser.AddParsedSubObject(@__ctrl11);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n        "));
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControlNewTranIDTextBox() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            this.NewTranIDTextBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "NewTranIDTextBox";
            @__ctrl.CssClass = "textfield small noblock";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.RegularExpressionValidator @__BuildControlTranIdRegExValidator() {
            global::System.Web.UI.WebControls.RegularExpressionValidator @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.RegularExpressionValidator();
            this.TranIdRegExValidator = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TranIdRegExValidator";
            @__ctrl.ErrorMessage = "Transaction Ids can only contain alphanumeric characters.";
            @__ctrl.ValidationExpression = "^[a-zA-Z0-9]+$";
            @__ctrl.SetFocusOnError = true;
            @__ctrl.ControlToValidate = "NewTranIDTextBox";
            @__ctrl.Display = global::System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            @__ctrl.ValidationGroup = "AllControls";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlAddNewTranButton() {
            global::System.Web.UI.WebControls.Button @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Button();
            this.AddNewTranButton = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AddNewTranButton";
            @__ctrl.Text = ">";
            @__ctrl.CssClass = "button buttonsmall";
            @__ctrl.Click -= new System.EventHandler(this.AddNewTranButton_Click);
            @__ctrl.Click += new System.EventHandler(this.AddNewTranButton_Click);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList @__BuildControlTransactionIdDropDown() {
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            this.TransactionIdDropDown = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TransactionIdDropDown";
            @__ctrl.AutoPostBack = true;
            @__ctrl.DataTextField = "text";
            @__ctrl.DataValueField = "value";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingTransactionIdDropDown);
            @__ctrl.SelectedIndexChanged -= new System.EventHandler(this.TransactionIdDropDown_SelectedIndexChanged);
            @__ctrl.SelectedIndexChanged += new System.EventHandler(this.TransactionIdDropDown_SelectedIndexChanged);
            return @__ctrl;
        }
        
        public void @__DataBindingTransactionIdDropDown(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.DropDownList @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.DataSource = this.TransactionIdentifiers();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList @__BuildControlParentTransactionIdDropDown() {
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            this.ParentTransactionIdDropDown = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ParentTransactionIdDropDown";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingParentTransactionIdDropDown);
            return @__ctrl;
        }
        
        public void @__DataBindingParentTransactionIdDropDown(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.DropDownList @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.DataSource = this.ParentTransactionIdentifiers();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlEditRecordButton() {
            global::System.Web.UI.WebControls.Button @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Button();
            this.EditRecordButton = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "EditRecordButton";
            @__ctrl.ToolTip = "Edit";
            @__ctrl.CssClass = "button edit";
            @__ctrl.Click -= new System.EventHandler(this.EditRecordButton_Click);
            @__ctrl.Click += new System.EventHandler(this.EditRecordButton_Click);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlRemoveRecordButton() {
            global::System.Web.UI.WebControls.Button @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Button();
            this.RemoveRecordButton = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "RemoveRecordButton";
            @__ctrl.ToolTip = "Remove";
            @__ctrl.CssClass = "button remove";
            @__ctrl.Click -= new System.EventHandler(this.RemoveRecordButton_Click);
            @__ctrl.Click += new System.EventHandler(this.RemoveRecordButton_Click);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.savecallback_savecallbackcontrol_ascx @__BuildControlDeleteRecordsSaveCallBack() {
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl;
            @__ctrl = new global::ASP.savecallback_savecallbackcontrol_ascx();
            this.DeleteRecordsSaveCallBack = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "DeleteRecordsSaveCallBack";
            @__ctrl.ConfirmationText = "Are you sure you wish to delete this record?";
            @__ctrl.ConfirmationTitle = "Delete";
            @__ctrl.Save -= new global::Pelrobex.IManWebUI.SaveEvalDelegate(this.DeleteRecordsSaveCallBack_Confirm);
            @__ctrl.Save += new global::Pelrobex.IManWebUI.SaveEvalDelegate(this.DeleteRecordsSaveCallBack_Confirm);
            @__ctrl.Cancel -= new global::Pelrobex.IManWebUI.SaveEvalDelegate(this.DeleteRecordsSaveCallBack_Confirm);
            @__ctrl.Cancel += new global::Pelrobex.IManWebUI.SaveEvalDelegate(this.DeleteRecordsSaveCallBack_Confirm);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Panel @__BuildControlTransactionSetupPanel() {
            global::System.Web.UI.WebControls.Panel @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Panel();
            this.TransactionSetupPanel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TransactionSetupPanel";
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl(@"
                            <p>
                                <span class=""inputname"">New Transaction Id</span>
                                "));
            global::System.Web.UI.WebControls.TextBox @__ctrl12;
            @__ctrl12 = this.@__BuildControlNewTranIDTextBox();
            @__parser.AddParsedSubObject(@__ctrl12);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                                "));
            global::System.Web.UI.WebControls.RegularExpressionValidator @__ctrl13;
            @__ctrl13 = this.@__BuildControlTranIdRegExValidator();
            @__parser.AddParsedSubObject(@__ctrl13);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                                "));
            global::System.Web.UI.WebControls.Button @__ctrl14;
            @__ctrl14 = this.@__BuildControlAddNewTranButton();
            @__parser.AddParsedSubObject(@__ctrl14);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                                "));
            global::System.Web.UI.WebControls.DropDownList @__ctrl15;
            @__ctrl15 = this.@__BuildControlTransactionIdDropDown();
            @__parser.AddParsedSubObject(@__ctrl15);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                            </p>\r\n                            <p>\r\n                                <span class=\"inputname\">Parent Id</span>\r\n                                "));
            global::System.Web.UI.WebControls.DropDownList @__ctrl16;
            @__ctrl16 = this.@__BuildControlParentTransactionIdDropDown();
            @__parser.AddParsedSubObject(@__ctrl16);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                                <span class=\"formhelp\">Select the corresponding parent transaction id.</span>\r\n                            </p>\r\n                            <p>\r\n                                "));
            global::System.Web.UI.WebControls.Button @__ctrl17;
            @__ctrl17 = this.@__BuildControlEditRecordButton();
            @__parser.AddParsedSubObject(@__ctrl17);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                                "));
            global::System.Web.UI.WebControls.Button @__ctrl18;
            @__ctrl18 = this.@__BuildControlRemoveRecordButton();
            @__parser.AddParsedSubObject(@__ctrl18);
            @__parser.AddParsedSubObject(this.CreateResourceBasedLiteralControl(76938, 583, true));
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl19;
            @__ctrl19 = this.@__BuildControlDeleteRecordsSaveCallBack();
            @__parser.AddParsedSubObject(@__ctrl19);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                        "));
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control7(global::System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                    <div class=\"inputarea\">\r\n                        "));
            global::System.Web.UI.WebControls.Panel @__ctrl20;
            @__ctrl20 = this.@__BuildControlTransactionSetupPanel();
            @__parser.AddParsedSubObject(@__ctrl20);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                    </div>\r\n                "));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.AsyncPostBackTrigger @__BuildControl__control9() {
            global::System.Web.UI.AsyncPostBackTrigger @__ctrl;
            @__ctrl = new global::System.Web.UI.AsyncPostBackTrigger();
            @__ctrl.ControlID = "RefreshPreviewButton";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control8(global::System.Web.UI.UpdatePanelTriggerCollection @__ctrl) {
            global::System.Web.UI.AsyncPostBackTrigger @__ctrl21;
            @__ctrl21 = this.@__BuildControl__control9();
            @__ctrl.Add(@__ctrl21);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlTransactionSetupUpdatePanel() {
            global::System.Web.UI.UpdatePanel @__ctrl;
            @__ctrl = new global::System.Web.UI.UpdatePanel();
            this.TransactionSetupUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control7));
            @__ctrl.ID = "TransactionSetupUpdatePanel";
            @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
            this.@__BuildControl__control8(@__ctrl.Triggers);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.HiddenField @__BuildControl__control13() {
            global::System.Web.UI.WebControls.HiddenField @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.HiddenField();
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "HashCodeHiddenFld";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control13);
            return @__ctrl;
        }
        
        public void @__DataBinding__control13(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.HiddenField @__ctrl = ((global::System.Web.UI.WebControls.HiddenField)(sender));
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(@__ctrl.BindingContainer));
            @__ctrl.Value = System.Convert.ToString(((Container.CurrentRecord is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) ? this.GetFieldText("hashcode", Container) : this.GenerateNewFldHash()), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control14() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.CssClass = "textfield small";
            @__ctrl.ID = "NameTB";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control14);
            return @__ctrl;
        }
        
        public void @__DataBinding__control14(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(sender));
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(@__ctrl.BindingContainer));
            @__ctrl.Text = System.Convert.ToString(this.GetFieldText("name", Container), System.Globalization.CultureInfo.CurrentCulture);
            @__ctrl.Enabled = (Container.CurrentRecord is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord == false);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Label @__BuildControl__control15() {
            global::System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Label();
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "NameFieldExceptionLabel";
            @__ctrl.ForeColor = System.Drawing.Color.Red;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList @__BuildControl__control16() {
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FieldTypeDropDown";
            @__ctrl.DataValueField = "Value";
            @__ctrl.Enabled = true;
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control16);
            return @__ctrl;
        }
        
        public void @__DataBinding__control16(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.DropDownList @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(sender));
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(@__ctrl.BindingContainer));
            @__ctrl.DataSource = this.GetFieldTypeList();
            @__ctrl.SelectedIndex = ((Container.CurrentRecord is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) ? this.GetTypeDropDownValue("type", Container) : 3);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control12(global::System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl(@"
                                        <div class=""contentfld"">
                                            "));
            global::System.Web.UI.WebControls.HiddenField @__ctrl22;
            @__ctrl22 = this.@__BuildControl__control13();
            @__parser.AddParsedSubObject(@__ctrl22);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                                            <span class=\"inputname\">Field Name</span>\r\n                                            "));
            global::System.Web.UI.WebControls.TextBox @__ctrl23;
            @__ctrl23 = this.@__BuildControl__control14();
            @__parser.AddParsedSubObject(@__ctrl23);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                                            "));
            global::System.Web.UI.WebControls.Label @__ctrl24;
            @__ctrl24 = this.@__BuildControl__control15();
            @__parser.AddParsedSubObject(@__ctrl24);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                                            <span class=\"inputname\">FieldType</span>\r\n                                            "));
            global::System.Web.UI.WebControls.DropDownList @__ctrl25;
            @__ctrl25 = this.@__BuildControl__control16();
            @__parser.AddParsedSubObject(@__ctrl25);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                                        </div>\r\n                                    "));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control18() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "name";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control19() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "type";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control17(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptorCollection @__ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl26;
            @__ctrl26 = this.@__BuildControl__control18();
            @__ctrl.Add(@__ctrl26);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl27;
            @__ctrl27 = this.@__BuildControl__control19();
            @__ctrl.Add(@__ctrl27);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control21() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "hashcode";
            @__ctrl.MappingName = "hashcode";
            @__ctrl.HeaderText = "HashCode";
            @__ctrl.Width = 80;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control22() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "name";
            @__ctrl.MappingName = "name";
            @__ctrl.HeaderText = "Field Name";
            @__ctrl.Width = 80;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control23() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "type";
            @__ctrl.MappingName = "type";
            @__ctrl.HeaderText = "Type";
            @__ctrl.Width = 80;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control20(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptorCollection @__ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl28;
            @__ctrl28 = this.@__BuildControl__control21();
            @__ctrl.Add(@__ctrl28);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl29;
            @__ctrl29 = this.@__BuildControl__control22();
            @__ctrl.Add(@__ctrl29);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl30;
            @__ctrl30 = this.@__BuildControl__control23();
            @__ctrl.Add(@__ctrl30);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control11(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableDescriptor @__ctrl) {
            @__ctrl.FormModeTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control12));
            ((Syncfusion.Grouping.TableDescriptor)(@__ctrl)).AllowNew = true;
            ((Syncfusion.Grouping.TableDescriptor)(@__ctrl)).AllowEdit = true;
            ((Syncfusion.Grouping.TableDescriptor)(@__ctrl)).AllowRemove = true;
            @__ctrl.FormEditMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.TableEditMode.Inline;
            this.@__BuildControl__control17(@__ctrl.VisibleColumns);
            this.@__BuildControl__control20(@__ctrl.Columns);
            ((Syncfusion.Grouping.TableDescriptor)(@__ctrl)).CurrentRecordContextChange -= new Syncfusion.Grouping.CurrentRecordContextChangeEventHandler(this.Table_CurrentRecordContextChange);
            ((Syncfusion.Grouping.TableDescriptor)(@__ctrl)).CurrentRecordContextChange += new Syncfusion.Grouping.CurrentRecordContextChangeEventHandler(this.Table_CurrentRecordContextChange);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control27() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.AddNewFLR;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control28() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.SaveFLR;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control29() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Cancel;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control30() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.MoveFirst;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control31() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.DeleteFLR;
            @__ctrl.Text = "";
            @__ctrl.Tooltip = "Delete Field";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control26(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItemCollection @__ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl31;
            @__ctrl31 = this.@__BuildControl__control27();
            @__ctrl.Add(@__ctrl31);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl32;
            @__ctrl32 = this.@__BuildControl__control28();
            @__ctrl.Add(@__ctrl32);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl33;
            @__ctrl33 = this.@__BuildControl__control29();
            @__ctrl.Add(@__ctrl33);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl34;
            @__ctrl34 = this.@__BuildControl__control30();
            @__ctrl.Add(@__ctrl34);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl35;
            @__ctrl35 = this.@__BuildControl__control31();
            @__ctrl.Add(@__ctrl35);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__BuildControl__control25() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar();
            ((Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBar)(@__ctrl)).ButtonBackColor = System.Drawing.SystemColors.Control;
            this.@__BuildControl__control26(((Syncfusion.Web.UI.WebControls.Grid.Grouping.Bar)(@__ctrl)).BarItems);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control24(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarCollection @__ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__ctrl36;
            @__ctrl36 = this.@__BuildControl__control25();
            @__ctrl.Add(@__ctrl36);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__BuildControlFieldMappingGrid() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl();
            this.FieldMappingGrid = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FieldMappingGrid";
            @__ctrl.BorderCollapse = Syncfusion.Web.UI.WebControls.Grid.Grouping.BorderCollapse.Separate;
            @__ctrl.DragSelectionBackColor = System.Drawing.Color.Yellow;
            @__ctrl.AutoFormat = "VS 2008";
            ((System.Web.UI.WebControls.DataBoundControl)(@__ctrl)).DataMember = "DefaultView";
            @__ctrl.DataSourceCachingMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode.EnableCaching;
            @__ctrl.ShowGroupDropArea = false;
            @__ctrl.EnableCallbacks = false;
            @__ctrl.PageSize = 15;
            @__ctrl.PageIndexButtonCount = 7;
            @__ctrl.PostBackOnRowDblClick = true;
            this.@__BuildControl__control11(@__ctrl.TableDescriptor);
            this.@__BuildControl__control24(@__ctrl.ButtonBars);
            @__ctrl.BarButtonItemClicked -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.FieldMappingGrid_BarButtonItemClicked);
            @__ctrl.BarButtonItemClicked += new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.FieldMappingGrid_BarButtonItemClicked);
            @__ctrl.PreRender -= new System.EventHandler(this.FieldMappingGrid_PreRender);
            @__ctrl.PreRender += new System.EventHandler(this.FieldMappingGrid_PreRender);
            @__ctrl.DataSourceControlRowUpdating -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(this.FieldMappingGrid_DataSourceControlRowUpdating);
            @__ctrl.DataSourceControlRowUpdating += new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(this.FieldMappingGrid_DataSourceControlRowUpdating);
            @__ctrl.DataSourceControlRowAdding -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowAddingEventHandler(this.FieldMappingGrid_DataSourceControlRowAdding);
            @__ctrl.DataSourceControlRowAdding += new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowAddingEventHandler(this.FieldMappingGrid_DataSourceControlRowAdding);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.savecallback_savecallbackcontrol_ascx @__BuildControlDeleteFieldCallBack() {
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl;
            @__ctrl = new global::ASP.savecallback_savecallbackcontrol_ascx();
            this.DeleteFieldCallBack = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "DeleteFieldCallBack";
            @__ctrl.ConfirmationText = "Are you sure you want to delete this field?";
            @__ctrl.ConfirmationTitle = "Delete";
            @__ctrl.SaveButtonText = "Delete";
            @__ctrl.Save -= new global::Pelrobex.IManWebUI.SaveEvalDelegate(this.DeleteFieldCallBack_Save);
            @__ctrl.Save += new global::Pelrobex.IManWebUI.SaveEvalDelegate(this.DeleteFieldCallBack_Save);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Panel @__BuildControlFieldMappingPanel() {
            global::System.Web.UI.WebControls.Panel @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Panel();
            this.FieldMappingPanel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FieldMappingPanel";
            @__ctrl.Visible = false;
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl(@"
                        <div class=""inputarea"">
                            "));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl37;
            @__ctrl37 = this.@__BuildControlFieldMappingGrid();
            @__parser.AddParsedSubObject(@__ctrl37);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                            "));
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl38;
            @__ctrl38 = this.@__BuildControlDeleteFieldCallBack();
            @__parser.AddParsedSubObject(@__ctrl38);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                        </div>\r\n                    "));
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control10(global::System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                    "));
            global::System.Web.UI.WebControls.Panel @__ctrl39;
            @__ctrl39 = this.@__BuildControlFieldMappingPanel();
            @__parser.AddParsedSubObject(@__ctrl39);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                "));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.AsyncPostBackTrigger @__BuildControl__control33() {
            global::System.Web.UI.AsyncPostBackTrigger @__ctrl;
            @__ctrl = new global::System.Web.UI.AsyncPostBackTrigger();
            @__ctrl.ControlID = "RefreshPreviewButton";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.AsyncPostBackTrigger @__BuildControl__control34() {
            global::System.Web.UI.AsyncPostBackTrigger @__ctrl;
            @__ctrl = new global::System.Web.UI.AsyncPostBackTrigger();
            @__ctrl.ControlID = "TransactionIdDropDown";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control32(global::System.Web.UI.UpdatePanelTriggerCollection @__ctrl) {
            global::System.Web.UI.AsyncPostBackTrigger @__ctrl40;
            @__ctrl40 = this.@__BuildControl__control33();
            @__ctrl.Add(@__ctrl40);
            global::System.Web.UI.AsyncPostBackTrigger @__ctrl41;
            @__ctrl41 = this.@__BuildControl__control34();
            @__ctrl.Add(@__ctrl41);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlFieldMappingGridUpdatePanel() {
            global::System.Web.UI.UpdatePanel @__ctrl;
            @__ctrl = new global::System.Web.UI.UpdatePanel();
            this.FieldMappingGridUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control10));
            @__ctrl.ID = "FieldMappingGridUpdatePanel";
            @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
            this.@__BuildControl__control32(@__ctrl.Triggers);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Tools.PageView @__BuildControlFieldMappingPage() {
            global::Syncfusion.Web.UI.WebControls.Tools.PageView @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Tools.PageView();
            this.FieldMappingPage = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FieldMappingPage";
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n            "));
            global::System.Web.UI.UpdatePanel @__ctrl42;
            @__ctrl42 = this.@__BuildControlTransactionSetupUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl42);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n            "));
            global::System.Web.UI.UpdatePanel @__ctrl43;
            @__ctrl43 = this.@__BuildControlFieldMappingGridUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl43);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n        "));
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.auditcontrol_ascx @__BuildControlAuditControl() {
            global::ASP.auditcontrol_ascx @__ctrl;
            @__ctrl = new global::ASP.auditcontrol_ascx();
            this.AuditControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "AuditControl";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Tools.PageView @__BuildControlAuditSetupPage() {
            global::Syncfusion.Web.UI.WebControls.Tools.PageView @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Tools.PageView();
            this.AuditSetupPage = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AuditSetupPage";
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n            <div>\r\n                "));
            global::ASP.auditcontrol_ascx @__ctrl44;
            @__ctrl44 = this.@__BuildControlAuditControl();
            @__parser.AddParsedSubObject(@__ctrl44);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n            </div>\r\n        "));
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Tools.MultiPage @__BuildControlTransformSetupMultiPage() {
            global::Syncfusion.Web.UI.WebControls.Tools.MultiPage @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Tools.MultiPage();
            this.TransformSetupMultiPage = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TransformSetupMultiPage";
            @__ctrl.SetAttribute("EnableXHTML", "False");
            @__ctrl.Height = new global::System.Web.UI.WebControls.Unit(368, global::System.Web.UI.WebControls.UnitType.Pixel);
            @__ctrl.Width = new global::System.Web.UI.WebControls.Unit(644, global::System.Web.UI.WebControls.UnitType.Pixel);
            @__ctrl.SelectedIndex = 1;
            global::Syncfusion.Web.UI.WebControls.Tools.PageView @__ctrl45;
            @__ctrl45 = this.@__BuildControlTransformSetupPage();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl45);
            global::Syncfusion.Web.UI.WebControls.Tools.PageView @__ctrl46;
            @__ctrl46 = this.@__BuildControlFieldMappingPage();
            @__parser.AddParsedSubObject(@__ctrl46);
            global::Syncfusion.Web.UI.WebControls.Tools.PageView @__ctrl47;
            @__ctrl47 = this.@__BuildControlAuditSetupPage();
            @__parser.AddParsedSubObject(@__ctrl47);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlSaveChangesButton() {
            global::System.Web.UI.WebControls.Button @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Button();
            this.SaveChangesButton = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "SaveChangesButton";
            @__ctrl.CssClass = "button groupbottombtn save";
            @__ctrl.Text = "Apply";
            @__ctrl.Click -= new System.EventHandler(this.SaveChangesButton_Click);
            @__ctrl.Click += new System.EventHandler(this.SaveChangesButton_Click);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlCloseChangesButton() {
            global::System.Web.UI.WebControls.Button @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Button();
            this.CloseChangesButton = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CloseChangesButton";
            @__ctrl.CssClass = "button groupbottombtn close";
            @__ctrl.OnClientClick = " javascript:closeWindow();return false; ";
            @__ctrl.Text = "Close";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlRefreshPreviewButton() {
            global::System.Web.UI.WebControls.Button @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Button();
            this.RefreshPreviewButton = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "RefreshPreviewButton";
            @__ctrl.CssClass = "button groupbottombtn refresh";
            @__ctrl.Width = new global::System.Web.UI.WebControls.Unit(90, global::System.Web.UI.WebControls.UnitType.Pixel);
            @__ctrl.Text = "Refresh";
            @__ctrl.ValidationGroup = "RequiredReadCtls";
            @__ctrl.Click -= new System.EventHandler(this.RefreshPreviewButton_Click);
            @__ctrl.Click += new System.EventHandler(this.RefreshPreviewButton_Click);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control35(global::System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n            <p>\r\n                "));
            global::System.Web.UI.WebControls.Button @__ctrl48;
            @__ctrl48 = this.@__BuildControlSaveChangesButton();
            @__parser.AddParsedSubObject(@__ctrl48);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n            </p>\r\n            <p>\r\n                "));
            global::System.Web.UI.WebControls.Button @__ctrl49;
            @__ctrl49 = this.@__BuildControlCloseChangesButton();
            @__parser.AddParsedSubObject(@__ctrl49);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n            </p>\r\n            <p>\r\n                "));
            global::System.Web.UI.WebControls.Button @__ctrl50;
            @__ctrl50 = this.@__BuildControlRefreshPreviewButton();
            @__parser.AddParsedSubObject(@__ctrl50);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n            </p>\r\n        "));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlButtonUpdatePanel() {
            global::System.Web.UI.UpdatePanel @__ctrl;
            @__ctrl = new global::System.Web.UI.UpdatePanel();
            this.ButtonUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control35));
            @__ctrl.ID = "ButtonUpdatePanel";
            @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.previewgrid_previewgridcontrol_ascx @__BuildControlPreviewGridControl() {
            global::ASP.previewgrid_previewgridcontrol_ascx @__ctrl;
            @__ctrl = new global::ASP.previewgrid_previewgridcontrol_ascx();
            this.PreviewGridControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "PreviewGridControl";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.errorreport_ascx @__BuildControlErrorReport() {
            global::ASP.errorreport_ascx @__ctrl;
            @__ctrl = new global::ASP.errorreport_ascx();
            this.ErrorReport = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "ErrorReport";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.generatetransform_ascx @__ctrl) {
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl(@"
<div id=""masterheader"">
    <table width=""100%"">
        <tr>
            <td>
                "));
            global::System.Web.UI.UpdatePanel @__ctrl51;
            @__ctrl51 = this.@__BuildControlTransformSetupTabStripUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl51);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n            </td>\r\n        </tr>\r\n    </table>\r\n</div>\r\n<div class=\"content contentleft\">\r\n    "));
            global::Syncfusion.Web.UI.WebControls.Tools.MultiPage @__ctrl52;
            @__ctrl52 = this.@__BuildControlTransformSetupMultiPage();
            @__parser.AddParsedSubObject(@__ctrl52);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n    "));
            global::System.Web.UI.UpdatePanel @__ctrl53;
            @__ctrl53 = this.@__BuildControlButtonUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl53);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n</div>\r\n<div class=\"content contentright\">\r\n    "));
            global::ASP.previewgrid_previewgridcontrol_ascx @__ctrl54;
            @__ctrl54 = this.@__BuildControlPreviewGridControl();
            @__parser.AddParsedSubObject(@__ctrl54);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n</div>\r\n<div>\r\n    "));
            global::ASP.errorreport_ascx @__ctrl55;
            @__ctrl55 = this.@__BuildControlErrorReport();
            @__parser.AddParsedSubObject(@__ctrl55);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n</div>"));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(global::ASP.generatetransform_ascx.@__stringResource, 0);
            this.@__BuildControlTree(this);
        }
    }
}
