/*
 * Builds the counter test page's controls inside the TestHarness master page's main content
 * region. The constructor fills three static fields once for the type. FrameworkInitialize relies
 * on those fields for every instance, so the constructor must run before the tree is built. The
 * content template mixes literal markup with a placeholder, a button wired to DynUIBtn_Click and a
 * label. Part of that markup is read from the page's string resource, and each control is stored
 * in its base-class field as it is created.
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
    public class test_countertest_aspx : Pelrobex.IManWebUI.Test.CounterTest, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// Set after the first instance fills the other two static fields; later instances skip
        /// that work and share the results.
        /// </summary>
        private static bool @__initialized;

        /// <summary>
        /// Holds the string resource that the resource-based literal blocks are sliced from.
        /// </summary>
        private static object @__stringResource;

        /// <summary>
        /// Wrapped list of the files this page depends on, kept so that each instance can register
        /// it without rebuilding the list.
        /// </summary>
        private static object @__fileDependencies;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public test_countertest_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Test/CounterTest.aspx";
            if ((global::ASP.test_countertest_aspx.@__initialized == false)) {
                global::ASP.test_countertest_aspx.@__stringResource = this.ReadStringResource();
                dependencies = new string[2];
                dependencies[0] = "~/Test/CounterTest.aspx";
                dependencies[1] = "~/Test/TestHarness.Master";
                global::ASP.test_countertest_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.test_countertest_aspx.@__initialized = true;
            }
            // ScriptTimeout is in seconds, so 30000000 allows roughly 347 days (30000000 / 86400)
            // before a request is cut off.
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
        private global::System.Web.UI.WebControls.PlaceHolder @__BuildControlDynUIPlaceholder() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            // The field is assigned before the ID is set, so code reading DynUIPlaceholder sees
            // the same instance that goes into the tree.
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
            // The skin is applied before ID and Text are set, so the values set here win over any
            // theme values for the same properties.
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "DynUIBtn";
            @__ctrl.Text = "GetDynUiValue";
            // Removing the handler before adding it keeps DynUIBtn_Click attached exactly once.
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
        /// Runs only when the master page instantiates the content template, so the DynUI fields
        /// stay null until then. Children are added in markup order, which is also their render
        /// order.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control2(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // Takes this block of markup from the page's string resource instead of an inline
            // string.
            @__parser.AddParsedSubObject(this.CreateResourceBasedLiteralControl(37781, 789, true));
            System.Web.UI.WebControls.PlaceHolder @__ctrl2;
            @__ctrl2 = this.@__BuildControlDynUIPlaceholder();
            @__parser.AddParsedSubObject(@__ctrl2);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
    </div>
    <a onclick=""" +
                        @" updateCounter(); "" href=""#"">Update Counter</a><p>
    
                                                             "));
            System.Web.UI.WebControls.Button @__ctrl4;
            @__ctrl4 = this.@__BuildControlDynUIBtn();
            @__parser.AddParsedSubObject(@__ctrl4);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
                                                             <p>
                                                                 "));
            System.Web.UI.WebControls.Label @__ctrl6;
            @__ctrl6 = this.@__BuildControlDynUIValue();
            @__parser.AddParsedSubObject(@__ctrl6);
            @__parser.AddParsedSubObject(this.CreateResourceBasedLiteralControl(38570, 948, true));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.test_countertest_aspx @__ctrl) {
            // The master page file is set before the content template is registered. The template
            // name must match a ContentPlaceHolder ID in that master.
            @__ctrl.MasterPageFile = "~/Test/TestHarness.Master";
            this.InitializeCulture();
            this.AddContentTemplate("MainContentPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(this.@__BuildControl__control2));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // Must come before the tree is built, because the resource-based literals read through
            // this pointer.
            this.SetStringResourcePointer(global::ASP.test_countertest_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.test_countertest_aspx.@__fileDependencies);
            // Turns on request validation, so form, query string and cookie values are checked
            // when they are read.
            this.Request.ValidateInput();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return -2138132269;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
