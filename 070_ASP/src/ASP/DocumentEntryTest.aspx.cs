/*
 * Builds the document-entry test page on top of its DocumentEntryTest base. The constructor
 * records the page's virtual path and, for the first instance only, the list of files the page
 * depends on. FrameworkInitialize then builds the control tree, attaches those dependencies and
 * turns on request validation. The tree places one EditForm user control, between whitespace
 * literals, into the master page's MainContentPlaceHolder, and stores it in the inherited EditForm
 * member so the base class can reach it.
 */
namespace ASP {
    using Pelrobex.IManWebUI.Test;
    
    
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class test_documententrytest_aspx : global::Pelrobex.IManWebUI.Test.DocumentEntryTest, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// Guards the one-time build of the static dependency object; once true, later instances
        /// skip that block and reuse the stored value.
        /// </summary>
        private static bool @__initialized;

        private static object @__fileDependencies;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public test_documententrytest_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Test/DocumentEntryTest.aspx";
            if ((global::ASP.test_documententrytest_aspx.@__initialized == false)) {
                dependencies = new string[3];
                dependencies[0] = "~/Test/DocumentEntryTest.aspx";
                dependencies[1] = "~/Test/TestHarness.Master";
                dependencies[2] = "~/Workflow/EditForm.ascx";
                // Stores the wrapped dependency list statically so every later instance can hand
                // the same object to AddWrappedFileDependencies in FrameworkInitialize.
                global::ASP.test_documententrytest_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.test_documententrytest_aspx.@__initialized = true;
            }
            // ScriptTimeout is in seconds, so 30000000 lets a request run about 347 days (30000000
            // / 86400) before it is cut off.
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
        private global::ASP.workflow_editform_ascx @__BuildControlEditForm() {
            global::ASP.workflow_editform_ascx @__ctrl;
            @__ctrl = new global::ASP.workflow_editform_ascx();
            // The field is assigned before initialization so the base class sees the same instance
            // that is added to the tree.
            this.EditForm = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "EditForm";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlContent1(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n    "));
            global::ASP.workflow_editform_ascx __ctrl1;
            __ctrl1 = this.@__BuildControlEditForm();
            @__parser.AddParsedSubObject(__ctrl1);
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n"));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.test_documententrytest_aspx @__ctrl) {
            @__ctrl.Title = "";
            // MasterPageFile can only be set before the PreInit stage ends; setting it here,
            // inside FrameworkInitialize, meets that rule.
            @__ctrl.MasterPageFile = "~/Test/TestHarness.Master";
            this.InitializeCulture();
            // The name must match a ContentPlaceHolder ID in TestHarness.Master; only a delegate
            // is registered, so BuildControlContent1 runs when the master instantiates the
            // template.
            this.AddContentTemplate("MainContentPlaceHolder", new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControlContent1)));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.test_documententrytest_aspx.@__fileDependencies);
            // Turns on request validation, so later reads of form, query string and cookie values
            // are checked for markup-like input.
            this.Request.ValidateInput();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return 2099433760;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(global::System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
