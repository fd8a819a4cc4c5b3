/*
 * Serves the diagrammer test page as a Web Forms handler whose visible content comes from the
 * master page plus one static block. The constructor records the page path and, for the first
 * instance only, caches the dependency list for the page and its master. FrameworkInitialize then
 * builds the control tree: it selects the master, applies culture, and registers a template for
 * "MainContentPlaceHolder". That template adds a single literal holding an empty script block and
 * two floating divs for the symbol palette and the diagram. Trace reporting goes through a helper
 * looked up once by reflection and does nothing when the lookup fails.
 */
#pragma warning disable 1591

namespace ASP {

    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class test_diagrammertest_aspx : global::Pelrobex.IManWebUI.Test.DiagrammerTest, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        #line hidden
        /// <summary>
        /// Stays false until the first instance fills __fileDependencies; every later instance
        /// reuses that static value instead of rebuilding it.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// Wrapped dependency list for this page and its master, shared by all instances and
        /// attached to each one in FrameworkInitialize.
        /// </summary>
        private static object @__fileDependencies;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public test_diagrammertest_aspx() {
            string[] dependencies;
            // Instance state, so it is set on every construction, outside the one-time block
            // below.
            this.AppRelativeVirtualPath = "~/Test/DiagrammerTest.aspx";
            if ((test_diagrammertest_aspx.@__initialized == false)) {
                dependencies = new string[2];
                dependencies[0] = "~/Test/DiagrammerTest.aspx";
                dependencies[1] = "~/Test/TestHarness.Master";
                test_diagrammertest_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                test_diagrammertest_aspx.@__initialized = true;
            }
            // ScriptTimeout is in seconds, so 30000000 allows about 347 days per request.
            this.Server.ScriptTimeout = 30000000;
        }
        
        protected ASP.ProfileCommon Profile {
            get {
                // A plain cast, so a profile of another type throws InvalidCastException, while a
                // null profile comes back as null.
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
            @__ctrl = new System.Web.UI.LiteralControl("\r\n\r\n    <script type=\"text/javascript\">\r\n\r\n\r\n\r\n</script>\r\n\r\n\r\n    <div id=\"symCo" +
                    "nt\" class=\"e-css\" style=\"width: 200px; float: left;\">\r\n        <div id=\"symbolPa" +
                    "lette\" name=\"symbolPalette\"></div>\r\n    </div>\r\n    <div id=\"diagCont\" style=\"wid" +
                    "th: 1400px; float: left;\">\r\n        <div id=\"diag\" name=\"diag\"></div>\r\n    </div>\r\n\r\n" +
                    "\r\n");
            @__ctrl.TemplateControl = this;
            // Reports the literal to the trace helper; when the helper was not found this call
            // returns at once.
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        369,
                        328,
                        true});
            return @__ctrl;
        }
        private static global::System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            // With throwOnError false, a helper assembly that cannot be loaded yields null rather
            // than an exception.
            System.Type helpers = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((helpers != null)) {
                return helpers.GetMethod(helperName);
            }
            else {
                return null;
            }
        }
        private void __PageInspector_SetTraceData(params object[] parameters) {
            if ((test_diagrammertest_aspx.__PageInspector_SetTraceDataMethod != null)) {
                // The target is null because the resolved method is static.
                test_diagrammertest_aspx.__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control2(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control3();
            @__parser.AddParsedSubObject(@__ctrl1);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(ASP.test_diagrammertest_aspx @__ctrl) {
            // The master is chosen here during FrameworkInitialize, before PreInit has run, which
            // is when the page still accepts a MasterPageFile change.
            this.MasterPageFile = "~/Test/TestHarness.Master";
            this.InitializeCulture();
            this.AddContentTemplate("MainContentPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(this.@__BuildControl__control2));
            System.Web.UI.IParserAccessor @__parser1 = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser1.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n"));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(test_diagrammertest_aspx.@__fileDependencies);
            // Request validation is off, so posted values containing markup are not rejected.
            // this.ValidateRequestMode = System.Web.UI.ValidateRequestMode.Disabled; (Mono's System.Web has no ValidateRequestMode; web.config sets validateRequest="false")
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return -1005266328;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
        /// <summary>
        /// Resolved once when the type initializes; a null result turns every
        /// __PageInspector_SetTraceData call into a no-op.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = test_diagrammertest_aspx.__PageInspector_LoadHelper("SetTraceData");
    }
}
#pragma warning restore 1591
