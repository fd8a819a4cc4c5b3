/*
 * Serves a test page for hidden-value edit elements, mixing client-side script with three server
 * controls. The constructor stores the page path and, only for the first instance, caches the
 * dependencies of the page and its master. FrameworkInitialize builds the tree by setting the
 * master and registering a template for "MainContentPlaceHolder". When the master instantiates
 * that template, __BuildControl__control2 appends seven children in markup order. Those are a
 * script-and-div literal, the DynUIPlaceholder placeholder, a closing literal, the DynUIBtn
 * button, a paragraph literal, the DynUIValue label, and finally links that drive the script.
 * Every builder reports its control to an optional trace helper that is resolved once by
 * reflection.
 */
#pragma warning disable 1591

namespace ASP {

    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class test_hiddentest_aspx : global::Pelrobex.IManWebUI.Test.HiddenTest, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        #line hidden
        /// <summary>
        /// False until the first instance has computed __fileDependencies; after that the static
        /// cache is reused.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// Cached wrapped dependencies of the page and its master, attached to each instance in
        /// FrameworkInitialize.
        /// </summary>
        private static object @__fileDependencies;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public test_hiddentest_aspx() {
            string[] dependencies;
            // Set per instance on every construction; only the dependency list is one-time work.
            this.AppRelativeVirtualPath = "~/Test/HiddenTest.aspx";
            if ((test_hiddentest_aspx.@__initialized == false)) {
                dependencies = new string[2];
                dependencies[0] = "~/Test/HiddenTest.aspx";
                dependencies[1] = "~/Test/TestHarness.Master";
                test_hiddentest_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                test_hiddentest_aspx.@__initialized = true;
            }
            // The value is in seconds, giving about 347 days before a request times out.
            this.Server.ScriptTimeout = 30000000;
        }
        
        protected ASP.ProfileCommon Profile {
            get {
                // The cast throws when the profile is of another type and passes null through
                // unchanged.
                return ((ASP.ProfileCommon)(this.Context.Profile));
            }
        }
        
        protected ASP.global_asax ApplicationInstance {
            get {
                return ((ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl @__BuildControl__control3() {
            System.Web.UI.LiteralControl @__ctrl;
            // The script defines four functions that the links in __BuildControl__control6 call.
            // They use getHiddenControlValue, setHiddenControlValue and
            // createHiddenItemEditElement on either the .TextBoxCtl element or the #outerdiv
            // container. The literal ends inside an open div, which the later closing literal
            // completes.
            @__ctrl = new System.Web.UI.LiteralControl("\r\n\r\n    <script type=\"text/javascript\">\r\n\r\n        function GetDynValue() {\r\n" +
                    "            alert(getHiddenControlValue(jQuery(\'.TextBoxCtl\')));\r\n        }\r\n\r\n   " +
                    "     function createHdnItemEditElement() {\r\n            var $div = jQuery(\'#outerdiv\')" +
                    ";\r\n            $div.append(createHiddenItemEditElement(\'new text value\', null));\r\n " +
                    "       }\r\n\r\n        function getDynCtlValue() {\r\n            var $div = jQuery(\'#o" +
                    "uterdiv\');\r\n            alert(getHiddenControlValue($div));\r\n        }\r\n\r\n        " +
                    "function setDynCtlValue(val) {\r\n            var $div = jQuery(\'#outerdiv\');\r\n         " +
                    "   setHiddenControlValue($div, val);\r\n        }\r\n\r\n    </script>\r\n\r\n    <div>\r\n  " +
                    "      ");
            @__ctrl.TemplateControl = this;
            // Trace report only; it does nothing when the helper type was not found.
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        257,
                        665,
                        true});
            return @__ctrl;
        }
        private static global::System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            // GetType with throwOnError false returns null if the assembly cannot be loaded, and
            // GetMethod returns null for an unknown name, so both failures yield null.
            System.Type helpers = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((helpers != null)) {
                return helpers.GetMethod(helperName);
            }
            else {
                return null;
            }
        }
        private void __PageInspector_SetTraceData(params object[] parameters) {
            if ((test_hiddentest_aspx.__PageInspector_SetTraceDataMethod != null)) {
                test_hiddentest_aspx.__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.PlaceHolder @__BuildControlDynUIPlaceholder() {
            System.Web.UI.WebControls.PlaceHolder @__ctrl;
            // When a WebObjectActivator is registered, it supplies the instance; otherwise a plain
            // constructor is used. The same choice is made for the button and the label.
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.PlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.PlaceHolder();
            }
            // The member is assigned before the ID and the trace call, so page code can reach the
            // control as soon as the template runs.
            this.DynUIPlaceholder = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "DynUIPlaceholder";
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        922,
                        56,
                        false});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl @__BuildControl__control4() {
            System.Web.UI.LiteralControl @__ctrl;
            // Closes the div left open by the first literal, so the placeholder renders inside
            // that div.
            @__ctrl = new System.Web.UI.LiteralControl("\r\n    </div>\r\n    ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        978,
                        18,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.Button @__BuildControlDynUIBtn() {
            System.Web.UI.WebControls.Button @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.Button();
            }
            // Unlike the placeholder, the button gets theme skins applied through
            // ApplyStyleSheetSkin before its own properties are set.
            this.DynUIBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "DynUIBtn";
            @__ctrl.Text = "GetDynUiValue";
            // Removing the handler before adding it keeps exactly one DynUIBtn_Click subscription,
            // so a postback click runs the handler once.
            @__ctrl.Click -= new global::System.EventHandler(this.DynUIBtn_Click);
            @__ctrl.Click += new global::System.EventHandler(this.DynUIBtn_Click);
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        996,
                        89,
                        false});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl @__BuildControl__control5() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n    <p>\r\n        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        1085,
                        19,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.Label @__BuildControlDynUIValue() {
            System.Web.UI.WebControls.Label @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.Label();
            }
            // The label starts without text; DynUIValue gives page code a place to show a result,
            // such as one from the button's handler.
            this.DynUIValue = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "DynUIValue";
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        1104,
                        44,
                        false});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl @__BuildControl__control6() {
            System.Web.UI.LiteralControl @__ctrl;
            // These links only run client script and never post back. "Create TB" appends a new
            // edit element to #outerdiv each time it is clicked. "Get Created TB Value" and "Set
            // Created TB Value" then read or write that container's hidden value, the latter using
            // 'another new val'.
            @__ctrl = new System.Web.UI.LiteralControl("\r\n        <a onclick=\" GetDynValue(); \" href=\"#\">Get DynUI Value</a>\r\n    </p>\r\n    <di" +
                    "v id=\"outerdiv" +
                    "\">\r\n    </div>\r\n    <a onclick=\" createHdnItemEditElement(); \" href=\"#\">Create T" +
                    "B</a><p" +
                    ">\r\n                                                                   </p>\r\n    <a " +
                    "onclick=\" getDynCtlValue();" +
                    " \" href=\"#\">Get Created TB Value</a>\r\n    <br />\r\n    <a onclick=\" se" +
                    "tDynCtlValue(\'another new val\');" +
                    " \" href=\"#\">Set Created TB Value</a>\r\n");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        1148,
                        437,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control2(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control3();
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.WebControls.PlaceHolder @__ctrl2 = this.@__BuildControlDynUIPlaceholder();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control4();
            @__parser.AddParsedSubObject(@__ctrl3);
            System.Web.UI.WebControls.Button @__ctrl4 = this.@__BuildControlDynUIBtn();
            @__parser.AddParsedSubObject(@__ctrl4);
            System.Web.UI.LiteralControl @__ctrl5 = this.@__BuildControl__control5();
            @__parser.AddParsedSubObject(@__ctrl5);
            System.Web.UI.WebControls.Label @__ctrl6 = this.@__BuildControlDynUIValue();
            @__parser.AddParsedSubObject(@__ctrl6);
            System.Web.UI.LiteralControl @__ctrl7 = this.@__BuildControl__control6();
            @__parser.AddParsedSubObject(@__ctrl7);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(ASP.test_hiddentest_aspx @__ctrl) {
            // The master is set here during FrameworkInitialize, still before PreInit, when a
            // change to it is allowed.
            this.MasterPageFile = "~/Test/TestHarness.Master";
            this.InitializeCulture();
            // No children are created until the master instantiates this template into its
            // placeholder.
            this.AddContentTemplate("MainContentPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(this.@__BuildControl__control2));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            // The base initialization runs first, then the tree is built, and then the cached
            // dependencies are added.
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(test_hiddentest_aspx.@__fileDependencies);
            // Request validation is off for this page, so posted values containing markup reach
            // the handlers without being rejected.
            // this.ValidateRequestMode = System.Web.UI.ValidateRequestMode.Disabled; (Mono's System.Web has no ValidateRequestMode; web.config sets validateRequest="false")
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return -2138132269;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
        /// <summary>
        /// Looked up once at type initialization; null disables all trace reporting on this page.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = test_hiddentest_aspx.__PageInspector_LoadHelper("SetTraceData");
    }
}
#pragma warning restore 1591
