namespace ASP {
    
    
    /// <summary>
    /// setup_lookuptabledynamicfldsetup_ascx class.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class setup_lookuptabledynamicfldsetup_ascx : global::Pelrobex.IManWebUI.Setup.LookupTableDynamicFldSetup {
        
        private static bool @__initialized;
        
        private static System.Reflection.MethodInfo @__PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
        
        /// <summary>
        /// Clase template generada automáticamente.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public setup_lookuptabledynamicfldsetup_ascx() {
            this.AppRelativeVirtualPath = "~/Setup/LookupTableDynamicFldSetup.ascx";
            if ((global::ASP.setup_lookuptabledynamicfldsetup_ascx.@__initialized == false)) {
                global::ASP.setup_lookuptabledynamicfldsetup_ascx.@__initialized = true;
            }
        }
        
        /// <summary>
        /// Instancia de Profile.
        /// </summary>
        protected global::ASP.ProfileCommon Profile {
            get {
                return ((global::ASP.ProfileCommon)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Instancia de ApplicationInstance.
        /// </summary>
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }


#pragma warning disable 1591

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl __BuildControl__control2() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n<div class=\"lookuptablefieldsetup\">\r\n    <div class=\"lookuptablefieldsetupheader\">Custom Lookup Fields</div>\r\n    ");
            object[] __pageInspectorTraceParams = new object[] { /*RenderTrace*/@__ctrl, /*RuntimeFile*/null, /*RuntimeLine*/633, /*RuntimeColumn*/116, /*IsLiteral*/true };
            __PageInspector_SetTraceData(__pageInspectorTraceParams);
            return @__ctrl;
        }
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            System.Type helperType = global::System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((helperType != null)) {
                return helperType.GetMethod(helperName);
            }
            return null;
        }
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((global::ASP.setup_lookuptabledynamicfldsetup_ascx.@__PageInspector_SetTraceDataMethod != null)) {
                global::ASP.setup_lookuptabledynamicfldsetup_ascx.@__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl __BuildControl__control4() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n            ");
            @__ctrl.TemplateControl = this;
            object[] __pageInspectorTraceParams = new object[] { /*RenderTrace*/@__ctrl, /*RuntimeFile*/null, /*RuntimeLine*/848, /*RuntimeColumn*/14, /*IsLiteral*/true };
            __PageInspector_SetTraceData(__pageInspectorTraceParams);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl __BuildControl__control7() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        <div>\r\n                            ");
            @__ctrl.TemplateControl = this;
            object[] __pageInspectorTraceParams = new object[] { /*RenderTrace*/@__ctrl, /*RuntimeFile*/null, /*RuntimeLine*/1645, /*RuntimeColumn*/61, /*IsLiteral*/true };
            __PageInspector_SetTraceData(__pageInspectorTraceParams);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.dynamicui_dynamicuictlsetup_ascx __BuildControl__control8() {
            global::System.IServiceProvider __serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.dynamicui_dynamicuictlsetup_ascx @__ctrl;
            if ((__serviceProvider != null)) {
                @__ctrl = ((global::ASP.dynamicui_dynamicuictlsetup_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.dynamicui_dynamicuictlsetup_ascx))));
            }
            else {
                @__ctrl = new global::ASP.dynamicui_dynamicuictlsetup_ascx();
            }
            ((System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            @__ctrl.ID = "DynamicFldSetup";
            object[] __pageInspectorTraceParams = new object[] { /*RenderTrace*/@__ctrl, /*RuntimeFile*/null, /*RuntimeLine*/1706, /*RuntimeColumn*/55, /*IsLiteral*/false };
            __PageInspector_SetTraceData(__pageInspectorTraceParams);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl __BuildControl__control9() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        </div>\r\n                    ");
            @__ctrl.TemplateControl = this;
            object[] __pageInspectorTraceParams = new object[] { /*RenderTrace*/@__ctrl, /*RuntimeFile*/null, /*RuntimeLine*/1761, /*RuntimeColumn*/54, /*IsLiteral*/true };
            __PageInspector_SetTraceData(__pageInspectorTraceParams);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control6(global::System.Web.UI.Control __ctrl) {
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            @__parser.AddParsedSubObject(this.@__BuildControl__control7());
            @__parser.AddParsedSubObject(this.@__BuildControl__control8());
            @__parser.AddParsedSubObject(this.@__BuildControl__control9());
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control11() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "FieldId";
            @__ctrl.MappingName = "FieldId";
            @__ctrl.HeaderText = "FieldId";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control12() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "InternalFieldId";
            @__ctrl.MappingName = "InternalFieldId";
            @__ctrl.HeaderText = "ID";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control13() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "IsReadOnly";
            @__ctrl.MappingName = "IsReadOnly";
            @__ctrl.HeaderText = "Enabled";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control14() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "FormattedName";
            @__ctrl.MappingName = "FormattedName";
            @__ctrl.HeaderText = "Formatted Name";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control15() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "FieldDefinition";
            @__ctrl.MappingName = "FieldDefinition";
            @__ctrl.HeaderText = "FieldDefinition";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control16() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "FieldType";
            @__ctrl.MappingName = "FieldType";
            @__ctrl.HeaderText = "FieldType";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control10(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptorCollection __ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl1 = this.@__BuildControl__control11();
            __ctrl.Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl2 = this.@__BuildControl__control12();
            __ctrl.Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl3 = this.@__BuildControl__control13();
            __ctrl.Add(@__ctrl3);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl4 = this.@__BuildControl__control14();
            __ctrl.Add(@__ctrl4);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl5 = this.@__BuildControl__control15();
            __ctrl.Add(@__ctrl5);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl6 = this.@__BuildControl__control16();
            __ctrl.Add(@__ctrl6);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control18() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "InternalFieldId";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control19() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "IsReadOnly";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control20() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "FormattedName";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control17(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptorCollection __ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl1 = this.@__BuildControl__control18();
            __ctrl.Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl2 = this.@__BuildControl__control19();
            __ctrl.Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl3 = this.@__BuildControl__control20();
            __ctrl.Add(@__ctrl3);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings __BuildControl__control21() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings();
            @__ctrl.FormEditMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.TableEditMode.Enabled;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control5(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableDescriptor __ctrl) {
            __ctrl.FormModeTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.__BuildControl__control6));
            __ctrl.FormEditMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.TableEditMode.Enabled;
            __ctrl.TopLevelGroupOptions.CaptionText = "";
            __ctrl.AllowEdit = true;
            __ctrl.AllowNew = false;
            __ctrl.AllowRemove = false;
            __ctrl.TopLevelGroupOptions.ShowCaption = false;
            this.__BuildControl__control10(__ctrl.Columns);
            this.__BuildControl__control17(__ctrl.VisibleColumns);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings @__ctrl1 = this.__BuildControl__control21();
            __ctrl.EditFormSettings = @__ctrl1;
            __ctrl.CurrentRecordContextChange -= new Syncfusion.Grouping.CurrentRecordContextChangeEventHandler(this.LookupTablesGrid_CurrentRecordContextChange);
            __ctrl.CurrentRecordContextChange += new Syncfusion.Grouping.CurrentRecordContextChangeEventHandler(this.LookupTablesGrid_CurrentRecordContextChange);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control25() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.MoveFirstButton;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control26() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.MoveNextButton;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control27() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.MoveLastButton;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control28() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.ItemPositionTextBox;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control29() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.TextButton;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control30() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.ChildDetailsButton;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control24(Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItemCollection __ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl1 = this.@__BuildControl__control25();
            ((System.Collections.ArrayList)(__ctrl)).Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl2 = this.@__BuildControl__control26();
            ((System.Collections.ArrayList)(__ctrl)).Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl3 = this.@__BuildControl__control27();
            ((System.Collections.ArrayList)(__ctrl)).Add(@__ctrl3);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl4 = this.@__BuildControl__control28();
            ((System.Collections.ArrayList)(__ctrl)).Add(@__ctrl4);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl5 = this.@__BuildControl__control29();
            ((System.Collections.ArrayList)(__ctrl)).Add(@__ctrl5);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl6 = this.@__BuildControl__control30();
            ((System.Collections.ArrayList)(__ctrl)).Add(@__ctrl6);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar __BuildControl__control23() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar();
            @__ctrl.ButtonBackColor = System.Drawing.SystemColors.Control;
            this.__BuildControl__control24(@__ctrl.BarItems);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control22(Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarCollection __ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar @__ctrl1 = this.@__BuildControl__control23();
            ((System.Collections.ArrayList)(__ctrl)).Add(@__ctrl1);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl __BuildControlFieldSetup() {
            global::System.IServiceProvider __serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl;
            if ((__serviceProvider != null)) {
                @__ctrl = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl))));
            }
            else {
                @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl();
            }
            this.FieldSetup = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.EnableCallbacks = false;
            @__ctrl.ID = "FieldSetup";
            @__ctrl.DataSourceCachingMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode.AllData;
            @__ctrl.AutoFormat = "VS 2008";
            @__ctrl.ShowGroupDropArea = false;
            @__ctrl.PostBackOnRowDblClick = true;
            this.__BuildControl__control5(@__ctrl.TableDescriptor);
            this.__BuildControl__control22(@__ctrl.ButtonBars);
            @__ctrl.PreRender -= new System.EventHandler(this.FieldSetupGrid_PreRender);
            @__ctrl.PreRender += new System.EventHandler(this.FieldSetupGrid_PreRender);
            @__ctrl.DataSourceControlRowUpdating -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(this.FieldSetupGrid_DataSourceControlRowUpdating);
            @__ctrl.DataSourceControlRowUpdating += new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(this.FieldSetupGrid_DataSourceControlRowUpdating);
            object[] __pageInspectorTraceParams = new object[] { /*RenderTrace*/@__ctrl, /*RuntimeFile*/null, /*RuntimeLine*/862, /*RuntimeColumn*/3421, /*IsLiteral*/false };
            __PageInspector_SetTraceData(__pageInspectorTraceParams);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl __BuildControl__control31() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n        ");
            @__ctrl.TemplateControl = this;
            object[] __pageInspectorTraceParams = new object[] { /*RenderTrace*/@__ctrl, /*RuntimeFile*/null, /*RuntimeLine*/4283, /*RuntimeColumn*/10, /*IsLiteral*/true };
            __PageInspector_SetTraceData(__pageInspectorTraceParams);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control3(System.Web.UI.Control __ctrl) {
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control4();
            @__parser.AddParsedSubObject(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl2 = this.__BuildControlFieldSetup();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control31();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.UpdatePanel __BuildControlGridPanel() {
            global::System.IServiceProvider __serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.GridPanel = @__ctrl;
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.__BuildControl__control3));
            @__ctrl.ID = "GridPanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            object[] __pageInspectorTraceParams = new object[] { /*RenderTrace*/@__ctrl, /*RuntimeFile*/null, /*RuntimeLine*/749, /*RuntimeColumn*/3586, /*IsLiteral*/false };
            __PageInspector_SetTraceData(__pageInspectorTraceParams);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl __BuildControl__control32() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    <div>\r\n        ");
            object[] __pageInspectorTraceParams = new object[] { /*RenderTrace*/@__ctrl, /*RuntimeFile*/null, /*RuntimeLine*/4335, /*RuntimeColumn*/21, /*IsLiteral*/true };
            __PageInspector_SetTraceData(__pageInspectorTraceParams);
            return @__ctrl;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.setup_exceptiondisplayhandler_ascx __BuildControlExceptionDisplayHandler() {
            global::System.IServiceProvider __serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.setup_exceptiondisplayhandler_ascx @__ctrl;
            if ((__serviceProvider != null)) {
                @__ctrl = ((global::ASP.setup_exceptiondisplayhandler_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.setup_exceptiondisplayhandler_ascx))));
            }
            else {
                @__ctrl = new global::ASP.setup_exceptiondisplayhandler_ascx();
            }
            this.ExceptionDisplayHandler = @__ctrl;
            ((System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            @__ctrl.ID = "ExceptionDisplayHandler";
            object[] __pageInspectorTraceParams = new object[] { /*RenderTrace*/@__ctrl, /*RuntimeFile*/null, /*RuntimeLine*/4356, /*RuntimeColumn*/97, /*IsLiteral*/false };
            __PageInspector_SetTraceData(__pageInspectorTraceParams);
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl __BuildControl__control33() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    </div>\r\n</div>\r\n");
            object[] __pageInspectorTraceParams = new object[] { /*RenderTrace*/@__ctrl, /*RuntimeFile*/null, /*RuntimeLine*/4453, /*RuntimeColumn*/22, /*IsLiteral*/true };
            __PageInspector_SetTraceData(__pageInspectorTraceParams);
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(global::ASP.setup_lookuptabledynamicfldsetup_ascx __ctrl) {
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control2();
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.UpdatePanel @__ctrl2 = this.__BuildControlGridPanel();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control32();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::ASP.setup_exceptiondisplayhandler_ascx @__ctrl4 = this.__BuildControlExceptionDisplayHandler();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5 = this.@__BuildControl__control33();
            @__parser.AddParsedSubObject(@__ctrl5);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.__BuildControlTree(this);
        }

#pragma warning restore 1591
    }
}
