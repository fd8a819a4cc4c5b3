namespace ASP {
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class workflow_routesecuritymaintenance_ascx : Pelrobex.IManWebUI.Workflow.RouteSecurityMaintenance {
        private static bool @__initialized;
        private static object @__stringResource;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public workflow_routesecuritymaintenance_ascx() {
            this.AppRelativeVirtualPath = "~/Workflow/RouteSecurityMaintenance.ascx";
            if ((global::ASP.workflow_routesecuritymaintenance_ascx.@__initialized == false)) {
                global::ASP.workflow_routesecuritymaintenance_ascx.@__stringResource = this.ReadStringResource();
                global::ASP.workflow_routesecuritymaintenance_ascx.@__initialized = true;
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
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.DropDownList @__BuildControlWorkflowDefDD() {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.DropDownList();
            this.WorkflowDefDD = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "WorkflowDefDD";
            @__ctrl.AutoPostBack = true;
            @__ctrl.AppendDataBoundItems = false;
            @__ctrl.CssClass = "fieldselect medium";
            @__ctrl.DataValueField = "Id";
            @__ctrl.DataTextField = "Description";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingWorkflowDefDD);
            @__ctrl.SelectedIndexChanged -= new System.EventHandler(base.WorkflowDefDD_SelectedIndexChanged);
            @__ctrl.SelectedIndexChanged += new System.EventHandler(base.WorkflowDefDD_SelectedIndexChanged);
            return @__ctrl;
        }

        public void @__DataBindingWorkflowDefDD(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = ((System.Web.UI.WebControls.DropDownList)(sender));
            System.Web.UI.Control @parameterContainer;
            @parameterContainer = @__ctrl.BindingContainer;
            @__ctrl.DataSource = this.WorkflowDefinitions;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.TextBox @__BuildControlNewRuleTextBox() {
            System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.TextBox();
            this.NewRuleTextBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "NewRuleTextBox";
            @__ctrl.CssClass = "textfield small noblock";
            @__ctrl.MaxLength = 12;
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.Button @__BuildControlAddRuleButton() {
            System.Web.UI.WebControls.Button @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Button();
            this.AddRuleButton = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AddRuleButton";
            @__ctrl.Text = ">";
            @__ctrl.CssClass = "button buttonsmall";
            @__ctrl.ToolTip = "Add";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Pelrobex.IManWebUI.Controls.DynamicListBox @__BuildControlWorkflowRuleDD() {
            Pelrobex.IManWebUI.Controls.DynamicListBox @__ctrl;
            @__ctrl = new Pelrobex.IManWebUI.Controls.DynamicListBox();
            this.WorkflowRuleDD = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "WorkflowRuleDD";
            @__ctrl.Rows = 1;
            @__ctrl.SelectionMode = System.Web.UI.WebControls.ListSelectionMode.Single;
            @__ctrl.AppendDataBoundItems = false;
            @__ctrl.CssClass = "fieldselect medium";
            @__ctrl.DataValueField = "RuleId";
            @__ctrl.DataTextField = "Description";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingWorkflowRuleDD);
            return @__ctrl;
        }

        public void @__DataBindingWorkflowRuleDD(object sender, System.EventArgs e) {
            Pelrobex.IManWebUI.Controls.DynamicListBox @__ctrl;
            @__ctrl = ((Pelrobex.IManWebUI.Controls.DynamicListBox)(sender));
            System.Web.UI.Control @parameterContainer;
            @parameterContainer = @__ctrl.BindingContainer;
            @__ctrl.DataSource = this.WorkflowRules;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.TextBox @__BuildControlRuleConditionTextBox() {
            System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.TextBox();
            this.RuleConditionTextBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "RuleConditionTextBox";
            @__ctrl.MaxLength = 1000;
            @__ctrl.CssClass = "textfield large";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingRuleConditionTextBox);
            return @__ctrl;
        }

        public void @__DataBindingRuleConditionTextBox(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = ((System.Web.UI.WebControls.TextBox)(sender));
            System.Web.UI.Control @parameterContainer;
            @parameterContainer = @__ctrl.BindingContainer;
            @__ctrl.Text = System.Convert.ToString(base.RuleCondition, System.Globalization.CultureInfo.CurrentCulture);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.Panel @__BuildControlWorkflowRulePanel() {
            System.Web.UI.WebControls.Panel @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Panel();
            this.WorkflowRulePanel = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "WorkflowRulePanel";
            global::System.Web.UI.IParserAccessor @__parser;
            @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n                    <p>\r\n                        <span class=\"inputname\">Condition</" +
                        "span>\r\n                        "));
            System.Web.UI.WebControls.TextBox @__ctrl1;
            @__ctrl1 = this.@__BuildControlRuleConditionTextBox();
            @__parser.AddParsedSubObject(@__ctrl1);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n                    </p>\r\n                "));
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control2(Trirand.Web.UI.WebControls.ClientSideEvents @__ctrl) {
            @__ctrl.AfterAddDialogRowInserted = "reloadSecurityGrid";
            @__ctrl.AfterEditDialogRowInserted = "reloadSecurityGrid";
            @__ctrl.AfterDeleteDialogRowDeleted = "reloadSecurityGrid";
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Trirand.Web.UI.WebControls.JQGridColumn @__BuildControl__control4() {
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl;
            @__ctrl = new Trirand.Web.UI.WebControls.JQGridColumn();
            @__ctrl.PrimaryKey = true;
            @__ctrl.Visible = false;
            @__ctrl.TextAlign = Trirand.Web.UI.WebControls.TextAlign.Left;
            @__ctrl.DataField = "Priority";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Trirand.Web.UI.WebControls.JQGridColumn @__BuildControl__control5() {
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl;
            @__ctrl = new Trirand.Web.UI.WebControls.JQGridColumn();
            @__ctrl.EditType = Trirand.Web.UI.WebControls.EditType.DropDown;
            @__ctrl.TextAlign = Trirand.Web.UI.WebControls.TextAlign.Left;
            @__ctrl.DataType = typeof(string);
            @__ctrl.Editable = true;
            @__ctrl.EditorControlID = "UserDropDownList";
            @__ctrl.DataField = "UserId";
            @__ctrl.HeaderText = "User";
            @__ctrl.CssClass = "texfield medium";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__BuildControl__control8() {
            Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__ctrl;
            @__ctrl = new Trirand.Web.UI.WebControls.JQGridEditFieldAttribute();
            @__ctrl.Name = "cols";
            @__ctrl.Value = "70";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__BuildControl__control9() {
            Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__ctrl;
            @__ctrl = new Trirand.Web.UI.WebControls.JQGridEditFieldAttribute();
            @__ctrl.Name = "rows";
            @__ctrl.Value = "5";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control7(Trirand.Web.UI.WebControls.JQGridEditFieldAttributeCollection @__ctrl) {
            Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control8();
            @__ctrl.Add(@__ctrl2);
            Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control9();
            @__ctrl.Add(@__ctrl3);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Trirand.Web.UI.WebControls.JQGridColumn @__BuildControl__control6() {
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl;
            @__ctrl = new Trirand.Web.UI.WebControls.JQGridColumn();
            @__ctrl.EditType = Trirand.Web.UI.WebControls.EditType.TextArea;
            @__ctrl.TextAlign = Trirand.Web.UI.WebControls.TextAlign.Left;
            @__ctrl.DataType = typeof(string);
            @__ctrl.Editable = true;
            @__ctrl.DataField = "Condition";
            @__ctrl.HeaderText = "Condition";
            @__ctrl.CssClass = "textfield medium";
            this.@__BuildControl__control7(@__ctrl.EditFieldAttributes);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control3(Trirand.Web.UI.WebControls.JQGridColumnCollection @__ctrl) {
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl4;
            @__ctrl4 = this.@__BuildControl__control4();
            @__ctrl.Add(@__ctrl4);
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control5();
            @__ctrl.Add(@__ctrl5);
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl6;
            @__ctrl6 = this.@__BuildControl__control6();
            @__ctrl.Add(@__ctrl6);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control10(Trirand.Web.UI.WebControls.EditDialogSettings @__ctrl) {
            @__ctrl.Width = 550;
            @__ctrl.CloseAfterEditing = true;
            @__ctrl.Caption = "Edit Route";
            @__ctrl.Resizable = false;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control11(Trirand.Web.UI.WebControls.AddDialogSettings @__ctrl) {
            @__ctrl.Width = 550;
            @__ctrl.CloseAfterAdding = true;
            @__ctrl.ClearAfterAdding = true;
            @__ctrl.ReloadAfterSubmit = true;
            @__ctrl.Caption = "Add Route";
            @__ctrl.Resizable = false;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control12(Trirand.Web.UI.WebControls.DeleteDialogSettings @__ctrl) {
            @__ctrl.Width = 310;
            @__ctrl.Caption = "Delete Route";
            @__ctrl.Resizable = false;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control13(Trirand.Web.UI.WebControls.ToolBarSettings @__ctrl) {
            @__ctrl.ShowDeleteButton = true;
            @__ctrl.ShowAddButton = true;
            @__ctrl.ShowEditButton = true;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control14(Trirand.Web.UI.WebControls.PagerSettings @__ctrl) {
            @__ctrl.PageSize = 10;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Trirand.Web.UI.WebControls.JQGrid @__BuildControlRouteGrid() {
            Trirand.Web.UI.WebControls.JQGrid @__ctrl;
            @__ctrl = new Trirand.Web.UI.WebControls.JQGrid();
            this.RouteGrid = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "RouteGrid";
            @__ctrl.Height = new System.Web.UI.WebControls.Unit(200D, System.Web.UI.WebControls.UnitType.Pixel);
            @__ctrl.Width = new System.Web.UI.WebControls.Unit(600D, System.Web.UI.WebControls.UnitType.Pixel);
            this.@__BuildControl__control2(@__ctrl.ClientSideEvents);
            this.@__BuildControl__control3(@__ctrl.Columns);
            this.@__BuildControl__control10(@__ctrl.EditDialogSettings);
            this.@__BuildControl__control11(@__ctrl.AddDialogSettings);
            this.@__BuildControl__control12(@__ctrl.DeleteDialogSettings);
            this.@__BuildControl__control13(@__ctrl.ToolBarSettings);
            this.@__BuildControl__control14(@__ctrl.PagerSettings);
            @__ctrl.RowEditing -= new Trirand.Web.UI.WebControls.JQGrid.JQGridRowEditEventHandler(base.RouteGrid_RowEditing);
            @__ctrl.RowEditing += new Trirand.Web.UI.WebControls.JQGrid.JQGridRowEditEventHandler(base.RouteGrid_RowEditing);
            @__ctrl.RowAdding -= new Trirand.Web.UI.WebControls.JQGrid.JQGridRowAddEventHandler(base.RouteGrid_RowAdding);
            @__ctrl.RowAdding += new Trirand.Web.UI.WebControls.JQGrid.JQGridRowAddEventHandler(base.RouteGrid_RowAdding);
            @__ctrl.RowDeleting -= new Trirand.Web.UI.WebControls.JQGrid.JQGridRowDeleteEventHandler(base.RouteGrid_RowDeleting);
            @__ctrl.RowDeleting += new Trirand.Web.UI.WebControls.JQGrid.JQGridRowDeleteEventHandler(base.RouteGrid_RowDeleting);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Trirand.Web.UI.WebControls.JQGridColumn @__BuildControl__control16() {
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl;
            @__ctrl = new Trirand.Web.UI.WebControls.JQGridColumn();
            @__ctrl.PrimaryKey = true;
            @__ctrl.Visible = false;
            @__ctrl.Editable = false;
            @__ctrl.TextAlign = Trirand.Web.UI.WebControls.TextAlign.Left;
            @__ctrl.DataField = "Id";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__BuildControl__control19() {
            Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__ctrl;
            @__ctrl = new Trirand.Web.UI.WebControls.JQGridEditFieldAttribute();
            @__ctrl.Name = "disabled";
            @__ctrl.Value = "disabled";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control18(Trirand.Web.UI.WebControls.JQGridEditFieldAttributeCollection @__ctrl) {
            Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control19();
            @__ctrl.Add(@__ctrl2);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Trirand.Web.UI.WebControls.JQGridColumn @__BuildControl__control17() {
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl;
            @__ctrl = new Trirand.Web.UI.WebControls.JQGridColumn();
            @__ctrl.TextAlign = Trirand.Web.UI.WebControls.TextAlign.Left;
            @__ctrl.HeaderText = "Attribute";
            @__ctrl.DataField = "AttributeId";
            @__ctrl.EditType = Trirand.Web.UI.WebControls.EditType.TextBox;
            @__ctrl.DataType = typeof(string);
            @__ctrl.Editable = true;
            @__ctrl.CssClass = "texfield small";
            @__ctrl.Visible = true;
            @__ctrl.Width = 150;
            this.@__BuildControl__control18(@__ctrl.EditFieldAttributes);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Trirand.Web.UI.WebControls.JQGridColumn @__BuildControl__control20() {
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl;
            @__ctrl = new Trirand.Web.UI.WebControls.JQGridColumn();
            @__ctrl.TextAlign = Trirand.Web.UI.WebControls.TextAlign.Left;
            @__ctrl.HeaderText = "Attribute Value";
            @__ctrl.DataField = "Value";
            @__ctrl.Visible = true;
            @__ctrl.EditType = Trirand.Web.UI.WebControls.EditType.TextBox;
            @__ctrl.DataType = typeof(string);
            @__ctrl.Editable = true;
            @__ctrl.CssClass = "texfield medium";
            @__ctrl.Width = 200;
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Trirand.Web.UI.WebControls.JQGridColumn @__BuildControl__control21() {
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl;
            @__ctrl = new Trirand.Web.UI.WebControls.JQGridColumn();
            @__ctrl.TextAlign = Trirand.Web.UI.WebControls.TextAlign.Left;
            @__ctrl.HeaderText = "Description/Note";
            @__ctrl.DataField = "Description";
            @__ctrl.Visible = true;
            @__ctrl.EditType = Trirand.Web.UI.WebControls.EditType.TextBox;
            @__ctrl.DataType = typeof(string);
            @__ctrl.Editable = true;
            @__ctrl.CssClass = "texfield medium";
            @__ctrl.Width = 200;
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control15(Trirand.Web.UI.WebControls.JQGridColumnCollection @__ctrl) {
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl8;
            @__ctrl8 = this.@__BuildControl__control16();
            @__ctrl.Add(@__ctrl8);
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl9;
            @__ctrl9 = this.@__BuildControl__control17();
            @__ctrl.Add(@__ctrl9);
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl10;
            @__ctrl10 = this.@__BuildControl__control20();
            @__ctrl.Add(@__ctrl10);
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl11;
            @__ctrl11 = this.@__BuildControl__control21();
            @__ctrl.Add(@__ctrl11);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control22(Trirand.Web.UI.WebControls.EditDialogSettings @__ctrl) {
            @__ctrl.Width = 550;
            @__ctrl.CloseAfterEditing = true;
            @__ctrl.Caption = "Edit Attribute Value";
            @__ctrl.Resizable = false;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control23(Trirand.Web.UI.WebControls.ToolBarSettings @__ctrl) {
            @__ctrl.ShowDeleteButton = false;
            @__ctrl.ShowAddButton = false;
            @__ctrl.ShowEditButton = true;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control24(Trirand.Web.UI.WebControls.PagerSettings @__ctrl) {
            @__ctrl.PageSize = 10;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control25(Trirand.Web.UI.WebControls.ClientSideEvents @__ctrl) {
            @__ctrl.AfterAddDialogShown = "secGridOnShowAddDialog";
            @__ctrl.AfterEditDialogShown = "secGridOnShowEditDialog";
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Trirand.Web.UI.WebControls.JQGrid @__BuildControlAttributesGrid() {
            Trirand.Web.UI.WebControls.JQGrid @__ctrl;
            @__ctrl = new Trirand.Web.UI.WebControls.JQGrid();
            this.AttributesGrid = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AttributesGrid";
            @__ctrl.Height = new System.Web.UI.WebControls.Unit(200D, System.Web.UI.WebControls.UnitType.Pixel);
            this.@__BuildControl__control15(@__ctrl.Columns);
            this.@__BuildControl__control22(@__ctrl.EditDialogSettings);
            this.@__BuildControl__control23(@__ctrl.ToolBarSettings);
            this.@__BuildControl__control24(@__ctrl.PagerSettings);
            this.@__BuildControl__control25(@__ctrl.ClientSideEvents);
            @__ctrl.RowEditing -= new Trirand.Web.UI.WebControls.JQGrid.JQGridRowEditEventHandler(base.AttributesGrid_RowEditing);
            @__ctrl.RowEditing += new Trirand.Web.UI.WebControls.JQGrid.JQGridRowEditEventHandler(base.AttributesGrid_RowEditing);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Trirand.Web.UI.WebControls.JQGridColumn @__BuildControl__control27() {
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl;
            @__ctrl = new Trirand.Web.UI.WebControls.JQGridColumn();
            @__ctrl.PrimaryKey = true;
            @__ctrl.Visible = false;
            @__ctrl.Editable = false;
            @__ctrl.TextAlign = Trirand.Web.UI.WebControls.TextAlign.Left;
            @__ctrl.DataField = "Id";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Trirand.Web.UI.WebControls.JQGridColumn @__BuildControl__control28() {
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl;
            @__ctrl = new Trirand.Web.UI.WebControls.JQGridColumn();
            @__ctrl.TextAlign = Trirand.Web.UI.WebControls.TextAlign.Left;
            @__ctrl.DataField = "UserId";
            @__ctrl.EditType = Trirand.Web.UI.WebControls.EditType.DropDown;
            @__ctrl.DataType = typeof(string);
            @__ctrl.Editable = true;
            @__ctrl.EditorControlID = "UserDropDownList";
            @__ctrl.HeaderText = "User";
            @__ctrl.CssClass = "texfield small";
            @__ctrl.Width = 150;
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Trirand.Web.UI.WebControls.JQGridColumn @__BuildControl__control29() {
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl;
            @__ctrl = new Trirand.Web.UI.WebControls.JQGridColumn();
            @__ctrl.EditType = Trirand.Web.UI.WebControls.EditType.CheckBox;
            @__ctrl.TextAlign = Trirand.Web.UI.WebControls.TextAlign.Left;
            @__ctrl.DataType = typeof(string);
            @__ctrl.Editable = true;
            @__ctrl.DataField = "Inquire";
            @__ctrl.HeaderText = "Inquire";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Trirand.Web.UI.WebControls.JQGridColumn @__BuildControl__control30() {
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl;
            @__ctrl = new Trirand.Web.UI.WebControls.JQGridColumn();
            @__ctrl.EditType = Trirand.Web.UI.WebControls.EditType.CheckBox;
            @__ctrl.TextAlign = Trirand.Web.UI.WebControls.TextAlign.Left;
            @__ctrl.DataType = typeof(string);
            @__ctrl.Editable = true;
            @__ctrl.DataField = "Enter";
            @__ctrl.HeaderText = "Enter";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__BuildControl__control33() {
            Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__ctrl;
            @__ctrl = new Trirand.Web.UI.WebControls.JQGridEditFieldAttribute();
            @__ctrl.Name = "disabled";
            @__ctrl.Value = "disabled";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control32(Trirand.Web.UI.WebControls.JQGridEditFieldAttributeCollection @__ctrl) {
            Trirand.Web.UI.WebControls.JQGridEditFieldAttribute @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control33();
            @__ctrl.Add(@__ctrl2);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Trirand.Web.UI.WebControls.JQGridColumn @__BuildControl__control31() {
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl;
            @__ctrl = new Trirand.Web.UI.WebControls.JQGridColumn();
            @__ctrl.EditType = Trirand.Web.UI.WebControls.EditType.CheckBox;
            @__ctrl.TextAlign = Trirand.Web.UI.WebControls.TextAlign.Left;
            @__ctrl.DataType = typeof(string);
            @__ctrl.Editable = true;
            @__ctrl.DataField = "Approve";
            @__ctrl.HeaderText = "Approve";
            this.@__BuildControl__control32(@__ctrl.EditFieldAttributes);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control26(Trirand.Web.UI.WebControls.JQGridColumnCollection @__ctrl) {
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl12;
            @__ctrl12 = this.@__BuildControl__control27();
            @__ctrl.Add(@__ctrl12);
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl13;
            @__ctrl13 = this.@__BuildControl__control28();
            @__ctrl.Add(@__ctrl13);
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl14;
            @__ctrl14 = this.@__BuildControl__control29();
            @__ctrl.Add(@__ctrl14);
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl15;
            @__ctrl15 = this.@__BuildControl__control30();
            @__ctrl.Add(@__ctrl15);
            Trirand.Web.UI.WebControls.JQGridColumn @__ctrl16;
            @__ctrl16 = this.@__BuildControl__control31();
            @__ctrl.Add(@__ctrl16);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control34(Trirand.Web.UI.WebControls.EditDialogSettings @__ctrl) {
            @__ctrl.Width = 550;
            @__ctrl.CloseAfterEditing = true;
            @__ctrl.Caption = "Edit Permission";
            @__ctrl.Resizable = false;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control35(Trirand.Web.UI.WebControls.AddDialogSettings @__ctrl) {
            @__ctrl.Width = 550;
            @__ctrl.CloseAfterAdding = true;
            @__ctrl.ClearAfterAdding = true;
            @__ctrl.ReloadAfterSubmit = true;
            @__ctrl.Caption = "Add Permission";
            @__ctrl.Resizable = false;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control36(Trirand.Web.UI.WebControls.DeleteDialogSettings @__ctrl) {
            @__ctrl.Width = 310;
            @__ctrl.Caption = "Delete Permission";
            @__ctrl.Resizable = false;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control37(Trirand.Web.UI.WebControls.ToolBarSettings @__ctrl) {
            @__ctrl.ShowDeleteButton = true;
            @__ctrl.ShowAddButton = true;
            @__ctrl.ShowEditButton = true;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control38(Trirand.Web.UI.WebControls.PagerSettings @__ctrl) {
            @__ctrl.PageSize = 10;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control39(Trirand.Web.UI.WebControls.ClientSideEvents @__ctrl) {
            @__ctrl.AfterAddDialogShown = "secGridOnShowAddDialog";
            @__ctrl.AfterEditDialogShown = "secGridOnShowEditDialog";
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Trirand.Web.UI.WebControls.JQGrid @__BuildControlSecurityGrid() {
            Trirand.Web.UI.WebControls.JQGrid @__ctrl;
            @__ctrl = new Trirand.Web.UI.WebControls.JQGrid();
            this.SecurityGrid = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "SecurityGrid";
            @__ctrl.Height = new System.Web.UI.WebControls.Unit(200D, System.Web.UI.WebControls.UnitType.Pixel);
            this.@__BuildControl__control26(@__ctrl.Columns);
            this.@__BuildControl__control34(@__ctrl.EditDialogSettings);
            this.@__BuildControl__control35(@__ctrl.AddDialogSettings);
            this.@__BuildControl__control36(@__ctrl.DeleteDialogSettings);
            this.@__BuildControl__control37(@__ctrl.ToolBarSettings);
            this.@__BuildControl__control38(@__ctrl.PagerSettings);
            this.@__BuildControl__control39(@__ctrl.ClientSideEvents);
            @__ctrl.RowEditing -= new Trirand.Web.UI.WebControls.JQGrid.JQGridRowEditEventHandler(base.SecurityGrid_RowEditing);
            @__ctrl.RowEditing += new Trirand.Web.UI.WebControls.JQGrid.JQGridRowEditEventHandler(base.SecurityGrid_RowEditing);
            @__ctrl.RowAdding -= new Trirand.Web.UI.WebControls.JQGrid.JQGridRowAddEventHandler(base.SecurityGrid_RowAdding);
            @__ctrl.RowAdding += new Trirand.Web.UI.WebControls.JQGrid.JQGridRowAddEventHandler(base.SecurityGrid_RowAdding);
            @__ctrl.RowDeleting -= new Trirand.Web.UI.WebControls.JQGrid.JQGridRowDeleteEventHandler(base.SecurityGrid_RowDeleting);
            @__ctrl.RowDeleting += new Trirand.Web.UI.WebControls.JQGrid.JQGridRowDeleteEventHandler(base.SecurityGrid_RowDeleting);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.DropDownList @__BuildControlUserDropDownList() {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.DropDownList();
            this.UserDropDownList = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "UserDropDownList";
            @__ctrl.CssClass = "textfield medium";
            @__ctrl.DataValueField = "UserId";
            @__ctrl.DataTextField = "UserName";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingUserDropDownList);
            return @__ctrl;
        }

        public void @__DataBindingUserDropDownList(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = ((System.Web.UI.WebControls.DropDownList)(sender));
            System.Web.UI.Control @parameterContainer;
            @parameterContainer = @__ctrl.BindingContainer;
            @__ctrl.DataSource = this.WorkflowUsers;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.HtmlControls.HtmlGenericControl @__BuildControlsaveButton() {
            System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl;
            @__ctrl = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
            this.saveButton = @__ctrl;
            @__ctrl.ID = "saveButton";
            global::System.Web.UI.IParserAccessor @__parser;
            @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n                Save Rule\r\n            "));
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.HtmlControls.HtmlGenericControl @__BuildControldeleteButton() {
            System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl;
            @__ctrl = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
            this.deleteButton = @__ctrl;
            @__ctrl.ID = "deleteButton";
            global::System.Web.UI.IParserAccessor @__parser;
            @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n                Delete Rule\r\n            "));
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.workflow_routesecuritymaintenance_ascx @__ctrl) {
            System.Web.UI.WebControls.DropDownList @__ctrl1;
            @__ctrl1 = this.@__BuildControlWorkflowDefDD();
            global::System.Web.UI.IParserAccessor @__parser;
            @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.WebControls.TextBox @__ctrl2;
            @__ctrl2 = this.@__BuildControlNewRuleTextBox();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.WebControls.Button @__ctrl3;
            @__ctrl3 = this.@__BuildControlAddRuleButton();
            @__parser.AddParsedSubObject(@__ctrl3);
            Pelrobex.IManWebUI.Controls.DynamicListBox @__ctrl4;
            @__ctrl4 = this.@__BuildControlWorkflowRuleDD();
            @__parser.AddParsedSubObject(@__ctrl4);
            System.Web.UI.WebControls.Panel @__ctrl5;
            @__ctrl5 = this.@__BuildControlWorkflowRulePanel();
            @__parser.AddParsedSubObject(@__ctrl5);
            Trirand.Web.UI.WebControls.JQGrid @__ctrl6;
            @__ctrl6 = this.@__BuildControlRouteGrid();
            @__parser.AddParsedSubObject(@__ctrl6);
            Trirand.Web.UI.WebControls.JQGrid @__ctrl7;
            @__ctrl7 = this.@__BuildControlAttributesGrid();
            @__parser.AddParsedSubObject(@__ctrl7);
            Trirand.Web.UI.WebControls.JQGrid @__ctrl8;
            @__ctrl8 = this.@__BuildControlSecurityGrid();
            @__parser.AddParsedSubObject(@__ctrl8);
            System.Web.UI.WebControls.DropDownList @__ctrl9;
            @__ctrl9 = this.@__BuildControlUserDropDownList();
            @__parser.AddParsedSubObject(@__ctrl9);
            System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl10;
            @__ctrl10 = this.@__BuildControlsaveButton();
            @__parser.AddParsedSubObject(@__ctrl10);
            System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl11;
            @__ctrl11 = this.@__BuildControldeleteButton();
            @__parser.AddParsedSubObject(@__ctrl11);
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.@__Render__control1));
        }
        
        private void @__Render__control1(System.Web.UI.HtmlTextWriter @__w, System.Web.UI.Control parameterContainer) {
            @__w.Write("\r\n\r\n<script type=\"text/javascript\">\r\n\r\n    // *** Create a static instance of the Docume" +
                    "nt Service\r\n    var routeServiceUrl = \"./RouteSecurityService.svc/\";\r\n    var ro" +
                    "uteServiceSvcProxy;\r\n\r\n    jQuery(document).ready(function() {\r\n\r\n        jQuer" +
                    "y(\'#");
            @__w.Write(this.AddRuleButton.ClientID);
            @__w.Write("\').click(function() {\r\n\r\n            var newRuleDesc = jQuery(\'#");
            @__w.Write(this.NewRuleTextBox.ClientID);
            @__w.Write("\').val();\r\n\r\n            var params = { ruleDescription: newRuleDesc };\r\n\r\n   " +
                    "         var callback = function(rule) {\r\n                jQuery(\'#");
            @__w.Write(this.NewRuleTextBox.ClientID);
            this.WriteUTF8ResourceString(@__w, 21519, 378, true);
            @__w.Write(this.deleteButton.ClientID);
            @__w.Write("\').button({\r\n            icons: {\r\n                primary: \'ui-icon-document\'\r\n    " +
                    "        }\r\n        }).click(function() { openDeleteDialog(); });\r\n\r\n        jQuer" +
                    "y(\'#");
            @__w.Write(this.saveButton.ClientID);
            @__w.Write("\').button({\r\n            icons: {\r\n                primary: \'ui-icon-disk\'\r\n   " +
                    "         }\r\n        }).click(function() {\r\n            var ruleCondition = jQuery(" +
                    "\"#");
            @__w.Write(this.RuleConditionTextBox.ClientID);
            this.WriteUTF8ResourceString(@__w, 21897, 306, true);
            @__w.Write(this.WorkflowRuleDD.ClientID);
            @__w.Write("\').change(function() {\r\n            jQuery(\'#");
            @__w.Write(this.WorkflowRuleDD.ClientID);
            this.WriteUTF8ResourceString(@__w, 22203, 1025, true);
            @__w.Write(this.SecurityGrid.ClientID);
            @__w.Write("\');\r\n        reloadGrid(grid);\r\n    }\r\n\r\n    function reloadAttributeGrid() {\r\n  " +
                    "      var grid = jQuery(\'#");
            @__w.Write(this.AttributesGrid.ClientID);
            @__w.Write("\');\r\n        reloadGrid(grid);\r\n    }\r\n\r\n    function reloadRouteGrid() {\r" +
                    "\n        var grid = jQuery(\'#");
            @__w.Write(this.RouteGrid.ClientID);
            this.WriteUTF8ResourceString(@__w, 23228, 450, true);
            @__w.Write(this.WorkflowRuleDD.ClientID);
            @__w.Write("\').val();\r\n\r\n                    var callback = function() {\r\n\r\n           " +
                    "             var ruleToLoadAfterDelete = null;\r\n\r\n                        var ru" +
                    "leDD = jQuery(\'#");
            @__w.Write(this.WorkflowRuleDD.ClientID);
            this.WriteUTF8ResourceString(@__w, 23678, 2005, true);
            @__w.Write(this.RuleConditionTextBox.ClientID);
            @__w.Write("\').val(condition);\r\n    }\r\n\r\n    function setRuleDropDown(val) {\r\n        jQue" +
                    "ry(\'#");
            @__w.Write(this.WorkflowRuleDD.ClientID);
            @__w.Write("\').val(val);\r\n    }\r\n\r\n\r\n    function openDeleteDialog() {\r\n        jQuery(\'#di" +
                    "alog-confirm\').dialog(\'open\');\r\n    }\r\n\r\n    function enableDisableSaveDeleteBu" +
                    "ttons() {\r\n        var enabled = jQuery(\'#");
            @__w.Write(this.WorkflowRuleDD.ClientID);
            @__w.Write("\')[0].length > 0;\r\n        jQuery(\'#");
            @__w.Write(this.saveButton.ClientID);
            @__w.Write("\').button(\"option\", \"disabled\", !enabled);\r\n        jQuery(\'#");
            @__w.Write(this.deleteButton.ClientID);
            @__w.Write("\').button(\"option\", \"disabled\", !enabled);\r\n    }\r\n\r\n    function addOptionTo" +
                    "RuleDropDown(key, value) {\r\n        var ruleBox = jQuery(\'#");
            @__w.Write(this.WorkflowRuleDD.ClientID);
            @__w.Write("\')[0];\r\n        ruleBox.Add(key.toString(), value.toString());\r\n    }\r\n\r\n   " +
                    " function removeOptionFromRuleDropDown(key) {\r\n        var ruleDD = jQuery(\'#");
            @__w.Write(this.WorkflowRuleDD.ClientID);
            this.WriteUTF8ResourceString(@__w, 25683, 414, true);
            parameterContainer.Controls[0].RenderControl(@__w);
            this.WriteUTF8ResourceString(@__w, 26097, 414, true);
            parameterContainer.Controls[1].RenderControl(@__w);
            @__w.Write("\r\n                    ");
            parameterContainer.Controls[2].RenderControl(@__w);
            @__w.Write("\r\n                    ");
            parameterContainer.Controls[3].RenderControl(@__w);
            @__w.Write("\r\n                </p>\r\n                ");
            parameterContainer.Controls[4].RenderControl(@__w);
            @__w.Write("\r\n                <br />\r\n                ");
            parameterContainer.Controls[5].RenderControl(@__w);
            @__w.Write("\r\n            </div>\r\n            <div id=\"tabs-2\" class=\"ruleattribtab\">\r\n     " +
                    "           <br />\r\n                ");
            parameterContainer.Controls[6].RenderControl(@__w);
            @__w.Write("\r\n            </div>\r\n            <div id=\"tabs-3\" class=\"routesectab\">\r\n    " +
                    "            <br />\r\n                ");
            parameterContainer.Controls[7].RenderControl(@__w);
            @__w.Write("\r\n            </div>\r\n        </div>\r\n        ");
            parameterContainer.Controls[8].RenderControl(@__w);
            @__w.Write("\r\n        <div class=\"buttongroup\">\r\n            ");
            parameterContainer.Controls[9].RenderControl(@__w);
            @__w.Write("\r\n            ");
            parameterContainer.Controls[10].RenderControl(@__w);
            @__w.Write("\r\n        </div>\r\n    </div>\r\n</div>\r\n<div id=\"dialog-confirm\" title=\"Delete Rul" +
                    "e\">\r\n    Are you sure you want to delete the workflow rule?\r\n</div>");
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            base.SetStringResourcePointer(global::ASP.workflow_routesecuritymaintenance_ascx.@__stringResource, 0);
            this.@__BuildControlTree(this);
        }
    }
}
