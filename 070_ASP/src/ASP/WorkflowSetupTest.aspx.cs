/*
 * Builds the workflow setup test page inside the TestHarness master page. The page holds an
 * auto-posting instance dropdown and an UpdatePanel containing the WorkflowSetup user control and
 * a Save button. The dropdown is filled from the base class's Instances during data binding, and a
 * change in selection posts back to InstanceDropDown_Changed. The Save button posts to
 * SaveBtn_Click. Because the panel's content is itself a template inside the page's content
 * template, the WorkflowSetup and SaveBtn fields are set only after the panel instantiates it,
 * later than the dropdown field. The constructor caches the string resource and a four-file
 * dependency list in static fields.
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
    public class test_workflowsetuptest_aspx : Pelrobex.IManWebUI.Test.WorkflowSetupTest, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// Becomes true after the first instance fills the shared resource and dependency fields.
        /// </summary>
        private static bool @__initialized;

        private static object @__stringResource;

        private static object @__fileDependencies;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public test_workflowsetuptest_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Test/WorkflowSetupTest.aspx";
            if ((global::ASP.test_workflowsetuptest_aspx.@__initialized == false)) {
                global::ASP.test_workflowsetuptest_aspx.@__stringResource = this.ReadStringResource();
                dependencies = new string[4];
                dependencies[0] = "~/Test/WorkflowSetupTest.aspx";
                dependencies[1] = "~/Test/TestHarness.Master";
                dependencies[2] = "~/DynamicUI/DynamicUICtlSetup.ascx";
                // Four files are watched: the page, its master and two user control files; a
                // change to any of them marks this page as out of date.
                dependencies[3] = "~/WorkflowSetup.ascx";
                global::ASP.test_workflowsetuptest_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.test_workflowsetuptest_aspx.@__initialized = true;
            }
            // ScriptTimeout is in seconds; 30000000 is roughly 347 days.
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
        private global::System.Web.UI.WebControls.DropDownList @__BuildControlInstanceDropDown() {
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            this.InstanceDropDown = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "InstanceDropDown";
            // With AutoPostBack on, changing the selection posts the form immediately, which
            // raises SelectedIndexChanged on the server.
            @__ctrl.AutoPostBack = true;
            // Bound items supply their Description property as option text and their Id property
            // as option value.
            @__ctrl.DataTextField = "Description";
            @__ctrl.DataValueField = "Id";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingInstanceDropDown);
            // Removing before adding leaves InstanceDropDown_Changed subscribed exactly once.
            @__ctrl.SelectedIndexChanged -= new System.EventHandler(this.InstanceDropDown_Changed);
            @__ctrl.SelectedIndexChanged += new System.EventHandler(this.InstanceDropDown_Changed);

            return @__ctrl;
        }
        
        /// <summary>
        /// Sets the data source from Instances when binding happens, so the list is empty until
        /// DataBind reaches this dropdown.
        /// </summary>
        public void @__DataBindingInstanceDropDown(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = ((System.Web.UI.WebControls.DropDownList)(sender));
            System.Web.UI.Control @Container;
            @Container = ((System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.DataSource = this.Instances;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private workflowsetup_ascx @__BuildControlWorkflowSetup() {
            global::ASP.workflowsetup_ascx @__ctrl;
            @__ctrl = new workflowsetup_ascx();
            this.WorkflowSetup = @__ctrl;
            // Builds the user control's own child controls for this page before it goes into the
            // panel template.
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "WorkflowSetup";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlSaveBtn() {
            global::System.Web.UI.WebControls.Button @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Button();
            this.SaveBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "SaveBtn";
            @__ctrl.Text = "Save";
            // SaveBtn_Click is detached and reattached so it is wired only once.
            @__ctrl.Click -= new System.EventHandler(this.SaveBtn_Click);
            @__ctrl.Click += new System.EventHandler(this.SaveBtn_Click);

            return @__ctrl;
        }
        
        /// <summary>
        /// Content template of the UpdatePanel, run when the panel instantiates it. The user
        /// control is wrapped in an indented div, and the Save button is placed after it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control4(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
            <div style=""margin-left: 10px"">
                "));
            workflowsetup_ascx @__ctrl2;
            @__ctrl2 = this.@__BuildControlWorkflowSetup();
            @__parser.AddParsedSubObject(@__ctrl2);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
            </div>
            "));
            System.Web.UI.WebControls.Button @__ctrl4;
            @__ctrl4 = this.@__BuildControlSaveBtn();
            @__parser.AddParsedSubObject(@__ctrl4);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
        "));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.UpdatePanel @__BuildControl__control3() {
            System.Web.UI.UpdatePanel @__ctrl;
            @__ctrl = new System.Web.UI.UpdatePanel();
            @__ctrl.TemplateControl = this;
            // The template is stored, not run, so the controls inside are created when the panel
            // instantiates its content.
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(this.@__BuildControl__control4);
            // In Conditional mode the panel's content is refreshed on a partial postback only when
            // a control inside it posts, one of its triggers fires, or Update is called.
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            return @__ctrl;
        }
        
        /// <summary>
        /// Content for MainContentPlaceHolder: an empty script block and the instance dropdown in a
        /// paragraph, followed by the UpdatePanel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control2(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"

    <script type=""text/javascript""> </script>

    <p>
        <span class=""inputname"">Instance</span>
        "));
            System.Web.UI.WebControls.DropDownList @__ctrl3;
            @__ctrl3 = this.@__BuildControlInstanceDropDown();
            @__parser.AddParsedSubObject(@__ctrl3);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
    </p>
    "));
            System.Web.UI.UpdatePanel @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control3();
            @__parser.AddParsedSubObject(@__ctrl5);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
"));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.test_workflowsetuptest_aspx @__ctrl) {
            // The master page file is set before content is attached to the master's
            // MainContentPlaceHolder.
            @__ctrl.MasterPageFile = "~/Test/TestHarness.Master";
            this.InitializeCulture();
            this.AddContentTemplate("MainContentPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(this.@__BuildControl__control2));
            // After the content template is registered, a whitespace-only literal is added
            // directly to the page's own control collection.
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
"));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // Must run before the tree is built so that string-resource literals have a source.
            this.SetStringResourcePointer(global::ASP.test_workflowsetuptest_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.test_workflowsetuptest_aspx.@__fileDependencies);
            // Turns on request validation for form, query string and cookie values.
            this.Request.ValidateInput();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return 1717528682;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
