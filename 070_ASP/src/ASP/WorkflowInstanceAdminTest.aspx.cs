/*
 * Builds the workflow instance admin test page inside the TestHarness master page. The content is
 * a panel with a dropdown of workflow instances and an InstanceAdmin user control. Both get their
 * data only through DataBinding handlers: the dropdown's data source becomes the base class's
 * WorkflowInstances, and the user control's WorkflowInstance property is copied from the page's
 * WorkflowInstance. Nothing is loaded until DataBind reaches these controls. The constructor
 * caches a string resource and dependency list in static fields for reuse by later instances.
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
    public class test_workflowinstanceadmintest_aspx : Pelrobex.IManWebUI.Test.WorkflowInstanceAdminTest, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// Marks that the static resource and dependency list have been built.
        /// </summary>
        private static bool @__initialized;

        private static object @__stringResource;

        private static object @__fileDependencies;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public test_workflowinstanceadmintest_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Test/WorkflowInstanceAdminTest.aspx";
            if ((global::ASP.test_workflowinstanceadmintest_aspx.@__initialized == false)) {
                global::ASP.test_workflowinstanceadmintest_aspx.@__stringResource = this.ReadStringResource();
                dependencies = new string[3];
                dependencies[0] = "~/Test/WorkflowInstanceAdminTest.aspx";
                dependencies[1] = "~/Test/TestHarness.Master";
                // The InstanceAdmin user control's file is a dependency, so changing it also marks
                // this page as out of date.
                dependencies[2] = "~/Workflow/InstanceAdmin.ascx";
                global::ASP.test_workflowinstanceadmintest_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.test_workflowinstanceadmintest_aspx.@__initialized = true;
            }
            // In seconds, so requests may run for about 347 days.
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
        private global::System.Web.UI.WebControls.DropDownList @__BuildControlWorkflowInstanceDropDown() {
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            this.WorkflowInstanceDropDown = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "WorkflowInstanceDropDown";
            // Each bound item shows its Description property as text and uses its Id property as
            // the option value.
            @__ctrl.DataTextField = "Description";
            @__ctrl.DataValueField = "Id";
            // The data source is not set here; it is supplied when DataBind reaches this control
            // and raises DataBinding.
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingWorkflowInstanceDropDown);

            return @__ctrl;
        }
        
        /// <summary>
        /// Reads WorkflowInstances at bind time, so the list reflects whatever the base class holds
        /// at the moment DataBind is called, not at construction.
        /// </summary>
        public void @__DataBindingWorkflowInstanceDropDown(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = ((System.Web.UI.WebControls.DropDownList)(sender));
            System.Web.UI.Control @Container;
            @Container = ((System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.DataSource = this.WorkflowInstances;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private workflow_instanceadmin_ascx @__BuildControlWorkflowInstanceAdmin() {
            global::ASP.workflow_instanceadmin_ascx @__ctrl;
            @__ctrl = new workflow_instanceadmin_ascx();
            this.WorkflowInstanceAdmin = @__ctrl;
            // Makes the user control build its own child controls for this page before it is
            // placed in the panel.
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "WorkflowInstanceAdmin";
            // WorkflowInstance is passed in only during data binding, so the user control sees no
            // instance until DataBind runs.
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingWorkflowInstanceAdmin);
            return @__ctrl;
        }
        
        /// <summary>
        /// Copies the page's WorkflowInstance into the user control each time binding happens, so
        /// rebinding after a selection change hands over the new value.
        /// </summary>
        public void @__DataBindingWorkflowInstanceAdmin(object sender, System.EventArgs e) {
            workflow_instanceadmin_ascx @__ctrl;
            @__ctrl = ((workflow_instanceadmin_ascx)(sender));
            System.Web.UI.Control @Container;
            @Container = ((System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.WorkflowInstance = this.WorkflowInstance;
        }
        
        /// <summary>
        /// Builds the panel that holds the label text, the dropdown and the user control, in that
        /// render order. The panel is returned to the content template rather than stored in a
        /// field.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.Panel @__BuildControl__control2() {
            System.Web.UI.WebControls.Panel @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Panel();
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            @__ctrl.ApplyStyleSheetSkin(this);
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("Style", "margin: 5px");
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
        <span>Select Instance</span>
        "));
            System.Web.UI.WebControls.DropDownList @__ctrl2;
            @__ctrl2 = this.@__BuildControlWorkflowInstanceDropDown();
            @__parser.AddParsedSubObject(@__ctrl2);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
        "));
            workflow_instanceadmin_ascx @__ctrl3;
            @__ctrl3 = this.@__BuildControlWorkflowInstanceAdmin();
            @__parser.AddParsedSubObject(@__ctrl3);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
    "));
            return @__ctrl;
        }
        
        /// <summary>
        /// Called when the master page instantiates the content template; both the dropdown and the
        /// user control fields are null before that.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlContent1(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
    "));
            System.Web.UI.WebControls.Panel @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control2();
            @__parser.AddParsedSubObject(@__ctrl2);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
"));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.test_workflowinstanceadmintest_aspx @__ctrl) {
            @__ctrl.Title = "";
            // The master page file must be set before the content template is attached to
            // MainContentPlaceHolder.
            @__ctrl.MasterPageFile = "~/Test/TestHarness.Master";
            this.InitializeCulture();
            this.AddContentTemplate("MainContentPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(this.@__BuildControlContent1));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // Points the page at the cached resource before the tree is built, in the same order
            // as the other test pages.
            this.SetStringResourcePointer(global::ASP.test_workflowinstanceadmintest_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.test_workflowinstanceadmintest_aspx.@__fileDependencies);
            // Enables validation of form, query string and cookie values for this request.
            this.Request.ValidateInput();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return 1765217196;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
