/*
 * Builds the document-view test page on its DocumentViewTest base, hosting a DocumentViewer user
 * control inside TestHarness.Master. On first construction it loads the page's string resource and
 * its three file dependencies into static fields shared by all later instances.
 * FrameworkInitialize points the page at that resource, builds the tree, adds the dependencies and
 * enables request validation, in that order. The viewer is created with attaching and deleting
 * documents both switched on and is stored in the inherited Viewer member.
 */
namespace ASP {
    using Pelrobex.IManWebUI.Test;
    
    
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class test_documentviewtest_aspx : global::Pelrobex.IManWebUI.Test.DocumentViewTest, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        private static bool @__initialized;

        /// <summary>
        /// Holds the resource block read once by the constructor; FrameworkInitialize passes it to
        /// SetStringResourcePointer for every instance.
        /// </summary>
        private static object @__stringResource;

        private static object @__fileDependencies;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public test_documentviewtest_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Test/DocumentViewTest.aspx";
            if ((global::ASP.test_documentviewtest_aspx.@__initialized == false)) {
                // Reading the resource inside the initialized guard means it happens only for the
                // first instance; a second instance finds the flag true and skips it.
                global::ASP.test_documentviewtest_aspx.@__stringResource = this.ReadStringResource();
                dependencies = new string[3];
                dependencies[0] = "~/Test/DocumentViewTest.aspx";
                dependencies[1] = "~/Test/TestHarness.Master";
                dependencies[2] = "~/Workflow/DocumentViewer.ascx";
                global::ASP.test_documentviewtest_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.test_documentviewtest_aspx.@__initialized = true;
            }
            // 30000000 seconds is roughly 347 days, so long-running requests on this page are
            // effectively not timed out.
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
        private global::ASP.workflow_documentviewer_ascx @__BuildControlViewer() {
            global::ASP.workflow_documentviewer_ascx @__ctrl;
            @__ctrl = new global::ASP.workflow_documentviewer_ascx();
            this.Viewer = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "Viewer";
            // Both flags are fixed on in the markup, unlike the workflow form, which copies them
            // from its own properties at data binding.
            @__ctrl.CanAttachDocuments = true;
            @__ctrl.CanDeleteDocuments = true;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlContent1(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n    "));
            global::ASP.workflow_documentviewer_ascx __ctrl1;
            // The viewer is built between two whitespace literals, so it is the second child of
            // the content container.
            __ctrl1 = this.@__BuildControlViewer();
            @__parser.AddParsedSubObject(__ctrl1);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n"));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.test_documentviewtest_aspx @__ctrl) {
            @__ctrl.Title = "";
            @__ctrl.MasterPageFile = "~/Test/TestHarness.Master";
            this.InitializeCulture();
            // The master must contain a placeholder named MainContentPlaceHolder; the content
            // builder delegate runs only when the master instantiates it.
            this.AddContentTemplate("MainContentPlaceHolder", new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControlContent1)));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // The resource pointer is set before the tree is built so that anything in the tree
            // reading from the resource finds it already in place.
            this.SetStringResourcePointer(global::ASP.test_documentviewtest_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.test_documentviewtest_aspx.@__fileDependencies);
            // Enables request validation for values read from the request after this point.
            this.Request.ValidateInput();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return -1269973154;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(global::System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
