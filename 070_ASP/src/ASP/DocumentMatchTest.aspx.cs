/*
 * Builds the document match test page inside the TestHarness master page. The page's own content
 * goes into the master's main content region and holds a user id text box, a Reload button, a
 * placeholder, a DynUI button and a label. The constructor computes a static string resource and a
 * dependency list once per type. FrameworkInitialize points the page at that resource, builds the
 * tree and registers the dependencies, in that order. Each control is assigned to the inherited
 * field of the same name, so the base class can read UserId or fill DynUIPlaceholder once the
 * template has been instantiated.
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
    public class test_documentmatchtest_aspx : Pelrobex.IManWebUI.Test.DocumentMatchTest, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// Guards the one-time setup in the constructor; once true, new instances reuse the cached
        /// resource and dependency list.
        /// </summary>
        private static bool @__initialized;

        /// <summary>
        /// Shared source for the two resource-based literal blocks in the content template.
        /// </summary>
        private static object @__stringResource;

        private static object @__fileDependencies;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public test_documentmatchtest_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Test/DocumentMatchTest.aspx";
            if ((global::ASP.test_documentmatchtest_aspx.@__initialized == false)) {
                // Read only on the first construction; every later instance points at this same
                // object in FrameworkInitialize.
                global::ASP.test_documentmatchtest_aspx.@__stringResource = this.ReadStringResource();
                dependencies = new string[2];
                dependencies[0] = "~/Test/DocumentMatchTest.aspx";
                dependencies[1] = "~/Test/TestHarness.Master";
                // Changes to either listed file, the page itself or its master, mark this compiled
                // page as out of date.
                global::ASP.test_documentmatchtest_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.test_documentmatchtest_aspx.@__initialized = true;
            }
            // The value is in seconds, about 347 days, so long-running test requests are not
            // stopped by the usual script timeout.
            this.Server.ScriptTimeout = 30000000;
        }
        
        /// <summary>
        /// Casts the request's profile to ProfileCommon; the cast throws if the profile is of
        /// another type.
        /// </summary>
        protected global::ASP.ProfileCommon Profile {
            get {
                return ((global::ASP.ProfileCommon)(this.Context.Profile));
            }
        }

        /// <summary>
        /// Exposes the application object typed as global_asax; the cast throws if the running
        /// application is of another type.
        /// </summary>
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControlUserId() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            // UserId is set before the ID and skin, so it refers to this exact instance in the
            // control tree.
            this.UserId = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "UserId";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlReloadBtn() {
            global::System.Web.UI.WebControls.Button @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Button();
            this.ReloadBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "ReloadBtn";
            @__ctrl.Text = "Reload";
            // Removing then adding the same delegate leaves ReloadBtn_Click subscribed exactly
            // once.
            @__ctrl.Click -= new System.EventHandler(this.ReloadBtn_Click);
            @__ctrl.Click += new System.EventHandler(this.ReloadBtn_Click);

            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder @__BuildControlDynUIPlaceholder() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            this.DynUIPlaceholder = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "DynUIPlaceholder";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlDynUIBtn() {
            global::System.Web.UI.WebControls.Button @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Button();
            this.DynUIBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "DynUIBtn";
            @__ctrl.Text = "GetDynUiValue";
            // Same pattern as the Reload button: DynUIBtn_Click ends up with a single
            // subscription.
            @__ctrl.Click -= new System.EventHandler(this.DynUIBtn_Click);
            @__ctrl.Click += new System.EventHandler(this.DynUIBtn_Click);

            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Label @__BuildControlDynUIValue() {
            global::System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Label();
            this.DynUIValue = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "DynUIValue";
            return @__ctrl;
        }
        
        /// <summary>
        /// Called by the master page when it instantiates the content template. Until then UserId,
        /// ReloadBtn, DynUIPlaceholder, DynUIBtn and DynUIValue are all null.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control2(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // Leading markup is taken from the string resource rather than built inline.
            @__parser.AddParsedSubObject(this.CreateResourceBasedLiteralControl(41052, 1054, true));
            System.Web.UI.WebControls.TextBox @__ctrl2;
            @__ctrl2 = this.@__BuildControlUserId();
            @__parser.AddParsedSubObject(@__ctrl2);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
    </div>
    <div>
        "));
            System.Web.UI.WebControls.Button @__ctrl4;
            @__ctrl4 = this.@__BuildControlReloadBtn();
            @__parser.AddParsedSubObject(@__ctrl4);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
    </div>
    <div>
        "));
            System.Web.UI.WebControls.PlaceHolder @__ctrl6;
            @__ctrl6 = this.@__BuildControlDynUIPlaceholder();
            @__parser.AddParsedSubObject(@__ctrl6);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
    </div>
    "));
            System.Web.UI.WebControls.Button @__ctrl8;
            @__ctrl8 = this.@__BuildControlDynUIBtn();
            @__parser.AddParsedSubObject(@__ctrl8);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
    <p>
        "));
            System.Web.UI.WebControls.Label @__ctrl10;
            @__ctrl10 = this.@__BuildControlDynUIValue();
            @__parser.AddParsedSubObject(@__ctrl10);
            // The closing markup also comes from the string resource, so FrameworkInitialize must
            // have set the resource pointer before this runs.
            @__parser.AddParsedSubObject(this.CreateResourceBasedLiteralControl(42106, 426, true));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.test_documentmatchtest_aspx @__ctrl) {
            // The master must be chosen before the content template is attached, and
            // MainContentPlaceHolder must exist in TestHarness.Master.
            @__ctrl.MasterPageFile = "~/Test/TestHarness.Master";
            this.InitializeCulture();
            this.AddContentTemplate("MainContentPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(this.@__BuildControl__control2));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(global::ASP.test_documentmatchtest_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.test_documentmatchtest_aspx.@__fileDependencies);
            // Enables request validation for this page's form, query string and cookie values.
            this.Request.ValidateInput();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            // Constant hash that the page reports for its type.
            return -850581842;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            // Request entry point; all handling is delegated to the base page.
            base.ProcessRequest(context);
        }
    }
}
