namespace ASP {
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class setup_counters_ascx : global::Pelrobex.IManWebUI.Setup.Counters {
        
        protected global::System.Web.UI.WebControls.Label ExceptionLabel;
        
        private static bool __initialized;
        
        private static global::System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public setup_counters_ascx() {
            this.AppRelativeVirtualPath = "~/Setup/Counters.ascx";
            if ((global::ASP.setup_counters_ascx.__initialized == false)) {
                global::ASP.setup_counters_ascx.__initialized = true;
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
        private global::System.Web.UI.LiteralControl @__BuildControl__control2() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n<div>\r\n    <h3>Counter Admin\r\n    </h3>\r\n    ");
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        577,
                        47,
                        true});
            return @__ctrl;
        }
        
        private static global::System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            global::System.Type helperType = global::System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((helperType != null)) {
                return helperType.GetMethod(helperName);
            }
            return null;
        }
        
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((__PageInspector_SetTraceDataMethod != null)) {
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control4() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n            ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        723,
                        14,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control7() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        1207,
                        26,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control8() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        <div>\r\n                            <table class=\"setuptable\">\r\n                                <tr>\r\n                                    <tr>\r\n                                        <th scope=\"col\" class=\"fields\"></th>\r\n                                        <th scope=\"row\" class=\"values\"></th>\r\n                                    </tr>\r\n                                    <td class=\"fields\">Counter ID:\r\n                                    </td>\r\n                                    <td>\r\n                                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        1266,
                        561,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control9() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CountersIdTB";
            @__ctrl.CssClass = "textfield small";
            @__ctrl.MaxLength = 12;
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control9);
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        1827,
                        354,
                        false});
            return @__ctrl;
        }
        
        public void __DataBinding__control9(object sender, global::System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox target;
            target = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            target.Enabled = (Container.CurrentRecord is global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord ? false : true);
            target.Text = System.Convert.ToString(this.GetFieldValue("COUNTERID", Container), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control10() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>Description:\r\n                                    </td>\r\n                                    <td>\r\n                                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        2181,
                        301,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control11() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "DescriptionTB";
            @__ctrl.MaxLength = 60;
            @__ctrl.CssClass = "textfield medium";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control11);
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        2482,
                        244,
                        false});
            return @__ctrl;
        }
        
        public void __DataBinding__control11(object sender, global::System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox target;
            target = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            target.Text = System.Convert.ToString(this.GetFieldValue("COUNTERDESC", Container), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control12() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>Counter Prefix:\r\n                                    </td>\r\n                                    <td>\r\n                                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        2726,
                        304,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control13() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "PrefixTB";
            @__ctrl.MaxLength = 30;
            @__ctrl.CssClass = "textfield verysmall";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control13);
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        3030,
                        237,
                        false});
            return @__ctrl;
        }
        
        public void __DataBinding__control13(object sender, global::System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox target;
            target = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            target.Text = System.Convert.ToString(this.GetFieldValue("PREFIX", Container), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control14() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>Counter Suffix:\r\n                                    </td>\r\n                                    <td>\r\n                                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        3267,
                        304,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control15() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "SuffixTB";
            @__ctrl.MaxLength = 30;
            @__ctrl.CssClass = "textfield verysmall";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control15);
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        3571,
                        237,
                        false});
            return @__ctrl;
        }
        
        public void __DataBinding__control15(object sender, global::System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox target;
            target = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            target.Text = System.Convert.ToString(this.GetFieldValue("SUFFIX", Container), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control16() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>Evaluate Key:\r\n                                    </td>\r\n                                    <td>\r\n                                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        3808,
                        302,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.CheckBox @__BuildControl__control17() {
            global::System.Web.UI.WebControls.CheckBox @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.CheckBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.CheckBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "EvalKeyChkBox";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control17);
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        4110,
                        182,
                        false});
            return @__ctrl;
        }
        
        public void __DataBinding__control17(object sender, global::System.EventArgs e) {
            global::System.Web.UI.WebControls.CheckBox target;
            target = ((global::System.Web.UI.WebControls.CheckBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            target.Checked = (Container.CurrentRecord is global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord ? System.Convert.ToBoolean(this.GetFieldValue("EVALKEY", Container)) : false);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control18() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>Formula:\r\n                                    </td>\r\n                                    <td>\r\n                                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        4292,
                        297,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control19() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "EvalFormulaTB";
            @__ctrl.MaxLength = 60;
            @__ctrl.CssClass = "textfield medium";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control19);
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        4589,
                        244,
                        false});
            return @__ctrl;
        }
        
        public void __DataBinding__control19(object sender, global::System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox target;
            target = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            target.Text = System.Convert.ToString(this.GetFieldValue("EVALFORMULA", Container), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control20() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>Step:\r\n                                    </td>\r\n                                    <td>\r\n                                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        4833,
                        294,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Pelrobex.IManWebUI.Controls.NumericTextbox @__BuildControl__control21() {
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.NumericTextbox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.NumericTextbox))));
            }
            else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.NumericTextbox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "StepNumTB";
            @__ctrl.CssClass = "textfield verysmall";
            @__ctrl.Decimals = 0;
            @__ctrl.Minimum = new decimal(new int[] {
                        0,
                        0,
                        0,
                        0});
            @__ctrl.Maximum = new decimal(new int[] {
                        255,
                        0,
                        0,
                        0});
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control21);
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        5127,
                        277,
                        false});
            return @__ctrl;
        }
        
        public void __DataBinding__control21(object sender, global::System.EventArgs e) {
            global::Pelrobex.IManWebUI.Controls.NumericTextbox target;
            target = ((global::Pelrobex.IManWebUI.Controls.NumericTextbox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            target.Value = ((decimal)(Container.CurrentRecord is global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord ? System.Convert.ToInt32(this.GetFieldValue("STEP", Container)) : 0));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control22() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>Starting Number:\r\n                                    </td>\r\n                                    <td>\r\n                                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        5404,
                        305,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Pelrobex.IManWebUI.Controls.NumericTextbox @__BuildControl__control23() {
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.NumericTextbox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.NumericTextbox))));
            }
            else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.NumericTextbox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "StartNumTB";
            @__ctrl.CssClass = "textfield verysmall";
            @__ctrl.Decimals = 0;
            @__ctrl.Minimum = new decimal(new int[] {
                        0,
                        0,
                        0,
                        0});
            @__ctrl.Maximum = new decimal(new int[] {
                        2147483647,
                        0,
                        0,
                        0});
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control23);
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        5709,
                        289,
                        false});
            return @__ctrl;
        }
        
        public void __DataBinding__control23(object sender, global::System.EventArgs e) {
            global::Pelrobex.IManWebUI.Controls.NumericTextbox target;
            target = ((global::Pelrobex.IManWebUI.Controls.NumericTextbox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            target.Value = ((decimal)(Container.CurrentRecord is global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord ? System.Convert.ToInt32(this.GetFieldValue("STARTNUM", Container)) : 0));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control24() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>Total Counter Length:\r\n                                    </td>\r\n                                    <td>\r\n                                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        5998,
                        310,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Pelrobex.IManWebUI.Controls.NumericTextbox @__BuildControl__control25() {
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.NumericTextbox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.NumericTextbox))));
            }
            else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.NumericTextbox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "LengthNumTB";
            @__ctrl.CssClass = "textfield verysmall";
            @__ctrl.Decimals = 0;
            @__ctrl.Minimum = new decimal(new int[] {
                        0,
                        0,
                        0,
                        0});
            @__ctrl.Maximum = new decimal(new int[] {
                        255,
                        0,
                        0,
                        0});
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control25);
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        6308,
                        281,
                        false});
            return @__ctrl;
        }
        
        public void __DataBinding__control25(object sender, global::System.EventArgs e) {
            global::Pelrobex.IManWebUI.Controls.NumericTextbox target;
            target = ((global::Pelrobex.IManWebUI.Controls.NumericTextbox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            target.Value = ((decimal)(Container.CurrentRecord is global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord ? System.Convert.ToInt32(this.GetFieldValue("LENGTH", Container)) : 0));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control26() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>Next Sequence:\r\n                                    </td>\r\n                                    <td>\r\n                                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        6589,
                        303,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control27() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "NextSequenceTB";
            @__ctrl.Enabled = false;
            @__ctrl.MaxLength = 60;
            @__ctrl.CssClass = "textfield medium";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control27);
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        6892,
                        257,
                        false});
            return @__ctrl;
        }
        
        public void __DataBinding__control27(object sender, global::System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox target;
            target = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            target.Text = System.Convert.ToString(this.GetFieldValue("NEXTNUM", Container), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control28() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                            </table>\r\n                            ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        7149,
                        150,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control31() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        7422,
                        38,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Label @__BuildControlExceptionLabel() {
            global::System.Web.UI.WebControls.Label @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            this.ExceptionLabel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ExceptionLabel";
            @__ctrl.Text = "";
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        7460,
                        66,
                        false});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control32() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        7526,
                        34,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control30(System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control31();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Label @__ctrl2;
            @__ctrl2 = this.@__BuildControlExceptionLabel();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control32();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControl__control29() {
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control30));
            @__ctrl.ID = "ExceptionPanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Always;
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        7299,
                        327,
                        false});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control33() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        </div>\r\n                    ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        7626,
                        54,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control6(System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control7();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.LiteralControl @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control8();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.WebControls.TextBox @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control9();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.LiteralControl @__ctrl4;
            @__ctrl4 = this.@__BuildControl__control10();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.WebControls.TextBox @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control11();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.LiteralControl @__ctrl6;
            @__ctrl6 = this.@__BuildControl__control12();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.WebControls.TextBox @__ctrl7;
            @__ctrl7 = this.@__BuildControl__control13();
            @__parser.AddParsedSubObject(@__ctrl7);
            global::System.Web.UI.LiteralControl @__ctrl8;
            @__ctrl8 = this.@__BuildControl__control14();
            @__parser.AddParsedSubObject(@__ctrl8);
            global::System.Web.UI.WebControls.TextBox @__ctrl9;
            @__ctrl9 = this.@__BuildControl__control15();
            @__parser.AddParsedSubObject(@__ctrl9);
            global::System.Web.UI.LiteralControl @__ctrl10;
            @__ctrl10 = this.@__BuildControl__control16();
            @__parser.AddParsedSubObject(@__ctrl10);
            global::System.Web.UI.WebControls.CheckBox @__ctrl11;
            @__ctrl11 = this.@__BuildControl__control17();
            @__parser.AddParsedSubObject(@__ctrl11);
            global::System.Web.UI.LiteralControl @__ctrl12;
            @__ctrl12 = this.@__BuildControl__control18();
            @__parser.AddParsedSubObject(@__ctrl12);
            global::System.Web.UI.WebControls.TextBox @__ctrl13;
            @__ctrl13 = this.@__BuildControl__control19();
            @__parser.AddParsedSubObject(@__ctrl13);
            global::System.Web.UI.LiteralControl @__ctrl14;
            @__ctrl14 = this.@__BuildControl__control20();
            @__parser.AddParsedSubObject(@__ctrl14);
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl15;
            @__ctrl15 = this.@__BuildControl__control21();
            @__parser.AddParsedSubObject(@__ctrl15);
            global::System.Web.UI.LiteralControl @__ctrl16;
            @__ctrl16 = this.@__BuildControl__control22();
            @__parser.AddParsedSubObject(@__ctrl16);
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl17;
            @__ctrl17 = this.@__BuildControl__control23();
            @__parser.AddParsedSubObject(@__ctrl17);
            global::System.Web.UI.LiteralControl @__ctrl18;
            @__ctrl18 = this.@__BuildControl__control24();
            @__parser.AddParsedSubObject(@__ctrl18);
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl19;
            @__ctrl19 = this.@__BuildControl__control25();
            @__parser.AddParsedSubObject(@__ctrl19);
            global::System.Web.UI.LiteralControl @__ctrl20;
            @__ctrl20 = this.@__BuildControl__control26();
            @__parser.AddParsedSubObject(@__ctrl20);
            global::System.Web.UI.WebControls.TextBox @__ctrl21;
            @__ctrl21 = this.@__BuildControl__control27();
            @__parser.AddParsedSubObject(@__ctrl21);
            global::System.Web.UI.LiteralControl @__ctrl22;
            @__ctrl22 = this.@__BuildControl__control28();
            @__parser.AddParsedSubObject(@__ctrl22);
            global::System.Web.UI.UpdatePanel @__ctrl23;
            @__ctrl23 = this.@__BuildControl__control29();
            @__parser.AddParsedSubObject(@__ctrl23);
            global::System.Web.UI.LiteralControl @__ctrl24;
            @__ctrl24 = this.@__BuildControl__control33();
            @__parser.AddParsedSubObject(@__ctrl24);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control35() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "COUNTERID";
            @__ctrl.MappingName = "COUNTERID";
            @__ctrl.HeaderText = "ID";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control36() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "COUNTERDESC";
            @__ctrl.MappingName = "COUNTERDESC";
            @__ctrl.HeaderText = "Description";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control37() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "PREFIX";
            @__ctrl.MappingName = "PREFIX";
            @__ctrl.HeaderText = "Prefix";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control38() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "SUFFIX";
            @__ctrl.MappingName = "SUFFIX";
            @__ctrl.HeaderText = "Suffix";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control39() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "STEP";
            @__ctrl.MappingName = "STEP";
            @__ctrl.HeaderText = "System Type";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control40() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "EVALKEY";
            @__ctrl.MappingName = "EVALKEY";
            @__ctrl.HeaderText = "Generate Key";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control34(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptorCollection @__ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control35();
            @__ctrl.Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control36();
            @__ctrl.Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control37();
            @__ctrl.Add(@__ctrl3);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl4;
            @__ctrl4 = this.@__BuildControl__control38();
            @__ctrl.Add(@__ctrl4);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control39();
            @__ctrl.Add(@__ctrl5);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl6;
            @__ctrl6 = this.@__BuildControl__control40();
            @__ctrl.Add(@__ctrl6);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings @__BuildControl__control41() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings();
            @__ctrl.FormEditMode = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.TableEditMode.Everything;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control5(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableDescriptor @__ctrl) {
            @__ctrl.FormModeTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control6));
            ((global::Syncfusion.Grouping.TableDescriptor)(@__ctrl)).AllowNew = true;
            @__ctrl.TopLevelGroupOptions.CaptionText = "";
            @__ctrl.TopLevelGroupOptions.ShowCaption = false;
            this.@__BuildControl__control34(@__ctrl.Columns);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control41();
            @__ctrl.EditFormSettings = @__ctrl1;
            ((global::Syncfusion.Grouping.TableDescriptor)(@__ctrl)).QueryValue -= new global::Syncfusion.Grouping.FieldValueEventHandler(this.CountersGrid_QueryValue);
            ((global::Syncfusion.Grouping.TableDescriptor)(@__ctrl)).QueryValue += new global::Syncfusion.Grouping.FieldValueEventHandler(this.CountersGrid_QueryValue);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control45() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.StartEditRecord;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control46() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Delete;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control47() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Save;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control48() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Cancel;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control49() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.EditRecordMode;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control50() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.AddNewRecord;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control51() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.UndoPendingChanges;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control44(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItemCollection @__ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control45();
            @__ctrl.Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control46();
            @__ctrl.Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control47();
            @__ctrl.Add(@__ctrl3);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl4;
            @__ctrl4 = this.@__BuildControl__control48();
            @__ctrl.Add(@__ctrl4);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control49();
            @__ctrl.Add(@__ctrl5);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl6;
            @__ctrl6 = this.@__BuildControl__control50();
            @__ctrl.Add(@__ctrl6);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl7;
            @__ctrl7 = this.@__BuildControl__control51();
            @__ctrl.Add(@__ctrl7);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar @__BuildControl__control43() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar();
            ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBar)(@__ctrl)).ButtonBackColor = global::System.Drawing.SystemColors.Control;
            this.@__BuildControl__control44(((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.Bar)(@__ctrl)).BarItems);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control42(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarCollection @__ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control43();
            @__ctrl.Add(@__ctrl1);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__BuildControlCountersGrid() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl))));
            }
            else {
                @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl();
            }
            this.CountersGrid = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.EnableCallbacks = false;
            @__ctrl.ID = "CountersGrid";
            @__ctrl.DataSourceID = "CountersDS";
            @__ctrl.Width = System.Web.UI.WebControls.Unit.Pixel(550);
            @__ctrl.DataSourceCachingMode = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode.Enable;
            @__ctrl.AutoFormat = "VS 2008";
            @__ctrl.ShowGroupDropArea = false;
            this.@__BuildControl__control5(@__ctrl.TableDescriptor);
            this.@__BuildControl__control42(@__ctrl.ButtonBars);
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        737,
                        9153,
                        false});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control52() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        9890,
                        10,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control3(System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control4();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl2;
            @__ctrl2 = this.@__BuildControlCountersGrid();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control52();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlGridPanel() {
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.GridPanel = @__ctrl;
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control3));
            @__ctrl.ID = "GridPanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        624,
                        9318,
                        false});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control53() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    ");
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        9942,
                        6,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control55() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "COUNTERID";
            @__ctrl.Type = System.TypeCode.String;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control54(global::System.Web.UI.WebControls.ParameterCollection @__ctrl) {
            global::System.Web.UI.WebControls.Parameter @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control55();
            @__ctrl.Add(@__ctrl1);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control57() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "COUNTERDESC";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control58() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "PREFIX";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control59() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "SUFFIX";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control60() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "EVALKEY";
            @__ctrl.Type = System.TypeCode.Boolean;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control61() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "EVALFORMULA";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control62() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "STEP";
            @__ctrl.Type = System.TypeCode.Int16;
            @__ctrl.ConvertEmptyStringToNull = false;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control63() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "COUNTERID";
            @__ctrl.Type = System.TypeCode.String;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control64() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "STARTNUM";
            @__ctrl.Type = System.TypeCode.Int32;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control65() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LENGTH";
            @__ctrl.Type = System.TypeCode.Int16;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control56(global::System.Web.UI.WebControls.ParameterCollection @__ctrl) {
            global::System.Web.UI.WebControls.Parameter @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control57();
            @__ctrl.Add(@__ctrl1);
            global::System.Web.UI.WebControls.Parameter @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control58();
            @__ctrl.Add(@__ctrl2);
            global::System.Web.UI.WebControls.Parameter @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control59();
            @__ctrl.Add(@__ctrl3);
            global::System.Web.UI.WebControls.Parameter @__ctrl4;
            @__ctrl4 = this.@__BuildControl__control60();
            @__ctrl.Add(@__ctrl4);
            global::System.Web.UI.WebControls.Parameter @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control61();
            @__ctrl.Add(@__ctrl5);
            global::System.Web.UI.WebControls.Parameter @__ctrl6;
            @__ctrl6 = this.@__BuildControl__control62();
            @__ctrl.Add(@__ctrl6);
            global::System.Web.UI.WebControls.Parameter @__ctrl7;
            @__ctrl7 = this.@__BuildControl__control63();
            @__ctrl.Add(@__ctrl7);
            global::System.Web.UI.WebControls.Parameter @__ctrl8;
            @__ctrl8 = this.@__BuildControl__control64();
            @__ctrl.Add(@__ctrl8);
            global::System.Web.UI.WebControls.Parameter @__ctrl9;
            @__ctrl9 = this.@__BuildControl__control65();
            @__ctrl.Add(@__ctrl9);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control67() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "COUNTERID";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control68() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "COUNTERDESC";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control69() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "PREFIX";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control70() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "SUFFIX";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control71() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "EVALKEY";
            @__ctrl.Type = System.TypeCode.Boolean;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control72() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "EVALFORMULA";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control73() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "STEP";
            @__ctrl.Type = System.TypeCode.Int16;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control74() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "STARTNUM";
            @__ctrl.Type = System.TypeCode.Int32;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter @__BuildControl__control75() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LENGTH";
            @__ctrl.Type = System.TypeCode.Int16;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control66(global::System.Web.UI.WebControls.ParameterCollection @__ctrl) {
            global::System.Web.UI.WebControls.Parameter @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control67();
            @__ctrl.Add(@__ctrl1);
            global::System.Web.UI.WebControls.Parameter @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control68();
            @__ctrl.Add(@__ctrl2);
            global::System.Web.UI.WebControls.Parameter @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control69();
            @__ctrl.Add(@__ctrl3);
            global::System.Web.UI.WebControls.Parameter @__ctrl4;
            @__ctrl4 = this.@__BuildControl__control70();
            @__ctrl.Add(@__ctrl4);
            global::System.Web.UI.WebControls.Parameter @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control71();
            @__ctrl.Add(@__ctrl5);
            global::System.Web.UI.WebControls.Parameter @__ctrl6;
            @__ctrl6 = this.@__BuildControl__control72();
            @__ctrl.Add(@__ctrl6);
            global::System.Web.UI.WebControls.Parameter @__ctrl7;
            @__ctrl7 = this.@__BuildControl__control73();
            @__ctrl.Add(@__ctrl7);
            global::System.Web.UI.WebControls.Parameter @__ctrl8;
            @__ctrl8 = this.@__BuildControl__control74();
            @__ctrl.Add(@__ctrl8);
            global::System.Web.UI.WebControls.Parameter @__ctrl9;
            @__ctrl9 = this.@__BuildControl__control75();
            @__ctrl.Add(@__ctrl9);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.SqlDataSource @__BuildControlCountersDS() {
            global::System.Web.UI.WebControls.SqlDataSource @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.SqlDataSource)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.SqlDataSource))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.SqlDataSource();
            }
            this.CountersDS = @__ctrl;
            @__ctrl.ID = "CountersDS";
            @__ctrl.DeleteCommand = "DELETE FROM [COUNTERS] WHERE [COUNTERID] = @COUNTERID";
            @__ctrl.InsertCommand = "INSERT INTO [COUNTERS] ([COUNTERID], [COUNTERDESC], [PREFIX], [SUFFIX], [EVALKEY], [EVALFORMULA], [STEP], [STARTNUM], [LENGTH]) VALUES (@COUNTERID, @COUNTERDESC, @PREFIX, @SUFFIX, @EVALKEY, @EVALFORMULA, @STEP, @STARTNUM, @LENGTH)";
            @__ctrl.SelectCommand = "SELECT a.[COUNTERID], [COUNTERDESC], [PREFIX], [SUFFIX], [EVALKEY], [EVALFORMULA], [STEP], [STARTNUM], [LENGTH] FROM [COUNTERS] a";
            @__ctrl.UpdateCommand = "UPDATE [COUNTERS] SET [COUNTERDESC] = @COUNTERDESC, [PREFIX] = @PREFIX, [SUFFIX] = @SUFFIX, [EVALKEY] = @EVALKEY, [EVALFORMULA] = @EVALFORMULA, [STEP] = @STEP, [STARTNUM] = @STARTNUM, [LENGTH] = @LENGTH WHERE [COUNTERID] = @COUNTERID";
            this.@__BuildControl__control54(@__ctrl.DeleteParameters);
            this.@__BuildControl__control56(@__ctrl.UpdateParameters);
            this.@__BuildControl__control66(@__ctrl.InsertParameters);
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        9948,
                        2465,
                        false});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control76() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n</div>\r\n<div>\r\n    ");
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        12413,
                        21,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.setup_exceptiondisplayhandler_ascx @__BuildControlExceptionDisplayHandler() {
            global::ASP.setup_exceptiondisplayhandler_ascx @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::ASP.setup_exceptiondisplayhandler_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.setup_exceptiondisplayhandler_ascx))));
            }
            else {
                @__ctrl = new global::ASP.setup_exceptiondisplayhandler_ascx();
            }
            this.ExceptionDisplayHandler = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "ExceptionDisplayHandler";
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        12434,
                        97,
                        false});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control77() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n</div>\r\n");
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        12531,
                        10,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.setup_counters_ascx @__ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control2();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.UpdatePanel @__ctrl2;
            @__ctrl2 = this.@__BuildControlGridPanel();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control53();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.WebControls.SqlDataSource @__ctrl4;
            @__ctrl4 = this.@__BuildControlCountersDS();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control76();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::ASP.setup_exceptiondisplayhandler_ascx @__ctrl6;
            @__ctrl6 = this.@__BuildControlExceptionDisplayHandler();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.LiteralControl @__ctrl7;
            @__ctrl7 = this.@__BuildControl__control77();
            @__parser.AddParsedSubObject(@__ctrl7);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
        }
    }
}
