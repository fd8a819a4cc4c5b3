/*
 * Builds the page at ~/Test/WorkflowNoteTest.aspx on top of WorkflowNoteTest, inside the
 * TestHarness master page. The first instance loads the shared string resource and three
 * dependencies into static fields. FrameworkInitialize then sets the resource pointer, builds the
 * tree, adds the dependencies and enables request validation. The content for
 * MainContentPlaceHolder is a markup block from the resource, the WorkflowNote user control and
 * two links that run browser functions.
 */
namespace ASP {
    using Pelrobex.IManWebUI.Test;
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
    using System.Data.SqlClient;
    
    
    /// <summary>
    /// Page handler with read-write session access.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class test_workflownotetest_aspx : Pelrobex.IManWebUI.Test.WorkflowNoteTest, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// One-time setup guard shared by all instances.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// String resource that the content template's first literal reads from.
        /// </summary>
        private static object @__stringResource;
        
        private static object @__fileDependencies;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public @test_workflownotetest_aspx() {
            this.AppRelativeVirtualPath = "~/Test/WorkflowNoteTest.aspx";
            if ((global::ASP.test_workflownotetest_aspx.@__initialized == false)) {
                global::ASP.test_workflownotetest_aspx.@__stringResource = this.ReadStringResource();
                string[] dependencies;
                // Three dependencies: the page, its master and the WorkflowNote user control.
                dependencies = new string[3];
                dependencies[0] = "~/Test/WorkflowNoteTest.aspx";
                dependencies[1] = "~/Test/TestHarness.Master";
                dependencies[2] = "~/Workflow/WorkflowNote.ascx";
                global::ASP.test_workflownotetest_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.test_workflownotetest_aspx.@__initialized = true;
            }
            // Script timeout in seconds, set for each instance.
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
        
        /// <summary>
        /// Creates the WorkflowNote user control, keeps it in the inherited WorkflowNote field and
        /// initializes it against this page.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private workflow_workflownote_ascx @__BuildControlWorkflowNote() {
            workflow_workflownote_ascx @__ctrl;
            @__ctrl = new workflow_workflownote_ascx();
            this.WorkflowNote = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "WorkflowNote";
            return @__ctrl;
        }
        
        /// <summary>
        /// Content template body. Its first literal is a 266-unit slice of the string resource
        /// starting at offset 35866, so the resource pointer set in FrameworkInitialize must be in
        /// place before this runs.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control2(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(this.CreateResourceBasedLiteralControl(35866, 266, true));
            workflow_workflownote_ascx @__ctrl1 = this.@__BuildControlWorkflowNote();
            @__parser.AddParsedSubObject(@__ctrl1);
            // Anchors whose clicks run getComment() and resertCommentArea() in the browser by
            // name; nothing is posted to the server.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    </div>\r\n    <p>\r\n        <a href=\'#\' onclick=\' getComment() \'>Get Co" +
                    "mment</a>\r\n    </p>\r\n    <p>\r\n        <a href=\'#\' onclick=\' resertCommentArea()" +
                    " \'>Reset Comment</a>\r\n    </p>\r\n"));
        }
        
        /// <summary>
        /// Sets the master page early enough to be accepted, runs InitializeCulture and registers
        /// the content for MainContentPlaceHolder.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.test_workflownotetest_aspx @__ctrl) {
            @__ctrl.MasterPageFile = "~/Test/TestHarness.Master";
            this.InitializeCulture();
            this.AddContentTemplate("MainContentPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(this.@__BuildControl__control2));
        }
        
        /// <summary>
        /// Sets the resource pointer before building the tree, then adds the dependencies and
        /// enables request validation.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(global::ASP.test_workflownotetest_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.test_workflownotetest_aspx.@__fileDependencies);
            this.Request.ValidateInput();
        }
        
        /// <summary>
        /// Fixed per-class value that identifies this page type to the page framework.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return 2032372840;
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
