/*
 * Hosts the HTTP authentication selector user control inside the test master page and feeds it
 * values from the page by data binding. The constructor records the path and, once per type,
 * caches three dependencies: the page, the master and the user control, so a change to any of them
 * invalidates the page. FrameworkInitialize clears the title, sets the master and registers the
 * content template. That template places the selector between two newline literals. The selector's
 * DataBinding handler copies AuthenticationId and HttpAuthenticationType from the page, and it
 * only runs when DataBind reaches the control, so page code must call DataBind for those values to
 * arrive.
 */
#pragma warning disable 1591

namespace ASP {

    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class test_httpauthenticationselectorform_aspx : global::Pelrobex.IManWebUI.Test.HttpAuthenticationSelectorForm, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        #line hidden
        /// <summary>
        /// Stays false until the first instance has filled the static dependency cache.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// Holds the three wrapped dependencies and is attached to each instance in
        /// FrameworkInitialize.
        /// </summary>
        private static object @__fileDependencies;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public test_httpauthenticationselectorform_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Test/HttpAuthenticationSelectorForm.aspx";
            if ((test_httpauthenticationselectorform_aspx.@__initialized == false)) {
                dependencies = new string[3];
                dependencies[0] = "~/Test/HttpAuthenticationSelectorForm.aspx";
                dependencies[1] = "~/Test/TestHarness.Master";
                dependencies[2] = "~/HttpAuthenticationSelector.ascx";
                test_httpauthenticationselectorform_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                test_httpauthenticationselectorform_aspx.@__initialized = true;
            }
            // The value is in seconds, roughly 347 days.
            this.Server.ScriptTimeout = 30000000;
        }
        
        protected ASP.ProfileCommon Profile {
            get {
                // A direct cast: a profile of another type throws, and null is returned as null.
                return ((ASP.ProfileCommon)(this.Context.Profile));
            }
        }
        
        protected ASP.global_asax ApplicationInstance {
            get {
                return ((ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl @__BuildControl__control2() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n");
            @__ctrl.TemplateControl = this;
            // Each literal is reported to the trace helper, which is skipped when it is
            // unavailable.
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        419,
                        2,
                        true});
            return @__ctrl;
        }
        private static global::System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            // A null result here, from a missing assembly or an unknown method name, makes tracing
            // a no-op.
            System.Type helpers = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((helpers != null)) {
                return helpers.GetMethod(helperName);
            }
            else {
                return null;
            }
        }
        private void __PageInspector_SetTraceData(params object[] parameters) {
            if ((test_httpauthenticationselectorform_aspx.__PageInspector_SetTraceDataMethod != null)) {
                test_httpauthenticationselectorform_aspx.__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private ASP.httpauthenticationselector_ascx @__BuildControlHttpAuthenticationSelector() {
            ASP.httpauthenticationselector_ascx @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((ASP.httpauthenticationselector_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(ASP.httpauthenticationselector_ascx))));
            }
            else {
                @__ctrl = new ASP.httpauthenticationselector_ascx();
            }
            // The member is assigned first so page code can reach the selector as soon as the
            // template runs.
            this.HttpAuthenticationSelector = @__ctrl;
            // Initializes the user control against the page before its ID is set and its events
            // are attached.
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "HttpAuthenticationSelector";
            // The handler is attached here but runs only when the control or one of its ancestors
            // is data-bound.
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBindingHttpAuthenticationSelector);
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        421,
                        178,
                        false});
            return @__ctrl;
        }
        
        public void @__DataBindingHttpAuthenticationSelector(object sender, global::System.EventArgs e) {
            ASP.httpauthenticationselector_ascx Target = ((ASP.httpauthenticationselector_ascx)(sender));
            System.Web.UI.Control BindingContainer = ((System.Web.UI.Control)(Target.BindingContainer));
            // AuthenticationId is passed through Convert.ToString with the current culture, so the
            // control receives its string form for the request's culture.
            Target.AuthenticationId = System.Convert.ToString(this.AuthenticationId, System.Globalization.CultureInfo.CurrentCulture);
            // The value is copied as is, and any later change on the page needs another DataBind
            // to reach the control.
            Target.HttpAuthenticationType = this.HttpAuthenticationType;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl @__BuildControl__control3() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        599,
                        2,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlContent1(System.Web.UI.Control @__ctrl) {
            // The children are added in markup order: a newline, the selector and another newline.
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control2();
            @__parser.AddParsedSubObject(@__ctrl1);
            ASP.httpauthenticationselector_ascx @__ctrl2 = this.@__BuildControlHttpAuthenticationSelector();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control3();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(ASP.test_httpauthenticationselectorform_aspx @__ctrl) {
            // The title is set to an empty string before the master is assigned.
            @__ctrl.Title = "";
            this.MasterPageFile = "~/Test/TestHarness.Master";
            this.InitializeCulture();
            // The content is built only when the master instantiates this template into
            // "MainContentPlaceHolder".
            this.AddContentTemplate("MainContentPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(this.@__BuildControlContent1));
            System.Web.UI.IParserAccessor @__parser1 = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // A newline is added directly to the page after the content template is registered.
            @__parser1.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n"));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            // The base setup runs first, then the tree is built, then the three cached
            // dependencies are attached.
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(test_httpauthenticationselectorform_aspx.@__fileDependencies);
            // Request validation is off, so posted values containing markup are not rejected.
            // this.ValidateRequestMode = System.Web.UI.ValidateRequestMode.Disabled; (Mono's System.Web has no ValidateRequestMode; web.config sets validateRequest="false")
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return -2006024473;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
        /// <summary>
        /// Resolved once when the type initializes and shared by all instances.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = test_httpauthenticationselectorform_aspx.__PageInspector_LoadHelper("SetTraceData");
    }
}
#pragma warning restore 1591
