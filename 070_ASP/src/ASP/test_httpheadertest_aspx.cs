/*
 * Builds the control tree for a test page whose content is inline script and style followed by an
 * update panel. The panel holds an HttpHeaderCtl, a Post button and a value label.
 * FrameworkInitialize calls __BuildControlTree, which sets the master page and registers
 * __BuildControl__control2 as the content for MainContentPlaceHolder. That builder adds the style
 * literal, the update panel and a trailing literal, and the panel's own template,
 * __BuildControl__control4, creates the panel's children when the panel instantiates it. The
 * header control takes its DataSource from the page's Items only when data binding reaches it, and
 * static fields share the dependency list and the reflected trace method across instances.
 */
namespace ASP {
    
    
    /// <summary>
    /// test_httpheadertest_aspx
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class test_httpheadertest_aspx : Pelrobex.IManWebUI.Test.HttpHeaderTest, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// Set by the first instance after the dependency list is stored; later instances skip that
        /// work for the life of the application domain.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// Dependency list shared by every instance; FrameworkInitialize attaches it to each page
        /// object.
        /// </summary>
        private static object @__fileDependencies;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public test_httpheadertest_aspx() {
            string[] dependencies;
            // Per-object state, so it is assigned on every instance, outside the first-instance
            // check.
            this.AppRelativeVirtualPath = "~/Test/HttpHeaderTest.aspx";
            if ((global::ASP.test_httpheadertest_aspx.@__initialized == false)) {
                // Two entries: the page and its master. HttpHeaderCtl is referenced as a class
                // rather than a control file, so it adds no entry. The size must match the indexes
                // written.
                dependencies = new string[2];
                dependencies[0] = "~/Test/HttpHeaderTest.aspx";
                dependencies[1] = "~/Test/TestHarness.Master";
                global::ASP.test_httpheadertest_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.test_httpheadertest_aspx.@__initialized = true;
            }
            // ScriptTimeout is in seconds, so this gives requests to this page a very large limit;
            // it is reassigned on every construction.
            this.Server.ScriptTimeout = 30000000;
        }
        
        /// <summary>
        /// Typed view of the application object; the cast throws if the context's application
        /// instance is not a global_asax.
        /// </summary>
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return 1273135225;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(global::System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }

        /// <summary>
        /// Typed view of the request's profile; the cast fails if Context.Profile is not a
        /// ProfileCommon.
        /// </summary>
        protected global::ASP.ProfileCommon Profile {
            get {
                return ((global::ASP.ProfileCommon)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Resolved once per type; it stays null when the helper assembly is absent, and then all
        /// trace calls here do nothing.
        /// </summary>
        private static global::System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = global::ASP.test_httpheadertest_aspx.__PageInspector_LoadHelper("SetTraceData");
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control3() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl();

            @__ctrl.TemplateControl=this;

            
            #line 1 "D:\Projects Webs\Pelrobex.IManWeb\Test\HttpHeaderTest.aspx"
            
__ctrl.Text = "\r\n\r\n    <script type=\"text/javascript\">\r\n\r\n\r\n\r\n</script>\r\n\r\n    <style>\r\n        .form-group.col-md-6 {\r\n            width: 250px;\r\n        }\r\n\r\n        #ShipAddress {\r\n            resize: vertical;\r\n        }\r\n    </style>\r\n\r\n    ";
            #line default
            #line hidden

            // Invoke passes this array as the helper's arguments, so its count and element types
            // must match the helper method's parameters.
            object[] parameters =
                new object[] {
                    @__ctrl, null, 369, 231, true
                };

            this.__PageInspector_SetTraceData(parameters);
            
            return @__ctrl;
        }
        
        private static global::System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {


            // With throwOnError false, a missing assembly or type gives null instead of an
            // exception; GetMethod then returns the public method of that name, or null.
            global::System.Type helperType  
                    = global::System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if (helperType != null) {
                return helperType.GetMethod(helperName);
            }
            
            return null;
        }
        
        /// <summary>
        /// Calls the cached method statically with a null target, and skips the call when the
        /// lookup found nothing.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters) {
            if (__PageInspector_SetTraceDataMethod != null) {
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control5() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl();

            @__ctrl.TemplateControl=this;

            
            #line 5 "D:\Projects Webs\Pelrobex.IManWeb\Test\HttpHeaderTest.aspx"
            
__ctrl.Text = "\r\n            <div style=\"width:550px\">\r\n                ";
            #line default
            #line hidden

            object[] parameters =
                new object[] {
                    @__ctrl, null, 667, 57, true
                };

            this.__PageInspector_SetTraceData(parameters);
            
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl @__BuildControlHttpHeaderCtl() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl))));
            }
            else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl();
            }

            this.HttpHeaderCtl = @__ctrl;
            @__ctrl.TemplateControl=this;
            // The skin is applied before the ID and the event hookup, so markup values override
            // it.
            @__ctrl.ApplyStyleSheetSkin(((global::System.Web.UI.Page)(this)));

            
            #line 10 "D:\Projects Webs\Pelrobex.IManWeb\Test\HttpHeaderTest.aspx"
            @__ctrl.ID = "HttpHeaderCtl";
            
            #line default
            #line hidden

            // The handler only fires when DataBind reaches this control, whether called on it, on
            // the panel or on the page. Without such a call, DataSource is never set.
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingHttpHeaderCtl);

            object[] parameters =
                new object[] {
                    @__ctrl, null, 724, 81, false
                };

            this.__PageInspector_SetTraceData(parameters);
            
            return @__ctrl;
        }
        
        /// <summary>
        /// Reads the page's Items at bind time, not when the control is built, so Items must hold
        /// its data before DataBind runs. The sender is cast to HttpHeaderCtl, so attaching this
        /// handler to another control type would throw.
        /// </summary>
        public void @__DataBindingHttpHeaderCtl(object sender, System.EventArgs e) {
            global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl target = ((global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl)(sender));
            global::System.Web.UI.Control BindingContainer = ((global::System.Web.UI.Control)(target.BindingContainer));

            
            #line 10 "D:\Projects Webs\Pelrobex.IManWeb\Test\HttpHeaderTest.aspx"
            target.DataSource = this.Items;

            
            #line default
            #line hidden


        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control6() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl();

            @__ctrl.TemplateControl=this;

            
            #line 12 "D:\Projects Webs\Pelrobex.IManWeb\Test\HttpHeaderTest.aspx"
            
// Closes the header control's div and opens the one holding the Post button.
__ctrl.Text = "\r\n            </div>\r\n            <div>\r\n                ";
            #line default
            #line hidden

            object[] parameters =
                new object[] {
                    @__ctrl, null, 805, 57, true
                };

            this.__PageInspector_SetTraceData(parameters);
            
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlPostBtn() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }

            this.PostBtn = @__ctrl;
            @__ctrl.TemplateControl=this;
            @__ctrl.ApplyStyleSheetSkin(((global::System.Web.UI.Page)(this)));

            
            #line 46 "D:\Projects Webs\Pelrobex.IManWeb\Test\HttpHeaderTest.aspx"
            @__ctrl.ID = "PostBtn";
            
            #line default
            #line hidden

            
            #line 46 "D:\Projects Webs\Pelrobex.IManWeb\Test\HttpHeaderTest.aspx"
            @__ctrl.Text = "Post";
            
            #line default
            #line hidden

            // Removing the handler first means the add below leaves exactly one subscription.
            // Removing a delegate that was never attached does nothing.
            @__ctrl.Click -= new System.EventHandler(this.@PostBtn_Click);
            #line default
            #line hidden
            // PostBtn_Click is declared on the base page class; inside the update panel, the click
            // posts back asynchronously by default.
            @__ctrl.Click += new System.EventHandler(this.@PostBtn_Click);

            object[] parameters =
                new object[] {
                    @__ctrl, null, 862, 78, false
                };

            this.__PageInspector_SetTraceData(parameters);
            
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control7() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl();

            @__ctrl.TemplateControl=this;

            
            #line 16 "D:\Projects Webs\Pelrobex.IManWeb\Test\HttpHeaderTest.aspx"
            
// Closes the button's div, emits an empty div, and opens the div for the value label.
__ctrl.Text = "\r\n            </div>\r\n            <div>\r\n            </div>\r\n\r\n            <div>\r\n                ";
            #line default
            #line hidden

            object[] parameters =
                new object[] {
                    @__ctrl, null, 940, 98, true
                };

            this.__PageInspector_SetTraceData(parameters);
            
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Label @__BuildControlValueLabel() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Label @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }

            this.ValueLabel = @__ctrl;
            @__ctrl.TemplateControl=this;
            @__ctrl.ApplyStyleSheetSkin(((global::System.Web.UI.Page)(this)));

            
            #line 19 "D:\Projects Webs\Pelrobex.IManWeb\Test\HttpHeaderTest.aspx"
            @__ctrl.ID = "ValueLabel";
            
            #line default
            #line hidden

            object[] parameters =
                new object[] {
                    @__ctrl, null, 1038, 44, false
                };

            this.__PageInspector_SetTraceData(parameters);
            
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control8() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl();

            @__ctrl.TemplateControl=this;

            
            #line 21 "D:\Projects Webs\Pelrobex.IManWeb\Test\HttpHeaderTest.aspx"
            
// Closes the label's div; it must stay paired with the opening in __BuildControl__control7.
__ctrl.Text = "\r\n            </div>\r\n        ";
            #line default
            #line hidden

            object[] parameters =
                new object[] {
                    @__ctrl, null, 1082, 30, true
                };

            this.__PageInspector_SetTraceData(parameters);
            
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control4(global::System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = this.@__BuildControl__control5();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl1);
            global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl __ctrl2;
            __ctrl2 = this.@__BuildControlHttpHeaderCtl();
            @__parser.AddParsedSubObject(__ctrl2);
            global::System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = this.@__BuildControl__control6();
            @__parser.AddParsedSubObject(__ctrl3);
            global::System.Web.UI.WebControls.Button __ctrl4;
            __ctrl4 = this.@__BuildControlPostBtn();
            @__parser.AddParsedSubObject(__ctrl4);
            global::System.Web.UI.LiteralControl __ctrl5;
            __ctrl5 = this.@__BuildControl__control7();
            @__parser.AddParsedSubObject(__ctrl5);
            global::System.Web.UI.WebControls.Label __ctrl6;
            __ctrl6 = this.@__BuildControlValueLabel();
            @__parser.AddParsedSubObject(__ctrl6);
            global::System.Web.UI.LiteralControl __ctrl7;
            __ctrl7 = this.@__BuildControl__control8();
            @__parser.AddParsedSubObject(__ctrl7);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlUP() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }

            this.UP = @__ctrl;
            @__ctrl.TemplateControl=this;

            
            #line 23 "D:\Projects Webs\Pelrobex.IManWeb\Test\HttpHeaderTest.aspx"
            // The panel calls __BuildControl__control4 with its own container when it instantiates
            // this template.
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control4));
            
            #line default
            #line hidden

            
            #line 23 "D:\Projects Webs\Pelrobex.IManWeb\Test\HttpHeaderTest.aspx"
            @__ctrl.ID = "UP";
            
            #line default
            #line hidden

            object[] parameters =
                new object[] {
                    @__ctrl, null, 600, 554, false
                };

            this.__PageInspector_SetTraceData(parameters);
            
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control9() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl();

            @__ctrl.TemplateControl=this;

            
            #line 93 "D:\Projects Webs\Pelrobex.IManWeb\Test\HttpHeaderTest.aspx"
            
__ctrl.Text = "\r\n";
            #line default
            #line hidden

            object[] parameters =
                new object[] {
                    @__ctrl, null, 1154, 2, true
                };

            this.__PageInspector_SetTraceData(parameters);
            
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control2(global::System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = this.@__BuildControl__control3();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl1);
            global::System.Web.UI.UpdatePanel __ctrl2;
            __ctrl2 = this.@__BuildControlUP();
            @__parser.AddParsedSubObject(__ctrl2);
            global::System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = this.@__BuildControl__control9();
            @__parser.AddParsedSubObject(__ctrl3);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.test_httpheadertest_aspx @__ctrl) {
            
            #line 1 "D:\Projects Webs\Pelrobex.IManWeb\Test\HttpHeaderTest.aspx"
            // MasterPageFile can only be set up to PreInit; FrameworkInitialize is early enough.
            @__ctrl.MasterPageFile = "~/Test/TestHarness.Master";
            
            #line default
            #line hidden

            this.InitializeCulture();
            // The master page at that path must contain a placeholder with this ID; the builder
            // runs when the master instantiates the content.
            this.AddContentTemplate("MainContentPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control2)));
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            // Added to the page's own control collection, outside the content template.
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n"));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            // The tree is built before the shared dependency list is attached; the constructor has
            // already filled that list by the time this runs.
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.test_httpheadertest_aspx.@__fileDependencies);
            // Request validation is turned off for this page and its controls. Posted values
            // holding markup reach the page handlers as sent, without
            // HttpRequestValidationException.
            // this.ValidateRequestMode = System.Web.UI.ValidateRequestMode.Disabled; (Mono's System.Web has no ValidateRequestMode; web.config sets validateRequest="false")
        }
    }
}
