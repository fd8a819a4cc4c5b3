#pragma warning disable 1591

namespace ASP {
    
    
    /// <summary>
    /// setup_lookups_ascx class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class setup_lookups_ascx : global::Pelrobex.IManWebUI.Setup.Lookups {
        
        /// <summary>
        /// ExceptionLabel control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label ExceptionLabel;

        private static bool @__initialized;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public setup_lookups_ascx() {
            this.AppRelativeVirtualPath = "~/Setup/Lookups.ascx";
            if ((global::ASP.setup_lookups_ascx.@__initialized == false)) {
                global::ASP.setup_lookups_ascx.@__initialized = true;
            }
        }

        /// <summary>
        /// Profile property.
        /// </summary>
        /// <remarks>
        /// Auto-generated property.
        /// </remarks>
        protected global::ProfileCommon Profile {
            get {
                return ((global::ProfileCommon)(this.Context.Profile));
            }
        }

        /// <summary>
        /// ApplicationInstance property.
        /// </summary>
        /// <remarks>
        /// Auto-generated property.
        /// </remarks>
        protected global::global_asax ApplicationInstance {
            get {
                return ((global::global_asax)(this.Context.ApplicationInstance));
            }
        }

        #line 1 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control2() {
            global::System.Web.UI.LiteralControl @__ctrl;
            #line hidden
            @__ctrl = new global::System.Web.UI.LiteralControl(@"

<script type=""text/javascript"">
    function SetHidFldVal(val) {
        var formElement = document.getElementById(""LookupsControl_FrmEdCell_IntLookupValue"");
        if (formElement != null) {
            var checkBoxEle = document.getElementById(""LookupsIntLookupCheckBox"");
            formElement.value = val;
        }
    }

    function SetCheckBoxValue(val) {
        var checkBoxEle = document.getElementById(""LookupsIntLookupCheckBox"");
        if (checkBoxEle != null) {
            checkBoxEle.checked = val;
        }
    }
</script>

<div>
    <h3>
        Lookup Admin
    </h3>
    ");
            
            #line default
            #line hidden
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 577;
            @__parameters[3] = 623;
            @__parameters[4] = true;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        private static global::System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            global::System.Type helperType = global::System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", throwOnError: false);
            if ((helperType != null)) {
                return helperType.GetMethod(helperName);
            }
            return null;
        }

        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((global::ASP.setup_lookups_ascx.@__PageInspector_SetTraceDataMethod != null)) {
                global::ASP.setup_lookups_ascx.@__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }

        #line default
        #line 97 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control4() {
            global::System.Web.UI.LiteralControl @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
            ");
            
            #line default
            #line hidden
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 1299;
            @__parameters[3] = 14;
            @__parameters[4] = true;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        #line default
        #line 167 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control7() {
            global::System.Web.UI.LiteralControl @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                        ");
            
            #line default
            #line hidden
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 1802;
            @__parameters[3] = 26;
            @__parameters[4] = true;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control8() {
            global::System.Web.UI.LiteralControl @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                        <div>
                            <table class=""setuptable"">
                                <tr>
                                    <th scope=""col"" class=""fields"">
                                    </th>
                                    <th scope=""row"" class=""values"">
                                    </th>
                                </tr>
                                <tr>
                                    <td>
                                        Lookup ID:
                                    </td>
                                    <td>
                                        ");
            
            #line default
            #line hidden
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 1861;
            @__parameters[3] = 647;
            @__parameters[4] = true;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        #line default
        #line 185 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control9() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            #line default
            #line hidden
            
            #line default
            #line hidden
#line 185 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            System.IServiceProvider
#line default
            #line hidden
#line 185 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            if (serviceProvider != null) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            #line hidden
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LookupsIdTB";
            @__ctrl.MaxLength = 12;
            @__ctrl.CssClass = "textfield small";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control9);
            #line default
            #line hidden
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 2508;
            @__parameters[3] = 307;
            @__parameters[4] = false;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        public void __DataBinding__control9(object sender, System.EventArgs e) {
            #line hidden
            System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = ((System.Web.UI.WebControls.TextBox)(sender));
            #line default
            #line hidden
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            #line default
            #line hidden
            Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(@__ctrl.BindingContainer));
            #line 190 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            @__ctrl.Enabled = (!(Container.CurrentRecord is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) ? 1 : 0) != 0;
            
            #line default
            #line hidden
            
            #line 191 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            @__ctrl.Text = System.Convert.ToString(((object)(this.GetFieldValue("LOOKUPID", Container))), System.Globalization.CultureInfo.CurrentCulture);
            
            #line default
            #line hidden
        }
        #line 193 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control10() {
            global::System.Web.UI.LiteralControl @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    </td>
                                </tr>
                                <tr>
                                    <td>
                                        Description:
                                    </td>
                                    <td>
                                        ");
            
            #line default
            #line hidden
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 2815;
            @__parameters[3] = 343;
            @__parameters[4] = true;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        #line default
        #line 209 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control11() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            #line default
            #line hidden
            
            #line default
            #line hidden
#line 209 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            System.IServiceProvider
#line default
            #line hidden
#line 209 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            if (serviceProvider != null) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            #line hidden
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "DescriptionTB";
            @__ctrl.MaxLength = 60;
            @__ctrl.CssClass = "textfield large";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control11);
            #line default
            #line hidden
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 3158;
            @__parameters[3] = 242;
            @__parameters[4] = false;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        public void __DataBinding__control11(object sender, System.EventArgs e) {
            #line hidden
            System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = ((System.Web.UI.WebControls.TextBox)(sender));
            #line default
            #line hidden
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            #line default
            #line hidden
            Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(@__ctrl.BindingContainer));
            #line 211 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            @__ctrl.Text = System.Convert.ToString(((object)(this.GetFieldValue("LOOKUPDESC", Container))), System.Globalization.CultureInfo.CurrentCulture);
            
            #line default
            #line hidden
        }
        #line 212 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control12() {
            global::System.Web.UI.LiteralControl @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    </td>
                                </tr>
                                <tr>
                                    <td>
                                        Lookup From IMan DB:
                                    </td>
                                    <td>
                                        ");
            
            #line default
            #line hidden
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 3400;
            @__parameters[3] = 351;
            @__parameters[4] = true;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        #line default
        #line 235 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.CheckBox @__BuildControl__control13() {
            global::System.Web.UI.WebControls.CheckBox @__ctrl;
            #line default
            #line hidden
            
            #line default
            #line hidden
#line 235 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            System.IServiceProvider
#line default
            #line hidden
#line 235 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            if (serviceProvider != null) {
                @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.CheckBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.CheckBox();
            }
            #line hidden
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "InternalLookupChkBox";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control13);
            #line default
            #line hidden
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 3751;
            @__parameters[3] = 232;
            @__parameters[4] = false;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        public void __DataBinding__control13(object sender, System.EventArgs e) {
            #line hidden
            System.Web.UI.WebControls.CheckBox @__ctrl;
            @__ctrl = ((System.Web.UI.WebControls.CheckBox)(sender));
            #line default
            #line hidden
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            #line default
            #line hidden
            Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(@__ctrl.BindingContainer));
            #line 237 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            @__ctrl.Checked = ((Container.CurrentRecord is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) ? System.Convert.ToBoolean(this.GetFieldValue("INTLOOKUP", Container)) : true);
            
            #line default
            #line hidden
        }
        #line 238 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control14() {
            global::System.Web.UI.LiteralControl @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    </td>
                                </tr>
                                <tr>
                                    <td>
                                        Internal Table Name:
                                    </td>
                                    <td>
                                        ");
            
            #line default
            #line hidden
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 3983;
            @__parameters[3] = 351;
            @__parameters[4] = true;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        #line default
        #line 257 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList @__BuildControl__control15() {
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            #line default
            #line hidden
            
            #line default
            #line hidden
#line 257 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            System.IServiceProvider
#line default
            #line hidden
#line 257 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            if (serviceProvider != null) {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            #line hidden
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "InternalLookupTableDD";
            @__ctrl.DataSourceID = "LookupTablesDS";
            @__ctrl.DataTextField = "LOOKUPDESC";
            @__ctrl.DataValueField = "LOOKUPID";
            @__ctrl.CssClass = "large";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control15);
            #line default
            #line hidden
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 4334;
            @__parameters[3] = 428;
            @__parameters[4] = false;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        public void __DataBinding__control15(object sender, System.EventArgs e) {
            #line hidden
            System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = ((System.Web.UI.WebControls.DropDownList)(sender));
            #line default
            #line hidden
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            #line default
            #line hidden
            Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(@__ctrl.BindingContainer));
            #line 261 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            @__ctrl.Enabled = ((Container.CurrentRecord is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) ? System.Convert.ToBoolean(this.GetFieldValue("INTLOOKUP", Container)) : true);
            
            #line default
            #line hidden
            
            #line 262 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            @__ctrl.SelectedIndex = this.GetInternalLookupIdx(Container);
            
            #line default
            #line hidden
        }
        #line 263 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control16() {
            global::System.Web.UI.LiteralControl @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    </td>
                                </tr>
                                <tr>
                                    <td>
                                        Select Clause of SQL:
                                    </td>
                                    <td>
                                        ");
            
            #line default
            #line hidden
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 4762;
            @__parameters[3] = 352;
            @__parameters[4] = true;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        #line default
        #line 285 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control17() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            #line default
            #line hidden
            
            #line default
            #line hidden
#line 285 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            System.IServiceProvider
#line default
            #line hidden
#line 285 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            if (serviceProvider != null) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            #line hidden
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "SqlSelectTB";
            @__ctrl.MaxLength = 2500;
            @__ctrl.CssClass = "textfield large";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control17);
            #line default
            #line hidden
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 5114;
            @__parameters[3] = 521;
            @__parameters[4] = false;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        public void __DataBinding__control17(object sender, System.EventArgs e) {
            #line hidden
            System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = ((System.Web.UI.WebControls.TextBox)(sender));
            #line default
            #line hidden
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            #line default
            #line hidden
            Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(@__ctrl.BindingContainer));
            #line 287 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            @__ctrl.Text = System.Convert.ToString(((Container.CurrentRecord is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) ? System.Convert.ToBoolean(this.GetFieldValue("INTLOOKUP", Container)) ? "" : this.GetFieldValue("SQLSELECT", Container) : ""), System.Globalization.CultureInfo.CurrentCulture);
            
            #line default
            #line hidden
            
            #line 288 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            @__ctrl.Enabled = ((Container.CurrentRecord is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) ? (System.Convert.ToBoolean(this.GetFieldValue("INTLOOKUP", Container)) != true) : false);
            
            #line default
            #line hidden
        }
        #line 290 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control18() {
            global::System.Web.UI.LiteralControl @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    </td>
                                </tr>
                                <tr>
                                    <td>
                                        From Clause of SQL:
                                    </td>
                                    <td>
                                        ");
            
            #line default
            #line hidden
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 5635;
            @__parameters[3] = 350;
            @__parameters[4] = true;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        #line default
        #line 311 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control19() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            #line default
            #line hidden
            
            #line default
            #line hidden
#line 311 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            System.IServiceProvider
#line default
            #line hidden
#line 311 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            if (serviceProvider != null) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            #line hidden
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "SqlFromTB";
            @__ctrl.MaxLength = 1500;
            @__ctrl.CssClass = "textfield large";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control19);
            #line default
            #line hidden
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 5985;
            @__parameters[3] = 517;
            @__parameters[4] = false;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        public void __DataBinding__control19(object sender, System.EventArgs e) {
            #line hidden
            System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = ((System.Web.UI.WebControls.TextBox)(sender));
            #line default
            #line hidden
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            #line default
            #line hidden
            Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(@__ctrl.BindingContainer));
            #line 313 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            @__ctrl.Text = System.Convert.ToString(((Container.CurrentRecord is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) ? System.Convert.ToBoolean(this.GetFieldValue("INTLOOKUP", Container)) ? "" : this.GetFieldValue("SQLFROM", Container) : ""), System.Globalization.CultureInfo.CurrentCulture);
            
            #line default
            #line hidden
            
            #line 314 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            @__ctrl.Enabled = ((Container.CurrentRecord is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) ? (System.Convert.ToBoolean(this.GetFieldValue("INTLOOKUP", Container)) != true) : false);
            
            #line default
            #line hidden
        }
        #line 316 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control20() {
            global::System.Web.UI.LiteralControl @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    </td>
                                </tr>
                                <tr>
                                    <td>
                                        Where Clause of SQL:
                                    </td>
                                    <td>
                                        ");
            
            #line default
            #line hidden
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 6502;
            @__parameters[3] = 351;
            @__parameters[4] = true;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        #line default
        #line 337 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control21() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            #line default
            #line hidden
            
            #line default
            #line hidden
#line 337 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            System.IServiceProvider
#line default
            #line hidden
#line 337 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            if (serviceProvider != null) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            #line hidden
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "SqlWhereTB";
            @__ctrl.MaxLength = 1500;
            @__ctrl.CssClass = "textfield large";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control21);
            #line default
            #line hidden
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 6853;
            @__parameters[3] = 407;
            @__parameters[4] = false;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        public void __DataBinding__control21(object sender, System.EventArgs e) {
            #line hidden
            System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = ((System.Web.UI.WebControls.TextBox)(sender));
            #line default
            #line hidden
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            #line default
            #line hidden
            Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(@__ctrl.BindingContainer));
            #line 339 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            @__ctrl.Text = System.Convert.ToString(((object)(this.GetFieldValue("SQLWHERE", Container))), System.Globalization.CultureInfo.CurrentCulture);
            
            #line default
            #line hidden
            
            #line 340 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            @__ctrl.Enabled = ((Container.CurrentRecord is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) ? (System.Convert.ToBoolean(this.GetFieldValue("INTLOOKUP", Container)) != true) : false);
            
            #line default
            #line hidden
        }
        #line 342 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control22() {
            global::System.Web.UI.LiteralControl @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    </td>
                                </tr>
                                <tr>
                                    <td>
                                        Database Connection/Connection String:
                                    </td>
                                    <td>
                                        ");
            
            #line default
            #line hidden
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 7260;
            @__parameters[3] = 369;
            @__parameters[4] = true;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        #line default
        #line 364 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.databaseconnectionselector_ascx @__BuildControl__control23() {
            global::ASP.databaseconnectionselector_ascx @__ctrl;
            #line default
            #line hidden
            
            #line default
            #line hidden
#line 364 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            System.IServiceProvider
#line default
            #line hidden
#line 364 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            if (serviceProvider != null) {
                @__ctrl = ((global::ASP.databaseconnectionselector_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.databaseconnectionselector_ascx))));
            }
            else {
                @__ctrl = new global::ASP.databaseconnectionselector_ascx();
            }
            #line hidden
            ((System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            @__ctrl.ID = "DatabaseConnectionSelector";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control23);
            #line default
            #line hidden
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 7629;
            @__parameters[3] = 429;
            @__parameters[4] = false;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        public void __DataBinding__control23(object sender, System.EventArgs e) {
            #line hidden
            ASP.databaseconnectionselector_ascx @__ctrl;
            @__ctrl = ((ASP.databaseconnectionselector_ascx)(sender));
            #line default
            #line hidden
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            #line default
            #line hidden
            Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(@__ctrl.BindingContainer));
            #line 366 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            @__ctrl.Enabled = ((Container.CurrentRecord is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) ? (System.Convert.ToBoolean(this.GetFieldValue("INTLOOKUP", Container)) != true) : false);
            
            #line default
            #line hidden
            
            #line 368 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            @__ctrl.DatabaseConnection = System.Convert.ToString(((Container.CurrentRecord is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) ? System.Convert.ToBoolean(this.GetFieldValue("INTLOOKUP", Container)) ? "" : this.GetEncryptedValue("DBCONNECT", Container) : ""), System.Globalization.CultureInfo.CurrentCulture);
            
            #line default
            #line hidden
        }
        #line 369 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control24() {
            global::System.Web.UI.LiteralControl @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    </td>
                                </tr>
                                <tr>
                                    <td>
                                        Use Safe Lookup:
                                    </td>
                                    <td>
                                        ");
            
            #line default
            #line hidden
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 8058;
            @__parameters[3] = 347;
            @__parameters[4] = true;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        #line default
        #line 388 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.CheckBox @__BuildControl__control25() {
            global::System.Web.UI.WebControls.CheckBox @__ctrl;
            #line default
            #line hidden
            
            #line default
            #line hidden
#line 388 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            System.IServiceProvider
#line default
            #line hidden
#line 388 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            if (serviceProvider != null) {
                @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.CheckBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.CheckBox();
            }
            #line hidden
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "UseSafeChkBox";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control25);
            #line default
            #line hidden
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 8405;
            @__parameters[3] = 223;
            @__parameters[4] = false;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        public void __DataBinding__control25(object sender, System.EventArgs e) {
            #line hidden
            System.Web.UI.WebControls.CheckBox @__ctrl;
            @__ctrl = ((System.Web.UI.WebControls.CheckBox)(sender));
            #line default
            #line hidden
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            #line default
            #line hidden
            Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(@__ctrl.BindingContainer));
            #line 390 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            @__ctrl.Checked = ((Container.CurrentRecord is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) ? System.Convert.ToBoolean(this.GetFieldValue("USESAFE", Container)) : true);
            
            #line default
            #line hidden
        }
        #line 391 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control26() {
            global::System.Web.UI.LiteralControl @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    </td>
                                </tr>
                                <tr>
                                    <td>
                                        Cache Results:
                                    </td>
                                    <td>
                                        ");
            
            #line default
            #line hidden
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 8628;
            @__parameters[3] = 345;
            @__parameters[4] = true;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        #line default
        #line 411 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.CheckBox @__BuildControl__control27() {
            global::System.Web.UI.WebControls.CheckBox @__ctrl;
            #line default
            #line hidden
            
            #line default
            #line hidden
#line 411 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            System.IServiceProvider
#line default
            #line hidden
#line 411 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            if (serviceProvider != null) {
                @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.CheckBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.CheckBox();
            }
            #line hidden
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CacheResultsChkBox";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control27);
            #line default
            #line hidden
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 8973;
            @__parameters[3] = 232;
            @__parameters[4] = false;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        public void __DataBinding__control27(object sender, System.EventArgs e) {
            #line hidden
            System.Web.UI.WebControls.CheckBox @__ctrl;
            @__ctrl = ((System.Web.UI.WebControls.CheckBox)(sender));
            #line default
            #line hidden
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            #line default
            #line hidden
            Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(@__ctrl.BindingContainer));
            #line 413 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            @__ctrl.Checked = ((Container.CurrentRecord is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) ? System.Convert.ToBoolean(this.GetFieldValue("CACHERESULT", Container)) : true);
            
            #line default
            #line hidden
        }
        #line 414 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control28() {
            global::System.Web.UI.LiteralControl @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    </td>
                                </tr>
                            </table>
                            ");
            
            #line default
            #line hidden
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 9205;
            @__parameters[3] = 150;
            @__parameters[4] = true;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        #line default
        #line 428 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control31() {
            global::System.Web.UI.LiteralControl @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    ");
            
            #line default
            #line hidden
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 9478;
            @__parameters[3] = 38;
            @__parameters[4] = true;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Label @__BuildControlExceptionLabel() {
            global::System.Web.UI.WebControls.Label @__ctrl;
            #line default
            #line hidden
            
            #line default
            #line hidden
#line 429 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            System.IServiceProvider
#line default
            #line hidden
#line 429 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            if (serviceProvider != null) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            #line hidden
            this.ExceptionLabel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ExceptionLabel";
            @__ctrl.Text = "";
            #line default
            #line hidden
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 9516;
            @__parameters[3] = 66;
            @__parameters[4] = false;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control32() {
            global::System.Web.UI.LiteralControl @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                ");
            
            #line default
            #line hidden
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 9582;
            @__parameters[3] = 34;
            @__parameters[4] = true;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control30(global::System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            
            #line 427 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.LiteralControl @__control31 = this.@__BuildControl__control31();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control31);
            
            #line 429 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.Label @__control32 = this.@__BuildControlExceptionLabel();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control32);
            
            #line 429 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.LiteralControl @__control33 = this.@__BuildControl__control32();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control33);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControl__control29() {
            global::System.Web.UI.UpdatePanel @__ctrl;
            #line default
            #line hidden
            
            #line default
            #line hidden
#line 426 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            System.IServiceProvider
#line default
            #line hidden
#line 426 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            if (serviceProvider != null) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            #line hidden
            @__ctrl.TemplateControl = this;
            
            #line 426 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control30));
            
            #line default
            #line hidden
            @__ctrl.ID = "ExceptionPanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Always;
            #line default
            #line hidden
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 9355;
            @__parameters[3] = 327;
            @__parameters[4] = false;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control33() {
            global::System.Web.UI.LiteralControl @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                        </div>
                    ");
            
            #line default
            #line hidden
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 9682;
            @__parameters[3] = 54;
            @__parameters[4] = true;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control6(global::System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            
            #line 168 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.LiteralControl @__control7 = this.@__BuildControl__control7();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control7);
            
            #line 170 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.LiteralControl @__control8 = this.@__BuildControl__control8();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control8);
            
            #line 184 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.TextBox @__control9 = this.@__BuildControl__control9();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control9);
            
            #line 192 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.LiteralControl @__control10 = this.@__BuildControl__control10();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control10);
            
            #line 208 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.TextBox @__control11 = this.@__BuildControl__control11();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control11);
            
            #line 214 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.LiteralControl @__control12 = this.@__BuildControl__control12();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control12);
            
            #line 234 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.CheckBox @__control13 = this.@__BuildControl__control13();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control13);
            
            #line 240 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.LiteralControl @__control14 = this.@__BuildControl__control14();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control14);
            
            #line 256 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.DropDownList @__control15 = this.@__BuildControl__control15();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control15);
            
            #line 265 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.LiteralControl @__control16 = this.@__BuildControl__control16();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control16);
            
            #line 284 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.TextBox @__control17 = this.@__BuildControl__control17();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control17);
            
            #line 292 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.LiteralControl @__control18 = this.@__BuildControl__control18();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control18);
            
            #line 310 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.TextBox @__control19 = this.@__BuildControl__control19();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control19);
            
            #line 318 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.LiteralControl @__control20 = this.@__BuildControl__control20();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control20);
            
            #line 336 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.TextBox @__control21 = this.@__BuildControl__control21();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control21);
            
            #line 344 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.LiteralControl @__control22 = this.@__BuildControl__control22();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control22);
            
            #line 363 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::ASP.databaseconnectionselector_ascx @__control23 = this.@__BuildControl__control23();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control23);
            
            #line 371 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.LiteralControl @__control24 = this.@__BuildControl__control24();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control24);
            
            #line 387 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.CheckBox @__control25 = this.@__BuildControl__control25();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control25);
            
            #line 393 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.LiteralControl @__control26 = this.@__BuildControl__control26();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control26);
            
            #line 410 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.CheckBox @__control27 = this.@__BuildControl__control27();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control27);
            
            #line 416 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.LiteralControl @__control28 = this.@__BuildControl__control28();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control28);
            
            #line 425 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.UpdatePanel @__control29 = this.@__BuildControl__control29();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control29);
            
            #line 432 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.LiteralControl @__control34 = this.@__BuildControl__control33();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control34);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control36() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "LOOKUPID";
            @__ctrl.MappingName = "LOOKUPID";
            @__ctrl.HeaderText = "ID";
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control37() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "LOOKUPDESC";
            @__ctrl.MappingName = "LOOKUPDESC";
            @__ctrl.HeaderText = "Description";
            @__ctrl.Width = 200;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control35(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptorCollection @__ctrl) {
            
            #line 458 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__control36 = this.@__BuildControl__control36();
            
            #line default
            #line hidden
            @__ctrl.Add(@__control36);
            
            #line 460 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__control37 = this.@__BuildControl__control37();
            
            #line default
            #line hidden
            @__ctrl.Add(@__control37);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings @__BuildControl__control38() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings();
            @__ctrl.FormEditMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.TableEditMode.InlineCellFormEdit;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control5(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableDescriptor @__ctrl) {
            
            #line 167 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            @__ctrl.FormModeTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control6));
            
            #line default
            #line hidden
            @__ctrl.AllowNew = true;
            @__ctrl.FormEditMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.TableEditMode.InlineCellFormEdit;
            @__ctrl.TopLevelGroupOptions.CaptionText = "";
            @__ctrl.TopLevelGroupOptions.ShowCaption = false;
            
            #line 455 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            this.@__BuildControl__control35(@__ctrl.Columns);
            
            #line default
            #line hidden
            
            #line 462 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings @__control38 = this.@__BuildControl__control38();
            
            #line default
            #line hidden
            @__ctrl.EditFormSettings = @__control38;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control42() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.PositionFirstButton;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control43() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.AddNewButton;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control44() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.EditButton;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control45() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.UndoEditButton;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control46() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.DeleteButton;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control47() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.UpdateButton;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control48() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.PositionLastButton;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control49(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItemCollection @__ctrl) {
            
            #line 466 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__control41 = this.@__BuildControl__control42();
            
            #line default
            #line hidden
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__control41);
            
            #line 470 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__control42 = this.@__BuildControl__control43();
            
            #line default
            #line hidden
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__control42);
            
            #line 474 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__control43 = this.@__BuildControl__control44();
            
            #line default
            #line hidden
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__control43);
            
            #line 478 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__control44 = this.@__BuildControl__control45();
            
            #line default
            #line hidden
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__control44);
            
            #line 482 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__control45 = this.@__BuildControl__control46();
            
            #line default
            #line hidden
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__control45);
            
            #line 486 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__control46 = this.@__BuildControl__control47();
            
            #line default
            #line hidden
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__control46);
            
            #line 490 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__control47 = this.@__BuildControl__control48();
            
            #line default
            #line hidden
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__control47);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar @__BuildControl__control41() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar();
            @__ctrl.ButtonBackColor = global::System.Drawing.SystemColors.Control;
            
            #line 465 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            this.@__BuildControl__control49(@__ctrl.BarItems);
            
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control40(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarCollection @__ctrl) {
            
            #line 464 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar @__control41 = this.@__BuildControl__control41();
            
            #line default
            #line hidden
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__control41);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__BuildControlLookupsGrid() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl;
            #line default
            #line hidden
            
            #line default
            #line hidden
#line 453 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            System.IServiceProvider
#line default
            #line hidden
#line 453 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            if (serviceProvider != null) {
                @__ctrl = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl))));
            }
            else {
                @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl();
            }
            #line hidden
            this.LookupsGrid = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.EnableCallbacks = false;
            @__ctrl.ID = "LookupsGrid";
            @__ctrl.DataSourceID = "LookupsDS";
            @__ctrl.Width = new System.Web.UI.WebControls.Unit(450, System.Web.UI.WebControls.UnitType.Pixel);
            @__ctrl.DataSourceCachingMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode.NoCaching;
            @__ctrl.AutoFormat = "VS 2008";
            @__ctrl.ShowGroupDropArea = false;
            @__ctrl.PostBackOnRowDblClick = true;
            
            #line 454 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            this.@__BuildControl__control5(@__ctrl.TableDescriptor);
            
            #line default
            #line hidden
            
            #line 463 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            this.@__BuildControl__control40(@__ctrl.ButtonBars);
            
            #line default
            #line hidden
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 1313;
            @__parameters[3] = 10197;
            @__parameters[4] = false;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control50() {
            global::System.Web.UI.LiteralControl @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
        ");
            
            #line default
            #line hidden
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 11510;
            @__parameters[3] = 10;
            @__parameters[4] = true;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control3(global::System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            
            #line 101 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.LiteralControl @__control4 = this.@__BuildControl__control4();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control4);
            
            #line 452 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__control5 = this.@__BuildControlLookupsGrid();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control5);
            
            #line 490 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.LiteralControl @__control51 = this.@__BuildControl__control50();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control51);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlGridPanel() {
            global::System.Web.UI.UpdatePanel @__ctrl;
            #line default
            #line hidden
            
            #line default
            #line hidden
#line 99 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            System.IServiceProvider
#line default
            #line hidden
#line 99 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            if (serviceProvider != null) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            #line hidden
            this.GridPanel = @__ctrl;
            
            #line 451 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control3));
            
            #line default
            #line hidden
            @__ctrl.ID = "GridPanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            #line default
            #line hidden
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 1200;
            @__parameters[3] = 10362;
            @__parameters[4] = false;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control52() {
            global::System.Web.UI.LiteralControl @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
    ");
            
            #line default
            #line hidden
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 11562;
            @__parameters[3] = 6;
            @__parameters[4] = true;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control55() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LOOKUPID";
            @__ctrl.Type = System.TypeCode.String;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control54(global::System.Web.UI.WebControls.ParameterCollection @__ctrl) {
            
            #line 530 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.Parameter @__control55 = this.@__BuildControl__control55();
            
            #line default
            #line hidden
            @__ctrl.Add(@__control55);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control57() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LOOKUPDESC";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control58() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "SQLSELECT";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control59() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "INTLOOKUP";
            @__ctrl.Type = System.TypeCode.Boolean;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control60() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "SQLFROM";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control61() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "SQLWHERE";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control62() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "DBCONNECT";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control63() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "INTLKUPTABLE";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control56() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LOOKUPID";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control64() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "USESAFE";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control65() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "CACHERESULT";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control53(global::System.Web.UI.WebControls.ParameterCollection @__ctrl) {
            
            #line 531 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.Parameter @__control57 = this.@__BuildControl__control57();
            
            #line default
            #line hidden
            @__ctrl.Add(@__control57);
            
            #line 535 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.Parameter @__control58 = this.@__BuildControl__control58();
            
            #line default
            #line hidden
            @__ctrl.Add(@__control58);
            
            #line 539 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.Parameter @__control59 = this.@__BuildControl__control59();
            
            #line default
            #line hidden
            @__ctrl.Add(@__control59);
            
            #line 543 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.Parameter @__control60 = this.@__BuildControl__control60();
            
            #line default
            #line hidden
            @__ctrl.Add(@__control60);
            
            #line 547 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.Parameter @__control61 = this.@__BuildControl__control61();
            
            #line default
            #line hidden
            @__ctrl.Add(@__control61);
            
            #line 551 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.Parameter @__control62 = this.@__BuildControl__control62();
            
            #line default
            #line hidden
            @__ctrl.Add(@__control62);
            
            #line 555 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.Parameter @__control63 = this.@__BuildControl__control63();
            
            #line default
            #line hidden
            @__ctrl.Add(@__control63);
            
            global::System.Web.UI.WebControls.Parameter @__control56 = this.@__BuildControl__control56();
            
            #line default
            #line hidden
            @__ctrl.Add(@__control56);
            
            #line 559 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.Parameter @__control64 = this.@__BuildControl__control64();
            
            #line default
            #line hidden
            @__ctrl.Add(@__control64);
            
            #line 563 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.Parameter @__control65 = this.@__BuildControl__control65();
            
            #line default
            #line hidden
            @__ctrl.Add(@__control65);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control67() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LOOKUPID";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control68() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LOOKUPDESC";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control69() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "INTLOOKUP";
            @__ctrl.Type = System.TypeCode.Boolean;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control70() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "SQLSELECT";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control71() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "SQLFROM";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control72() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "SQLWHERE";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control73() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "DBCONNECT";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control74() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "INTLKUPTABLE";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control75() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "USESAFE";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control76() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "CACHERESULT";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control66(global::System.Web.UI.WebControls.ParameterCollection @__ctrl) {
            
            global::System.Web.UI.WebControls.Parameter @__control67 = this.@__BuildControl__control67();
            
            #line default
            #line hidden
            @__ctrl.Add(@__control67);
            
            #line 568 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.Parameter @__control68 = this.@__BuildControl__control68();
            
            #line default
            #line hidden
            @__ctrl.Add(@__control68);
            
            #line 572 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.Parameter @__control69 = this.@__BuildControl__control69();
            
            #line default
            #line hidden
            @__ctrl.Add(@__control69);
            
            #line 576 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.Parameter @__control70 = this.@__BuildControl__control70();
            
            #line default
            #line hidden
            @__ctrl.Add(@__control70);
            
            #line 580 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.Parameter @__control71 = this.@__BuildControl__control71();
            
            #line default
            #line hidden
            @__ctrl.Add(@__control71);
            
            #line 584 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.Parameter @__control72 = this.@__BuildControl__control72();
            
            #line default
            #line hidden
            @__ctrl.Add(@__control72);
            
            #line 588 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.Parameter @__control73 = this.@__BuildControl__control73();
            
            #line default
            #line hidden
            @__ctrl.Add(@__control73);
            
            #line 592 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.Parameter @__control74 = this.@__BuildControl__control74();
            
            #line default
            #line hidden
            @__ctrl.Add(@__control74);
            
            #line 596 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.Parameter @__control75 = this.@__BuildControl__control75();
            
            #line default
            #line hidden
            @__ctrl.Add(@__control75);
            
            #line 600 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.Parameter @__control76 = this.@__BuildControl__control76();
            
            #line default
            #line hidden
            @__ctrl.Add(@__control76);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.SqlDataSource @__BuildControlLookupsDS() {
            global::System.Web.UI.WebControls.SqlDataSource @__ctrl;
            #line default
            #line hidden
            
            #line default
            #line hidden
#line 501 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            System.IServiceProvider
#line default
            #line hidden
#line 501 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            if (serviceProvider != null) {
                @__ctrl = ((global::System.Web.UI.WebControls.SqlDataSource)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.SqlDataSource))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.SqlDataSource();
            }
            #line hidden
            this.LookupsDS = @__ctrl;
            @__ctrl.ID = "LookupsDS";
            @__ctrl.DeleteCommand = "DELETE FROM [LOOKUPS] WHERE [LOOKUPID] = @LOOKUPID";
            @__ctrl.InsertCommand = "INSERT INTO [LOOKUPS] ([LOOKUPID], [LOOKUPDESC], [INTLOOKUP], [SQLSELECT], [SQLF" +
                "ROM], [SQLWHERE], [DBCONNECT], [INTLKUPTABLE], [USESAFE], [CACHERESULT]) VALUES" +
                " (@LOOKUPID, @LOOKUPDESC, @INTLOOKUP, @SQLSELECT, @SQLFROM, @SQLWHERE, @DBCONNEC" +
                "T, @INTLKUPTABLE, @USESAFE, @CACHERESULT)";
            @__ctrl.SelectCommand = "SELECT [LOOKUPID], [LOOKUPDESC], [INTLOOKUP], [SQLSELECT], [SQLFROM], [SQLWHERE]" +
                ", [DBCONNECT], [INTLKUPTABLE], [USESAFE], [CACHERESULT] FROM [LOOKUPS]";
            @__ctrl.UpdateCommand = "UPDATE [LOOKUPS] SET [LOOKUPDESC] = @LOOKUPDESC, [INTLOOKUP] = @INTLOOKUP, [SQLSE" +
                "LECT] = @SQLSELECT, [SQLFROM] = @SQLFROM, [SQLWHERE] = @SQLWHERE, [DBCONNECT] =" +
                " @DBCONNECT, [INTLKUPTABLE] = @INTLKUPTABLE, [USESAFE] = @USESAFE, [CACHERESULT" +
                "] = @CACHERESULT WHERE [LOOKUPID] = @LOOKUPID";
            
            #line default
            #line hidden
            
            #line 528 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            this.@__BuildControl__control54(@__ctrl.DeleteParameters);
            
            #line default
            #line hidden
            
            #line 529 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            this.@__BuildControl__control53(@__ctrl.UpdateParameters);
            
            #line default
            #line hidden
            
            #line 566 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            this.@__BuildControl__control66(@__ctrl.InsertParameters);
            
            #line default
            #line hidden
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 11568;
            @__parameters[3] = 3002;
            @__parameters[4] = false;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control77() {
            global::System.Web.UI.LiteralControl @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
    ");
            
            #line default
            #line hidden
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 14570;
            @__parameters[3] = 6;
            @__parameters[4] = true;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.SqlDataSource @__BuildControlLookupTablesDS() {
            global::System.Web.UI.WebControls.SqlDataSource @__ctrl;
            #line default
            #line hidden
            
            #line default
            #line hidden
#line 624 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            System.IServiceProvider
#line default
            #line hidden
#line 624 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            if (serviceProvider != null) {
                @__ctrl = ((global::System.Web.UI.WebControls.SqlDataSource)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.SqlDataSource))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.SqlDataSource();
            }
            #line hidden
            this.LookupTablesDS = @__ctrl;
            @__ctrl.ID = "LookupTablesDS";
            @__ctrl.SelectCommand = "SELECT [LOOKUPID], [LOOKUPDESC] FROM [LOOKUPTABLES]";
            #line default
            #line hidden
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 14576;
            @__parameters[3] = 148;
            @__parameters[4] = false;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control78() {
            global::System.Web.UI.LiteralControl @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
</div>
<div>
    ");
            
            #line default
            #line hidden
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 14724;
            @__parameters[3] = 21;
            @__parameters[4] = true;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.setup_exceptiondisplayhandler_ascx @__BuildControlExceptionDisplayHandler() {
            global::ASP.setup_exceptiondisplayhandler_ascx @__ctrl;
            #line default
            #line hidden
            
            #line default
            #line hidden
#line 640 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            System.IServiceProvider
#line default
            #line hidden
#line 640 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            if (serviceProvider != null) {
                @__ctrl = ((global::ASP.setup_exceptiondisplayhandler_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.setup_exceptiondisplayhandler_ascx))));
            }
            else {
                @__ctrl = new global::ASP.setup_exceptiondisplayhandler_ascx();
            }
            #line hidden
            this.ExceptionDisplayHandler = @__ctrl;
            ((System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            @__ctrl.ID = "ExceptionDisplayHandler";
            #line default
            #line hidden
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 14745;
            @__parameters[3] = 97;
            @__parameters[4] = false;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control79() {
            global::System.Web.UI.LiteralControl @__ctrl;
            #line default
            #line hidden
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
</div>
");
            
            #line default
            #line hidden
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 14842;
            @__parameters[3] = 10;
            @__parameters[4] = true;
            this.__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.setup_lookups_ascx @__ctrl) {
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            
            #line 97 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.LiteralControl @__control2 = this.@__BuildControl__control2();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control2);
            
            #line 434 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.UpdatePanel @__control3 = this.@__BuildControlGridPanel();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control3);
            
            #line 491 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.LiteralControl @__control52 = this.@__BuildControl__control52();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control52);
            
            #line 493 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.SqlDataSource @__control66 = this.@__BuildControlLookupsDS();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control66);
            
            #line 603 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.LiteralControl @__control77 = this.@__BuildControl__control77();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control77);
            
            #line 605 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.WebControls.SqlDataSource @__control78 = this.@__BuildControlLookupTablesDS();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control78);
            
            #line 619 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.LiteralControl @__control80 = this.@__BuildControl__control78();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control80);
            
            #line 621 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::ASP.setup_exceptiondisplayhandler_ascx @__control81 = this.@__BuildControlExceptionDisplayHandler();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control81);
            
            #line 631 "Jalronix/Pelrobex_System/Web/Setup/Lookups.ascx"
            global::System.Web.UI.LiteralControl @__control82 = this.@__BuildControl__control79();
            
            #line default
            #line hidden
            @__parser.AddParsedSubObject(@__control82);
        }
        
        /// <summary>
        /// FrameworkInitialize method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
        }

        private static global::System.Reflection.MethodInfo @__PageInspector_SetTraceDataMethod = @__PageInspector_LoadHelper("SetTraceData");
    }
}

#pragma warning restore 1591
