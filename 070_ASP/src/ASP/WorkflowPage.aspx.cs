/*
 * Builds the main workflow page inside WorkflowUI.Master, filling the master's
 * MainContentPlaceHolder with two Panel controls, MenuListPanel and ContentPanel, framed by markup
 * taken from the page's string resource. The first instance reads that resource and the two file
 * dependencies into static fields. FrameworkInitialize attaches the resource, builds the tree,
 * adds the dependencies and enables request validation. The panels are stored in inherited members
 * and start with only a whitespace literal, so any further content reaches them through code that
 * holds those members.
 */
namespace ASP {
    using Pelrobex.IManWebUI.Workflow;
    
    
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class workflow_workflowpage_aspx : global::Pelrobex.IManWebUI.Workflow.WorkflowPage, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        private static bool @__initialized;

        /// <summary>
        /// Shared resource block holding the markup chunks used by BuildControlContent2; it is read
        /// only once, by the first instance.
        /// </summary>
        private static object @__stringResource;

        private static object @__fileDependencies;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public workflow_workflowpage_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Workflow/WorkflowPage.aspx";
            if ((global::ASP.workflow_workflowpage_aspx.@__initialized == false)) {
                // Read inside the initialized guard, so the resource is loaded once and reused for
                // every later request.
                global::ASP.workflow_workflowpage_aspx.@__stringResource = this.ReadStringResource();
                dependencies = new string[2];
                dependencies[0] = "~/Workflow/WorkflowPage.aspx";
                dependencies[1] = "~/Workflow/WorkflowUI.Master";
                global::ASP.workflow_workflowpage_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.workflow_workflowpage_aspx.@__initialized = true;
            }
            // 30000000 seconds is about 347 days, so requests to this page are effectively never
            // timed out.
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
        private global::System.Web.UI.WebControls.Panel @__BuildControlMenuListPanel() {
            global::System.Web.UI.WebControls.Panel @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Panel();
            this.MenuListPanel = @__ctrl;
            // TemplateControl is set to this page so the panel resolves relative paths and
            // resources against it.
            @__ctrl.TemplateControl = this;
            // Applies the page's stylesheet theme skin; it runs before the ID and children are
            // set, so markup settings can override skin values.
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "MenuListPanel";
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n            "));
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Panel @__BuildControlContentPanel() {
            global::System.Web.UI.WebControls.Panel @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Panel();
            // Assigned to the inherited ContentPanel member so the base class works on this exact
            // instance.
            this.ContentPanel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "ContentPanel";
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n            "));
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlContent2(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // Adds 1278 characters of markup from resource offset 27434 ahead of the menu panel.
            @__parser.AddParsedSubObject(this.CreateResourceBasedLiteralControl(27434, 1278, true));
            global::System.Web.UI.WebControls.Panel __ctrl0;
            __ctrl0 = this.@__BuildControlMenuListPanel();
            @__parser.AddParsedSubObject(__ctrl0);
            // The second chunk starts at 28712, which is 27434 + 1278, directly after the first;
            // its 331 characters sit between the two panels.
            @__parser.AddParsedSubObject(this.CreateResourceBasedLiteralControl(28712, 331, true));
            global::System.Web.UI.WebControls.Panel __ctrl1;
            __ctrl1 = this.@__BuildControlContentPanel();
            @__parser.AddParsedSubObject(__ctrl1);
            // Closes two div elements, ending the layout that the resource chunks opened.
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n        </div>\r\n    </div>\r\n"));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.workflow_workflowpage_aspx @__ctrl) {
            @__ctrl.Title = "Pelrobex IMan";
            // Set during FrameworkInitialize, before PreInit ends, which is when a master page
            // file can still be assigned.
            @__ctrl.MasterPageFile = "~/Workflow/WorkflowUI.Master";
            this.InitializeCulture();
            // The placeholder name must match a ContentPlaceHolder ID in WorkflowUI.Master;
            // BuildControlContent2 runs only when the master instantiates this template.
            this.AddContentTemplate("MainContentPlaceHolder", new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControlContent2)));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // Attaching the resource before BuildControlTree lets the content template's
            // resource-based literals read from it.
            this.SetStringResourcePointer(global::ASP.workflow_workflowpage_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.workflow_workflowpage_aspx.@__fileDependencies);
            // Enables request validation for request values read after initialization.
            this.Request.ValidateInput();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return 2016556790;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(global::System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
