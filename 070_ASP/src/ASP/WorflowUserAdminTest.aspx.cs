/*
 * Builds a test page that hosts the WorkflowUsers user control inside the TestHarness master page.
 * Unlike the other test pages, it keeps no string resource: all of its literal markup is inline,
 * so FrameworkInitialize only builds the tree, registers the dependencies and enables request
 * validation. The dependency list is built once per type in the constructor and shared by later
 * instances through static fields.
 */
namespace ASP {
    using System.Web;
    using System.Web.Caching;
    using System.Web.SessionState;
    using System.Web.Security;
    using System.Web.Profile;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    
    
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class test_worflowuseradmintest_aspx : Pelrobex.IManWebUI.Test.WorflowUserAdminTest, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// Guards the one-time creation of the shared dependency list.
        /// </summary>
        private static bool @__initialized;

        private static object @__fileDependencies;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public test_worflowuseradmintest_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Test/WorflowUserAdminTest.aspx";
            if ((global::ASP.test_worflowuseradmintest_aspx.@__initialized == false)) {
                dependencies = new string[3];
                dependencies[0] = "~/Test/WorflowUserAdminTest.aspx";
                dependencies[1] = "~/Test/TestHarness.Master";
                // Including the user control's file means edits to WorkflowUsers.ascx also mark
                // this page as out of date.
                dependencies[2] = "~/Workflow/WorkflowUsers.ascx";
                global::ASP.test_worflowuseradmintest_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.test_worflowuseradmintest_aspx.@__initialized = true;
            }
            // ScriptTimeout counts seconds; 30000000 seconds is about 347 days.
            this.Server.ScriptTimeout = 30000000;
        }
        
        protected global::ASP.ProfileCommon Profile {
            get {
                return ((global::ASP.ProfileCommon)(this.Context.Profile));
            }
        }

        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private workflow_workflowusers_ascx @__BuildControlWorkflowUsers() {
            global::ASP.workflow_workflowusers_ascx @__ctrl;
            @__ctrl = new workflow_workflowusers_ascx();
            this.WorkflowUsers = @__ctrl;
            // Builds the user control's own child controls for this page before the control joins
            // the tree.
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "WorkflowUsers";
            return @__ctrl;
        }
        
        /// <summary>
        /// Runs only when the master page fills MainContentPlaceHolder, so WorkflowUsers is null
        /// until then.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlContent1(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
    "));
            workflow_workflowusers_ascx @__ctrl2;
            @__ctrl2 = this.@__BuildControlWorkflowUsers();
            @__parser.AddParsedSubObject(@__ctrl2);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
"));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.test_worflowuseradmintest_aspx @__ctrl) {
            // Sets the page title to an empty string before the master page and content are
            // attached.
            @__ctrl.Title = "";
            @__ctrl.MasterPageFile = "~/Test/TestHarness.Master";
            this.InitializeCulture();
            this.AddContentTemplate("MainContentPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(this.@__BuildControlContent1));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // No resource pointer is set first, since none of this page's literals come from a
            // resource.
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.test_worflowuseradmintest_aspx.@__fileDependencies);
            this.Request.ValidateInput();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            // Constant type hash reported by this page.
            return 736438700;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
