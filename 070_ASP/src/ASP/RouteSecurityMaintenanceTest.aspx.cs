/*
 * Builds a test page that shows the RouteSecurityMaintenance user control inside the TestHarness
 * master page. The constructor caches a string resource and a three-file dependency list in static
 * fields on first use. FrameworkInitialize then builds the tree and registers those dependencies
 * for each request. The page content is only the user control, surrounded by whitespace literals,
 * placed in the master's main content region.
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
    public class test_routesecuritymaintenancetest_aspx : Pelrobex.IManWebUI.Test.RouteSecurityMaintenanceTest, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// Once true, later constructions skip reading the resource and building the dependency
        /// list.
        /// </summary>
        private static bool @__initialized;

        private static object @__stringResource;

        private static object @__fileDependencies;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public test_routesecuritymaintenancetest_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Test/RouteSecurityMaintenanceTest.aspx";
            if ((global::ASP.test_routesecuritymaintenancetest_aspx.@__initialized == false)) {
                global::ASP.test_routesecuritymaintenancetest_aspx.@__stringResource = this.ReadStringResource();
                dependencies = new string[3];
                dependencies[0] = "~/Test/RouteSecurityMaintenanceTest.aspx";
                dependencies[1] = "~/Test/TestHarness.Master";
                // The user control's file is listed too, so editing it also marks this page as out
                // of date.
                dependencies[2] = "~/Workflow/RouteSecurityMaintenance.ascx";
                global::ASP.test_routesecuritymaintenancetest_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.test_routesecuritymaintenancetest_aspx.@__initialized = true;
            }
            // Timeout in seconds; 30000000 is roughly 347 days.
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

        /// <summary>
        /// Creates the user control and stores it in the inherited RouteSecurityMaintenance field
        /// before any other setup.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private workflow_routesecuritymaintenance_ascx @__BuildControlRouteSecurityMaintenance() {
            global::ASP.workflow_routesecuritymaintenance_ascx @__ctrl;
            @__ctrl = new workflow_routesecuritymaintenance_ascx();
            this.RouteSecurityMaintenance = @__ctrl;
            // Lets the user control build its own child controls against this page before it is
            // added to the tree.
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "RouteSecurityMaintenance";
            return @__ctrl;
        }
        
        /// <summary>
        /// Runs when the master page instantiates the content template; the
        /// RouteSecurityMaintenance field is null before that.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlContent1(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
    "));
            workflow_routesecuritymaintenance_ascx @__ctrl2;
            @__ctrl2 = this.@__BuildControlRouteSecurityMaintenance();
            @__parser.AddParsedSubObject(@__ctrl2);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
"));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.test_routesecuritymaintenancetest_aspx @__ctrl) {
            // The master page file is set first, and the content is then bound to the master's
            // MainContentPlaceHolder by name.
            @__ctrl.MasterPageFile = "~/Test/TestHarness.Master";
            this.InitializeCulture();
            this.AddContentTemplate("MainContentPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(this.@__BuildControlContent1));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // Set before the tree is built so any resource-based literals can find their text.
            this.SetStringResourcePointer(global::ASP.test_routesecuritymaintenancetest_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.test_routesecuritymaintenancetest_aspx.@__fileDependencies);
            // Request validation is turned on for form, query string and cookie input.
            this.Request.ValidateInput();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            // Fixed type hash for this page.
            return -299927922;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
