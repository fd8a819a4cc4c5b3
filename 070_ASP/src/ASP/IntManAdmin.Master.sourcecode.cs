/*
 * Builds the server control tree for the admin master page. FrameworkInitialize calls
 * __BuildControlTree, which asks one builder method per markup element for a control and appends
 * each one, in order, to its parent through IParserAccessor.AddParsedSubObject. Builders for named
 * controls also store the new control in a base-class field such as PageScriptManager,
 * LicenseStatusLabel, MainContentPlaceHolder or form1, so the code-behind can use those fields
 * once the tree exists. Builders that return controls pass each one to
 * __PageInspector_SetTraceData, which forwards it to a tracing helper found by reflection once per
 * type and does nothing when that helper cannot be loaded. If the content page supplies a
 * template, it is placed inside MainContentPlaceHolder; otherwise a whitespace literal fills the
 * placeholder.
 */
#pragma warning disable 1591

namespace ASP {
    
    /// <summary>
    /// Page class built from IntManAdmin.Master; it adds the markup's controls, in document order,
    /// onto the code-behind class Pelrobex.IManWebUI.IntManAdmin, whose fields such as
    /// PageScriptManager and LicenseStatusLabel are filled in here.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class intmanadmin_master : Pelrobex.IManWebUI.IntManAdmin {
        
        /// <summary>
        /// Template the content page supplied for MainContentPlaceHolder. It is refilled from
        /// ContentTemplates when the placeholder is built. When it ends up null, the placeholder
        /// keeps its default whitespace literal instead.
        /// </summary>
        private System.Web.UI.ITemplate __Template_MainContentPlaceHolder;

        /// <summary>
        /// Static, so every instance shares it. The first construction in the application domain
        /// sets it to true, and later constructions leave it unchanged.
        /// </summary>
        private static bool __initialized;

        /// <summary>
        /// Runs before FrameworkInitialize builds any control. It sets the virtual path and
        /// registers the placeholder name, so both are in place when the tree and the content
        /// templates are resolved.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public intmanadmin_master() {
            // Paths starting with '~', such as the favicon Href, resolve against the application
            // root. Relative Href values on the head links resolve against this master's folder,
            // which this path identifies.
            this.AppRelativeVirtualPath = "~/IntManAdmin.Master";
            if ((global::ASP.intmanadmin_master.__initialized == false)) {
                global::ASP.intmanadmin_master.__initialized = true;
            }
            // Tells the owning page which content ID this master accepts. A content page whose
            // Content control names a placeholder not registered here is rejected by the
            // framework.
            this.ContentPlaceHolders.Add("maincontentplaceholder");
        }
        
        /// <summary>
        /// Returns Context.Profile cast to DefaultProfile. A profile object of any other type makes
        /// the cast throw InvalidCastException instead of returning null.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Gives typed access to the running HttpApplication as the site's global_asax class. Like
        /// Profile, this is a direct cast, so it throws if the instance is of another type.
        /// </summary>
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// TemplateInstance.Single means the template is instantiated only once. Controls declared
        /// inside the content can therefore be reached as fields rather than searched for per
        /// instance. The container type given is the base master class.
        /// </summary>
        [global::System.Web.UI.TemplateInstanceAttribute(System.Web.UI.TemplateInstance.Single)]
        [global::System.Web.UI.TemplateContainerAttribute(typeof(Pelrobex.IManWebUI.IntManAdmin))]
        public virtual System.Web.UI.ITemplate Template_MainContentPlaceHolder {
            get {
                return this.__Template_MainContentPlaceHolder;
            }
            // Setting this before the tree is built lasts only while ContentTemplates is null.
            // Otherwise the placeholder builder overwrites the backing field with the
            // ContentTemplates entry, which may be null.
            set {
                this.__Template_MainContentPlaceHolder = value;
            }
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control2() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n<!DOCTYPE html>\r\n<html>\r\n");
            // The trace payload has five slots. Slot 0 holds the control, slot 1 stays null, slots
            // 2 and 3 hold two integers that differ per builder, and slot 4 holds a flag. The flag
            // is true for every LiteralControl in this tree and false for every other control.
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 479;
            parameters[3] = 27;
            parameters[4] = true;
            // Does nothing when the helper method was not resolved, so the page builds and renders
            // the same without the tracing assembly.
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Resolves a public method on the BrowserLink trace helper type by name. Type.GetType with
        /// throwOnError false returns null when the type is not found, and GetMethod returns null
        /// for an unknown name. Callers therefore test the result for null rather than catching
        /// exceptions.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            // The first false asks for null instead of an exception when the type is missing. The
            // second keeps the type-name match case-sensitive.
            System.Type helperType = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((helperType != null)) {
                return helperType.GetMethod(helperName);
            }
            return null;
        }

        /// <summary>
        /// Static initializer, so the lookup runs once when the type is initialized and the result
        /// is shared by all instances and requests. A null result keeps tracing off for the life of
        /// the application domain.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
        
        /// <summary>
        /// Invokes the helper with a null target, as a static call, and passes the array as its
        /// argument list. The array length must match the helper's parameter count, or Invoke
        /// throws TargetParameterCountException.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((global::ASP.intmanadmin_master.__PageInspector_SetTraceDataMethod != null)) {
                global::ASP.intmanadmin_master.__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlTitle __BuildControl__control4() {
            global::System.Web.UI.HtmlControls.HtmlTitle @__ctrl;
            // When the application has registered a WebObjectActivator, for example for dependency
            // injection, the control comes from it; otherwise it is constructed directly. The
            // result is cast without a type check, so the activator must return an HtmlTitle.
            // Every control builder below that uses the activator follows the same rule for its
            // own type.
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.HtmlControls.HtmlTitle)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.HtmlControls.HtmlTitle))));
            }
            else {
                @__ctrl = new global::System.Web.UI.HtmlControls.HtmlTitle();
            }
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 533;
            parameters[3] = 15;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control5() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // Plain markup, so the framework does not rewrite these src paths; the browser
            // resolves them against the requesting page's URL. Because they sit in the head,
            // jQuery is defined before the inline scripts inside the form call jQuery(...) at
            // parse time.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    <script src=\"../jscript/jquery-3.6.1.min.js\" type=\"text/javascript\"> </script>\r\n    <script src=\"../jscript/jquery-migrate-3.4.0.min.js\" type=\"text/javascript\"> </script>\r\n    <script src=\"../jscript/jquery-migrate-1.4.1.min.js\" type=\"text/javascript\"> </script>\r\n    <script src=\"../jscript/bootstrap.min.js\" type=\"text/javascript\"> </script>\r\n    <script src=\"../jscript/ej2.min.js\" type=\"text/javascript\"> </script>\r\n    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 548;
            parameters[3] = 430;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlLink __BuildControl__control6() {
            global::System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.HtmlControls.HtmlLink)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.HtmlControls.HtmlLink))));
            }
            else {
                @__ctrl = new global::System.Web.UI.HtmlControls.HtmlLink();
            }
            @__ctrl.Attributes["rel"] = "stylesheet";
            @__ctrl.Attributes["type"] = "text/css";
            // This Href has no '~'. The link control resolves it against this master's folder when
            // rendering and writes a URL relative to the current request. That differs from the
            // script tags above, whose paths stay as written.
            @__ctrl.Href = "Controls/Embedded/jquery-ui.min.css";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 978;
            parameters[3] = 84;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlLink __BuildControl__control7() {
            global::System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.HtmlControls.HtmlLink)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.HtmlControls.HtmlLink))));
            }
            else {
                @__ctrl = new global::System.Web.UI.HtmlControls.HtmlLink();
            }
            // Marks the link as the site icon. The '~' Href below is rewritten to a client URL
            // when the link renders.
            @__ctrl.Attributes["rel"] = "shortcut icon";
            @__ctrl.Attributes["type"] = "image/x-icon";
            @__ctrl.Href = "~/favicon.ico";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1068;
            parameters[3] = 69;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlLink __BuildControl__control8() {
            global::System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.HtmlControls.HtmlLink)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.HtmlControls.HtmlLink))));
            }
            else {
                @__ctrl = new global::System.Web.UI.HtmlControls.HtmlLink();
            }
            // An absolute URL passes through resolution unchanged, so the browser fetches this
            // stylesheet from the public CDN host rather than from the application.
            @__ctrl.Href = "https://cdnjs.cloudflare.com/ajax/libs/font-awesome/6.5.1/css/all.min.css";
            @__ctrl.Attributes["rel"] = "stylesheet";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1143;
            parameters[3] = 104;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control9() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // The HTML comment is sent to the browser as is, between the CDN stylesheet and the
            // local stylesheets.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n\r\n    <!-- Sidebar and Setup Panel CSS -->\r\n    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1247;
            parameters[3] = 50;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlLink __BuildControl__control10() {
            global::System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.HtmlControls.HtmlLink)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.HtmlControls.HtmlLink))));
            }
            else {
                @__ctrl = new global::System.Web.UI.HtmlControls.HtmlLink();
            }
            // Local stylesheets resolve against the master's folder, like the jQuery UI link. The
            // five links from here on are appended in this order, so on equal specificity the
            // rules in later files win.
            @__ctrl.Href = "css/sidebar.css";
            @__ctrl.Attributes["rel"] = "stylesheet";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1297;
            parameters[3] = 48;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlLink __BuildControl__control11() {
            global::System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.HtmlControls.HtmlLink)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.HtmlControls.HtmlLink))));
            }
            else {
                @__ctrl = new global::System.Web.UI.HtmlControls.HtmlLink();
            }
            @__ctrl.Href = "css/setup-panel.css";
            @__ctrl.Attributes["rel"] = "stylesheet";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1351;
            parameters[3] = 52;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlLink __BuildControl__control12() {
            global::System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.HtmlControls.HtmlLink)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.HtmlControls.HtmlLink))));
            }
            else {
                @__ctrl = new global::System.Web.UI.HtmlControls.HtmlLink();
            }
            @__ctrl.Href = "css/sidebar-menu.css";
            @__ctrl.Attributes["rel"] = "stylesheet";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1409;
            parameters[3] = 53;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlLink __BuildControl__control13() {
            global::System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.HtmlControls.HtmlLink)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.HtmlControls.HtmlLink))));
            }
            else {
                @__ctrl = new global::System.Web.UI.HtmlControls.HtmlLink();
            }
            // Fourth of the five local stylesheets. Its place in the sequence decides which of its
            // rules win on equal specificity against the sidebar files before it and the layout
            // file after it.
            @__ctrl.Href = "css/sidebar-variables.css";
            @__ctrl.Attributes["rel"] = "stylesheet";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1468;
            parameters[3] = 58;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlLink __BuildControl__control14() {
            global::System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.HtmlControls.HtmlLink)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.HtmlControls.HtmlLink))));
            }
            else {
                @__ctrl = new global::System.Web.UI.HtmlControls.HtmlLink();
            }
            // Appended last among the stylesheets, so its rules override the earlier files
            // wherever selectors have equal specificity.
            @__ctrl.Href = "css/layout.css";
            @__ctrl.Attributes["rel"] = "stylesheet";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1532;
            parameters[3] = 47;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlHead __BuildControl__control3() {
            // The head itself is constructed directly with the tag name "head", without the
            // activator check its children use.
            global::System.Web.UI.HtmlControls.HtmlHead @__ctrl = new global::System.Web.UI.HtmlControls.HtmlHead("head");
            global::System.Web.UI.HtmlControls.HtmlTitle __ctrl1 = this.__BuildControl__control4();
            // Each AddParsedSubObject call appends the built child to this head, after the
            // children already added.
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl1);
            global::System.Web.UI.LiteralControl __ctrl2 = this.__BuildControl__control5();
            @__parser.AddParsedSubObject(__ctrl2);
            global::System.Web.UI.HtmlControls.HtmlLink __ctrl3 = this.__BuildControl__control6();
            @__parser.AddParsedSubObject(__ctrl3);
            global::System.Web.UI.HtmlControls.HtmlLink __ctrl4 = this.__BuildControl__control7();
            @__parser.AddParsedSubObject(__ctrl4);
            global::System.Web.UI.HtmlControls.HtmlLink __ctrl5 = this.__BuildControl__control8();
            @__parser.AddParsedSubObject(__ctrl5);
            global::System.Web.UI.LiteralControl __ctrl6 = this.__BuildControl__control9();
            @__parser.AddParsedSubObject(__ctrl6);
            global::System.Web.UI.HtmlControls.HtmlLink __ctrl7 = this.__BuildControl__control10();
            @__parser.AddParsedSubObject(__ctrl7);
            global::System.Web.UI.HtmlControls.HtmlLink __ctrl8 = this.__BuildControl__control11();
            @__parser.AddParsedSubObject(__ctrl8);
            global::System.Web.UI.HtmlControls.HtmlLink __ctrl9 = this.__BuildControl__control12();
            @__parser.AddParsedSubObject(__ctrl9);
            global::System.Web.UI.HtmlControls.HtmlLink __ctrl10 = this.__BuildControl__control13();
            @__parser.AddParsedSubObject(__ctrl10);
            global::System.Web.UI.HtmlControls.HtmlLink __ctrl11 = this.__BuildControl__control14();
            @__parser.AddParsedSubObject(__ctrl11);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 506;
            parameters[3] = 1082;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control15() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // Opens the body and writes an empty popupDiv. Both sit outside the server form, ahead
            // of the scan placeholder.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n<body>\r\n    <div id=\"popupDiv\"></div>\r\n    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1588;
            parameters[3] = 45;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControlScanControlsPlaceHolder() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.PlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            }
            // Assigned to the base-class field before the ID is set, so the code-behind reaches
            // this placeholder through the field once the tree is built.
            this.ScanControlsPlaceHolder = @__ctrl;
            @__ctrl.ID = "ScanControlsPlaceHolder";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1633;
            parameters[3] = 63;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control16() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // Whitespace between the scan placeholder and the form, kept so the rendered markup
            // keeps its line break and indent.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1696;
            parameters[3] = 6;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control17() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // Whitespace that becomes the form's first child, ahead of the ScriptManager.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n        ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1734;
            parameters[3] = 10;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// Embedded resource names must match the full manifest name in the Pelrobex.IManWebUI
        /// assembly, with folders joined by dots; a wrong name fails only when the script is
        /// requested.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.ScriptReference __BuildControl__control20() {
            // A ScriptReference is not a control, so this builder makes no trace call. It only
            // names a resource, and the ScriptManager later loads that resource from the assembly
            // named here.
            global::System.Web.UI.ScriptReference @__ctrl = new global::System.Web.UI.ScriptReference();
            @__ctrl.Name = "Pelrobex.IManWebUI.jscript.commonfunctions.js";
            @__ctrl.Assembly = "Pelrobex.IManWebUI";
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.ScriptReference __BuildControl__control21() {
            global::System.Web.UI.ScriptReference @__ctrl = new global::System.Web.UI.ScriptReference();
            @__ctrl.Name = "Pelrobex.IManWebUI.jscript.ExternProcedures.js";
            @__ctrl.Assembly = "Pelrobex.IManWebUI";
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.ScriptReference __BuildControl__control22() {
            global::System.Web.UI.ScriptReference @__ctrl = new global::System.Web.UI.ScriptReference();
            @__ctrl.Name = "Pelrobex.IManWebUI.jscript.Encoder.js";
            @__ctrl.Assembly = "Pelrobex.IManWebUI";
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.ScriptReference __BuildControl__control23() {
            global::System.Web.UI.ScriptReference @__ctrl = new global::System.Web.UI.ScriptReference();
            // This resource sits under the Workflow.js folder, not jscript. Its dotted name has to
            // mirror that folder path inside the assembly.
            @__ctrl.Name = "Pelrobex.IManWebUI.Workflow.js.WorkflowJSONService.js";
            @__ctrl.Assembly = "Pelrobex.IManWebUI";
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.ScriptReference __BuildControl__control24() {
            global::System.Web.UI.ScriptReference @__ctrl = new global::System.Web.UI.ScriptReference();
            // The inline script in the form calls AsynchronousSessionAuditor.init on document
            // ready. That name has to be defined by the time the ready handler runs, so this
            // reference must stay in the composite.
            @__ctrl.Name = "Pelrobex.IManWebUI.jscript.AsynchronousSessionAuditor.js";
            @__ctrl.Assembly = "Pelrobex.IManWebUI";
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control19(global::System.Web.UI.ScriptReferenceCollection @__ctrl) {
            global::System.Web.UI.ScriptReference __ctrl1;
            __ctrl1 = this.__BuildControl__control20();
            @__ctrl.Add(__ctrl1);
            global::System.Web.UI.ScriptReference __ctrl2;
            __ctrl2 = this.__BuildControl__control21();
            @__ctrl.Add(__ctrl2);
            global::System.Web.UI.ScriptReference __ctrl3;
            __ctrl3 = this.__BuildControl__control22();
            @__ctrl.Add(__ctrl3);
            global::System.Web.UI.ScriptReference __ctrl4;
            __ctrl4 = this.__BuildControl__control23();
            @__ctrl.Add(__ctrl4);
            global::System.Web.UI.ScriptReference __ctrl5;
            __ctrl5 = this.__BuildControl__control24();
            @__ctrl.Add(__ctrl5);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control18(global::System.Web.UI.CompositeScriptReference @__ctrl) {
            this.__BuildControl__control19(@__ctrl.Scripts);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.ScriptManager __BuildControlPageScriptManager() {
            global::System.Web.UI.ScriptManager @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.ScriptManager)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.ScriptManager))));
            }
            else {
                @__ctrl = new global::System.Web.UI.ScriptManager();
            }
            // Stored in the base-class field so the code-behind can register scripts or services
            // on it.
            this.PageScriptManager = @__ctrl;
            @__ctrl.ID = "PageScriptManager";
            // Emits the script references near the start of the form instead of its end. The
            // inline script that follows reads Sys.Browser immediately, so the client framework
            // must already be loaded.
            @__ctrl.LoadScriptsBeforeUI = true;
            // Exposes the page's static web methods to client script through the PageMethods
            // proxy.
            @__ctrl.EnablePageMethods = true;
            // Release forces the non-debug client scripts, whatever the compilation debug setting
            // is.
            @__ctrl.ScriptMode = System.Web.UI.ScriptMode.Release;
            // Sends the current culture's formatting data, so client-side number and date
            // formatting follow the server culture.
            @__ctrl.EnableScriptGlobalization = true;
            // Fills the composite on this same instance before it is returned and appended to the
            // form.
            this.__BuildControl__control18(@__ctrl.CompositeScript);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1744;
            parameters[3] = 1681;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control25() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // On document ready, the session auditor's callback receives an expiry time in
            // milliseconds and converts it to whole minutes. For 192000 ms left, parseInt gives 3,
            // Math.ceil keeps 3, and since that is under 5 the prompt says 4 minutes; OK restarts
            // the session. resizeScreen selects a hard-coded client id, so renaming
            // MainContentPlaceHolder or the content controls changes the rendered id and the
            // selector then matches nothing.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n        <script type=\"text/javascript\">\r\n\r\n            Sys.Browser.WebKit = {};\r\n            if (navigator.userAgent.indexOf(\'WebKit/\') > -1) {\r\n                Sys.Browser.agent = Sys.Browser.WebKit;\r\n                Sys.Browser.version = parseFloat(navigator.userAgent.match(/WebKit\\/(\\d+(\\.\\d+)?)/)[1]);\r\n                Sys.Browser.name = \'WebKit\';\r\n            }\r\n\r\n            jQuery(document).ready(function () {\r\n                resizeScreen();\r\n\r\n                AsynchronousSessionAuditor.init(AsynchronousSessionAuditor.formsAuthAuditKey, function (value) {\r\n                    let minuteExpire = Math.ceil(parseInt((new Date(parseFloat(value)) - new Date()) / 60000));\r\n                    if (minuteExpire < 5) {\r\n                        ++minuteExpire;\r\n                        errorReport.setClientCallback(true, function (clicked) {\r\n                            if (clicked) {\r\n                                AsynchronousSessionAuditor.reinitiateSession();\r\n                            }\r\n                        }, \'\', \'You are about to be logged out in \' + minuteExpire + \' minutes.<br /><br />Press OK to keep your session alive.\', \'Log Out\', \'OK\', \'Cancel\');\r\n                    }\r\n                });\r\n            });\r\n            jQuery(window).resize(function () {\r\n                resizeScreen();\r\n            });\r\n\r\n            //The groupBar control keeps getting height attribute set to zero. \r\n            //This removes the height attribute so it can display.\r\n            function resizeScreen() {\r\n                jQuery(\'#ctl00_MainContentPlaceHolder_TransformGroupBar_GroupBar\').css(\'height\', \'\');\r\n            }\r\n        </script>\r\n\r\n        <div class=\"layout\">\r\n            ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3425;
            parameters[3] = 1715;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control26() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // Opens the main and content divs plus an inner div that wraps the license label. The
            // next literal closes that inner div only.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n\r\n            <div class=\"main\">\r\n                <div class=\"content\">\r\n                    <div>\r\n                        ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 5260;
            parameters[3] = 126;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Label __BuildControlLicenseStatusLabel() {
            global::System.Web.UI.WebControls.Label @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            this.LicenseStatusLabel = @__ctrl;
            // Applies the page's StyleSheetTheme skin before the markup properties are set, so the
            // CssClass assigned next overrides any skin value. Page here is the content page using
            // this master.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LicenseStatusLabel";
            @__ctrl.CssClass = "license-status";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 5386;
            parameters[3] = 78;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control27() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // Closes the label's wrapper div, leaving the content and main divs open for the
            // placeholder.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    </div>\r\n                    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 5464;
            parameters[3] = 50;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control28() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // Default placeholder content, whitespace only. It is used only when no template was
            // found for the placeholder.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 5581;
            parameters[3] = 22;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.ContentPlaceHolder __BuildControlMainContentPlaceHolder() {
            global::System.Web.UI.WebControls.ContentPlaceHolder @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.ContentPlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.ContentPlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.ContentPlaceHolder();
            }
            this.MainContentPlaceHolder = @__ctrl;
            @__ctrl.ID = "MainContentPlaceHolder";
            // When ContentTemplates is non-null, the lookup replaces the backing field. A content
            // page with no Content for this ID yields null, so the default branch is taken.
            if ((this.ContentTemplates != null)) {
                this.__Template_MainContentPlaceHolder = ((global::System.Web.UI.ITemplate)(this.ContentTemplates["MainContentPlaceHolder"]));
            }
            if ((this.__Template_MainContentPlaceHolder != null)) {
                // Instantiates the content page's template inside this placeholder, so the content
                // controls become its children and render between the license block and the
                // closing divs.
                this.InstantiateInContentPlaceHolder(@__ctrl, this.__Template_MainContentPlaceHolder);
            }
            else {
                global::System.Web.UI.LiteralControl __ctrl1;
                __ctrl1 = this.__BuildControl__control28();
                global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
                @__parser.AddParsedSubObject(__ctrl1);
            }
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 5514;
            parameters[3] = 114;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control29() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // Closes the content, main and layout divs, then registers a global jQuery ajaxError
            // handler. A 401 response sends the browser to the root-absolute /login path, with
            // prompt=login and the current URL percent-encoded as returnUrl. It navigates
            // window.top, so a page shown inside a frame replaces the whole window. Only jQuery
            // AJAX calls fire this handler.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <script type=\"text/javascript\">\r\n            $(document).ajaxError(function (event, jqxhr) {\r\n                if (jqxhr.status === 401) {\r\n\r\n                    var currentUrl = encodeURIComponent(window.location.href);\r\n                    var loginUrl = \'/login?prompt=login&returnUrl=\' + currentUrl;\r\n\r\n                    // Exit iframe and redirect\r\n                    if (window.top) {\r\n                        window.top.location.href = loginUrl;\r\n                    } else {\r\n                        window.location.href = loginUrl;\r\n                    }\r\n                }\r\n            });\r\n        </script>\r\n    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 5628;
            parameters[3] = 696;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlForm __BuildControlform1() {
            global::System.Web.UI.HtmlControls.HtmlForm @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.HtmlControls.HtmlForm)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.HtmlControls.HtmlForm))));
            }
            else {
                @__ctrl = new global::System.Web.UI.HtmlControls.HtmlForm();
            }
            // Stored in the form1 field so the code-behind can reach the form, for example to
            // change its attributes.
            this.form1 = @__ctrl;
            @__ctrl.ID = "form1";
            global::System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = this.__BuildControl__control17();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl1);
            global::System.Web.UI.ScriptManager __ctrl2;
            __ctrl2 = this.__BuildControlPageScriptManager();
            @__parser.AddParsedSubObject(__ctrl2);
            global::System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = this.__BuildControl__control25();
            @__parser.AddParsedSubObject(__ctrl3);
            global::System.Web.UI.LiteralControl __ctrl4;
            __ctrl4 = this.__BuildControl__control26();
            @__parser.AddParsedSubObject(__ctrl4);
            global::System.Web.UI.WebControls.Label __ctrl5;
            __ctrl5 = this.__BuildControlLicenseStatusLabel();
            @__parser.AddParsedSubObject(__ctrl5);
            global::System.Web.UI.LiteralControl __ctrl6;
            __ctrl6 = this.__BuildControl__control27();
            @__parser.AddParsedSubObject(__ctrl6);
            global::System.Web.UI.WebControls.ContentPlaceHolder __ctrl7;
            __ctrl7 = this.__BuildControlMainContentPlaceHolder();
            @__parser.AddParsedSubObject(__ctrl7);
            global::System.Web.UI.LiteralControl __ctrl8;
            __ctrl8 = this.__BuildControl__control29();
            @__parser.AddParsedSubObject(__ctrl8);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1702;
            parameters[3] = 4629;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control30() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // The HTML comment sits after the form and before the closing tags, and is sent to the
            // browser as is.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n\r\n    <!-- Sidebar JavaScript -->\r\n    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 6331;
            parameters[3] = 41;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control31() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // Closing body and html tags. This is the last child appended, so it renders after
            // everything else.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n</body>\r\n</html>");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 8446;
            parameters[3] = 18;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(global::ASP.intmanadmin_master @__ctrl) {
            global::System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = this.__BuildControl__control2();
            // The accessor is the master itself, so every object added here becomes a direct child
            // of the master control.
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl1);
            global::System.Web.UI.HtmlControls.HtmlHead __ctrl2;
            __ctrl2 = this.__BuildControl__control3();
            @__parser.AddParsedSubObject(__ctrl2);
            global::System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = this.__BuildControl__control15();
            @__parser.AddParsedSubObject(__ctrl3);
            global::System.Web.UI.WebControls.PlaceHolder __ctrl4;
            __ctrl4 = this.__BuildControlScanControlsPlaceHolder();
            @__parser.AddParsedSubObject(__ctrl4);
            global::System.Web.UI.LiteralControl __ctrl5;
            __ctrl5 = this.__BuildControl__control16();
            @__parser.AddParsedSubObject(__ctrl5);
            global::System.Web.UI.HtmlControls.HtmlForm __ctrl6;
            __ctrl6 = this.__BuildControlform1();
            @__parser.AddParsedSubObject(__ctrl6);
            global::System.Web.UI.LiteralControl __ctrl7;
            __ctrl7 = this.__BuildControl__control30();
            @__parser.AddParsedSubObject(__ctrl7);
            global::System.Web.UI.LiteralControl __ctrl8;
            __ctrl8 = this.__BuildControl__control31();
            @__parser.AddParsedSubObject(__ctrl8);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.__BuildControlTree(this);
        }
    }
}
