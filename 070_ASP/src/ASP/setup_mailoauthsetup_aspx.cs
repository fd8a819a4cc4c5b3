/*
 * Builds and renders a page that starts a mail server OAuth authorization step as soon as it loads
 * in the browser. The page has two children, a head holding a title and a jQuery script tag and a
 * form holding a ScriptManager and an UpdatePanel whose template contains a spinner. The page and
 * the form each install a render delegate that writes fixed HTML around
 * parameterContainer.Controls[0] and Controls[1], so those indexes rely on the order the builders
 * add children. The script written by the form delegate shows the spinner on document ready and
 * posts back with the UpdatePanel's client ID as target and 'InitiateAuthorisation' as argument.
 * Tracing calls bracket each written chunk and do nothing when the helper type cannot be loaded.
 */
namespace ASP {
    using System;
    
    #line 1 "MailOAuthSetup.aspx"
    using Pelrobex.IManWebUI.Setup;
    
    #line default
    #line hidden
    using System.Text;
    using System.Web;
    using System.Web.DynamicData;
    using System.Web.Routing;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    
    
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class setup_mailoauthsetup_aspx : global::Pelrobex.IManWebUI.Setup.MailOAuthSetup, global::System.Web.SessionState.IRequiresSessionState, global::System.Web.IHttpHandler {
        /// <summary>
        /// Gates the one-time setup of __fileDependencies in the constructor.
        /// </summary>
        static bool __initialized;
        
        /// <summary>
        /// Shared by all instances: built once from the page's own virtual path and added to each
        /// instance during FrameworkInitialize.
        /// </summary>
        static object __fileDependencies;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public setup_mailoauthsetup_aspx() {
            this.AppRelativeVirtualPath = "~/Setup/MailOAuthSetup.aspx";
            // Only the first constructed instance builds the dependency list; later instances
            // reuse the static value.
            if ((setup_mailoauthsetup_aspx.__initialized == false)) {
                string[] dependencies;
                dependencies = new string[1];
                dependencies[0] = "~/Setup/MailOAuthSetup.aspx";
                // Converts the list of virtual paths into the form that AddWrappedFileDependencies
                // accepts in FrameworkInitialize.
                setup_mailoauthsetup_aspx.__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                setup_mailoauthsetup_aspx.__initialized = true;
            }
            
            #line 37 "MailOAuthSetup.aspx"
            // Set on every construction, before any lifecycle event runs; ScriptTimeout is
            // measured in seconds.
            this.Server.ScriptTimeout = 30000000;
            
            #line default
            #line hidden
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
        /// The title's only child: the fixed text that goes between the title tags.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control4() {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 5 "MailOAuthSetup.aspx"
            @__ctrl = new global::System.Web.UI.LiteralControl("Mail Server OAuth Setup");

            #line default
            #line hidden
            object[] __pivs = new object[5];
            __pivs[0] = @__ctrl;
            __pivs[2] = 348;
            __pivs[3] = 23;
            __pivs[4] = true;
            __PageInspector_SetTraceData(__pivs);
            return @__ctrl;
        }

        /// <summary>
        /// throwOnError is false, so a missing assembly or type yields null instead of an
        /// exception; GetMethod likewise yields null for an unknown name.
        /// </summary>
        private static global::System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            System.Type type = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools" +
                    ".BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7" +
                    "f11d50a3a", false, false);
            if ((type != null)) {
                return type.GetMethod(helperName);
            }
            else {
                return null;
            }
        }

        /// <summary>
        /// Sends a control and its values to the helper; with no helper found this is a no-op.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((__PageInspector_SetTraceDataMethod != null)) {
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }

        /// <summary>
        /// Takes five slots: the writer, the page path, and three values; the render delegates call
        /// it before writing a chunk.
        /// </summary>
        private void __PageInspector_BeginRenderTracing(object[] parameters) {
            if ((__PageInspector_BeginRenderTracingMethod != null)) {
                __PageInspector_BeginRenderTracingMethod.Invoke(null, parameters);
            }
        }

        /// <summary>
        /// Takes only the writer; __Render__control1 pairs each Begin with a later End, while
        /// __Renderform1 opens with an End and closes with a Begin.
        /// </summary>
        private void __PageInspector_EndRenderTracing(object[] parameters) {
            if ((__PageInspector_EndRenderTracingMethod != null)) {
                __PageInspector_EndRenderTracingMethod.Invoke(null, parameters);
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlTitle __BuildControl__control3() {
            global::System.Web.UI.HtmlControls.HtmlTitle @__ctrl;
            global::System.IServiceProvider @__activator = global::System.Web.HttpRuntime.WebObjectActivator;
            if ((@__activator != null)) {
                @__ctrl = ((global::System.Web.UI.HtmlControls.HtmlTitle)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.HtmlControls.HtmlTitle))));
            }
            else {
                @__ctrl = new global::System.Web.UI.HtmlControls.HtmlTitle();
            }
            
            #line 5 "MailOAuthSetup.aspx"
            global::System.Web.UI.LiteralControl @__ctrl1 = this.__BuildControl__control4();
            
            #line default
            #line hidden
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            
            #line 5 "MailOAuthSetup.aspx"
            @__parser.AddParsedSubObject(@__ctrl1);
            
            #line default
            #line hidden
            object[] __pivs = new object[5];
            __pivs[0] = @__ctrl;
            __pivs[2] = 341;
            __pivs[3] = 38;
            __pivs[4] = false;
            __PageInspector_SetTraceData(__pivs);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control5() {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 6 "MailOAuthSetup.aspx"
            // Adds a jQuery script tag by a path relative to the page; the inline script written
            // by __Renderform1 calls jQuery, so this tag must stay in the head, ahead of the form.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    <script src=\"../jscript/jquery-3.6.1.min.js\" type=\"text/javascript\"> </sc" +
                    "ript>\r\n");

            #line default
            #line hidden
            object[] __pivs = new object[5];
            __pivs[0] = @__ctrl;
            __pivs[2] = 379;
            __pivs[3] = 86;
            __pivs[4] = true;
            __PageInspector_SetTraceData(__pivs);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlHead __BuildControl__control2() {
            // Unlike the other controls, the head is constructed directly with the tag name head
            // and never goes through the activator.
            global::System.Web.UI.HtmlControls.HtmlHead @__ctrl = new global::System.Web.UI.HtmlControls.HtmlHead("head");

            #line 5 "MailOAuthSetup.aspx"
            // The title is added before the script literal, so it renders first inside the head.
            global::System.Web.UI.HtmlControls.HtmlTitle @__ctrl1 = this.__BuildControl__control3();

            #line default
            #line hidden
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));

            #line 5 "MailOAuthSetup.aspx"
            @__parser.AddParsedSubObject(@__ctrl1);

            #line default
            #line hidden

            #line 6 "MailOAuthSetup.aspx"
            global::System.Web.UI.LiteralControl @__ctrl2 = this.__BuildControl__control5();

            #line default
            #line hidden

            #line 6 "MailOAuthSetup.aspx"
            @__parser.AddParsedSubObject(@__ctrl2);

            #line default
            #line hidden
            object[] __pivs = new object[5];
            __pivs[0] = @__ctrl;
            __pivs[2] = 314;
            __pivs[3] = 158;
            __pivs[4] = false;
            __PageInspector_SetTraceData(__pivs);
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.ScriptReference __BuildControl__control8() {
            // Encoder.js is served as an embedded resource of the Pelrobex.IManWebUI assembly, not
            // as a file. Name and Assembly must match the resource exactly, or the ScriptManager
            // fails to resolve it.
            global::System.Web.UI.ScriptReference @__ctrl = new global::System.Web.UI.ScriptReference();

            #line 51 "MailOAuthSetup.aspx"
            @__ctrl.Name = "Pelrobex.IManWebUI.jscript.Encoder.js";

            #line default
            #line hidden

            #line 51 "MailOAuthSetup.aspx"
            @__ctrl.Assembly = "Pelrobex.IManWebUI";

            #line default
            #line hidden
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control7(global::System.Web.UI.ScriptReferenceCollection @__ctrl) {
            global::System.Web.UI.ScriptReference @__ctrl1;

            #line 49 "MailOAuthSetup.aspx"
            @__ctrl1 = this.__BuildControl__control8();

            #line default
            #line hidden
            @__ctrl.Add(@__ctrl1);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control6(global::System.Web.UI.CompositeScriptReference @__ctrl) {
            
            #line 48 "MailOAuthSetup.aspx"
            this.__BuildControl__control7(@__ctrl.Scripts);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.ScriptManager __BuildControlPageScriptManager() {
            global::System.Web.UI.ScriptManager @__ctrl;
            global::System.IServiceProvider @__activator = global::System.Web.HttpRuntime.WebObjectActivator;
            if ((@__activator != null)) {
                @__ctrl = ((global::System.Web.UI.ScriptManager)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.ScriptManager))));
            }
            else {
                @__ctrl = new global::System.Web.UI.ScriptManager();
            }
            #line 47 "MailOAuthSetup.aspx"
            this.PageScriptManager = @__ctrl;
            
            #line default
            #line hidden
            
            #line 47 "MailOAuthSetup.aspx"
            @__ctrl.ID = "PageScriptManager";
            
            #line default
            #line hidden
            
            #line 47 "MailOAuthSetup.aspx"
            // Script references are rendered before the page's UI markup, so Encoder.js is loaded
            // before the HTML after it.
            @__ctrl.LoadScriptsBeforeUI = true;
            
            #line default
            #line hidden
            
            #line 47 "MailOAuthSetup.aspx"
            // Partial rendering must be on for the UpdatePanel to refresh through asynchronous
            // postbacks instead of full page reloads.
            @__ctrl.EnablePartialRendering = true;
            
            #line default
            #line hidden
            
            #line 47 "MailOAuthSetup.aspx"
            // Exposes static web methods of the page class to client script through a PageMethods
            // proxy.
            @__ctrl.EnablePageMethods = true;
            
            #line default
            #line hidden
            
            #line 47 "MailOAuthSetup.aspx"
            // Release scripts are served whatever the debug setting is.
            @__ctrl.ScriptMode = System.Web.UI.ScriptMode.Release;
            
            #line default
            #line hidden
            
            #line 47 "MailOAuthSetup.aspx"
            // Sends culture formatting data to the client, taken from the current culture that
            // InitializeCulture sets before the tree is built.
            @__ctrl.EnableScriptGlobalization = true;
            
            #line default
            #line hidden
            
            #line 48 "MailOAuthSetup.aspx"
            // Fills CompositeScript only after the ScriptManager's own settings are in place.
            this.__BuildControl__control6(@__ctrl.CompositeScript);
            
            #line default
            #line hidden
            object[] __pivs = new object[5];
            __pivs[0] = @__ctrl;
            __pivs[2] = 616;
            __pivs[3] = 506;
            __pivs[4] = false;
            __PageInspector_SetTraceData(__pivs);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control10() {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 66 "MailOAuthSetup.aspx"
            // Spinner markup; the outer div is visible and the inline script calls
            // jQuery('#preview-spin').show() on document ready, so the IDs here must match that
            // script.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        <div id=\"preview-spin-outer\" style=\"display: inline\">\r\n     " +
                    "                       <div id=\"preview-spin\" class=\"connector-setup-sp" +
                    "in\">\r\n                                <div class=\"bounce1\"></div>\r\n         " +
                    "                       <div class=\"bounce2\"></div>\r\n                        " +
                    "        <div class=\"bounce3\"></div>\r\n                            </div>\r\n " +
                    "                       </div>\r\n                    ");

            #line default
            #line hidden
            // Links the literal to this page, since it is built inside the panel's template rather
            // than by a page-level builder.
            @__ctrl.TemplateControl = this;
            object[] __pivs = new object[5];
            __pivs[0] = @__ctrl;
            __pivs[2] = 1583;
            __pivs[3] = 434;
            __pivs[4] = true;
            __PageInspector_SetTraceData(__pivs);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control9(global::System.Web.UI.Control @__ctrl) {
            
            #line 66 "MailOAuthSetup.aspx"
            global::System.Web.UI.LiteralControl @__ctrl1 = this.__BuildControl__control10();
            
            #line default
            #line hidden
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            
            #line 66 "MailOAuthSetup.aspx"
            @__parser.AddParsedSubObject(@__ctrl1);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel __BuildControlAuthBtnUpdatePanel() {
            global::System.Web.UI.UpdatePanel @__ctrl;
            global::System.IServiceProvider @__activator = global::System.Web.HttpRuntime.WebObjectActivator;
            if ((@__activator != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            #line 65 "MailOAuthSetup.aspx"
            // This member must be set before rendering, since __Renderform1 reads its ClientID to
            // write the postback target.
            this.AuthBtnUpdatePanel = @__ctrl;
            
            #line default
            #line hidden
            
            #line 66 "MailOAuthSetup.aspx"
            // Wraps control9 in a CompiledTemplateBuilder, so the spinner markup is only created
            // when the panel instantiates the template.
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.__BuildControl__control9));
            
            #line default
            #line hidden
            
            #line 65 "MailOAuthSetup.aspx"
            @__ctrl.ID = "AuthBtnUpdatePanel";
            
            #line default
            #line hidden
            object[] __pivs = new object[5];
            __pivs[0] = @__ctrl;
            __pivs[2] = 1488;
            __pivs[3] = 583;
            __pivs[4] = false;
            __PageInspector_SetTraceData(__pivs);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlForm __BuildControlform1() {
            global::System.Web.UI.HtmlControls.HtmlForm @__ctrl;
            global::System.IServiceProvider @__activator = global::System.Web.HttpRuntime.WebObjectActivator;
            if ((@__activator != null)) {
                @__ctrl = ((global::System.Web.UI.HtmlControls.HtmlForm)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.HtmlControls.HtmlForm))));
            }
            else {
                @__ctrl = new global::System.Web.UI.HtmlControls.HtmlForm();
            }
            #line 45 "MailOAuthSetup.aspx"
            this.form1 = @__ctrl;
            
            #line default
            #line hidden
            
            #line 45 "MailOAuthSetup.aspx"
            @__ctrl.ID = "form1";
            
            #line default
            #line hidden

            #line 47 "MailOAuthSetup.aspx"
            // The ScriptManager must be added first: it has to come before the UpdatePanel that
            // depends on it, and __Renderform1 renders Controls[0] as the ScriptManager and
            // Controls[1] as the panel.
            System.Web.UI.ScriptManager @__ctrl1 = this.__BuildControlPageScriptManager();

            #line default
            #line hidden
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));

            #line 47 "MailOAuthSetup.aspx"
            @__parser.AddParsedSubObject(@__ctrl1);

            #line default
            #line hidden

            #line 65 "MailOAuthSetup.aspx"
            global::System.Web.UI.UpdatePanel @__ctrl2 = this.__BuildControlAuthBtnUpdatePanel();

            #line default
            #line hidden

            #line 65 "MailOAuthSetup.aspx"
            // As the second child, the panel is Controls[1], which __Renderform1 places inside the
            // connector-setup-form div.
            @__parser.AddParsedSubObject(@__ctrl2);

            #line default
            #line hidden
            
            #line 1 "MailOAuthSetup.aspx"
            // From now on the form's children are written by __Renderform1 instead of plainly one
            // after another.
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__Renderform1));
            
            #line default
            #line hidden
            object[] __pivs = new object[5];
            __pivs[0] = @__ctrl;
            __pivs[2] = 570;
            __pivs[3] = 32;
            __pivs[4] = false;
            __PageInspector_SetTraceData(__pivs);
            return @__ctrl;
        }
        
        /// <summary>
        /// parameterContainer is the form. Output order is whitespace, the ScriptManager, the
        /// inline script ending in a __doPostBack call, an opening div, the UpdatePanel, then the
        /// closing div; the trace calls sit between the chunks.
        /// </summary>
        private void __Renderform1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer) {
            object[] __pivs = new object[1];

            #line default
            #line hidden
            __pivs[0] = __w;
            __PageInspector_EndRenderTracing(__pivs);
            object[] __pivs1 = new object[5];
            __pivs1[0] = __w;
            __pivs1[1] = "/Pelrobex.IManWebUI.csproj/Setup/MailOAuthSetup.aspx";
            __pivs1[2] = 602;
            __pivs1[3] = 14;
            __pivs1[4] = true;
            __PageInspector_BeginRenderTracing(__pivs1);
            
            #line 47 "MailOAuthSetup.aspx"
            __w.Write("\r\n            ");
            
            #line default
            #line hidden
            object[] __pivs2 = new object[1];

            #line default
            #line hidden
            __pivs2[0] = __w;
            __PageInspector_EndRenderTracing(__pivs2);
            #line 47 "MailOAuthSetup.aspx"
    // Controls[0] is the ScriptManager that __BuildControlform1 added first.
    parameterContainer.Controls[0].RenderControl(__w);
            
            #line default
            #line hidden
            object[] __pivs3 = new object[5];
            __pivs3[0] = __w;
            __pivs3[1] = "/Pelrobex.IManWebUI.csproj/Setup/MailOAuthSetup.aspx";
            __pivs3[2] = 1122;
            __pivs3[3] = 192;
            __pivs3[4] = true;
            __PageInspector_BeginRenderTracing(__pivs3);
            
            #line 48 "MailOAuthSetup.aspx"
            // On document ready the spinner is shown, then a postback is started straight away;
            // the target and argument are written in the next two chunks.
            __w.Write("\r\n\r\n            <script type=\"text/javascript\">\r\n                jQuery(document" +
                    ").ready(function () {\r\n                    jQuery(\'#preview-spin\').show();\r\n" +
                    "\r\n                    __doPostBack(\'");
            
            #line default
            #line hidden
            object[] __pivs4 = new object[1];
            __pivs4[0] = __w;
            __PageInspector_EndRenderTracing(__pivs4);
            object[] __pivs5 = new object[5];
            __pivs5[0] = __w;
            __pivs5[1] = "/Pelrobex.IManWebUI.csproj/Setup/MailOAuthSetup.aspx";
            __pivs5[2] = 1314;
            __pivs5[3] = 34;
            __pivs5[4] = false;
            __PageInspector_BeginRenderTracing(__pivs5);
            
            #line 54 "MailOAuthSetup.aspx"
            // Written raw between the quotes: if ClientID is AuthBtnUpdatePanel, the browser
            // receives __doPostBack('AuthBtnUpdatePanel', 'InitiateAuthorisation'), so the
            // postback targets this panel.
            __w.Write(this.AuthBtnUpdatePanel.ClientID);
            
            #line default
            #line hidden
            object[] __pivs6 = new object[1];

            #line default
            #line hidden
            __pivs6[0] = __w;
            __PageInspector_EndRenderTracing(__pivs6);
            object[] __pivs7 = new object[5];
            __pivs7[0] = __w;
            __pivs7[1] = "/Pelrobex.IManWebUI.csproj/Setup/MailOAuthSetup.aspx";
            __pivs7[2] = 1348;
            __pivs7[3] = 140;
            __pivs7[4] = true;
            __PageInspector_BeginRenderTracing(__pivs7);
            
            #line 54 "MailOAuthSetup.aspx"
            // Closes the __doPostBack call with the InitiateAuthorisation argument, ends the
            // script, and opens the div that wraps the panel.
            __w.Write("\', \'InitiateAuthorisation\');\r\n                });\r\n            </script>\r\n\r\n " +
                    "           <div class=\"connector-setup-form\">\r\n                ");
            
            #line default
            #line hidden
            object[] __pivs8 = new object[1];

            #line default
            #line hidden
            __pivs8[0] = __w;
            __PageInspector_EndRenderTracing(__pivs8);
            #line 62 "MailOAuthSetup.aspx"
    // Controls[1] is the UpdatePanel, so the spinner renders inside connector-setup-form.
    parameterContainer.Controls[1].RenderControl(__w);
            
            #line default
            #line hidden
            object[] __pivs9 = new object[5];
            __pivs9[0] = __w;
            __pivs9[1] = "/Pelrobex.IManWebUI.csproj/Setup/MailOAuthSetup.aspx";
            __pivs9[2] = 2071;
            __pivs9[3] = 30;
            __pivs9[4] = true;
            __PageInspector_BeginRenderTracing(__pivs9);
            
            #line 63 "MailOAuthSetup.aspx"
            // Closes the connector-setup-form div opened before the panel.
            __w.Write("\r\n            </div>\r\n        ");
            
            #line default
            #line hidden
            object[] __pivs10 = new object[1];

            #line default
            #line hidden
            __pivs10[0] = __w;
            __PageInspector_EndRenderTracing(__pivs10);
            object[] __pivs11 = new object[5];
            __pivs11[0] = __w;
            __pivs11[1] = "/Pelrobex.IManWebUI.csproj/Setup/MailOAuthSetup.aspx";
            __pivs11[2] = 2101;
            __pivs11[3] = 7;
            __pivs11[4] = false;
            __PageInspector_BeginRenderTracing(__pivs11);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(setup_mailoauthsetup_aspx __ctrl) {

            #line 3 "MailOAuthSetup.aspx"
            // Runs before any control is created, so any culture it sets is in place for the
            // builders and for EnableScriptGlobalization.
            this.InitializeCulture();

            #line default
            #line hidden

            #line 5 "MailOAuthSetup.aspx"
            // The head is added first and becomes Controls[0] for __Render__control1; the form
            // added below becomes Controls[1].
            global::System.Web.UI.HtmlControls.HtmlHead @__ctrl1 = this.__BuildControl__control2();

            #line default
            #line hidden
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(__ctrl));

            #line 5 "MailOAuthSetup.aspx"
            @__parser.AddParsedSubObject(@__ctrl1);

            #line default
            #line hidden

            #line 45 "MailOAuthSetup.aspx"
            global::System.Web.UI.HtmlControls.HtmlForm @__ctrl2 = this.__BuildControlform1();

            #line default
            #line hidden

            #line 45 "MailOAuthSetup.aspx"
            @__parser.AddParsedSubObject(@__ctrl2);

            #line default
            #line hidden

            #line 1 "MailOAuthSetup.aspx"
            // Makes __Render__control1 write the page's fixed HTML around the head and the form.
            __ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__Render__control1));

            #line default
            #line hidden
        }

        /// <summary>
        /// Writes the doctype and html tag, the head, then body with the box div and an h3 holding
        /// HeaderText, then the form, then the closing tags.
        /// </summary>
        private void __Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer) {
            object[] __pivs = new object[5];

            #line default
            #line hidden
            __pivs[0] = __w;
            __pivs[1] = "/Pelrobex.IManWebUI.csproj/Setup/MailOAuthSetup.aspx";
            __pivs[2] = 246;
            __pivs[3] = 68;
            __pivs[4] = true;
            __PageInspector_BeginRenderTracing(__pivs);
            
            #line 1 "MailOAuthSetup.aspx"
            __w.Write("\r\n\r\n<!DOCTYPE html>\r\n\r\n<html xmlns=\"http://www.w3.org/1999/xhtml\">\r\n");
            
            #line default
            #line hidden
            object[] __pivs1 = new object[1];

            #line default
            #line hidden
            __pivs1[0] = __w;
            __PageInspector_EndRenderTracing(__pivs1);
            #line 6 "MailOAuthSetup.aspx"
    parameterContainer.Controls[0].RenderControl(__w);
            
            #line default
            #line hidden
            object[] __pivs2 = new object[5];
            __pivs2[0] = __w;
            __pivs2[1] = "/Pelrobex.IManWebUI.csproj/Setup/MailOAuthSetup.aspx";
            __pivs2[2] = 472;
            __pivs2[3] = 65;
            __pivs2[4] = true;
            __PageInspector_BeginRenderTracing(__pivs2);
            
            #line 43 "MailOAuthSetup.aspx"
            __w.Write("\r\n<body>\r\n    <div class=\"connector-auth-form-box\">\r\n        <h3>");
            
            #line default
            #line hidden
            object[] __pivs3 = new object[1];

            #line default
            #line hidden
            __pivs3[0] = __w;
            __PageInspector_EndRenderTracing(__pivs3);
            object[] __pivs4 = new object[5];
            __pivs4[0] = __w;
            __pivs4[1] = "/Pelrobex.IManWebUI.csproj/Setup/MailOAuthSetup.aspx";
            __pivs4[2] = 537;
            __pivs4[3] = 17;
            __pivs4[4] = false;
            __PageInspector_BeginRenderTracing(__pivs4);
            
            #line 45 "MailOAuthSetup.aspx"
            // HeaderText comes from the base class and fills the h3 that heads the box.
            __w.Write(this.HeaderText);
            
            #line default
            #line hidden
            object[] __pivs5 = new object[1];

            #line default
            #line hidden
            __pivs5[0] = __w;
            __PageInspector_EndRenderTracing(__pivs5);
            object[] __pivs6 = new object[5];
            __pivs6[0] = __w;
            __pivs6[1] = "/Pelrobex.IManWebUI.csproj/Setup/MailOAuthSetup.aspx";
            __pivs6[2] = 554;
            __pivs6[3] = 16;
            __pivs6[4] = true;
            __PageInspector_BeginRenderTracing(__pivs6);
            
            #line 45 "MailOAuthSetup.aspx"
            __w.Write(" </h3>\r\n        ");
            
            #line default
            #line hidden
            object[] __pivs7 = new object[1];

            #line default
            #line hidden
            __pivs7[0] = __w;
            __PageInspector_EndRenderTracing(__pivs7);
            #line 46 "MailOAuthSetup.aspx"
    parameterContainer.Controls[1].RenderControl(__w);
            
            #line default
            #line hidden
            object[] __pivs8 = new object[5];
            __pivs8[0] = __w;
            __pivs8[1] = "/Pelrobex.IManWebUI.csproj/Setup/MailOAuthSetup.aspx";
            __pivs8[2] = 2108;
            __pivs8[3] = 32;
            __pivs8[4] = true;
            __PageInspector_BeginRenderTracing(__pivs8);
            
            #line 47 "MailOAuthSetup.aspx"
            __w.Write("\r\n    </div>\r\n</body>\r\n</html>\r\n");
            
            #line default
            #line hidden
            object[] __pivs9 = new object[1];

            #line default
            #line hidden
            __pivs9[0] = __w;
            __PageInspector_EndRenderTracing(__pivs9);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            // The control tree must exist before the file dependencies are attached.
            base.FrameworkInitialize();
            this.__BuildControlTree(this);
            // Adds the shared list built in the constructor, so edits to the page's markup file
            // are tracked for this page.
            this.AddWrappedFileDependencies(setup_mailoauthsetup_aspx.__fileDependencies);
            // Request validation is turned off for this page. Posted values and query strings
            // reach the page code without the built-in check for markup.
            // this.ValidateRequestMode = System.Web.UI.ValidateRequestMode.Disabled; (Mono's System.Web has no ValidateRequestMode; web.config sets validateRequest="false")
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            // Returns a fixed value for this page type; the value does not depend on the instance.
            return -1827589012;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(global::System.Web.HttpContext context) {
            // Passes the request to the base class, which runs the page lifecycle, including
            // FrameworkInitialize and the render delegates.
            base.ProcessRequest(context);
        }
        
        /// <summary>
        /// These three static initializers run once per type; a helper that cannot be found leaves
        /// its field null, and the matching wrapper then does nothing.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");

        private static System.Reflection.MethodInfo __PageInspector_BeginRenderTracingMethod = __PageInspector_LoadHelper("BeginRenderTracing");

        private static System.Reflection.MethodInfo __PageInspector_EndRenderTracingMethod = __PageInspector_LoadHelper("EndRenderTracing");
    }
}
