/*
 * Builds the ASP.NET page served at ~/Test/ErrorReportTest.aspx on top of the ErrorReportTest base
 * class, and fills that class's fields with the controls it creates. The first instance of the
 * type loads the shared string resource and the list of files the page depends on into static
 * fields. For every instance, FrameworkInitialize then points the page at that resource, builds
 * the control tree, registers the dependencies and turns on request validation. The tree is one
 * content template for the master page's MainContentPlaceHolder. It holds an ErrorReport user
 * control and a conditional UpdatePanel whose template lays out two text boxes, a check box and
 * two buttons wired to base-class click handlers.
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
    using IManWeb;
    using IManUtils;
    
    
    /// <summary>
    /// Page handler type: IRequiresSessionState gives each request read-write session state, and
    /// IHttpHandler lets the runtime call ProcessRequest directly.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class test_errorreporttest_aspx : Pelrobex.IManWebUI.Test.ErrorReportTest, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// Set once the two static fields below are filled, so only the first instance reads the
        /// resource and builds the dependency list, and every later instance reuses them.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// String resource shared by all instances; the constructor must load it before
        /// FrameworkInitialize passes it to SetStringResourcePointer.
        /// </summary>
        private static object @__stringResource;
        
        /// <summary>
        /// Wrapped form of the dependency paths, added to each instance's own dependencies in
        /// FrameworkInitialize.
        /// </summary>
        private static object @__fileDependencies;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public @test_errorreporttest_aspx() {
            // Records where the page lives in the application; the page framework uses this
            // location when resolving relative URLs for this page.
            this.AppRelativeVirtualPath = "~/Test/ErrorReportTest.aspx";
            if ((global::ASP.test_errorreporttest_aspx.@__initialized == false)) {
                global::ASP.test_errorreporttest_aspx.@__stringResource = this.ReadStringResource();
                string[] dependencies;
                // Three dependencies: the page itself, its master page and the ErrorReport user
                // control. When any of them changes, the runtime stops using this cached page
                // type.
                dependencies = new string[3];
                dependencies[0] = "~/Test/ErrorReportTest.aspx";
                dependencies[1] = "~/Test/TestHarness.Master";
                dependencies[2] = "~/ErrorReport.ascx";
                global::ASP.test_errorreporttest_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.test_errorreporttest_aspx.@__initialized = true;
            }
            // Sets the request's script timeout, in seconds, to 30000000; this runs on every
            // instance, outside the first-instance guard.
            this.Server.ScriptTimeout = 30000000;
        }
        
        /// <summary>
        /// A direct cast: a profile of any other type throws InvalidCastException, while a null
        /// profile comes back as null.
        /// </summary>
        protected ProfileCommon Profile {
            get {
                return ((ProfileCommon)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Same cast rule for the application instance, typed as the application class global_asax.
        /// </summary>
        protected global_asax ApplicationInstance {
            get {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Creates the ErrorReport user control and stores it in the inherited ErrorReport field so
        /// base-class code can reach it. It is initialized against this page before its ID is set.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private errorreport_ascx @__BuildControlErrorReport() {
            errorreport_ascx @__ctrl;
            @__ctrl = new errorreport_ascx();
            this.ErrorReport = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "ErrorReport";
            return @__ctrl;
        }
        
        /// <summary>
        /// Text box for the number of messages, kept in MsgCntTBox; TemplateControl ties it to this
        /// page, and ApplyStyleSheetSkin applies the page theme's default TextBox skin, if there is
        /// one.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.TextBox @__BuildControlMsgCntTBox() {
            System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.TextBox();
            this.MsgCntTBox = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "MsgCntTBox";
            return @__ctrl;
        }
        
        /// <summary>
        /// Same pattern for the message length box, kept in MsgLengthTBox.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.TextBox @__BuildControlMsgLengthTBox() {
            System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.TextBox();
            this.MsgLengthTBox = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "MsgLengthTBox";
            return @__ctrl;
        }
        
        /// <summary>
        /// Check box labelled "Call from client", kept in CallFromClientChkBox.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.CheckBox @__BuildControlCallFromClientChkBox() {
            System.Web.UI.WebControls.CheckBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.CheckBox();
            this.CallFromClientChkBox = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CallFromClientChkBox";
            @__ctrl.Text = "Call from client";
            return @__ctrl;
        }
        
        /// <summary>
        /// Button labelled "Single Msg" that raises OpenSingleMsgBtn_Click on postback.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.Button @__BuildControlOpenSingleMsgBtn() {
            System.Web.UI.WebControls.Button @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Button();
            this.OpenSingleMsgBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "OpenSingleMsgBtn";
            @__ctrl.Text = "Single Msg";
            // Removing the handler before adding it leaves exactly one subscription, so a click
            // never runs the same handler twice even if that delegate was already attached.
            @__ctrl.Click -= new System.EventHandler(this.OpenSingleMsgBtn_Click);
            @__ctrl.Click += new System.EventHandler(this.OpenSingleMsgBtn_Click);
            return @__ctrl;
        }
        
        /// <summary>
        /// "Multiple Msg" button, using the same one-subscription pattern and wired to
        /// OpenMultiMsgBtn_Click.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.Button @__BuildControlOpenMultiMsgBtn() {
            System.Web.UI.WebControls.Button @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Button();
            this.OpenMultiMsgBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "OpenMultiMsgBtn";
            @__ctrl.Text = "Multiple Msg";
            @__ctrl.Click -= new System.EventHandler(this.OpenMultiMsgBtn_Click);
            @__ctrl.Click += new System.EventHandler(this.OpenMultiMsgBtn_Click);
            return @__ctrl;
        }
        
        /// <summary>
        /// Template body for BtnUpdatePanel. It runs each time the template is instantiated and
        /// adds literal markup and the panel's controls into the container passed in, so the order
        /// of these calls is their order in the rendered HTML.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control2(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            <div>\r\n                Number of Messages: "));
            System.Web.UI.WebControls.TextBox @__ctrl1 = this.@__BuildControlMsgCntTBox();
            @__parser.AddParsedSubObject(@__ctrl1);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            </div>\r\n            <div>\r\n                Message Length: "));
            System.Web.UI.WebControls.TextBox @__ctrl2 = this.@__BuildControlMsgLengthTBox();
            @__parser.AddParsedSubObject(@__ctrl2);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            </div>\r\n            <div>\r\n                "));
            System.Web.UI.WebControls.CheckBox @__ctrl3 = this.@__BuildControlCallFromClientChkBox();
            @__parser.AddParsedSubObject(@__ctrl3);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            </div>\r\n            <div>\r\n                "));
            System.Web.UI.WebControls.Button @__ctrl4 = this.@__BuildControlOpenSingleMsgBtn();
            @__parser.AddParsedSubObject(@__ctrl4);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            </div>\r\n            <div>\r\n                "));
            System.Web.UI.WebControls.Button @__ctrl5 = this.@__BuildControlOpenMultiMsgBtn();
            @__parser.AddParsedSubObject(@__ctrl5);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            </div>            \r\n        "));
        }
        
        /// <summary>
        /// Creates the UpdatePanel and gives it a ContentTemplate built from
        /// __BuildControl__control2. The inner controls are therefore created when the panel
        /// instantiates its template, not here.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.UpdatePanel @__BuildControlBtnUpdatePanel() {
            System.Web.UI.UpdatePanel @__ctrl;
            @__ctrl = new System.Web.UI.UpdatePanel();
            this.BtnUpdatePanel = @__ctrl;
            @__ctrl.TemplateControl = this;
            System.Web.UI.BuildTemplateMethod @__buildMethod = new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control2);
            System.Web.UI.ITemplate @__template = new System.Web.UI.CompiledTemplateBuilder(@__buildMethod);
            @__ctrl.ContentTemplate = @__template;
            @__ctrl.ID = "BtnUpdatePanel";
            // In Conditional mode the panel refreshes during a partial postback only when one of
            // its triggers or child controls causes it, or when Update is called, not on every
            // asynchronous postback.
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            return @__ctrl;
        }
        
        /// <summary>
        /// Content for MainContentPlaceHolder: the ErrorReport control first, then the update
        /// panel, separated by whitespace literals.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlContent1(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    "));
            errorreport_ascx @__ctrl1 = this.@__BuildControlErrorReport();
            @__parser.AddParsedSubObject(@__ctrl1);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    "));
            System.Web.UI.UpdatePanel @__ctrl2 = this.@__BuildControlBtnUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl2);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n"));
        }
        
        /// <summary>
        /// Clears the title, sets the master page, runs InitializeCulture and registers the content
        /// template under the ID of the placeholder it fills in the master page.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.test_errorreporttest_aspx @__ctrl) {
            @__ctrl.Title = "";
            // The master page may only be set in or before PreInit; this assignment happens during
            // FrameworkInitialize, which is early enough.
            @__ctrl.MasterPageFile = "~/Test/TestHarness.Master";
            this.InitializeCulture();
            this.AddContentTemplate("MainContentPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(this.@__BuildControlContent1));
        }
        
        /// <summary>
        /// Builds each instance. The string resource pointer is set before the tree is built, and
        /// the dependencies are added after it. Request validation is switched on last, so form,
        /// query string and cookie values are checked when they are first read.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(global::ASP.test_errorreporttest_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.test_errorreporttest_aspx.@__fileDependencies);
            this.Request.ValidateInput();
        }
        
        /// <summary>
        /// Returns a fixed number for this page class, which the page framework uses to identify
        /// the page type; it must not change between requests.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return -858106462;
        }
        
        /// <summary>
        /// Hands the request to the base Page pipeline unchanged.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
