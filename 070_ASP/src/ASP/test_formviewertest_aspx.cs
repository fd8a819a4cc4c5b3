/*
 * Builds the server-side control trees for two ASP.NET pieces: a test page that hosts a form
 * viewer user control inside a form, and an error report user control that wraps a panel in a
 * popup window. Each class's constructor records shared per-type data once in static fields, and
 * FrameworkInitialize later builds the child controls and adds them to the page's own control
 * collection. The page's form viewer receives its location and transaction from the page's own
 * members during data binding, so those values only reach it when DataBind runs.
 */
using System;
using System.Resources;
using System.Web;
using System.Web.Caching;
using System.Web.Profile;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Globalization;

namespace ASP {
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class test_formviewertest_aspx : Pelrobex.IManWebUI.Test.FormViewerTest, System.Web.SessionState.IRequiresSessionState, IHttpHandler {
        /// <summary>
        /// Set by the first constructed instance so later instances skip recomputing the file
        /// dependency list.
        /// </summary>
        private static bool @__initialized;
        /// <summary>
        /// Holds the wrapped dependency list for the page and its user control, shared by all
        /// instances and handed to AddWrappedFileDependencies on each initialization.
        /// </summary>
        private static object @__fileDependencies;
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public test_formviewertest_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Test/FormViewerTest.aspx";
            // Only the first instance reads this as false. It builds the list with two entries,
            // the page and the FormViewer control it embeds, so that a change to either file
            // affects the cached page.
            if ((ASP.test_formviewertest_aspx.@__initialized == false)) {
                dependencies = new string[2];
                dependencies[0] = "~/Test/FormViewerTest.aspx";
                dependencies[1] = "~/Workflow/FormViewer.ascx";
                ASP.test_formviewertest_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                ASP.test_formviewertest_aspx.@__initialized = true;
            }
            // Raises the script timeout to a very large value for every request this page serves.
            this.Server.ScriptTimeout = 30000000;
        }
        
        /// <summary>
        /// Casts the context's profile to ProfileCommon. If the profile is of another type, this
        /// cast throws.
        /// </summary>
        protected global::ProfileCommon Profile {
            get {
                return ((global::ProfileCommon)(this.Context.Profile));
            }
        }
        
        protected global_asax ApplicationInstance {
            get {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlHead @__BuildControlHead1() {
            global::System.Web.UI.HtmlControls.HtmlHead @__ctrl;
            @__ctrl = new global::System.Web.UI.HtmlControls.HtmlHead("head");
            this.Head1 = @__ctrl;
            @__ctrl.ID = "Head1";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.ScriptManager @__BuildControlScriptMgr() {
            global::System.Web.UI.ScriptManager @__ctrl;
            @__ctrl = new global::System.Web.UI.ScriptManager();
            this.ScriptMgr = @__ctrl;
            @__ctrl.ID = "ScriptMgr";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private ASP.workflow_formviewer_ascx @__BuildControlFormViewer() {
            ASP.workflow_formviewer_ascx @__ctrl;
            @__ctrl = new ASP.workflow_formviewer_ascx();
            this.FormViewer = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "FormViewer";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingFormViewer);
            return @__ctrl;
        }
        
        /// <summary>
        /// Runs when the FormViewer control data-binds. It copies the page's Location, converted to
        /// a string with the current culture, and the page's Transaction onto the control. For
        /// example, if Location is null, Convert.ToString yields an empty string.
        /// </summary>
        public void __DataBindingFormViewer(object sender, EventArgs e) {
            ASP.workflow_formviewer_ascx @__ctrl;
            @__ctrl = ((ASP.workflow_formviewer_ascx)(sender));
            Pelrobex.IManWebUI.Test.FormViewerTest Container = ((Pelrobex.IManWebUI.Test.FormViewerTest)(@__ctrl.BindingContainer));
            @__ctrl.FormLocation = Convert.ToString(Location, System.Globalization.CultureInfo.CurrentCulture);
            @__ctrl.Transaction = Transaction;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlForm @__BuildControlform1() {
            global::System.Web.UI.HtmlControls.HtmlForm @__ctrl;
            @__ctrl = new global::System.Web.UI.HtmlControls.HtmlForm();
            this.form1 = @__ctrl;
            @__ctrl.ID = "form1";
            // Adds the children through the parser interface, in the same order as the markup, so
            // the rendered output keeps the literal text between the controls.
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            "));
            global::System.Web.UI.ScriptManager @__ctrl1 = this.@__BuildControlScriptMgr();
            @__parser.AddParsedSubObject(@__ctrl1);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            "));
            ASP.workflow_formviewer_ascx @__ctrl2 = this.@__BuildControlFormViewer();
            @__parser.AddParsedSubObject(@__ctrl2);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n        "));
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(ASP.test_formviewertest_aspx @__ctrl) {
            @__ctrl.Title = "";
            this.InitializeCulture();
            global::System.Web.UI.IParserAccessor @__parser1 = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser1.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n<!DOCTYPE html>\r\n<html>\r\n    "));
            global::System.Web.UI.HtmlControls.HtmlHead @__ctrl1 = this.@__BuildControlHead1();
            @__parser1.AddParsedSubObject(@__ctrl1);
            @__parser1.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    <body>\r\n        "));
            global::System.Web.UI.HtmlControls.HtmlForm @__ctrl2 = this.@__BuildControlform1();
            @__parser1.AddParsedSubObject(@__ctrl2);
            @__parser1.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    </body>\r\n</html>"));
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
            AddWrappedFileDependencies(ASP.test_formviewertest_aspx.@__fileDependencies);
            this.Request.ValidateInput();
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return 1533045077;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
namespace ASP {
    
    
    [System.Runtime.CompilerServices.CompilerGlobalScope()]
    public class errorreport_ascx : Pelrobex.IManWebUI.ErrorReport {
        
        private static bool @__initialized;

        /// <summary>
        /// Read once by the first instance and reused by later ones. FrameworkInitialize points
        /// each instance at this resource.
        /// </summary>
        private static object @__stringResource;

        [System.Diagnostics.DebuggerNonUserCode()]
        public errorreport_ascx() {
            this.AppRelativeVirtualPath = "~/ErrorReport.ascx";
            if ((errorreport_ascx.@__initialized == false)) {
                errorreport_ascx.@__stringResource = this.ReadStringResource();
                errorreport_ascx.@__initialized = true;
            }
        }

        protected global::ProfileCommon Profile {
            get {
                return ((global::ProfileCommon)(this.Context.Profile));
            }
        }

        protected global_asax ApplicationInstance {
            get {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Panel @__BuildControlWindowOuterPanel() {
            global::System.Web.UI.WebControls.Panel @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Panel();
            this.WindowOuterPanel = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "WindowOuterPanel";
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    "));
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control2(global::System.Web.UI.ControlCollection @__ctrl) {
            global::System.Web.UI.WebControls.Panel @__ctrl1 = this.@__BuildControlWindowOuterPanel();
            @__ctrl.Add(@__ctrl1);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Shared.Window @__BuildControlErrorMsgWindow() {
            global::Syncfusion.Web.UI.WebControls.Shared.Window @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Shared.Window();
            this.ErrorMsgWindow = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ErrorMsgWindow";
            @__ctrl.Height = System.Web.UI.WebControls.Unit.Pixel(300);
            @__ctrl.Title = "Errors";
            @__ctrl.ScrollMode = global::Syncfusion.Web.UI.WebControls.Shared.WindowScrollingMode.Disabled;
            @__ctrl.ClientObjectId = "ErrorMsgWindow";
            @__ctrl.ClientSideOnLoad = "errorReport.showErrorReport()";
            @__ctrl.ShowHeader = true;
            @__ctrl.Width = System.Web.UI.WebControls.Unit.Pixel(550);
            @__ctrl.IconImageUrl = "~/images/icon-alert.gif";
            @__ctrl.ResizeMode = global::Syncfusion.Web.UI.WebControls.Shared.WindowResizeModeType.Predefined;
            // Adds the panel to ContentControls instead of to the control itself, so the panel
            // renders inside the window's content area.
            this.@__BuildControl__control2(@__ctrl.ContentControls);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControlTree(errorreport_ascx @__ctrl) {
            Syncfusion.Web.UI.WebControls.Shared.Window @__ctrl1 = this.@__BuildControlErrorMsgWindow();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // Attaches the resource loaded in the constructor, starting at offset 0, before the
            // control tree is built.
            SetStringResourcePointer(errorreport_ascx.@__stringResource, 0);
            this.@__BuildControlTree(this);
        }
    }
}
