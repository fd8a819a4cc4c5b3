/*
 * Builds the page class for a page that derives from TestPage, requires session state and serves
 * requests as an HTTP handler. FrameworkInitialize first sets the culture and then assembles the
 * markup in order: a doctype literal, a head holding a title, a stylesheet link and script tags,
 * the body opening, the form, and the closing tags. After the tree is built it registers the
 * page's own markup file as a dependency. The form holds a ScriptManager and the FldDisplay
 * placeholder, and both, like the form, are stored in inherited fields. Every built control is
 * handed to the same optional tracing helper that does nothing when its type is absent.
 */
namespace ASP {
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using Pelrobex.IManWebUI;
    
    
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class testpage_aspx : Pelrobex.IManWebUI.TestPage, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// Static flag that limits the dependency computation to the first construction of this
        /// page type.
        /// </summary>
        private static bool @__initialized;

        /// <summary>
        /// Wrapped file dependencies computed once in the constructor and reused by every instance
        /// in FrameworkInitialize.
        /// </summary>
        private static object @__fileDependencies;

        /// <summary>
        /// Resolved once, when the type initializes. When null, every trace call is skipped.
        /// </summary>
        private static System.Reflection.MethodInfo @__PageInspector_SetTraceDataMethod = @__PageInspector_LoadHelper("SetTraceData");

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public testpage_aspx() {
            // Sets the app-relative path that this page uses when the runtime resolves "~/" and
            // relative URLs.
            this.AppRelativeVirtualPath = "~/TestPage.aspx";
            if ((global::ASP.testpage_aspx.@__initialized == false)) {
                string[] dependencies;
                // The array has a single entry: the page's own markup path.
                dependencies = new string[1];
                dependencies[0] = "~/TestPage.aspx";
                // Wraps the paths into the form that AddWrappedFileDependencies expects.
                // FrameworkInitialize then adds them to each request's response.
                global::ASP.testpage_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.testpage_aspx.@__initialized = true;
            }
            // Runs on every construction, outside the one-time guard. ScriptTimeout is in seconds,
            // so 30000000 allows about 347 days per request.
            this.Server.ScriptTimeout = 30000000;
        }
        
        /// <summary>
        /// Direct cast of the context's profile. A non-null profile of another type throws
        /// InvalidCastException.
        /// </summary>
        protected ProfileCommon Profile {
            get {
                return ((ProfileCommon)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Direct cast of the running application instance to global_asax. Any other non-null type
        /// throws InvalidCastException.
        /// </summary>
        protected global_asax ApplicationInstance {
            get {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Opening markup emitted before the server-side head: a newline, the doctype and the html
        /// start tag.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl @__BuildControl__control2() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n<!DOCTYPE html>\r\n<html>\r\n    ");
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    119,
                    31,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// Returns null when the tracing type cannot be found, and also when it has no public
        /// method with the given name.
        /// </summary>
        private static System.Reflection.MethodInfo @__PageInspector_LoadHelper(string @helperName) {
            System.Type t = System.Type.GetType(@"Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
            if ((t != null)) {
                return t.GetMethod(@helperName);
            }
            return null;
        }

        /// <summary>
        /// Calls the helper statically with the supplied argument array, and only when the lookup
        /// succeeded.
        /// </summary>
        private void @__PageInspector_SetTraceData(object[] @parameters) {
            if ((global::ASP.testpage_aspx.@__PageInspector_SetTraceDataMethod != null)) {
                global::ASP.testpage_aspx.@__PageInspector_SetTraceDataMethod.Invoke(null, @parameters);
            }
        }
        
        /// <summary>
        /// Creates the title element without text, so the title stays empty unless it is set
        /// elsewhere.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.HtmlControls.HtmlTitle @__BuildControl__control4() {
            System.Web.UI.HtmlControls.HtmlTitle @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.HtmlControls.HtmlTitle)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.HtmlControls.HtmlTitle))));
            }
            else {
                @__ctrl = new System.Web.UI.HtmlControls.HtmlTitle();
            }
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    181,
                    15,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Stylesheet link. The href is relative to the page, and type and rel are written as raw
        /// attributes through IAttributeAccessor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.HtmlControls.HtmlLink @__BuildControl__control5() {
            System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.HtmlControls.HtmlLink)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.HtmlControls.HtmlLink))));
            }
            else {
                @__ctrl = new System.Web.UI.HtmlControls.HtmlLink();
            }
            @__ctrl.Href = "css/IntManWebSite.css";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("type", "text/css");
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("rel", "stylesheet");
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    206,
                    70,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Literal script block emitted verbatim in the head. It loads a jQuery file, defines
        /// select(), and on document ready calls validate on '#form1'. That selector matches the
        /// form ID set below because the form sits directly on the page, so renaming the form
        /// breaks the selector. Encoder.js is included as a static tag, and the embedded HTML
        /// comments give the reason.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl @__BuildControl__control6() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n\r\n        <script type=\"text/javascript\" language=\"javascript\" src=\"jscript/jquery-1.4.2.min.js\"> </script>\r\n\r\n        <script type='text/javascript'>\r\n\r\n            function select() {\r\n                var dtpick = $jq(\"#JQUiDatePicker\");\r\n                alert(dtpick.datepicker('getDate'));\r\n            }\r\n\r\n            jQuery(document).ready(function() {\r\n                jQuery('#form1').validate({\r\n                    debug: true,\r\n                    messages: {\r\n                        validFormatDatepicker: 'Please enter a valid date (dd/MM/yyyy)'\r\n                    }\r\n                });\r\n            });\r\n\r\n        </script>\r\n\r\n        <script type=\"text/javascript\" language=\"javascript\" src=\"ExternProcedures.js\"> </script>\r\n\r\n        <!-- The following script is needed by the DynamicListBox control when Html Code is allowed in the contents -->\r\n        <!-- For some reason if the code is registered through the RegisterClientScript method, a syntax error is generated when the page is loaded. -->\r\n\r\n        <script type=\"text/javascript\" language=\"javascript\" src=\"jscript/Encoder.js\"> </script>\r\n\r\n    ");
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    276,
                    1130,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the head element. The title, the link and the script literal are added in that
        /// order, which is the order they render.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.HtmlControls.HtmlHead @__BuildControl__control3() {
            System.Web.UI.HtmlControls.HtmlHead @__ctrl;
            @__ctrl = new System.Web.UI.HtmlControls.HtmlHead("head");
            System.Web.UI.HtmlControls.HtmlTitle @__ctrl4;
            @__ctrl4 = this.@__BuildControl__control4();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl4);
            System.Web.UI.HtmlControls.HtmlLink @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control5();
            @__parser.AddParsedSubObject(@__ctrl5);
            System.Web.UI.LiteralControl @__ctrl6;
            @__ctrl6 = this.@__BuildControl__control6();
            @__parser.AddParsedSubObject(@__ctrl6);
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    150,
                    1263,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the head and opens the body.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl @__BuildControl__control7() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n    <body>\r\n        ");
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    1413,
                    22,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Whitespace emitted before the ScriptManager inside the form.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl @__BuildControl__control8() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n            ");
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    1467,
                    14,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the page's ScriptManager. An UpdatePanel on the page, such as the one in the
        /// selector control, needs a ScriptManager to render.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.ScriptManager @__BuildControlScriptMgr() {
            System.Web.UI.ScriptManager @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.ScriptManager)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.ScriptManager))));
            }
            else {
                @__ctrl = new System.Web.UI.ScriptManager();
            }
            this.ScriptMgr = @__ctrl;
            @__ctrl.ID = "ScriptMgr";
            // Script references are rendered before the page's UI markup rather than at the end of
            // the form.
            @__ctrl.LoadScriptsBeforeUI = true;
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    1481,
                    165,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl @__BuildControl__control9() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n            ");
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    1646,
                    14,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Emits a line break between the ScriptManager and the placeholder.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl @__BuildControl__control10() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n            <br />\r\n            ");
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    3154,
                    34,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// The placeholder starts with no children. Anything shown in it must be added to its
        /// Controls collection at run time, and it is reached through the inherited FldDisplay
        /// field.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.PlaceHolder @__BuildControlFldDisplay() {
            System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.PlaceHolder)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.PlaceHolder();
            }
            this.FldDisplay = @__ctrl;
            @__ctrl.ID = "FldDisplay";
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    3188,
                    66,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl @__BuildControl__control11() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n            ");
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    3254,
                    14,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl @__BuildControl__control12() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n        ");
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    6316,
                    10,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the server form and stores it in the inherited form1 field. A ScriptManager must
        /// sit inside a server form, so it is added as a child here.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.HtmlControls.HtmlForm @__BuildControlform1() {
            System.Web.UI.HtmlControls.HtmlForm @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.HtmlControls.HtmlForm)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.HtmlControls.HtmlForm))));
            }
            else {
                @__ctrl = new System.Web.UI.HtmlControls.HtmlForm();
            }
            this.form1 = @__ctrl;
            @__ctrl.ID = "form1";
            // Children are added in render order: whitespace, ScriptManager, whitespace, line
            // break, placeholder, and then two whitespace literals.
            System.Web.UI.LiteralControl @__ctrl8;
            @__ctrl8 = this.@__BuildControl__control8();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl8);
            System.Web.UI.ScriptManager @__ctrl9;
            @__ctrl9 = this.@__BuildControlScriptMgr();
            @__parser.AddParsedSubObject(@__ctrl9);
            System.Web.UI.LiteralControl @__ctrl10;
            @__ctrl10 = this.@__BuildControl__control9();
            @__parser.AddParsedSubObject(@__ctrl10);
            System.Web.UI.LiteralControl @__ctrl11;
            @__ctrl11 = this.@__BuildControl__control10();
            @__parser.AddParsedSubObject(@__ctrl11);
            System.Web.UI.WebControls.PlaceHolder @__ctrl12;
            @__ctrl12 = this.@__BuildControlFldDisplay();
            @__parser.AddParsedSubObject(@__ctrl12);
            System.Web.UI.LiteralControl @__ctrl13;
            @__ctrl13 = this.@__BuildControl__control11();
            @__parser.AddParsedSubObject(@__ctrl13);
            System.Web.UI.LiteralControl @__ctrl14;
            @__ctrl14 = this.@__BuildControl__control12();
            @__parser.AddParsedSubObject(@__ctrl14);
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    1435,
                    4898,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the body and html elements. This is the last child of the page.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl @__BuildControl__control13() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n    </body>\r\n</html>");
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    6333,
                    22,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.testpage_aspx @__ctrl) {
            // Applies the culture before any control is created, so everything built afterwards
            // runs under it.
            this.InitializeCulture();
            System.Web.UI.LiteralControl @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control2();
            // The five top-level pieces are added to the page in document order.
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.HtmlControls.HtmlHead @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control3();
            @__parser.AddParsedSubObject(@__ctrl3);
            System.Web.UI.LiteralControl @__ctrl4;
            @__ctrl4 = this.@__BuildControl__control7();
            @__parser.AddParsedSubObject(@__ctrl4);
            System.Web.UI.HtmlControls.HtmlForm @__ctrl5;
            @__ctrl5 = this.@__BuildControlform1();
            @__parser.AddParsedSubObject(@__ctrl5);
            System.Web.UI.LiteralControl @__ctrl6;
            @__ctrl6 = this.@__BuildControl__control13();
            @__parser.AddParsedSubObject(@__ctrl6);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
            // Runs after the tree is built and adds the dependencies that the first constructor
            // stored.
            this.AddWrappedFileDependencies(global::ASP.testpage_aspx.@__fileDependencies);
            // Request validation is turned off for this page. Posted values that contain markup
            // are then accepted without the runtime rejecting them.
            // this.ValidateRequestMode = System.Web.UI.ValidateRequestMode.Disabled; (Mono's System.Web has no ValidateRequestMode; web.config sets validateRequest="false")
        }
        
        /// <summary>
        /// Returns a constant, so every instance of this page type reports the same hash.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return -183463810;
        }
        
        /// <summary>
        /// The IHttpHandler entry point. It passes the request straight to the base page's
        /// processing.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
