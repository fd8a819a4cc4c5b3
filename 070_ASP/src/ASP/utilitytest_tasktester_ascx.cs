namespace ASP {
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class utilitytest_tasktester_ascx : Pelrobex.IManWebUI.TaskTester {
        /// <summary>
        /// Shared by all instances of this control; the first constructor to find it false reads
        /// the string resource and sets it, and later instances skip that read.
        /// </summary>
        private static bool __initialized;
        
        /// <summary>
        /// Holds the string resource cached by the constructor; FrameworkInitialize hands it to
        /// SetStringResourcePointer so the resource-based literal built in __BuildControlTree can
        /// take its text from it.
        /// </summary>
        private static object __stringResource;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public utilitytest_tasktester_ascx() {
            this.AppRelativeVirtualPath = "~/UtilityTest/TaskTester.ascx";
            // The resource is read on first construction and kept in the static field, so later
            // instances reuse it instead of reading it again.
            if ((global::ASP.utilitytest_tasktester_ascx.__initialized == false)) {
                global::ASP.utilitytest_tasktester_ascx.__stringResource = this.ReadStringResource();
                global::ASP.utilitytest_tasktester_ascx.__initialized = true;
            }
        }
        
        /// <summary>
        /// Casts the current context's profile to ProfileCommon; the cast throws
        /// InvalidCastException if the context holds a profile of another type.
        /// </summary>
        protected global::ProfileCommon Profile {
            get {
                return ((global::ProfileCommon)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Casts the running application instance to global_asax; as with Profile, a different
        /// application type makes the cast throw.
        /// </summary>
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Creates the Test button, stores it in TestButton before configuring it, and wires Click
        /// to TestButton_OnClick; removing the handler before adding it keeps it attached once on
        /// this button even if the method runs again for it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlTestButton() {
            global::System.Web.UI.WebControls.Button __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Button();
            this.TestButton = __ctrl;
            __ctrl.TemplateControl = this;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "TestButton";
            __ctrl.Text = "Test";
            __ctrl.CssClass = "button refresh";
            __ctrl.Click -= new System.EventHandler(this.TestButton_OnClick);
            __ctrl.Click += new System.EventHandler(this.TestButton_OnClick);
            return __ctrl;
        }
        
        /// <summary>
        /// Builds the 53 by 54 pixel, centred waiting popup whose client-side object is named
        /// UtilTestPopup; DisableOnShowElementID names ResultPanel, which must match the ID set in
        /// __BuildControlResultPanel, so renaming either breaks the link between them.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Shared.WaitingPopup __BuildControlWaitingPopup2() {
            global::Syncfusion.Web.UI.WebControls.Shared.WaitingPopup __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Shared.WaitingPopup();
            this.WaitingPopup2 = __ctrl;
            __ctrl.TemplateControl = this;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "WaitingPopup2";
            __ctrl.Width = new System.Web.UI.WebControls.Unit(53D, System.Web.UI.WebControls.UnitType.Pixel);
            __ctrl.Height = new System.Web.UI.WebControls.Unit(54D, System.Web.UI.WebControls.UnitType.Pixel);
            __ctrl.ClientObjectId = "UtilTestPopup";
            __ctrl.DisableOnShowElementID = "ResultPanel";
            __ctrl.PositionParent = Syncfusion.Web.UI.WebControls.Shared.PopupPositionType.Static;
            __ctrl.Alignment = Syncfusion.Web.UI.WebControls.Shared.PopupAlignType.MiddleCenter;
            __ctrl.AutoFormat = "OrangeDots";
            global::System.Web.UI.IParserAccessor __parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n        "));
            return __ctrl;
        }
        
        /// <summary>
        /// Creates the empty error label and exposes it through ErrorLabel; it is only built from
        /// __BuildControlResultPanel, so it always sits inside the results panel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Label __BuildControlErrorLabel() {
            global::System.Web.UI.WebControls.Label __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Label();
            this.ErrorLabel = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "ErrorLabel";
            return __ctrl;
        }
        
        /// <summary>
        /// Builds the 350 by 200 pixel results panel and nests ErrorLabel inside a span with class
        /// inputname; the order of the AddParsedSubObject calls is the order in which the markup
        /// and label render.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Panel __BuildControlResultPanel() {
            global::System.Web.UI.WebControls.Panel __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Panel();
            this.ResultPanel = __ctrl;
            __ctrl.TemplateControl = this;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "ResultPanel";
            __ctrl.CssClass = "resultspanel";
            __ctrl.Width = new System.Web.UI.WebControls.Unit(350D, System.Web.UI.WebControls.UnitType.Pixel);
            __ctrl.Height = new System.Web.UI.WebControls.Unit(200D, System.Web.UI.WebControls.UnitType.Pixel);
            global::System.Web.UI.IParserAccessor __parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                <span class=\"inputname\">\r\n                    "));
            global::System.Web.UI.WebControls.Label __ctrl1 = this.__BuildControlErrorLabel();
            __parser.AddParsedSubObject(__ctrl1);
            __parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                </span>\r\n            "));
            return __ctrl;
        }
        
        /// <summary>
        /// Supplies the update panel's content template: the Test button in a div, then the waiting
        /// popup, then the results panel in a div. It runs through the CompiledTemplateBuilder, so
        /// these controls are created when the template is instantiated, not when the update panel
        /// itself is built.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control2(global::System.Web.UI.Control __ctrl) {
            global::System.Web.UI.IParserAccessor __parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n        <div class=\"left20\">\r\n            "));
            global::System.Web.UI.WebControls.Button __ctrl1 = this.__BuildControlTestButton();
            __parser.AddParsedSubObject(__ctrl1);
            __parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n        </div>\r\n        "));
            global::Syncfusion.Web.UI.WebControls.Shared.WaitingPopup __ctrl2 = this.__BuildControlWaitingPopup2();
            __parser.AddParsedSubObject(__ctrl2);
            __parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n        <div style=\"\">\r\n            "));
            global::System.Web.UI.WebControls.Panel __ctrl3 = this.__BuildControlResultPanel();
            __parser.AddParsedSubObject(__ctrl3);
            __parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n        </div>\r\n    "));
        }
        
        /// <summary>
        /// Creates the update panel around the test area, with its content produced by
        /// __BuildControl__control2; Conditional mode means a partial postback refreshes it only
        /// when triggered by its own contents or an explicit Update call, not on every asynchronous
        /// postback.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel __BuildControlTestAreaUpdatePanel() {
            global::System.Web.UI.UpdatePanel __ctrl;
            __ctrl = new global::System.Web.UI.UpdatePanel();
            this.TestAreaUpdatePanel = __ctrl;
            __ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.__BuildControl__control2));
            __ctrl.ID = "TestAreaUpdatePanel";
            __ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            return __ctrl;
        }
        
        /// <summary>
        /// Adds this control's top-level children in render order: a literal whose text comes from
        /// the cached string resource, followed by the update panel that holds the interactive test
        /// area.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(global::ASP.utilitytest_tasktester_ascx __ctrl) {
            global::System.Web.UI.IParserAccessor __parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(this.CreateResourceBasedLiteralControl(46310, 498, true));
            global::System.Web.UI.UpdatePanel __ctrl2 = this.__BuildControlTestAreaUpdatePanel();
            __parser.AddParsedSubObject(__ctrl2);
        }
        
        /// <summary>
        /// Order matters here: the string resource pointer must be set before __BuildControlTree
        /// runs, because the resource-based literal added there reads its text through that
        /// pointer.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(global::ASP.utilitytest_tasktester_ascx.__stringResource, 0);
            this.__BuildControlTree(this);
        }
    }
}
#pragma warning restore 1591
