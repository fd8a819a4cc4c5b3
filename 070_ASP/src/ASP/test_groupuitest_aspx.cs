/*
 * Builds the page at ~/Test/GroupUITest.aspx on top of GroupMaintenanceTest, inside the
 * TestHarness master page, and fills the base class's fields with the controls it creates. The
 * first instance loads the shared string resource and the page and master dependencies into static
 * fields. FrameworkInitialize then sets the resource pointer, builds the tree, adds the
 * dependencies and enables request validation. The single content template opens with a block of
 * markup read from the string resource. It continues with a value label, a placeholder for
 * controls added at runtime, a button wired to DynUIBtn_Click, a second label and two links that
 * run browser functions.
 */
namespace ASP {
    using Pelrobex.IManWebUI.Test;
    using System;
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
    /// Page handler with read-write session access, called directly by the runtime through
    /// IHttpHandler.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class test_groupuitest_aspx : Pelrobex.IManWebUI.Test.GroupMaintenanceTest, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// Guards the one-time static setup in the constructor; shared by all instances of this
        /// page.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// String resource that the resource-based literal in the content template reads from.
        /// </summary>
        private static object @__stringResource;
        
        private static object @__fileDependencies;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public @test_groupuitest_aspx() {
            this.AppRelativeVirtualPath = "~/Test/GroupUITest.aspx";
            if ((global::ASP.test_groupuitest_aspx.@__initialized == false)) {
                global::ASP.test_groupuitest_aspx.@__stringResource = this.ReadStringResource();
                string[] dependencies;
                // Only two dependencies, the page and its master, because this page places no user
                // control.
                dependencies = new string[2];
                dependencies[0] = "~/Test/GroupUITest.aspx";
                dependencies[1] = "~/Test/TestHarness.Master";
                global::ASP.test_groupuitest_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.test_groupuitest_aspx.@__initialized = true;
            }
            // Per-instance script timeout, in seconds.
            this.Server.ScriptTimeout = 30000000;
        }
        
        /// <summary>
        /// The cast throws if the profile is of another type; a null profile stays null.
        /// </summary>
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
        /// Label kept in ValueLbl, placed just after the resource-based markup block.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.Label @__BuildControlValueLbl() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.ValueLbl = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ValueLbl";
            return @__ctrl;
        }
        
        /// <summary>
        /// Placeholder kept in DynUIPlaceholder; it starts empty, and unlike the other controls it
        /// gets no ApplyStyleSheetSkin call.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.PlaceHolder @__BuildControlDynUIPlaceholder() {
            System.Web.UI.WebControls.PlaceHolder @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.PlaceHolder();
            this.DynUIPlaceholder = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "DynUIPlaceholder";
            return @__ctrl;
        }
        
        /// <summary>
        /// Button kept in DynUIBtn; removing and then adding the handler keeps a single
        /// DynUIBtn_Click subscription.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.Button @__BuildControlDynUIBtn() {
            System.Web.UI.WebControls.Button @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Button();
            this.DynUIBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "DynUIBtn";
            @__ctrl.Text = "GetDynUiValue";
            @__ctrl.Click -= new System.EventHandler(this.DynUIBtn_Click);
            @__ctrl.Click += new System.EventHandler(this.DynUIBtn_Click);
            return @__ctrl;
        }
        
        /// <summary>
        /// Second label, kept in DynUIValue and rendered inside the paragraph with the two links.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.Label @__BuildControlDynUIValue() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.DynUIValue = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "DynUIValue";
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills MainContentPlaceHolder. Its first literal comes from the string resource, so
        /// SetStringResourcePointer must already have run when this template is instantiated.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlContent1(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // Reads 491 units of markup starting at offset 40561 in the resource; true marks the
            // slice as ASCII-only. The offset and length must stay in step with the resource, or
            // the wrong text is rendered.
            @__parser.AddParsedSubObject(this.CreateResourceBasedLiteralControl(40561, 491, true));
            System.Web.UI.WebControls.Label @__ctrl1 = this.@__BuildControlValueLbl();
            @__parser.AddParsedSubObject(@__ctrl1);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    </div>\r\n    <div id=\"TestGroupCtl\">\r\n        "));
            System.Web.UI.WebControls.PlaceHolder @__ctrl2 = this.@__BuildControlDynUIPlaceholder();
            @__parser.AddParsedSubObject(@__ctrl2);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    </div>\r\n    "));
            System.Web.UI.WebControls.Button @__ctrl3 = this.@__BuildControlDynUIBtn();
            @__parser.AddParsedSubObject(@__ctrl3);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    <p>\r\n        "));
            System.Web.UI.WebControls.Label @__ctrl4 = this.@__BuildControlDynUIValue();
            @__parser.AddParsedSubObject(@__ctrl4);
            // The anchors call GetDynValue and SetDynValue in the browser; no server handler is
            // involved.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n        <a onclick=\" GetDynValue(); \" href=\"#\">Get DynUI Value</a> <a onclick=\" SetDynValue(); \"\r\n                                                                    href=\"#\">Set DynUI Value</a>\r\n    </p>\r\n"));
        }
        
        /// <summary>
        /// Sets the master page, runs InitializeCulture and registers the content for
        /// MainContentPlaceHolder; unlike the error report page, it sets no title.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.test_groupuitest_aspx @__ctrl) {
            @__ctrl.MasterPageFile = "~/Test/TestHarness.Master";
            this.InitializeCulture();
            this.AddContentTemplate("MainContentPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(this.@__BuildControlContent1));
        }
        
        /// <summary>
        /// Base setup first, then the resource pointer, the tree, the dependencies and finally
        /// request validation.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(global::ASP.test_groupuitest_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.test_groupuitest_aspx.@__fileDependencies);
            this.Request.ValidateInput();
        }
        
        /// <summary>
        /// Fixed per-class value that the page framework uses to identify this page type.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return 1376603305;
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
