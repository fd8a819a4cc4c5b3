namespace ASP {
    
    
    /// <summary>
    /// Workflow_OpenDocuments class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public partial class workflow_opendocuments_ascx {
        
        private static bool @__initialized;
        
        private static object @__stringResource;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public workflow_opendocuments_ascx() {
            this.AppRelativeVirtualPath = "~/Workflow/OpenDocuments.ascx";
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
        /// HeaderLabel control.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlGenericControl __BuildControlHeaderLabel() {
            global::System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl;
            @__ctrl = new global::System.Web.UI.HtmlControls.HtmlGenericControl("h3");
            this.HeaderLabel = @__ctrl;
            @__ctrl.ID = "HeaderLabel";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control2(global::Trirand.Web.UI.WebControls.ClientSideEvents __ctrl) {
#line 24 "OpenDocuments.ascx"
            __ctrl.RowDoubleClick = "rowDoubleClick";

#line default
#line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control3(global::Trirand.Web.UI.WebControls.ToolBarSettings __ctrl) {
#line 29 "OpenDocuments.ascx"
            __ctrl.ShowDeleteButton = false;

#line default
#line hidden
            
#line 30 "OpenDocuments.ascx"
            __ctrl.ShowAddButton = false;

#line default
#line hidden
            
#line 31 "OpenDocuments.ascx"
            __ctrl.ShowEditButton = false;

#line default
#line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridColumn __BuildControl__control5() {
            global::Trirand.Web.UI.WebControls.JQGridColumn @__ctrl;
            @__ctrl = new global::Trirand.Web.UI.WebControls.JQGridColumn();
#line 34 "OpenDocuments.ascx"
            @__ctrl.DataField = "Id";

#line default
#line hidden
            
#line 34 "OpenDocuments.ascx"
            @__ctrl.PrimaryKey = true;

#line default
#line hidden
            
#line 34 "OpenDocuments.ascx"
            @__ctrl.Visible = false;

#line default
#line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridColumn __BuildControl__control6() {
            global::Trirand.Web.UI.WebControls.JQGridColumn @__ctrl;
            @__ctrl = new global::Trirand.Web.UI.WebControls.JQGridColumn();
#line 35 "OpenDocuments.ascx"
            @__ctrl.DataField = "DocumentId";

#line default
#line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridColumn __BuildControl__control7() {
            global::Trirand.Web.UI.WebControls.JQGridColumn @__ctrl;
            @__ctrl = new global::Trirand.Web.UI.WebControls.JQGridColumn();
#line 36 "OpenDocuments.ascx"
            @__ctrl.DataField = "Status";

#line default
#line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridColumn __BuildControl__control8() {
            global::Trirand.Web.UI.WebControls.JQGridColumn @__ctrl;
            @__ctrl = new global::Trirand.Web.UI.WebControls.JQGridColumn();
#line 37 "OpenDocuments.ascx"
            @__ctrl.DataField = "Created";

#line default
#line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridColumn __BuildControl__control9() {
            global::Trirand.Web.UI.WebControls.JQGridColumn @__ctrl;
            @__ctrl = new global::Trirand.Web.UI.WebControls.JQGridColumn();
#line 38 "OpenDocuments.ascx"
            @__ctrl.DataField = "CreatedBy";

#line default
#line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGridColumn __BuildControl__control10() {
            global::Trirand.Web.UI.WebControls.JQGridColumn @__ctrl;
            @__ctrl = new global::Trirand.Web.UI.WebControls.JQGridColumn();
#line 39 "OpenDocuments.ascx"
            @__ctrl.DataField = "Group";

#line default
#line hidden
            
#line 39 "OpenDocuments.ascx"
            @__ctrl.Visible = false;

#line default
#line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control4(global::Trirand.Web.UI.WebControls.JQGridColumnCollection __ctrl) {
            global::Trirand.Web.UI.WebControls.JQGridColumn @__ctrl1 = this.__BuildControl__control5();

#line 33 "OpenDocuments.ascx"
            __ctrl.Add(@__ctrl1);

#line default
#line hidden
            global::Trirand.Web.UI.WebControls.JQGridColumn @__ctrl2 = this.__BuildControl__control6();

#line 34 "OpenDocuments.ascx"
            __ctrl.Add(@__ctrl2);

#line default
#line hidden
            global::Trirand.Web.UI.WebControls.JQGridColumn @__ctrl3 = this.__BuildControl__control7();

#line 35 "OpenDocuments.ascx"
            __ctrl.Add(@__ctrl3);

#line default
#line hidden
            global::Trirand.Web.UI.WebControls.JQGridColumn @__ctrl4 = this.__BuildControl__control8();

#line 36 "OpenDocuments.ascx"
            __ctrl.Add(@__ctrl4);

#line default
#line hidden
            global::Trirand.Web.UI.WebControls.JQGridColumn @__ctrl5 = this.__BuildControl__control9();

#line 37 "OpenDocuments.ascx"
            __ctrl.Add(@__ctrl5);

#line default
#line hidden
            global::Trirand.Web.UI.WebControls.JQGridColumn @__ctrl6 = this.__BuildControl__control10();

#line 38 "OpenDocuments.ascx"
            __ctrl.Add(@__ctrl6);

#line default
#line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.GroupField __BuildControl__control13() {
            global::Trirand.Web.UI.WebControls.GroupField @__ctrl;
            @__ctrl = new global::Trirand.Web.UI.WebControls.GroupField();
#line 43 "OpenDocuments.ascx"
            @__ctrl.DataField = "Group";

#line default
#line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control12(global::Trirand.Web.UI.WebControls.GroupFieldCollection __ctrl) {
            global::Trirand.Web.UI.WebControls.GroupField @__ctrl1 = this.__BuildControl__control13();

#line 42 "OpenDocuments.ascx"
            __ctrl.Add(@__ctrl1);

#line default
#line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control11(global::Trirand.Web.UI.WebControls.GroupSettings __ctrl) {
            this.__BuildControl__control12(__ctrl.GroupFields);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control14(global::Trirand.Web.UI.WebControls.PagerSettings __ctrl) {
#line 46 "OpenDocuments.ascx"
            __ctrl.PageSize = 15;

#line default
#line hidden
        }
        
        /// <summary>
        /// OutstandingItemsGrid control.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Trirand.Web.UI.WebControls.JQGrid __BuildControlOutstandingItemsGrid() {
            global::Trirand.Web.UI.WebControls.JQGrid @__ctrl;
            @__ctrl = new global::Trirand.Web.UI.WebControls.JQGrid();
            this.OutstandingItemsGrid = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "OutstandingItemsGrid";
#line 22 "OpenDocuments.ascx"
            @__ctrl.Height = ((global::System.Web.UI.WebControls.Unit)(global::System.Web.UI.WebControls.Unit.Parse("370px", global::System.Globalization.CultureInfo.InvariantCulture)));
#line default
#line hidden
            this.__BuildControl__control2(@__ctrl.ClientSideEvents);
#line 28 "OpenDocuments.ascx"
            this.__BuildControl__control3(@__ctrl.ToolBarSettings);

#line default
#line hidden
            this.__BuildControl__control4(@__ctrl.Columns);
#line 41 "OpenDocuments.ascx"
            this.__BuildControl__control11(@__ctrl.GroupSettings);

#line default
#line hidden
            this.__BuildControl__control14(@__ctrl.PagerSettings);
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
        private void __BuildControlTree(workflow_opendocuments_ascx __ctrl) {
            global::System.Web.UI.IParserAccessor container = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            container.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n\r\n<script type=\"text/javascript\">\r\n\r\n    function rowDoubleClick(key, idxRow," +
                    " idxCol, evt) {\r\n        __doPostBack(\'loadApproveForm\', key);\r\n    }\r\n</script>\r\n\r\n" +
                    ""));
            global::System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl1 = this.__BuildControlHeaderLabel();

#line 12 "OpenDocuments.ascx"
            container.AddParsedSubObject(@__ctrl1);

#line default
#line hidden
            container.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n"));
            global::Trirand.Web.UI.WebControls.JQGrid @__ctrl2 = this.__BuildControlOutstandingItemsGrid();

#line 20 "OpenDocuments.ascx"
            container.AddParsedSubObject(@__ctrl2);

#line default
#line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(__stringResource, 0);
            __BuildControlTree(this);
        }
    }
}
