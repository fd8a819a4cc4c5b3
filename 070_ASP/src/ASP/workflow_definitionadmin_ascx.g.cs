namespace ASP {
    using Pelrobex.IManWeb;
    using Pelrobex.Membership;
    using Pelrobex.IManWebUI.Assemble;
    using Pelrobex.IManWebUI.CsvFileManagement;
    using Pelrobex.IManWebUI.DocMan;
    using Pelrobex.IManWebUI.Downloads;
    using Pelrobex.IManWebUI.Editing;
    using Pelrobex.IManWebUI.Forensics;
    using Pelrobex.IManWebUI.FormsManagement;
    using Pelrobex.IManWebUI.FormsManagement.SubmitForms;
    using Pelrobex.IManWebUI.IndependentPopUp;
    using Pelrobex.IManWebUI.Logging;
    using Pelrobex.IManWebUI.MainFrame;
    using Pelrobex.IManWebUI.Membership;
    using Pelrobex.IManWebUI.MetadataManager;
    using Pelrobex.IManWebUI.MetadataManager.FieldEntry;
    using Pelrobex.IManWebUI.MultipleXmlFileAdmin;
    using Pelrobex.IManWebUI.PostXml;
    using Pelrobex.IManWebUI.PrintXml;
    using Pelrobex.IManWebUI.Reconcile;
    using Pelrobex.IManWebUI.Report;
    using Pelrobex.IManWebUI.SearchForms;
    using Pelrobex.IManWebUI.SendDoc;
    using Pelrobex.IManWebUI.Settings;
    using Pelrobex.IManWebUI.SpecialFile;
    using Pelrobex.IManWebUI.Translate;
    using Pelrobex.IManWebUI.Upload;
    using Pelrobex.IManWebUI.ViewState;
    using Pelrobex.IManWebUI.Workflow;
    using Pelrobex.IManWebUI.Workflow.Batch;
    using Pelrobex.IManWebUI.Workflow.Job;
    using Pelrobex.IManWebUI.Workflow.WfControls;
    using System;
    using System.Data;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Web;
    using System.Web.Caching;
    using System.Web.SessionState;
    using System.Web.Security;
    using System.Web.Profile;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Web.Compilation;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using Syncfusion.JavaScript;
    using Syncfusion.JavaScript.Models;
    using Syncfusion.JavaScript.Export;
    using Newtonsoft.Json.Linq;
    using Syncfusion.JavaScript.DataSources;
    using Syncfusion.JavaScript.RenderingOptions;
    using Rotativa;
    using Pelrobex.IManWebUI.Controls;
    using Trirand.Web.UI;
    using Trirand.Web.UI.WebControls;
    
    
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class workflow_definitionadmin_ascx : Pelrobex.IManWebUI.Workflow.DefinitionAdmin {
        
        private static bool @__initialized;
        
        private static object @__stringResource;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public workflow_definitionadmin_ascx() {
            this.AppRelativeVirtualPath = "~/Workflow/DefinitionAdmin.ascx";
            if ((global::ASP.workflow_definitionadmin_ascx.@__initialized == false)) {
                global::ASP.workflow_definitionadmin_ascx.@__stringResource = this.ReadStringResource();
                global::ASP.workflow_definitionadmin_ascx.@__initialized = true;
            }
        }
        
        protected ProfileCommon Profile {
            get {
                return ((ProfileCommon)(this.Context.Profile));
            }
        }
        
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Pelrobex.IManWebUI.Controls.DynamicListBox @__BuildControlExistingDefinitionsListBox() {
            global::Pelrobex.IManWebUI.Controls.DynamicListBox @__ctrl;
            @__ctrl = new global::Pelrobex.IManWebUI.Controls.DynamicListBox();
            this.ExistingDefinitionsListBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ExistingDefinitionsListBox";
            @__ctrl.Rows = 1;
            @__ctrl.SelectionMode = System.Web.UI.WebControls.ListSelectionMode.Single;
            @__ctrl.CssClass = "large";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControlIdTextBox() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            this.IdTextBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "IdTextBox";
            @__ctrl.MaxLength = 60;
            @__ctrl.Text = "";
            @__ctrl.CssClass = "textfield large";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControlDescTextBox() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            this.DescTextBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "DescTextBox";
            @__ctrl.MaxLength = 60;
            @__ctrl.Text = "";
            @__ctrl.CssClass = "textfield large";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.CheckBox @__BuildControlRuleSecurityChkBox() {
            global::System.Web.UI.WebControls.CheckBox @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.CheckBox();
            this.RuleSecurityChkBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "RuleSecurityChkBox";
            @__ctrl.Checked = false;
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControlRuleSelectNameTextBox() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            this.RuleSelectNameTextBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "RuleSelectNameTextBox";
            @__ctrl.MaxLength = 60;
            @__ctrl.Text = "";
            @__ctrl.CssClass = "textfield large";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__BuildControl__control5() {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__ctrl;
            @__ctrl = new global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute();
            @__ctrl.Name = "MaxLength";
            @__ctrl.Value = "60";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__BuildControl__control6() {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__ctrl;
            @__ctrl = new global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute();
            @__ctrl.Name = "class";
            @__ctrl.Value = "textfield medium";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control4(global::Trirand.Web.UI.WebControls.JQGridEditFieldAttributeCollection @__ctrl) {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__ctrl1 = this.@__BuildControl__control5();
            @__ctrl.Add(@__ctrl1);
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__ctrl2 = this.@__BuildControl__control6();
            @__ctrl.Add(@__ctrl2);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridColumn @__BuildControl__control3() {
            global::Trirand.Web.UI.WebControls.JQGridColumn @__ctrl;
            @__ctrl = new global::Trirand.Web.UI.WebControls.JQGridColumn();
            @__ctrl.EditType = Trirand.Web.UI.WebControls.EditType.TextBox;
            @__ctrl.TextAlign = Trirand.Web.UI.WebControls.TextAlign.Left;
            @__ctrl.DataType = typeof(string);
            @__ctrl.Editable = true;
            @__ctrl.PrimaryKey = true;
            @__ctrl.DataField = "AttributeId";
            @__ctrl.HeaderText = "Id";
            @__ctrl.Visible = true;
            this.@__BuildControl__control4(@__ctrl.EditFieldAttributes);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__BuildControl__control9() {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__ctrl;
            @__ctrl = new global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute();
            @__ctrl.Name = "MaxLength";
            @__ctrl.Value = "60";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__BuildControl__control10() {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__ctrl;
            @__ctrl = new global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute();
            @__ctrl.Name = "class";
            @__ctrl.Value = "textfield medium";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control8(global::Trirand.Web.UI.WebControls.JQGridEditFieldAttributeCollection @__ctrl) {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__ctrl1 = this.@__BuildControl__control9();
            @__ctrl.Add(@__ctrl1);
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__ctrl2 = this.@__BuildControl__control10();
            @__ctrl.Add(@__ctrl2);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridColumn @__BuildControl__control7() {
            global::Trirand.Web.UI.WebControls.JQGridColumn @__ctrl;
            @__ctrl = new global::Trirand.Web.UI.WebControls.JQGridColumn();
            @__ctrl.EditType = Trirand.Web.UI.WebControls.EditType.TextBox;
            @__ctrl.TextAlign = Trirand.Web.UI.WebControls.TextAlign.Left;
            @__ctrl.DataType = typeof(string);
            @__ctrl.Editable = true;
            @__ctrl.DataField = "Description";
            @__ctrl.HeaderText = "Description";
            @__ctrl.Visible = true;
            this.@__BuildControl__control8(@__ctrl.EditFieldAttributes);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__BuildControl__control13() {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__ctrl;
            @__ctrl = new global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute();
            @__ctrl.Name = "MaxLength";
            @__ctrl.Value = "60";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__BuildControl__control14() {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__ctrl;
            @__ctrl = new global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute();
            @__ctrl.Name = "class";
            @__ctrl.Value = "textfield medium";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control12(global::Trirand.Web.UI.WebControls.JQGridEditFieldAttributeCollection @__ctrl) {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__ctrl1 = this.@__BuildControl__control13();
            @__ctrl.Add(@__ctrl1);
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__ctrl2 = this.@__BuildControl__control14();
            @__ctrl.Add(@__ctrl2);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridColumn @__BuildControl__control11() {
            global::Trirand.Web.UI.WebControls.JQGridColumn @__ctrl;
            @__ctrl = new global::Trirand.Web.UI.WebControls.JQGridColumn();
            @__ctrl.EditType = Trirand.Web.UI.WebControls.EditType.TextBox;
            @__ctrl.TextAlign = Trirand.Web.UI.WebControls.TextAlign.Left;
            @__ctrl.DataType = typeof(string);
            @__ctrl.Editable = true;
            @__ctrl.DataField = "DefaultValue";
            @__ctrl.HeaderText = "DefaultValue";
            @__ctrl.Visible = true;
            this.@__BuildControl__control12(@__ctrl.EditFieldAttributes);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control2(Trirand.Web.UI.WebControls.JQGridColumnCollection @__ctrl) {
            global::Trirand.Web.UI.WebControls.JQGridColumn @__ctrl1 = this.@__BuildControl__control3();
            @__ctrl.Add(@__ctrl1);
            global::Trirand.Web.UI.WebControls.JQGridColumn @__ctrl2 = this.@__BuildControl__control7();
            @__ctrl.Add(@__ctrl2);
            global::Trirand.Web.UI.WebControls.JQGridColumn @__ctrl3 = this.@__BuildControl__control11();
            @__ctrl.Add(@__ctrl3);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control15(global::Trirand.Web.UI.WebControls.ClientSideEvents @__ctrl) {
            @__ctrl.AfterAddDialogShown = "addDialogShown";
            @__ctrl.AfterEditDialogShown = "editDialogShown";
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control16(global::Trirand.Web.UI.WebControls.EditDialogSettings @__ctrl) {
            @__ctrl.Width = 850;
            @__ctrl.CloseAfterEditing = false;
            @__ctrl.Caption = "Edit Attribute";
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control17(global::Trirand.Web.UI.WebControls.AddDialogSettings @__ctrl) {
            @__ctrl.Width = 850;
            @__ctrl.CloseAfterAdding = false;
            @__ctrl.ClearAfterAdding = true;
            @__ctrl.ReloadAfterSubmit = true;
            @__ctrl.Caption = "Add Attribute";
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control18(global::Trirand.Web.UI.WebControls.DeleteDialogSettings @__ctrl) {
            @__ctrl.Width = 310;
            @__ctrl.DeleteMessage = "Deleting the attribute may cause any form scripts reliant<br />on the attribute to stop working.<br /><br />Do you wish to continue?";
            @__ctrl.CancelText = "No";
            @__ctrl.SubmitText = "Yes";
            @__ctrl.Caption = "Delete Attribute";
            @__ctrl.Resizable = false;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control19(global::Trirand.Web.UI.WebControls.ToolBarSettings @__ctrl) {
            @__ctrl.ShowDeleteButton = true;
            @__ctrl.ShowAddButton = true;
            @__ctrl.ShowEditButton = true;
            @__ctrl.ShowRefreshButton = false;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control20(global::Trirand.Web.UI.WebControls.PagerSettings @__ctrl) {
            @__ctrl.ScrollBarPaging = true;
            @__ctrl.PageSize = 30;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGrid @__BuildControlAttributeGrid() {
            global::Trirand.Web.UI.WebControls.JQGrid @__ctrl;
            @__ctrl = new global::Trirand.Web.UI.WebControls.JQGrid();
            this.AttributeGrid = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AttributeGrid";
            @__ctrl.Height = new System.Web.UI.WebControls.Unit(300, System.Web.UI.WebControls.UnitType.Pixel);
            @__ctrl.Width = new System.Web.UI.WebControls.Unit(400, System.Web.UI.WebControls.UnitType.Pixel);
            this.@__BuildControl__control2(@__ctrl.Columns);
            this.@__BuildControl__control15(@__ctrl.ClientSideEvents);
            this.@__BuildControl__control16(@__ctrl.EditDialogSettings);
            this.@__BuildControl__control17(@__ctrl.AddDialogSettings);
            this.@__BuildControl__control18(@__ctrl.DeleteDialogSettings);
            this.@__BuildControl__control19(@__ctrl.ToolBarSettings);
            this.@__BuildControl__control20(@__ctrl.PagerSettings);
            @__ctrl.RowEditing -= new Trirand.Web.UI.WebControls.JQGrid.JQGridRowEditEventHandler(this.AttributeGrid_RowEditing);
            @__ctrl.RowEditing += new Trirand.Web.UI.WebControls.JQGrid.JQGridRowEditEventHandler(this.AttributeGrid_RowEditing);
            @__ctrl.RowAdding -= new Trirand.Web.UI.WebControls.JQGrid.JQGridRowAddEventHandler(this.AttributeGrid_RowAdding);
            @__ctrl.RowAdding += new Trirand.Web.UI.WebControls.JQGrid.JQGridRowAddEventHandler(this.AttributeGrid_RowAdding);
            @__ctrl.RowDeleting -= new Trirand.Web.UI.WebControls.JQGrid.JQGridRowDeleteEventHandler(this.AttributeGrid_RowDeleting);
            @__ctrl.RowDeleting += new Trirand.Web.UI.WebControls.JQGrid.JQGridRowDeleteEventHandler(this.AttributeGrid_RowDeleting);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlGenericControl @__BuildControlnewButton() {
            global::System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl;
            @__ctrl = new global::System.Web.UI.HtmlControls.HtmlGenericControl("div");
            this.newButton = @__ctrl;
            @__ctrl.ID = "newButton";
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            New\r\n        "));
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlGenericControl @__BuildControlsaveButton() {
            global::System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl;
            @__ctrl = new global::System.Web.UI.HtmlControls.HtmlGenericControl("div");
            this.saveButton = @__ctrl;
            @__ctrl.ID = "saveButton";
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            Save\r\n        "));
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlGenericControl @__BuildControldeleteButton() {
            global::System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl;
            @__ctrl = new global::System.Web.UI.HtmlControls.HtmlGenericControl("div");
            this.deleteButton = @__ctrl;
            @__ctrl.ID = "deleteButton";
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            Delete\r\n        "));
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.workflow_definitionadmin_ascx @__ctrl) {
            global::Pelrobex.IManWebUI.Controls.DynamicListBox @__ctrl1 = this.@__BuildControlExistingDefinitionsListBox();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.TextBox @__ctrl2 = this.@__BuildControlIdTextBox();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.WebControls.TextBox @__ctrl3 = this.@__BuildControlDescTextBox();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.WebControls.CheckBox @__ctrl4 = this.@__BuildControlRuleSecurityChkBox();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.WebControls.TextBox @__ctrl5 = this.@__BuildControlRuleSelectNameTextBox();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::Trirand.Web.UI.WebControls.JQGrid @__ctrl6 = this.@__BuildControlAttributeGrid();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl7 = this.@__BuildControlnewButton();
            @__parser.AddParsedSubObject(@__ctrl7);
            global::System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl8 = this.@__BuildControlsaveButton();
            @__parser.AddParsedSubObject(@__ctrl8);
            global::System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl9 = this.@__BuildControldeleteButton();
            @__parser.AddParsedSubObject(@__ctrl9);
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.@__Render__control1));
        }
        
        private void @__Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer) {
            this.WriteUTF8ResourceString(@__w, 15071, 266, true);
            __w.Write(this.newButton.ClientID);
            this.WriteUTF8ResourceString(@__w, 15337, 407, true);
            __w.Write(this.saveButton.ClientID);
            __w.Write("\').button({\r\n            icons: {\r\n                primary: \'ui-icon-disk\'\r\n            }" +
                    "\r\n        }).click(function() {\r\n\r\n            var id = jQuery(\"#");
            __w.Write(this.IdTextBox.ClientID);
            __w.Write("\").val();\r\n            var description = jQuery(\"#");
            __w.Write(this.DescTextBox.ClientID);
            __w.Write("\").val();\r\n            var ruleSelectName = jQuery(\"#");
            __w.Write(this.RuleSelectNameTextBox.ClientID);
            __w.Write("\").val();\r\n            var useRuleSecurity = jQuery(\"#");
            __w.Write(this.RuleSecurityChkBox.ClientID);
            this.WriteUTF8ResourceString(@__w, 15744, 566, true);
            __w.Write(this.deleteButton.ClientID);
            __w.Write("\').button({\r\n            icons: {\r\n                primary: \'ui-icon-disk\'\r\n            }" +
                    "\r\n        }).click(function() {\r\n\r\n            var definitionId = jQuery(\'#");
            __w.Write(this.ExistingDefinitionsListBox.ClientID);
            this.WriteUTF8ResourceString(@__w, 16310, 420, true);
            __w.Write(this.ExistingDefinitionsListBox.ClientID);
            this.WriteUTF8ResourceString(@__w, 16730, 856, true);
            __w.Write(this.AttributeGrid.ClientID);
            __w.Write("\').trigger(\"reloadGrid\");\r\n        enableIdField(false);\r\n    }\r\n\r\n    function clearP" +
                    "age() {\r\n        setPageFields(\'\', \'\', \'\', false);\r\n        jQuery(\'#");
            __w.Write(this.AttributeGrid.ClientID);
            __w.Write("\').trigger(\"reloadGrid\");\r\n        enableIdField(true);\r\n    }\r\n\r\n    function ena" +
                    "bleIdField(enable) {\r\n        if (enable) {\r\n            jQuery(\'#");
            __w.Write(this.IdTextBox.ClientID);
            __w.Write("\').removeAttr(\'readonly\');\r\n        } else {\r\n            jQuery(\'#");
            __w.Write(this.IdTextBox.ClientID);
            __w.Write("\').attr(\'readonly\', \'readonly\');\r\n        }\r\n    }\r\n\r\n    function setPageFields" +
                    "(id, description, ruleSelectName, ruleSelect) {\r\n        setDropDown(id);\r\n        j" +
                    "Query(\'#");
            __w.Write(this.IdTextBox.ClientID);
            __w.Write("\').val(id);\r\n        jQuery(\'#");
            __w.Write(this.DescTextBox.ClientID);
            __w.Write("\').val(description);\r\n        jQuery(\'#");
            __w.Write(this.RuleSelectNameTextBox.ClientID);
            __w.Write("\').val(ruleSelectName);\r\n        jQuery(\'#");
            __w.Write(this.RuleSecurityChkBox.ClientID);
            __w.Write("\').attr(\'checked\', ruleSelect);\r\n    }\r\n\r\n    function setDropDown(val) {\r\n        jQ" +
                    "uery(\'#");
            __w.Write(this.ExistingDefinitionsListBox.ClientID);
            this.WriteUTF8ResourceString(@__w, 17586, 1139, true);
            __w.Write(this.ExistingDefinitionsListBox.ClientID);
            __w.Write("\')[0];\r\n        defBox.Add(key, value);\r\n    }\r\n\r\n    function removeOptionFromDefin" +
                    "itionDropDown(key) {\r\n        var defBox = jQuery(\'#");
            __w.Write(this.ExistingDefinitionsListBox.ClientID);
            this.WriteUTF8ResourceString(@__w, 18725, 404, true);
            parameterContainer.Controls[0].RenderControl(__w);
            __w.Write("\r\n        </p>\r\n        <p>\r\n            <span class=\"inputname\">Definition Id</span>" +
                    "\r\n            ");
            parameterContainer.Controls[1].RenderControl(__w);
            __w.Write("\r\n        </p>\r\n        <p>\r\n            <span class=\"inputname\">Description</span>" +
                    "\r\n            ");
            parameterContainer.Controls[2].RenderControl(__w);
            __w.Write("\r\n        </p>\r\n        <p>\r\n            <span class=\"inputname\">Use Rule Security" +
                    "</span>\r\n            ");
            parameterContainer.Controls[3].RenderControl(__w);
            __w.Write("\r\n        </p>\r\n        <p>\r\n            <span class=\"inputname\">Rule Label Name</s" +
                    "pan>\r\n            ");
            parameterContainer.Controls[4].RenderControl(__w);
            __w.Write("\r\n        </p>\r\n        <p>\r\n            &nbsp;</p>\r\n        ");
            parameterContainer.Controls[5].RenderControl(__w);
            __w.Write("\r\n    </div>\r\n    <div style=\"clear: both; height: 40px; padding-top: 20px;\">\r\n        ");
            parameterContainer.Controls[6].RenderControl(__w);
            __w.Write("\r\n        ");
            parameterContainer.Controls[7].RenderControl(__w);
            __w.Write("\r\n        ");
            parameterContainer.Controls[8].RenderControl(__w);
            __w.Write("\r\n    </div>\r\n</div>");
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(global::ASP.workflow_definitionadmin_ascx.@__stringResource, 0);
            this.@__BuildControlTree(this);
        }
    }
}
