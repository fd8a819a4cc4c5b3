namespace ASP {
    
    
    /// <summary>
    /// Workflow_EditForm class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public partial class workflow_editform_ascx {
        
        private static bool @__initialized;
        
        private static object @__stringResource;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public workflow_editform_ascx() {
            this.AppRelativeVirtualPath = "~/Workflow/EditForm.ascx";
            if ((@__initialized == false)) {
                @__stringResource = this.ReadStringResource();
                @__initialized = true;
            }
        }
        
        protected ProfileCommon Profile {
            get {
                return ((ProfileCommon)(this.Context.Profile));
            }
        }
        
        protected global_asax ApplicationInstance {
            get {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// FieldDependencyHandler control.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Pelrobex.IManWebUI.DynamicUI.FieldDependencyHandler __BuildControlFieldDependencyHandler() {
            global::Pelrobex.IManWebUI.DynamicUI.FieldDependencyHandler @__ctrl;
            @__ctrl = new global::Pelrobex.IManWebUI.DynamicUI.FieldDependencyHandler();
            this.FieldDependencyHandler = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FieldDependencyHandler";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingFieldDependencyHandler);
            return @__ctrl;
        }

        public void __DataBindingFieldDependencyHandler(object sender, global::System.EventArgs e) {
            global::Pelrobex.IManWebUI.DynamicUI.FieldDependencyHandler @__ctrl = ((global::Pelrobex.IManWebUI.DynamicUI.FieldDependencyHandler)(sender));
            global::System.Web.UI.Control Container = @__ctrl.BindingContainer;

#line 9 "EditForm.ascx"
            @__ctrl.TransformDefinition = base.TransformDefinition;

#line default
#line hidden
            
#line 10 "EditForm.ascx"
            @__ctrl.ReadOnly = base.ReadOnly;

#line default
#line hidden
            
#line 11 "EditForm.ascx"
            @__ctrl.Transaction = base.Transaction;

#line default
#line hidden
            
#line 12 "EditForm.ascx"
            @__ctrl.WorkflowInstance = base.WorkflowInstance;

#line default
#line hidden
        }
        
        /// <summary>
        /// FormGridHelper control.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Pelrobex.IManWebUI.DynamicUI.FormGridHelper __BuildControlFormGridHelper() {
            global::Pelrobex.IManWebUI.DynamicUI.FormGridHelper @__ctrl;
            @__ctrl = new global::Pelrobex.IManWebUI.DynamicUI.FormGridHelper();
            this.FormGridHelper = @__ctrl;
            @__ctrl.ID = "FormGridHelper";
            return @__ctrl;
        }
        
        /// <summary>
        /// PlaceHolder control.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControlPlaceHolder() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            this.PlaceHolder = @__ctrl;
            @__ctrl.ID = "PlaceHolder";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control2(global::Trirand.Web.UI.WebControls.ClientSideEvents __ctrl) {
#line 23 "EditForm.ascx"
            __ctrl.AfterAddDialogShown = "addDialogShown";

#line default
#line hidden
            
#line 24 "EditForm.ascx"
            __ctrl.AfterEditDialogShown = "editDialogShown";

#line default
#line hidden
            
#line 26 "EditForm.ascx"
            __ctrl.LoadComplete = "loadComplete";

#line default
#line hidden
            
#line 27 "EditForm.ascx"
            __ctrl.GridInitialized = "gridInitialised";

#line default
#line hidden
            
#line 28 "EditForm.ascx"
            __ctrl.AfterAddDialogRowInserted = "rowInserted";

#line default
#line hidden
            
#line 29 "EditForm.ascx"
            __ctrl.AfterEditDialogRowInserted = "rowUpdated";

#line default
#line hidden
            
#line 30 "EditForm.ascx"
            __ctrl.AfterDeleteDialogRowDeleted = "rowDeleted";

#line default
#line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control3(global::Trirand.Web.UI.WebControls.EditDialogSettings __ctrl) {
#line 32 "EditForm.ascx"
            __ctrl.Width = 850;

#line default
#line hidden
            
#line 33 "EditForm.ascx"
            __ctrl.CloseAfterEditing = false;

#line default
#line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control4(global::Trirand.Web.UI.WebControls.AddDialogSettings __ctrl) {
#line 36 "EditForm.ascx"
            __ctrl.Width = 850;

#line default
#line hidden
            
#line 38 "EditForm.ascx"
            __ctrl.CloseAfterAdding = false;

#line default
#line hidden
            
#line 39 "EditForm.ascx"
            __ctrl.ClearAfterAdding = true;

#line default
#line hidden
            
#line 41 "EditForm.ascx"
            __ctrl.ReloadAfterSubmit = true;

#line default
#line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control5(global::Trirand.Web.UI.WebControls.ToolBarSettings __ctrl) {
#line 44 "EditForm.ascx"
            __ctrl.ShowDeleteButton = true;

#line default
#line hidden
            
#line 45 "EditForm.ascx"
            __ctrl.ShowAddButton = true;

#line default
#line hidden
            
#line 46 "EditForm.ascx"
            __ctrl.ShowEditButton = true;

#line default
#line hidden
            
#line 47 "EditForm.ascx"
            __ctrl.ShowRefreshButton = false;

#line default
#line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control6(global::Trirand.Web.UI.WebControls.PagerSettings __ctrl) {
#line 49 "EditForm.ascx"
            __ctrl.ScrollBarPaging = true;

#line default
#line hidden
            
#line 50 "EditForm.ascx"
            __ctrl.PageSize = 30;

#line default
#line hidden
        }
        
        /// <summary>
        /// DetailGrid control.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGrid __BuildControlDetailGrid() {
            global::Trirand.Web.UI.WebControls.JQGrid @__ctrl;
            @__ctrl = new global::Trirand.Web.UI.WebControls.JQGrid();
            this.DetailGrid = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "DetailGrid";
#line 21 "EditForm.ascx"
            @__ctrl.Height = ((global::System.Web.UI.WebControls.Unit)(global::System.Web.UI.WebControls.Unit.Parse("300px", global::System.Globalization.CultureInfo.InvariantCulture)));
#line default
#line hidden
            
#line 22 "EditForm.ascx"
            @__ctrl.CssClass = "testgrid";

#line default
#line hidden
            
#line 21 "EditForm.ascx"
            @__ctrl.Width = ((global::System.Web.UI.WebControls.Unit)(global::System.Web.UI.WebControls.Unit.Parse("660px", global::System.Globalization.CultureInfo.InvariantCulture)));
#line default
#line hidden
            global::System.Web.HttpContext context = global::System.Web.HttpContext.Current;
            global::System.Web.UI.IParserAccessor container = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            this.__BuildControl__control2(@__ctrl.ClientSideEvents);
#line 31 "EditForm.ascx"
            this.__BuildControl__control3(@__ctrl.EditDialogSettings);

#line default
#line hidden
            this.__BuildControl__control4(@__ctrl.AddDialogSettings);
#line 43 "EditForm.ascx"
            this.__BuildControl__control5(@__ctrl.ToolBarSettings);

#line default
#line hidden
            this.__BuildControl__control6(@__ctrl.PagerSettings);
            @__ctrl.RowEditing -= new global::Trirand.Web.UI.WebControls.JQGrid.JQGridRowEditEventHandler(this.DetailGrid_RowEditing);
            
            #line 51 "EditForm.ascx"
            @__ctrl.RowEditing += new global::Trirand.Web.UI.WebControls.JQGrid.JQGridRowEditEventHandler(this.DetailGrid_RowEditing);
            
            #line default
            #line hidden
            @__ctrl.RowAdding -= new global::Trirand.Web.UI.WebControls.JQGrid.JQGridRowAddEventHandler(this.DetailGrid_RowAdding);
            
            #line 52 "EditForm.ascx"
            @__ctrl.RowAdding += new global::Trirand.Web.UI.WebControls.JQGrid.JQGridRowAddEventHandler(this.DetailGrid_RowAdding);
            
            #line default
            #line hidden
            @__ctrl.RowDeleting -= new global::Trirand.Web.UI.WebControls.JQGrid.JQGridRowDeleteEventHandler(this.DetailGrid_RowDeleting);
            
            #line 53 "EditForm.ascx"
            @__ctrl.RowDeleting += new global::Trirand.Web.UI.WebControls.JQGrid.JQGridRowDeleteEventHandler(this.DetailGrid_RowDeleting);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Control tree builder method.
        /// </summary>
        /// <remarks>
        /// This method contains code to build a tree of controls based on the markup used in
        /// the corresponding ASCX (or ASPX) file.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(workflow_editform_ascx __ctrl) {
            global::Trirand.Web.UI.WebControls.JQGrid @__ctrl1;
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl2;
            global::Pelrobex.IManWebUI.DynamicUI.FieldDependencyHandler @__ctrl3 = this.__BuildControlFieldDependencyHandler();
            global::System.Web.UI.IParserAccessor container = ((global::System.Web.UI.IParserAccessor)(__ctrl));
#line 8 "EditForm.ascx"
            container.AddParsedSubObject(@__ctrl3);

#line default
#line hidden
            global::Pelrobex.IManWebUI.DynamicUI.FormGridHelper @__ctrl4 = this.__BuildControlFormGridHelper();

#line 13 "EditForm.ascx"
            container.AddParsedSubObject(@__ctrl4);

#line default
#line hidden
            @__ctrl2 = this.__BuildControlPlaceHolder();

#line 14 "EditForm.ascx"
            container.AddParsedSubObject(@__ctrl2);

#line default
#line hidden
            @__ctrl1 = this.__BuildControlDetailGrid();

#line 17 "EditForm.ascx"
            container.AddParsedSubObject(@__ctrl1);

#line default
#line hidden
            __ctrl.SetRenderMethodDelegate(new global::System.Web.UI.RenderMethod(this.__Render__control1));
        }

        private void __Render__control1(global::System.Web.UI.HtmlTextWriter __w, global::System.Web.UI.Control parameterContainer) {
#line 8 "EditForm.ascx"
 parameterContainer.Controls[0].RenderControl(__w); 

#line default
#line hidden
            __w.Write("\r\n");
#line 13 "EditForm.ascx"
 parameterContainer.Controls[1].RenderControl(__w); 

#line default
#line hidden
            __w.Write("\r\n\r\n<script type=\"text/javascript\">\r\n\r\n    //Following global variable is requi" +
                    "red for field dependency handler to reference.\r\n    var detailGridId = \'");
#line 87 "EditForm.ascx"
 __w.Write(DetailGrid.ClientID); 

#line default
#line hidden
 base.WriteUTF8ResourceString(__w, 13408, 1663, true); 

#line default
#line hidden

#line 107 "EditForm.ascx"
 parameterContainer.Controls[2].RenderControl(__w); 

#line default
#line hidden
            __w.Write("\r\n    </div>\r\n    <div style=\"padding-top: 15px;\">\r\n        ");
#line 109 "EditForm.ascx"
 parameterContainer.Controls[3].RenderControl(__w); 

#line default
#line hidden
            __w.Write("\r\n    </div>\r\n</div>");
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(__stringResource, 0);
            __BuildControlTree(this);
        }
    }
}
