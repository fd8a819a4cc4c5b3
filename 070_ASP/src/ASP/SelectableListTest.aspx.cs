/*
 * Builds the page's control tree: a test page that places a selectable list, a Post button and a
 * value label inside an update panel, all within the master page's MainContentPlaceHolder.
 * FrameworkInitialize calls __BuildControlTree, which registers a template for the placeholder;
 * that template adds a script-and-style literal, the UpdatePanel and a trailing newline, and the
 * panel's own template adds the three controls between literal HTML fragments. Every builder
 * passes its new control to __PageInspector_SetTraceData, which forwards to a tracing helper found
 * by reflection and does nothing when that helper cannot be loaded. The list gets its data from
 * the base class's Items when it data-binds, and button clicks go to the base class's
 * PostBtn_Click.
 */
namespace ASP {
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class test_selectablelisttest_aspx : Pelrobex.IManWebUI.Test.SelectableListTest, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        /// <summary>
        /// These two fields are static, so the wrapped dependency list is built by the first
        /// instance constructed and reused by every later one. The check-and-set in the constructor
        /// takes no lock, so instances built at the same moment may each run the block, and the
        /// last assignment wins.
        /// </summary>
        private static bool @__initialized;
        private static object @__fileDependencies;
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public test_selectablelisttest_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Test/SelectableListTest.aspx";
            if ((ASP.test_selectablelisttest_aspx.@__initialized == false)) {
                // The page file and its master file are both listed; the wrapped result is
                // registered on each instance in FrameworkInitialize through
                // AddWrappedFileDependencies.
                dependencies = new string[2];
                dependencies[0] = "~/Test/SelectableListTest.aspx";
                dependencies[1] = "~/Test/TestHarness.Master";
                ASP.test_selectablelisttest_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                ASP.test_selectablelisttest_aspx.@__initialized = true;
            }
            // ScriptTimeout is in seconds, so 30000000 is about 347 days (30000000 / 86400 ≈
            // 347.2). It is set on every instance, not only inside the first-instance block.
            this.Server.ScriptTimeout = 30000000;
        }

        /// <summary>
        /// A direct cast: a null Context.Profile comes back as null, and a profile of any other
        /// type throws InvalidCastException.
        /// </summary>
        protected global::ProfileCommon Profile {
            get {
                return ((global::ProfileCommon)(this.Context.Profile));
            }
        }

        /// <summary>
        /// Same cast pattern as Profile: the current application instance must be the global_asax
        /// type or the getter throws.
        /// </summary>
        protected global::global_asax ApplicationInstance {
            get {
                return ((global::global_asax)(this.Context.ApplicationInstance));
            }
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl @__BuildControl__control3() {
            System.Web.UI.LiteralControl @__ctrl;
            // This literal sits before the update panel, outside it, and holds an empty script
            // block plus style rules that fix form groups at 250px wide and let the ShipAddress
            // element resize only vertically.
            @__ctrl = new System.Web.UI.LiteralControl(@"

    <script type=""text/javascript"">



</script>

    <style>
        .form-group.col-md-6 {
            width: 250px;
        }

        #ShipAddress {
            resize: vertical;
        }
    </style>

    ");
            @__ctrl.TemplateControl = this;
            System.Web.UI.LiteralControl @__intialControl = @__ctrl;
            // Every builder sends this same five-slot shape: slot 0 is the control, slot 1 stays
            // null, and slots 2 to 4 are constants. Literal builders pass true in the last slot
            // and server-control builders pass false.
            object[] parameters = new object[5];
            parameters[0] = @__intialControl;
            parameters[2] = 377;
            parameters[3] = 231;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// GetType is called with throwOnError false, so a missing assembly or type yields null
        /// instead of an exception. The helper field then stays null and every trace call becomes a
        /// no-op.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            System.Type type = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTo" +
                    "ols.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5" +
                    "f7f11d50a3a", false, false);
            if ((type != null)) {
                return type.GetMethod(helperName);
            }
            return null;
        }

        private void __PageInspector_SetTraceData(object[] parameters) {
            // Invoke with a null target calls a static method; any exception the helper throws
            // reaches the caller wrapped in TargetInvocationException.
            if ((ASP.test_selectablelisttest_aspx.__PageInspector_SetTraceDataMethod != null)) {
                ASP.test_selectablelisttest_aspx.__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl @__BuildControl__control5() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n            <div style=\"width:550px\">\r\n                ");
            @__ctrl.TemplateControl = this;
            System.Web.UI.LiteralControl @__intialControl = @__ctrl;
            object[] parameters = new object[5];
            parameters[0] = @__intialControl;
            parameters[2] = 675;
            parameters[3] = 57;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Pelrobex.IManWebUI.Controls.SelectableList __BuildControlSelectableListCtl() {
            global::Pelrobex.IManWebUI.Controls.SelectableList @__ctrl;
            // When an object activator is registered on HttpRuntime, it supplies the instance;
            // otherwise the control is created with new. The other control builders here follow
            // the same rule.
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.SelectableList)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.SelectableList))));
            }
            else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.SelectableList();
            }
            // The page's SelectableListCtl field is assigned before the control is configured, so
            // base-class code sees this exact instance.
            this.SelectableListCtl = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "SelectableListCtl";
            // DataSource is not set here. It is filled only when DataBind runs on this control or
            // an ancestor, through the handler below.
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingSelectableListCtl);
            global::Pelrobex.IManWebUI.Controls.SelectableList @__intialControl = @__ctrl;
            object[] parameters = new object[5];
            parameters[0] = @__intialControl;
            parameters[2] = 732;
            parameters[3] = 86;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        public void __DataBindingSelectableListCtl(object sender, System.EventArgs e) {
            global::Pelrobex.IManWebUI.Controls.SelectableList Target = ((global::Pelrobex.IManWebUI.Controls.SelectableList)(sender));
            System.Web.UI.Control BindingContainer = ((System.Web.UI.Control)(Target.BindingContainer));
            // Items is read at the moment of binding, so the list shows whatever the base class
            // holds in Items when DataBind is called, not when the page was built.
            Target.DataSource = this.Items;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl @__BuildControl__control6() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n            </div>\r\n            <div>\r\n                ");
            @__ctrl.TemplateControl = this;
            System.Web.UI.LiteralControl @__intialControl = @__ctrl;
            object[] parameters = new object[5];
            parameters[0] = @__intialControl;
            parameters[2] = 818;
            parameters[3] = 57;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlPostBtn() {
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.PostBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            global::System.Web.UI.WebControls.Button @__ctrl1;
            @__ctrl1 = @__ctrl;
            @__ctrl1.ID = "PostBtn";
            global::System.Web.UI.WebControls.Button @__ctrl2;
            @__ctrl2 = @__ctrl;
            @__ctrl2.Text = "Post";
            // Removing the handler before adding it leaves exactly one subscription, even if this
            // builder were to run twice on the same button. Delegate equality compares both the
            // target and the method.
            @__ctrl2.Click -= new global::System.EventHandler(base.PostBtn_Click);
            @__ctrl2.Click += new global::System.EventHandler(base.PostBtn_Click);
            global::System.Web.UI.WebControls.Button @__intialControl = @__ctrl;
            object[] parameters = new object[5];
            parameters[0] = @__intialControl;
            parameters[2] = 875;
            parameters[3] = 78;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl @__BuildControl__control7() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n            </div>\r\n            <div>\r\n            </div>\r\n\r\n            <div>\r\n                ");
            @__ctrl.TemplateControl = this;
            System.Web.UI.LiteralControl @__intialControl = @__ctrl;
            object[] parameters = new object[5];
            parameters[0] = @__intialControl;
            parameters[2] = 953;
            parameters[3] = 98;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Label __BuildControlValueLabel() {
            global::System.Web.UI.WebControls.Label @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            this.ValueLabel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ValueLabel";
            global::System.Web.UI.WebControls.Label @__intialControl = @__ctrl;
            object[] parameters = new object[5];
            parameters[0] = @__intialControl;
            parameters[2] = 1051;
            parameters[3] = 44;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl @__BuildControl__control8() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n            </div>\r\n        ");
            @__ctrl.TemplateControl = this;
            System.Web.UI.LiteralControl @__intialControl = @__ctrl;
            object[] parameters = new object[5];
            parameters[0] = @__intialControl;
            parameters[2] = 1095;
            parameters[3] = 30;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control4(System.Web.UI.Control @__ctrl) {
            System.Web.UI.LiteralControl @__ctrl1;
            // The order of the AddParsedSubObject calls is the render order, and the literals open
            // and close divs around the controls. Tracing the markup: control5 opens a 550px div
            // before the list, control6 closes it and opens a div for the button, and control7
            // closes that div, emits an empty div and opens one for the label. control8 closes the
            // label's div. Reordering these calls would break the div pairing.
            @__ctrl1 = this.@__BuildControl__control5();
            // The container comes from the template instantiation and is cast so children can be
            // added as parsed sub-objects.
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::Pelrobex.IManWebUI.Controls.SelectableList @__ctrl2;
            @__ctrl2 = this.@__BuildControlSelectableListCtl();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control6();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.WebControls.Button @__ctrl4;
            @__ctrl4 = this.@__BuildControlPostBtn();
            @__parser.AddParsedSubObject(@__ctrl4);
            System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control7();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.WebControls.Label @__ctrl6;
            @__ctrl6 = this.@__BuildControlValueLabel();
            @__parser.AddParsedSubObject(@__ctrl6);
            System.Web.UI.LiteralControl @__ctrl7;
            @__ctrl7 = this.@__BuildControl__control8();
            @__parser.AddParsedSubObject(@__ctrl7);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel __BuildControlUP() {
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.UP = @__ctrl;
            @__ctrl.TemplateControl = this;
            // The content template wraps __BuildControl__control4, so the list, button and label
            // are built, and their page fields assigned, only when the panel instantiates its
            // template, not when UP itself is created.
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control4));
            @__ctrl.ID = "UP";
            global::System.Web.UI.UpdatePanel @__intialControl = @__ctrl;
            object[] parameters = new object[5];
            parameters[0] = @__intialControl;
            parameters[2] = 608;
            parameters[3] = 559;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl @__BuildControl__control9() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n");
            @__ctrl.TemplateControl = this;
            System.Web.UI.LiteralControl @__intialControl = @__ctrl;
            object[] parameters = new object[5];
            parameters[0] = @__intialControl;
            parameters[2] = 1167;
            parameters[3] = 2;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control2(System.Web.UI.Control @__ctrl) {
            // Adds three children to the placeholder content in render order: the script-and-style
            // literal, the update panel and a closing newline.
            System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control3();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.UpdatePanel @__ctrl2;
            @__ctrl2 = this.@__BuildControlUP();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control9();
            @__parser.AddParsedSubObject(@__ctrl3);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(ASP.test_selectablelisttest_aspx @__ctrl) {
            // The master file is set before the content template is registered.
            // "MainContentPlaceHolder" must match a ContentPlaceHolder ID in that master for the
            // template to be used.
            this.MasterPageFile = "~/Test/TestHarness.Master";
            this.InitializeCulture();
            @__ctrl.AddContentTemplate("MainContentPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control2)));
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // Only a newline literal is added directly to the page; all visible content arrives
            // through the master's placeholder.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n"));
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            // The base initialization runs first, then the tree is built, then the static
            // dependencies are attached. The constructor has already run by this point, so
            // __fileDependencies is set.
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(ASP.test_selectablelisttest_aspx.@__fileDependencies);
            // With request validation disabled, posted values that contain markup reach the page
            // without being rejected.
            // this.ValidateRequestMode = System.Web.UI.ValidateRequestMode.Disabled; (Mono's System.Web has no ValidateRequestMode; web.config sets validateRequest="false")
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            // Returns a fixed constant; the value is not derived from anything shown here.
            return -2064787816;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            // Delegates to the base handler, which runs the page lifecycle, including
            // FrameworkInitialize and the control-tree build.
            base.ProcessRequest(context);
        }

        /// <summary>
        /// A static field initializer runs once per type before any instance is created, so the
        /// helper lookup has finished before the first builder calls __PageInspector_SetTraceData.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
    }
}
#pragma warning restore 1591
