/*
 * Renders a standalone HTML page, with no master, whose form contains an AJAX ScriptManager
 * followed by a FormViewer user control inside a div. Control-building methods each create one
 * control, store it in the inherited member of the same name where there is one, and return it to
 * the caller, which adds it to its parent in markup order. BuildControlTree assembles the doctype
 * and html literals, the head and the form, and FrameworkInitialize runs it, adds the page's two
 * file dependencies and enables request validation. The constructor fills the dependency list once
 * for the whole process.
 */
namespace ASP {
    using Pelrobex.IManWebUI.Workflow;
    
    
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class workflow_formviewerpage_aspx : global::Pelrobex.IManWebUI.Workflow.FormViewerPage, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        private static bool @__initialized;

        /// <summary>
        /// Shared by every instance once built; the guard flag keeps the constructor from
        /// rebuilding it.
        /// </summary>
        private static object @__fileDependencies;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public workflow_formviewerpage_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Workflow/FormViewerPage.aspx";
            if ((global::ASP.workflow_formviewerpage_aspx.@__initialized == false)) {
                // Only the page and the FormViewer control are listed, because this page names no
                // master file.
                dependencies = new string[2];
                dependencies[0] = "~/Workflow/FormViewerPage.aspx";
                dependencies[1] = "~/Workflow/FormViewer.ascx";
                global::ASP.workflow_formviewerpage_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.workflow_formviewerpage_aspx.@__initialized = true;
            }
            // ScriptTimeout is in seconds; 30000000 is about 347 days.
            this.Server.ScriptTimeout = 30000000;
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
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlTitle @__BuildControl__control3() {
            global::System.Web.UI.HtmlControls.HtmlTitle @__ctrl;
            @__ctrl = new global::System.Web.UI.HtmlControls.HtmlTitle();
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlHead @__BuildControl__control2() {
            global::System.Web.UI.HtmlControls.HtmlHead @__ctrl;
            // The head element is created under the tag name head and gets the title as its only
            // child.
            @__ctrl = new global::System.Web.UI.HtmlControls.HtmlHead("head");
            global::System.Web.UI.HtmlControls.HtmlTitle __ctrl1;
            __ctrl1 = this.@__BuildControl__control3();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl1);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.ScriptManager @__BuildControlScriptManager1() {
            global::System.Web.UI.ScriptManager @__ctrl;
            @__ctrl = new global::System.Web.UI.ScriptManager();
            this.ScriptManager1 = @__ctrl;
            @__ctrl.ID = "ScriptManager1";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private workflow_formviewer_ascx @__BuildControlFormViewer() {
            workflow_formviewer_ascx @__ctrl;
            @__ctrl = new workflow_formviewer_ascx();
            this.FormViewer = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "FormViewer";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlForm @__BuildControlform1() {
            global::System.Web.UI.HtmlControls.HtmlForm @__ctrl;
            @__ctrl = new global::System.Web.UI.HtmlControls.HtmlForm();
            // Assigned before children are added so the inherited form1 member refers to the same
            // form that holds them.
            this.form1 = @__ctrl;
            @__ctrl.ID = "form1";
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n            "));
            global::System.Web.UI.ScriptManager __ctrl1;
            // The ScriptManager is added ahead of the FormViewer because AJAX-enabled controls
            // need a ScriptManager earlier on the page; swapping these two calls would break that
            // order.
            __ctrl1 = this.@__BuildControlScriptManager1();
            @__parser.AddParsedSubObject(__ctrl1);
            // The literal opens a div that the literal after the FormViewer closes, so the viewer
            // sits inside it.
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n            <div>\r\n                "));
            workflow_formviewer_ascx __ctrl2;
            __ctrl2 = this.@__BuildControlFormViewer();
            @__parser.AddParsedSubObject(__ctrl2);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n            </div>\r\n        "));
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.workflow_formviewerpage_aspx @__ctrl) {
            // Culture is set up before any child control is created, so controls built below see
            // the request's culture.
            this.InitializeCulture();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // The doctype and opening html tag are written as plain literals before the head
            // control, so they appear first in the output.
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n<!DOCTYPE html>\r\n<html>\r\n    "));
            global::System.Web.UI.HtmlControls.HtmlHead __ctrl1;
            __ctrl1 = this.@__BuildControl__control2();
            @__parser.AddParsedSubObject(__ctrl1);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n    <body>\r\n        "));
            global::System.Web.UI.HtmlControls.HtmlForm __ctrl2;
            __ctrl2 = this.@__BuildControlform1();
            @__parser.AddParsedSubObject(__ctrl2);
            // Closes the body and html tags opened in the earlier literals; the form sits between
            // them.
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n    </body>\r\n</html>"));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // Builds the whole tree first, then attaches the file dependencies recorded by the
            // first instance's constructor.
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.workflow_formviewerpage_aspx.@__fileDependencies);
            // Request validation is turned on after the tree is built, before any request values
            // are read by page code.
            this.Request.ValidateInput();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            // Returns a fixed constant for this page type instead of computing a hash at run time.
            return 2087574094;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(global::System.Web.HttpContext context) {
            // Passes straight to the base handler; this override adds nothing beyond making the
            // method part of this class.
            base.ProcessRequest(context);
        }
    }
}
