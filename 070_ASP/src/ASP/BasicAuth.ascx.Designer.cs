namespace ASP {
    using System;

    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class setup_basicauth_ascx : global::Pelrobex.IManWebUI.Setup.BasicAuth {

        /// <summary>
        /// TestBtn control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Button TestBtn;

        /// <summary>
        /// CheckOKImage control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Image CheckOKImage;

        /// <summary>
        /// ResultsLabel control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label ResultsLabel;

        /// <summary>
        /// ExceptionLabel control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label ExceptionLabel;

        private static bool @__initialized;

        [global::System.Diagnostics.DebuggerNonUserCode()]
        public setup_basicauth_ascx() {
            this.AppRelativeVirtualPath = "~/Setup/BasicAuth.ascx";
            if ((global::ASP.setup_basicauth_ascx.@__initialized == false)) {
                global::ASP.setup_basicauth_ascx.@__initialized = true;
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

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control2() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n<div>\r\n    <h3>Basic Http Authentication\r\n    </h3>\r\n    ");
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            672,
            59,
            true});
            return @__ctrl;
        }

        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            Type type = Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false);
            if ((type != null)) {
                return type.GetMethod(helperName);
            }
            return null;
        }

        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((global::ASP.setup_basicauth_ascx.__PageInspector_SetTraceDataMethod != null)) {
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control4() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n            ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            830,
            14,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control7() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            1659,
            26,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control8() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        <div>\r\n                            <table class=\"setuptable\">\r\n" +
                    "                                <tr>\r\n                                    <th scope=\"col\"" +
                    " class=\"fields\" />\r\n                                    <th scope=\"row\" class=\"v" +
                    "alues\" />\r\n                                </tr>\r\n                                <tr>\r\n" +
                    "                                    <td>ID\r\n                                    </td" +
                    ">\r\n                                    <td>\r\n                                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            1705,
            515,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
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
            @__ctrl.ID = "BasicAuthIdTB";
            @__ctrl.MaxLength = 12;
            @__ctrl.CssClass = "textfield small";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBinding__control9);
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            2220,
            312,
            false});
            return @__ctrl;
        }

        public void __DataBinding__control9(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox Container;
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell BindingContainer;
            Container = ((global::System.Web.UI.WebControls.TextBox)(sender));
            BindingContainer = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(Container.BindingContainer));
            Container.Enabled = ((BindingContainer.CurrentRecord is global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) == false);
            Container.Text = System.Convert.ToString(this.GetFieldValue("BasicAuthId", BindingContainer), System.Globalization.CultureInfo.CurrentCulture);
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control10() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            2532,
            42,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control12() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("*");
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            2881,
            1,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.RequiredFieldValidator @__BuildControl__control11() {
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.RequiredFieldValidator)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.RequiredFieldValidator))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.RequiredFieldValidator();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "BasicAuthIdValidator";
            @__ctrl.ControlToValidate = "BasicAuthIdTB";
            @__ctrl.Display = System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            @__ctrl.ErrorMessage = "An ID is required.";
            @__ctrl.ToolTip = "An ID is required.";
            @__ctrl.ValidationGroup = "RequiredFields";
            global::System.Web.UI.LiteralControl @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control12();
            ((System.Web.UI.IParserAccessor)(@__ctrl)).AddParsedSubObject(@__ctrl2);
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            2574,
            337,
            false});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control13() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                 " +
                    "               <tr>\r\n                                    <td>Description\r\n             " +
                    "                       </td>\r\n                                    <td>\r\n              " +
                    "                          ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            2911,
            300,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control14() {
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
            @__ctrl.Enabled = true;
            @__ctrl.MaxLength = 60;
            @__ctrl.CssClass = "textfield large";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBinding__control14);
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            3211,
            258,
            false});
            return @__ctrl;
        }

        public void __DataBinding__control14(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox Container;
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell BindingContainer;
            Container = ((global::System.Web.UI.WebControls.TextBox)(sender));
            BindingContainer = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(Container.BindingContainer));
            Container.Text = System.Convert.ToString(this.GetFieldValue("Description", BindingContainer), System.Globalization.CultureInfo.CurrentCulture);
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control15() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            3469,
            42,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control17() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("*");
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            3837,
            1,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.RequiredFieldValidator @__BuildControl__control16() {
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.RequiredFieldValidator)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.RequiredFieldValidator))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.RequiredFieldValidator();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "RequiredFieldValidator2";
            @__ctrl.ControlToValidate = "DescriptionTB";
            @__ctrl.Display = System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            @__ctrl.ErrorMessage = "A description is required.";
            @__ctrl.ToolTip = "A description is required.";
            @__ctrl.ValidationGroup = "RequiredFields";
            global::System.Web.UI.LiteralControl @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control17();
            ((System.Web.UI.IParserAccessor)(@__ctrl)).AddParsedSubObject(@__ctrl2);
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            3511,
            356,
            false});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control18() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                 " +
                    "               <tr>\r\n                                    <td>Http<br />\r\n            " +
                    "                            Headers\r\n                                    </td>\r\n      " +
                    "                              <td>\r\n                                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            3867,
            348,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl @__BuildControl__control19() {
            global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl))));
            }
            else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "HttpHeaderControl";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBinding__control19);
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            4215,
            96,
            false});
            return @__ctrl;
        }

        public void __DataBinding__control19(object sender, System.EventArgs e) {
            global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl Container;
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell BindingContainer;
            Container = ((global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl)(sender));
            BindingContainer = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(Container.BindingContainer));
            Container.DataSource = this.Items(BindingContainer);
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control20() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                 " +
                    "               <tr>\r\n                                    <td>Test Url\r\n                  " +
                    "                  </td>\r\n                                    <td>\r\n                    " +
                    "                    ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            4311,
            297,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control21() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TestUrlTB";
            @__ctrl.Enabled = true;
            @__ctrl.MaxLength = 2000;
            @__ctrl.CssClass = "textfield large";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBinding__control21);
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            4608,
            252,
            false});
            return @__ctrl;
        }

        public void __DataBinding__control21(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox Container;
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell BindingContainer;
            Container = ((global::System.Web.UI.WebControls.TextBox)(sender));
            BindingContainer = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(Container.BindingContainer));
            Container.Text = System.Convert.ToString(this.GetFieldValue("TestUrl", BindingContainer), System.Globalization.CultureInfo.CurrentCulture);
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control22() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                 " +
                    "               <tr>\r\n                                    <td colspan=\"2\" style=\"paddi" +
                    "ng-top: 10px; padding-bottom: 10px;\">\r\n                                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            4860,
            265,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control25() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            5241,
            50,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Button @__BuildControlTestBtn() {
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.TestBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TestBtn";
            @__ctrl.Text = "Test";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Width = new System.Web.UI.WebControls.Unit(90D, System.Web.UI.WebControls.UnitType.Pixel);
            @__ctrl.Click -= new System.EventHandler(this.TestBtn_Click);
            @__ctrl.Click += new System.EventHandler(this.TestBtn_Click);
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            5291,
            168,
            false});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control26() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            5459,
            50,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Image @__BuildControlCheckOKImage() {
            global::System.Web.UI.WebControls.Image @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Image)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Image))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Image();
            }
            this.CheckOKImage = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CheckOKImage";
            @__ctrl.ImageUrl = "";
            @__ctrl.CssClass = "setupitemresulticon";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("Style", "display: none");
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            5509,
            111,
            false});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control27() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                                <span style=\"display: inline\" class=\"inputname" +
                    "\">\r\n                                                    ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            5620,
            152,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Label @__BuildControlResultsLabel() {
            global::System.Web.UI.WebControls.Label @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            this.ResultsLabel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ResultsLabel";
            @__ctrl.Text = "";
            @__ctrl.CssClass = "scriptEvalExceptionLabel";
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            5772,
            100,
            false});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control28() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("</span>\r\n                                            ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            5872,
            53,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control24(global::System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control25();
            __parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Button @__ctrl2;
            @__ctrl2 = this.@__BuildControlTestBtn();
            __parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control26();
            __parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.WebControls.Image @__ctrl4;
            @__ctrl4 = this.@__BuildControlCheckOKImage();
            __parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control27();
            __parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.WebControls.Label @__ctrl6;
            @__ctrl6 = this.@__BuildControlResultsLabel();
            __parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.LiteralControl @__ctrl7;
            @__ctrl7 = this.@__BuildControl__control28();
            __parser.AddParsedSubObject(@__ctrl7);
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.UpdatePanel @__BuildControl__control23() {
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control24));
            @__ctrl.ID = "TestUpdatePanel";
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            5125,
            878,
            false});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control29() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                 " +
                    "           </table>\r\n                            ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            6003,
            150,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control32() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            6276,
            38,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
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
            6314,
            56,
            false});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control33() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            6370,
            34,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control31(global::System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control32();
            __parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Label @__ctrl2;
            @__ctrl2 = this.@__BuildControlExceptionLabel();
            __parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control33();
            __parser.AddParsedSubObject(@__ctrl3);
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.UpdatePanel @__BuildControl__control30() {
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control31));
            @__ctrl.ID = "ExceptionPanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Always;
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            6153,
            317,
            false});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control34() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        </div>\r\n                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            6470,
            58,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control35() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            6548,
            22,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control6(global::System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control7();
            __parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.LiteralControl @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control8();
            __parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.WebControls.TextBox @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control9();
            __parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.LiteralControl @__ctrl4;
            @__ctrl4 = this.@__BuildControl__control10();
            __parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control11();
            __parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.LiteralControl @__ctrl6;
            @__ctrl6 = this.@__BuildControl__control13();
            __parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.WebControls.TextBox @__ctrl7;
            @__ctrl7 = this.@__BuildControl__control14();
            __parser.AddParsedSubObject(@__ctrl7);
            global::System.Web.UI.LiteralControl @__ctrl8;
            @__ctrl8 = this.@__BuildControl__control15();
            __parser.AddParsedSubObject(@__ctrl8);
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl9;
            @__ctrl9 = this.@__BuildControl__control16();
            __parser.AddParsedSubObject(@__ctrl9);
            global::System.Web.UI.LiteralControl @__ctrl10;
            @__ctrl10 = this.@__BuildControl__control18();
            __parser.AddParsedSubObject(@__ctrl10);
            global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl @__ctrl11;
            @__ctrl11 = this.@__BuildControl__control19();
            __parser.AddParsedSubObject(@__ctrl11);
            global::System.Web.UI.LiteralControl @__ctrl12;
            @__ctrl12 = this.@__BuildControl__control20();
            __parser.AddParsedSubObject(@__ctrl12);
            global::System.Web.UI.WebControls.TextBox @__ctrl13;
            @__ctrl13 = this.@__BuildControl__control21();
            __parser.AddParsedSubObject(@__ctrl13);
            global::System.Web.UI.LiteralControl @__ctrl14;
            @__ctrl14 = this.@__BuildControl__control22();
            __parser.AddParsedSubObject(@__ctrl14);
            global::System.Web.UI.UpdatePanel @__ctrl15;
            @__ctrl15 = this.@__BuildControl__control23();
            __parser.AddParsedSubObject(@__ctrl15);
            global::System.Web.UI.LiteralControl @__ctrl16;
            @__ctrl16 = this.@__BuildControl__control29();
            __parser.AddParsedSubObject(@__ctrl16);
            global::System.Web.UI.UpdatePanel @__ctrl17;
            @__ctrl17 = this.@__BuildControl__control30();
            __parser.AddParsedSubObject(@__ctrl17);
            global::System.Web.UI.LiteralControl @__ctrl18;
            @__ctrl18 = this.@__BuildControl__control34();
            __parser.AddParsedSubObject(@__ctrl18);
            global::System.Web.UI.LiteralControl @__ctrl19;
            @__ctrl19 = this.@__BuildControl__control35();
            __parser.AddParsedSubObject(@__ctrl19);
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control37() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "BasicAuthId";
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control38() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "Description";
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control36(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptorCollection @__ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control37();
            __ctrl.Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control38();
            __ctrl.Add(@__ctrl2);
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control40() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "BasicAuthId";
            @__ctrl.MappingName = "BasicAuthId";
            @__ctrl.HeaderText = "Basic Id";
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control41() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "Description";
            @__ctrl.MappingName = "Description";
            @__ctrl.HeaderText = "Description";
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control42() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "Tokens";
            @__ctrl.MappingName = "Tokens";
            @__ctrl.HeaderText = "Tokens";
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control43() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "TestUrl";
            @__ctrl.MappingName = "TestUrl";
            @__ctrl.HeaderText = "TestUrl";
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control39(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptorCollection @__ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control40();
            __ctrl.Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control41();
            __ctrl.Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control42();
            __ctrl.Add(@__ctrl3);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl4;
            @__ctrl4 = this.@__BuildControl__control43();
            __ctrl.Add(@__ctrl4);
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings @__BuildControl__control44() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings();
            @__ctrl.FormEditMode = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.TableEditMode.InlineFormTemplate;
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control5(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableDescriptor @__ctrl) {
            @__ctrl.FormModeTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control6));
            @__ctrl.AllowNew = true;
            @__ctrl.AllowEdit = true;
            @__ctrl.AllowRemove = true;
            @__ctrl.FormEditMode = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.TableEditMode.InlineFormTemplate;
            @__ctrl.TopLevelGroupOptions.CaptionText = "";
            @__ctrl.TopLevelGroupOptions.ShowCaption = false;
            this.@__BuildControl__control36(@__ctrl.VisibleColumns);
            this.@__BuildControl__control39(@__ctrl.Columns);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control44();
            @__ctrl.EditFormSettings = @__ctrl1;
            @__ctrl.CurrentRecordContextChange -= new Syncfusion.Grouping.CurrentRecordContextChangeEventHandler(this.Table_CurrentRecordContextChange);
            @__ctrl.CurrentRecordContextChange += new Syncfusion.Grouping.CurrentRecordContextChangeEventHandler(this.Table_CurrentRecordContextChange);
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control48() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.NewButton;
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control49() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.EditButton;
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control50() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.SaveButton;
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control51() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.SaveAndNewButton;
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control52() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.CancelButton;
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control53() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.DeleteButton;
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control54() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.DuplicateButton;
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control47(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItemCollection @__ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control48();
            __ctrl.Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control49();
            __ctrl.Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control50();
            __ctrl.Add(@__ctrl3);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl4;
            @__ctrl4 = this.@__BuildControl__control51();
            __ctrl.Add(@__ctrl4);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control52();
            __ctrl.Add(@__ctrl5);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl6;
            @__ctrl6 = this.@__BuildControl__control53();
            __ctrl.Add(@__ctrl6);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl7;
            @__ctrl7 = this.@__BuildControl__control54();
            __ctrl.Add(@__ctrl7);
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar @__BuildControl__control46() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar();
            @__ctrl.ButtonBackColor = System.Drawing.SystemColors.Control;
            this.@__BuildControl__control47(@__ctrl.BarItems);
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control45(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarCollection @__ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control46();
            __ctrl.Add(@__ctrl1);
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__BuildControlBasicAuthGrid() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl))));
            }
            else {
                @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl();
            }
            this.BasicAuthGrid = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.EnableCallbacks = false;
            @__ctrl.ID = "BasicAuthGrid";
            @__ctrl.Width = new System.Web.UI.WebControls.Unit(490D, System.Web.UI.WebControls.UnitType.Pixel);
            @__ctrl.DataSourceCachingMode = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode.OnDemand;
            @__ctrl.AutoFormat = "VS 2008";
            @__ctrl.ShowGroupDropArea = false;
            @__ctrl.PostBackOnRowDblClick = true;
            this.@__BuildControl__control5(@__ctrl.TableDescriptor);
            this.@__BuildControl__control45(@__ctrl.ButtonBars);
            @__ctrl.BarButtonItemClicked -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.BasicAuthGrid_BarButtonItemClicked);
            @__ctrl.BarButtonItemClicked += new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.BasicAuthGrid_BarButtonItemClicked);
            @__ctrl.PreRender -= new System.EventHandler(this.BasicAuthGrid_PreRender);
            @__ctrl.PreRender += new System.EventHandler(this.BasicAuthGrid_PreRender);
            @__ctrl.ExceptionRaised -= new Syncfusion.Grouping.ExceptionRaisedEventHandler(this.BasicAuthGrid_ExceptionRaised);
            @__ctrl.ExceptionRaised += new Syncfusion.Grouping.ExceptionRaisedEventHandler(this.BasicAuthGrid_ExceptionRaised);
            @__ctrl.RecordDeleting -= new Syncfusion.Grouping.RecordEventHandler(this.BasicAuthGrid_RecordDeleting);
            @__ctrl.RecordDeleting += new Syncfusion.Grouping.RecordEventHandler(this.BasicAuthGrid_RecordDeleting);
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            844,
            7574,
            false});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control55() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            8418,
            10,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control3(global::System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control4();
            __parser.AddParsedSubObject(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl2;
            @__ctrl2 = this.@__BuildControlBasicAuthGrid();
            __parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control55();
            __parser.AddParsedSubObject(@__ctrl3);
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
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
            731,
            7739,
            false});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control56() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n</div>\r\n");
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            8470,
            10,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control58() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            8580,
            10,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Label @__BuildControlOuterExceptionLabel() {
            global::System.Web.UI.WebControls.Label @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            this.OuterExceptionLabel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "OuterExceptionLabel";
            @__ctrl.Text = "";
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            8590,
            61,
            false});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control59() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            8651,
            6,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control57(global::System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control58();
            __parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Label @__ctrl2;
            @__ctrl2 = this.@__BuildControlOuterExceptionLabel();
            __parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control59();
            __parser.AddParsedSubObject(@__ctrl3);
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.UpdatePanel @__BuildControlOuterExceptionPanel() {
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.OuterExceptionPanel = @__ctrl;
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control57));
            @__ctrl.ID = "OuterExceptionPanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Always;
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            8480,
            215,
            false});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control60() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n<div>\r\n    ");
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            8695,
            13,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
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
            8708,
            97,
            false});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control61() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n</div>\r\n");
            __PageInspector_SetTraceData(new object[] {
            @__ctrl,
            null,
            8805,
            10,
            true});
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControlTree(global::ASP.setup_basicauth_ascx @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control2();
            __parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.UpdatePanel @__ctrl2;
            @__ctrl2 = this.@__BuildControlGridPanel();
            __parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control56();
            __parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.UpdatePanel @__ctrl4;
            @__ctrl4 = this.@__BuildControlOuterExceptionPanel();
            __parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control60();
            __parser.AddParsedSubObject(@__ctrl5);
            global::ASP.setup_exceptiondisplayhandler_ascx @__ctrl6;
            @__ctrl6 = this.@__BuildControlExceptionDisplayHandler();
            __parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.LiteralControl @__ctrl7;
            @__ctrl7 = this.@__BuildControl__control61();
            __parser.AddParsedSubObject(@__ctrl7);
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
        }

        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = global::ASP.setup_basicauth_ascx.__PageInspector_LoadHelper("SetTraceData");
    }
}
