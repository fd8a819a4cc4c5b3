namespace ASP {
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class workflow_workflowusers_ascx : Pelrobex.IManWebUI.Workflow.WorkflowUsers {
        
        private static bool __initialized;
        
        private static object __stringResource;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public workflow_workflowusers_ascx() {
            this.AppRelativeVirtualPath = "~/Workflow/WorkflowUsers.ascx";
            if ((workflow_workflowusers_ascx.__initialized == false)) {
                workflow_workflowusers_ascx.__stringResource = this.ReadStringResource();
                workflow_workflowusers_ascx.__initialized = true;
            }
        }
        
        protected global::ProfileCommon Profile {
            get {
                return ((global::ProfileCommon)(this.Context.Profile));
            }
        }
        
        protected global::global_asax ApplicationInstance {
            get {
                return ((global::global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __BuildControl__control5() {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __ctrl = new global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute();
            __ctrl.Name = "MaxLength";
            __ctrl.Value = "60";
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __BuildControl__control6() {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __ctrl = new global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute();
            __ctrl.Name = "class";
            __ctrl.Value = "textfield medium";
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control4(global::Trirand.Web.UI.WebControls.JQGridEditFieldAttributeCollection __ctrl) {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __ctrl1 = this.__BuildControl__control5();
            __ctrl.Add(__ctrl1);
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __ctrl2 = this.__BuildControl__control6();
            __ctrl.Add(__ctrl2);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridColumn __BuildControl__control3() {
            global::Trirand.Web.UI.WebControls.JQGridColumn __ctrl = new global::Trirand.Web.UI.WebControls.JQGridColumn();
            __ctrl.EditType = global::Trirand.Web.UI.WebControls.EditType.TextBox;
            __ctrl.TextAlign = global::Trirand.Web.UI.WebControls.TextAlign.Left;
            __ctrl.DataType = typeof(string);
            __ctrl.Editable = true;
            __ctrl.PrimaryKey = true;
            __ctrl.DataField = "UserId";
            __ctrl.HeaderText = "User Id";
            this.__BuildControl__control4(__ctrl.EditFieldAttributes);
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __BuildControl__control9() {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __ctrl = new global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute();
            __ctrl.Name = "MaxLength";
            __ctrl.Value = "255";
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __BuildControl__control10() {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __ctrl = new global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute();
            __ctrl.Name = "class";
            __ctrl.Value = "textfield medium";
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control8(global::Trirand.Web.UI.WebControls.JQGridEditFieldAttributeCollection __ctrl) {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __ctrl1 = this.__BuildControl__control9();
            __ctrl.Add(__ctrl1);
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __ctrl2 = this.__BuildControl__control10();
            __ctrl.Add(__ctrl2);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.RequiredValidator __BuildControl__control12() {
            global::Trirand.Web.UI.WebControls.RequiredValidator __ctrl = new global::Trirand.Web.UI.WebControls.RequiredValidator();
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control11(global::Trirand.Web.UI.WebControls.JQGridEditClientSideValidatorCollection __ctrl) {
            global::Trirand.Web.UI.WebControls.RequiredValidator __ctrl1 = this.__BuildControl__control12();
            __ctrl.Add(__ctrl1);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridColumn __BuildControl__control7() {
            global::Trirand.Web.UI.WebControls.JQGridColumn __ctrl = new global::Trirand.Web.UI.WebControls.JQGridColumn();
            __ctrl.EditType = global::Trirand.Web.UI.WebControls.EditType.TextBox;
            __ctrl.TextAlign = global::Trirand.Web.UI.WebControls.TextAlign.Left;
            __ctrl.DataType = typeof(string);
            __ctrl.Editable = true;
            __ctrl.DataField = "UserName";
            __ctrl.HeaderText = "User Name";
            this.__BuildControl__control8(__ctrl.EditFieldAttributes);
            this.__BuildControl__control11(__ctrl.EditClientSideValidators);
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __BuildControl__control15() {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __ctrl = new global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute();
            __ctrl.Name = "MaxLength";
            __ctrl.Value = "255";
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __BuildControl__control16() {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __ctrl = new global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute();
            __ctrl.Name = "class";
            __ctrl.Value = "textfield medium";
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control14(global::Trirand.Web.UI.WebControls.JQGridEditFieldAttributeCollection __ctrl) {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __ctrl1 = this.__BuildControl__control15();
            __ctrl.Add(__ctrl1);
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __ctrl2 = this.__BuildControl__control16();
            __ctrl.Add(__ctrl2);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.RequiredValidator __BuildControl__control18() {
            global::Trirand.Web.UI.WebControls.RequiredValidator __ctrl = new global::Trirand.Web.UI.WebControls.RequiredValidator();
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.EmailValidator __BuildControl__control19() {
            global::Trirand.Web.UI.WebControls.EmailValidator __ctrl = new global::Trirand.Web.UI.WebControls.EmailValidator();
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control17(global::Trirand.Web.UI.WebControls.JQGridEditClientSideValidatorCollection __ctrl) {
            global::Trirand.Web.UI.WebControls.RequiredValidator __ctrl1 = this.__BuildControl__control18();
            __ctrl.Add(__ctrl1);
            global::Trirand.Web.UI.WebControls.EmailValidator __ctrl2 = this.__BuildControl__control19();
            __ctrl.Add(__ctrl2);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridColumn __BuildControl__control13() {
            global::Trirand.Web.UI.WebControls.JQGridColumn __ctrl = new global::Trirand.Web.UI.WebControls.JQGridColumn();
            __ctrl.EditType = global::Trirand.Web.UI.WebControls.EditType.TextBox;
            __ctrl.TextAlign = global::Trirand.Web.UI.WebControls.TextAlign.Left;
            __ctrl.DataType = typeof(string);
            __ctrl.Editable = true;
            __ctrl.DataField = "Email";
            __ctrl.HeaderText = "Email";
            this.__BuildControl__control14(__ctrl.EditFieldAttributes);
            this.__BuildControl__control17(__ctrl.EditClientSideValidators);
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridColumn __BuildControl__control20() {
            global::Trirand.Web.UI.WebControls.JQGridColumn __ctrl = new global::Trirand.Web.UI.WebControls.JQGridColumn();
            __ctrl.EditType = global::Trirand.Web.UI.WebControls.EditType.CheckBox;
            __ctrl.DataType = typeof(string);
            __ctrl.Editable = true;
            __ctrl.Visible = false;
            __ctrl.DataField = "LockedOut";
            __ctrl.HeaderText = "Locked Out";
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridColumn __BuildControl__control21() {
            global::Trirand.Web.UI.WebControls.JQGridColumn __ctrl = new global::Trirand.Web.UI.WebControls.JQGridColumn();
            __ctrl.EditType = global::Trirand.Web.UI.WebControls.EditType.CheckBox;
            __ctrl.DataType = typeof(string);
            __ctrl.Editable = true;
            __ctrl.Visible = false;
            __ctrl.DataField = "WorkflowAdmin";
            __ctrl.HeaderText = "Administrator";
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __BuildControl__control24() {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __ctrl = new global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute();
            __ctrl.Name = "MaxLength";
            __ctrl.Value = "20";
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __BuildControl__control25() {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __ctrl = new global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute();
            __ctrl.Name = "class";
            __ctrl.Value = "textfield medium";
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control23(global::Trirand.Web.UI.WebControls.JQGridEditFieldAttributeCollection __ctrl) {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __ctrl1 = this.__BuildControl__control24();
            __ctrl.Add(__ctrl1);
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __ctrl2 = this.__BuildControl__control25();
            __ctrl.Add(__ctrl2);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridColumn __BuildControl__control22() {
            global::Trirand.Web.UI.WebControls.JQGridColumn __ctrl = new global::Trirand.Web.UI.WebControls.JQGridColumn();
            __ctrl.EditType = global::Trirand.Web.UI.WebControls.EditType.Password;
            __ctrl.TextAlign = global::Trirand.Web.UI.WebControls.TextAlign.Left;
            __ctrl.DataType = typeof(string);
            __ctrl.Editable = true;
            __ctrl.Visible = false;
            __ctrl.DataField = "NewPassword";
            __ctrl.HeaderText = "New Password";
            this.__BuildControl__control23(__ctrl.EditFieldAttributes);
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __BuildControl__control28() {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __ctrl = new global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute();
            __ctrl.Name = "MaxLength";
            __ctrl.Value = "20";
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __BuildControl__control29() {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __ctrl = new global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute();
            __ctrl.Name = "class";
            __ctrl.Value = "textfield medium";
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control27(global::Trirand.Web.UI.WebControls.JQGridEditFieldAttributeCollection __ctrl) {
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __ctrl1 = this.__BuildControl__control28();
            __ctrl.Add(__ctrl1);
            global::Trirand.Web.UI.WebControls.JQGridEditFieldAttribute __ctrl2 = this.__BuildControl__control29();
            __ctrl.Add(__ctrl2);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridColumn __BuildControl__control26() {
            global::Trirand.Web.UI.WebControls.JQGridColumn __ctrl = new global::Trirand.Web.UI.WebControls.JQGridColumn();
            __ctrl.EditType = global::Trirand.Web.UI.WebControls.EditType.Password;
            __ctrl.TextAlign = global::Trirand.Web.UI.WebControls.TextAlign.Left;
            __ctrl.DataType = typeof(string);
            __ctrl.Editable = true;
            __ctrl.Visible = false;
            __ctrl.DataField = "ConfirmNewPassword";
            __ctrl.HeaderText = "Confirm New Password";
            this.__BuildControl__control27(__ctrl.EditFieldAttributes);
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control2(global::Trirand.Web.UI.WebControls.JQGridColumnCollection __ctrl) {
            global::Trirand.Web.UI.WebControls.JQGridColumn __ctrl1 = this.__BuildControl__control3();
            __ctrl.Add(__ctrl1);
            global::Trirand.Web.UI.WebControls.JQGridColumn __ctrl2 = this.__BuildControl__control7();
            __ctrl.Add(__ctrl2);
            global::Trirand.Web.UI.WebControls.JQGridColumn __ctrl3 = this.__BuildControl__control13();
            __ctrl.Add(__ctrl3);
            global::Trirand.Web.UI.WebControls.JQGridColumn __ctrl4 = this.__BuildControl__control20();
            __ctrl.Add(__ctrl4);
            global::Trirand.Web.UI.WebControls.JQGridColumn __ctrl5 = this.__BuildControl__control21();
            __ctrl.Add(__ctrl5);
            global::Trirand.Web.UI.WebControls.JQGridColumn __ctrl6 = this.__BuildControl__control22();
            __ctrl.Add(__ctrl6);
            global::Trirand.Web.UI.WebControls.JQGridColumn __ctrl7 = this.__BuildControl__control26();
            __ctrl.Add(__ctrl7);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control30(global::Trirand.Web.UI.WebControls.EditDialogSettings __ctrl) {
            __ctrl.Width = 550;
            __ctrl.CloseAfterEditing = true;
            __ctrl.Caption = "Edit User";
            __ctrl.Resizable = false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control31(global::Trirand.Web.UI.WebControls.AddDialogSettings __ctrl) {
            __ctrl.Width = 550;
            __ctrl.CloseAfterAdding = false;
            __ctrl.ClearAfterAdding = true;
            __ctrl.ReloadAfterSubmit = true;
            __ctrl.Caption = "Add User";
            __ctrl.Resizable = false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control32(global::Trirand.Web.UI.WebControls.DeleteDialogSettings __ctrl) {
            __ctrl.Width = 310;
            __ctrl.DeleteMessage = "Deleting the user will delete all the user\'s open<br />documents and any permi" +
                "ssions.<br/><br/>Do you wish to continue?";
            __ctrl.CancelText = "No";
            __ctrl.SubmitText = "Yes";
            __ctrl.Caption = "Delete User";
            __ctrl.Resizable = false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control33(global::Trirand.Web.UI.WebControls.ToolBarSettings __ctrl) {
            __ctrl.ShowDeleteButton = true;
            __ctrl.ShowAddButton = true;
            __ctrl.ShowEditButton = true;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control34(global::Trirand.Web.UI.WebControls.PagerSettings __ctrl) {
            __ctrl.PageSize = 10;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control35(global::Trirand.Web.UI.WebControls.ClientSideEvents __ctrl) {
            __ctrl.AfterEditDialogShown = "onShowEditDialog";
            __ctrl.AfterAddDialogShown = "onShowAddDialog";
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGrid __BuildControlUserGrid() {
            global::Trirand.Web.UI.WebControls.JQGrid __ctrl = new global::Trirand.Web.UI.WebControls.JQGrid();
            this.UserGrid = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "UserGrid";
            __ctrl.Height = new global::System.Web.UI.WebControls.Unit(300D, global::System.Web.UI.WebControls.UnitType.Pixel);
            this.__BuildControl__control2(__ctrl.Columns);
            this.__BuildControl__control30(__ctrl.EditDialogSettings);
            this.__BuildControl__control31(__ctrl.AddDialogSettings);
            this.__BuildControl__control32(__ctrl.DeleteDialogSettings);
            this.__BuildControl__control33(__ctrl.ToolBarSettings);
            this.__BuildControl__control34(__ctrl.PagerSettings);
            this.__BuildControl__control35(__ctrl.ClientSideEvents);
            __ctrl.RowEditing -= new global::Trirand.Web.UI.WebControls.JQGrid.JQGridRowEditEventHandler(this.UserGrid_RowEditing);
            __ctrl.RowEditing += new global::Trirand.Web.UI.WebControls.JQGrid.JQGridRowEditEventHandler(this.UserGrid_RowEditing);
            __ctrl.RowAdding -= new global::Trirand.Web.UI.WebControls.JQGrid.JQGridRowAddEventHandler(this.UserGrid_RowAdding);
            __ctrl.RowAdding += new global::Trirand.Web.UI.WebControls.JQGrid.JQGridRowAddEventHandler(this.UserGrid_RowAdding);
            __ctrl.RowDeleting -= new global::Trirand.Web.UI.WebControls.JQGrid.JQGridRowDeleteEventHandler(this.UserGrid_RowDeleting);
            __ctrl.RowDeleting += new global::Trirand.Web.UI.WebControls.JQGrid.JQGridRowDeleteEventHandler(this.UserGrid_RowDeleting);
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(global::ASP.workflow_workflowusers_ascx __ctrl) {
            global::Trirand.Web.UI.WebControls.JQGrid __ctrl1 = this.__BuildControlUserGrid();
            global::System.Web.UI.IParserAccessor __parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(__ctrl1);
            __ctrl.SetRenderMethodDelegate(new global::System.Web.UI.RenderMethod(this.__Render__control1));
        }
        
        private void __Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer) {
            __w.Write("\r\n\r\n<script type=\"text/javascript\">\r\n\r\n    jQuery(window).resize(function() {\r\n   " +
                     "     var pgrid = jQuery(\'#");
            __w.Write(this.UserGrid.ClientID);
            __w.Write("\').closest(\'.ui-jqgrid\').parent();\r\n        var width = jQuery(pgrid).innerWid" +
                     "th() - 200;\r\n        //jQuery(\'#");
            __w.Write(this.UserGrid.ClientID);
            this.WriteUTF8ResourceString(__w, 26511, 923, true);
            parameterContainer.Controls[0].RenderControl(__w);
            __w.Write("\r\n    </div>\r\n</div>");
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(workflow_workflowusers_ascx.__stringResource, 0);
            this.__BuildControlTree(this);
        }
    }
}
