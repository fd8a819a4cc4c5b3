/*
 * Builds the standalone page at ~/Test/TestForm.aspx on top of TestForm. It has no master page and
 * no string resource, so the whole HTML document, from the doctype to the closing html tag, comes
 * from literal text and controls created here. The head holds an empty title and five stylesheet
 * links. The body holds ScanControlsPlaceHolder and then form1, which contains a ScriptManager
 * loading six scripts and the DocumentViewer user control. The first instance records the page and
 * the viewer control as dependencies; FrameworkInitialize builds the tree, adds those dependencies
 * and enables request validation.
 */
namespace ASP {
    using Pelrobex.IManWebUI;
    using Pelrobex.IManWebUI.Test;
    using System.Text;
    using System.Web;
    using System.Web.Caching;
    using System.Web.DynamicData;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.WebControls.WebParts;
    using Trirand.Web.UI.WebControls;
    using System.Web.UI;
    using System.Data.SqlClient;
    using IManWeb;
    using IManUtils;
    
    
    /// <summary>
    /// Page handler with read-write session access; its control fields form1,
    /// ScanControlsPlaceHolder, PageScriptManager and Viewer are inherited and filled by the build
    /// methods below.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class test_testform_aspx : Pelrobex.IManWebUI.Test.TestForm, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// First-instance guard; there is no string resource field, because no literal on this page
        /// is read from a resource.
        /// </summary>
        private static bool @__initialized;
        
        private static object @__fileDependencies;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public @test_testform_aspx() {
            this.AppRelativeVirtualPath = "~/Test/TestForm.aspx";
            if ((global::ASP.test_testform_aspx.@__initialized == false)) {
                // Two dependencies: the page file and the DocumentViewer user control placed in
                // the form.
                string[] dependencies;
                dependencies = new string[2];
                dependencies[0] = "~/Test/TestForm.aspx";
                dependencies[1] = "~/Workflow/DocumentViewer.ascx";
                global::ASP.test_testform_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.test_testform_aspx.@__initialized = true;
            }
            // Script timeout in seconds, set on every instance.
            this.Server.ScriptTimeout = 30000000;
        }
        
        /// <summary>
        /// The cast throws InvalidCastException for a profile of another type; null stays null.
        /// </summary>
        protected ProfileCommon Profile {
            get {
                return ((ProfileCommon)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Application instance cast to global_asax, with the same cast rule.
        /// </summary>
        protected global_asax ApplicationInstance {
            get {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Title control with no text of its own; it is added to the head but not kept in any
        /// field.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.HtmlControls.HtmlTitle @__BuildControl__control3() {
            System.Web.UI.HtmlControls.HtmlTitle @__ctrl;
            @__ctrl = new System.Web.UI.HtmlControls.HtmlTitle();
            return @__ctrl;
        }
        
        /// <summary>
        /// Site stylesheet link. HtmlLink exposes Href as a property, but type and rel have no
        /// properties, so they are written through IAttributeAccessor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.HtmlControls.HtmlLink @__BuildControl__control4() {
            System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            @__ctrl = new System.Web.UI.HtmlControls.HtmlLink();
            // The ../ prefix steps from the page's Test folder up to the application root.
            @__ctrl.Href = "../css/IntManWebSite.css";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("type", "text/css");
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("rel", "stylesheet");
            return @__ctrl;
        }
        
        /// <summary>
        /// jQuery UI stylesheet, reached from the Test folder through the Controls/Embedded path.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.HtmlControls.HtmlLink @__BuildControl__control5() {
            System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            @__ctrl = new System.Web.UI.HtmlControls.HtmlLink();
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("rel", "stylesheet");
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("type", "text/css");
            @__ctrl.Href = "../Controls/Embedded/jquery-ui.css";
            return @__ctrl;
        }
        
        /// <summary>
        /// Context menu stylesheet from the Workflow folder.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.HtmlControls.HtmlLink @__BuildControl__control6() {
            System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            @__ctrl = new System.Web.UI.HtmlControls.HtmlLink();
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("rel", "stylesheet");
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("type", "text/css");
            @__ctrl.Href = "../Workflow/jquery.contextMenu.css";
            return @__ctrl;
        }
        
        /// <summary>
        /// Workflow stylesheet, also taken from the Workflow folder.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.HtmlControls.HtmlLink @__BuildControl__control7() {
            System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            @__ctrl = new System.Web.UI.HtmlControls.HtmlLink();
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("rel", "stylesheet");
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("type", "text/css");
            @__ctrl.Href = "../Workflow/workflow.css";
            return @__ctrl;
        }
        
        /// <summary>
        /// jqGrid stylesheet; it is the only link that also sets media="screen", so browsers apply
        /// it only to screen output.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.HtmlControls.HtmlLink @__BuildControl__control8() {
            System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            @__ctrl = new System.Web.UI.HtmlControls.HtmlLink();
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("rel", "stylesheet");
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("type", "text/css");
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("media", "screen");
            @__ctrl.Href = "../css/ui.jqgrid.css";
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the head element ("head" is the tag name passed to the constructor). It adds the
        /// title and the five links in this order, which is the order they render, so a later
        /// stylesheet wins over an earlier one for equally specific rules.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.HtmlControls.HtmlHead @__BuildControl__control2() {
            System.Web.UI.HtmlControls.HtmlHead @__ctrl;
            @__ctrl = new System.Web.UI.HtmlControls.HtmlHead("head");
            System.Web.UI.HtmlControls.HtmlTitle @__ctrl1 = this.@__BuildControl__control3();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.HtmlControls.HtmlLink @__ctrl2 = this.@__BuildControl__control4();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.HtmlControls.HtmlLink @__ctrl3 = this.@__BuildControl__control5();
            @__parser.AddParsedSubObject(@__ctrl3);
            System.Web.UI.HtmlControls.HtmlLink @__ctrl4 = this.@__BuildControl__control6();
            @__parser.AddParsedSubObject(@__ctrl4);
            System.Web.UI.HtmlControls.HtmlLink @__ctrl5 = this.@__BuildControl__control7();
            @__parser.AddParsedSubObject(@__ctrl5);
            System.Web.UI.HtmlControls.HtmlLink @__ctrl6 = this.@__BuildControl__control8();
            @__parser.AddParsedSubObject(@__ctrl6);
            return @__ctrl;
        }
        
        /// <summary>
        /// Placeholder kept in ScanControlsPlaceHolder. It sits in the body before form1, so
        /// anything added to it at runtime renders outside the form.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.PlaceHolder @__BuildControlScanControlsPlaceHolder() {
            System.Web.UI.WebControls.PlaceHolder @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.PlaceHolder();
            this.ScanControlsPlaceHolder = @__ctrl;
            @__ctrl.ID = "ScanControlsPlaceHolder";
            return @__ctrl;
        }
        
        /// <summary>
        /// Script references; the ~ marks each path as application-relative, and ScriptManager
        /// resolves it when it writes the script tag.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.ScriptReference @__BuildControl__control10() {
            System.Web.UI.ScriptReference @__ctrl;
            @__ctrl = new System.Web.UI.ScriptReference();
            @__ctrl.Path = "~/jscript/grid.locale-en.js";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.ScriptReference @__BuildControl__control11() {
            System.Web.UI.ScriptReference @__ctrl;
            @__ctrl = new System.Web.UI.ScriptReference();
            @__ctrl.Path = "~/jscript/jquery.jqGrid.min.js";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.ScriptReference @__BuildControl__control12() {
            System.Web.UI.ScriptReference @__ctrl;
            @__ctrl = new System.Web.UI.ScriptReference();
            @__ctrl.Path = "~/jscript/commonfunctions.js";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.ScriptReference @__BuildControl__control13() {
            System.Web.UI.ScriptReference @__ctrl;
            @__ctrl = new System.Web.UI.ScriptReference();
            @__ctrl.Path = "~/ExternProcedures.js";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.ScriptReference @__BuildControl__control14() {
            System.Web.UI.ScriptReference @__ctrl;
            @__ctrl = new System.Web.UI.ScriptReference();
            @__ctrl.Path = "~/jscript/Encoder.js";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.ScriptReference @__BuildControl__control15() {
            System.Web.UI.ScriptReference @__ctrl;
            @__ctrl = new System.Web.UI.ScriptReference();
            @__ctrl.Path = "~/Workflow/js/WorkflowJSONService.js";
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills the ScriptManager's Scripts collection. References are emitted in collection
        /// order, so grid.locale-en.js loads before jquery.jqGrid.min.js, and the shared and
        /// workflow scripts load after both.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control9(System.Web.UI.ScriptReferenceCollection @__ctrl) {
            System.Web.UI.ScriptReference @__ctrl1 = this.@__BuildControl__control10();
            @__ctrl.Add(@__ctrl1);
            System.Web.UI.ScriptReference @__ctrl2 = this.@__BuildControl__control11();
            @__ctrl.Add(@__ctrl2);
            System.Web.UI.ScriptReference @__ctrl3 = this.@__BuildControl__control12();
            @__ctrl.Add(@__ctrl3);
            System.Web.UI.ScriptReference @__ctrl4 = this.@__BuildControl__control13();
            @__ctrl.Add(@__ctrl4);
            System.Web.UI.ScriptReference @__ctrl5 = this.@__BuildControl__control14();
            @__ctrl.Add(@__ctrl5);
            System.Web.UI.ScriptReference @__ctrl6 = this.@__BuildControl__control15();
            @__ctrl.Add(@__ctrl6);
        }
        
        /// <summary>
        /// ScriptManager kept in PageScriptManager, configured before its script list is filled.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.ScriptManager @__BuildControlPageScriptManager() {
            System.Web.UI.ScriptManager @__ctrl;
            @__ctrl = new System.Web.UI.ScriptManager();
            this.PageScriptManager = @__ctrl;
            @__ctrl.ID = "PageScriptManager";
            // Makes the page's static web methods callable from browser script through a client
            // proxy.
            @__ctrl.EnablePageMethods = true;
            // Writes the script references ahead of the page's form content rather than at the end
            // of the form, so the scripts are loaded before the UI they act on.
            @__ctrl.LoadScriptsBeforeUI = true;
            // Release mode serves the release versions of the framework scripts, whatever the
            // debug setting.
            @__ctrl.ScriptMode = System.Web.UI.ScriptMode.Release;
            // The Scripts collection is filled in place after the settings above.
            this.@__BuildControl__control9(@__ctrl.Scripts);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the DocumentViewer user control, stores it in Viewer and initializes it against
        /// this page. Both document permissions are set to true before the control joins the form.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private workflow_documentviewer_ascx @__BuildControlViewer() {
            workflow_documentviewer_ascx @__ctrl;
            @__ctrl = new workflow_documentviewer_ascx();
            this.Viewer = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "Viewer";
            @__ctrl.CanAttachDocuments = true;
            @__ctrl.CanDeleteDocuments = true;
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds form1 and stores it in the form1 field. The ScriptManager comes first, because
        /// ASP.NET AJAX needs it inside a server form and ahead of any control that uses it. The
        /// viewer follows in its own div.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.HtmlControls.HtmlForm @__BuildControlform1() {
            System.Web.UI.HtmlControls.HtmlForm @__ctrl;
            @__ctrl = new System.Web.UI.HtmlControls.HtmlForm();
            this.form1 = @__ctrl;
            @__ctrl.ID = "form1";
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            "));
            System.Web.UI.ScriptManager @__ctrl1 = this.@__BuildControlPageScriptManager();
            @__parser.AddParsedSubObject(@__ctrl1);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n\r\n            <div>\r\n                "));
            workflow_documentviewer_ascx @__ctrl2 = this.@__BuildControlViewer();
            @__parser.AddParsedSubObject(@__ctrl2);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            </div>\r\n        "));
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the whole document directly on the page in order: doctype and opening html, head,
        /// body with the placeholder and form1, then the closing tags. InitializeCulture runs
        /// first, before any control is created.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.test_testform_aspx @__ctrl) {
            this.InitializeCulture();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n<!DOCTYPE html>\r\n<html>\r\n    "));
            System.Web.UI.HtmlControls.HtmlHead @__ctrl1 = this.@__BuildControl__control2();
            @__parser.AddParsedSubObject(@__ctrl1);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    <body>\r\n        "));
            System.Web.UI.WebControls.PlaceHolder @__ctrl2 = this.@__BuildControlScanControlsPlaceHolder();
            @__parser.AddParsedSubObject(@__ctrl2);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n        "));
            System.Web.UI.HtmlControls.HtmlForm @__ctrl3 = this.@__BuildControlform1();
            @__parser.AddParsedSubObject(@__ctrl3);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    </body>\r\n</html>"));
        }
        
        /// <summary>
        /// Does not call SetStringResourcePointer because this page has no string resource.
        /// Otherwise it follows the same sequence: build the tree, add the dependencies, then
        /// enable request validation.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.test_testform_aspx.@__fileDependencies);
            this.Request.ValidateInput();
        }
        
        /// <summary>
        /// Fixed per-class value the page framework uses to identify this page type.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return 139778053;
        }
        
        /// <summary>
        /// Delegates to the base Page pipeline.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
