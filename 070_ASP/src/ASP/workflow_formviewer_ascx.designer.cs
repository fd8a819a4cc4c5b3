namespace ASP {
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class workflow_formviewer_ascx : Pelrobex.IManWebUI.Workflow.FormViewer {
        
        private static bool __initialized;
        
        private static object __stringResource;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public workflow_formviewer_ascx() {
            this.AppRelativeVirtualPath = "~/Workflow/FormViewer.ascx";
            if ((workflow_formviewer_ascx.__initialized == false)) {
                workflow_formviewer_ascx.__stringResource = this.ReadStringResource();
                workflow_formviewer_ascx.__initialized = true;
            }
        }
        
        protected global::ProfileCommon Profile {
            get {
                return ((global::ProfileCommon)(this.Context.Profile));
            }
        }
        
        protected global::global_asax ApplicationInstance {
            get {
                return ((global::global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control2(global::Microsoft.Reporting.WebForms.LocalReport __ctrl) {
            __ctrl.EnableHyperlinks = true;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Microsoft.Reporting.WebForms.ReportViewer __BuildControlReportViewer() {
            global::Microsoft.Reporting.WebForms.ReportViewer __ctrl = new global::Microsoft.Reporting.WebForms.ReportViewer();
            this.ReportViewer = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "ReportViewer";
            __ctrl.Font.Names = new string[] {
                    "Verdana"};
            __ctrl.Font.Size = new global::System.Web.UI.WebControls.FontUnit(new global::System.Web.UI.WebControls.Unit(8D, global::System.Web.UI.WebControls.UnitType.Point));
            __ctrl.AsyncRendering = false;
            __ctrl.Height = new global::System.Web.UI.WebControls.Unit(100D, global::System.Web.UI.WebControls.UnitType.Percentage);
            __ctrl.ShowCredentialPrompts = false;
            __ctrl.Width = new global::System.Web.UI.WebControls.Unit(100D, global::System.Web.UI.WebControls.UnitType.Percentage);
            this.__BuildControl__control2(__ctrl.LocalReport);
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(global::ASP.workflow_formviewer_ascx __ctrl) {
            global::Microsoft.Reporting.WebForms.ReportViewer __ctrl1 = this.__BuildControlReportViewer();
            global::System.Web.UI.IParserAccessor __parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(__ctrl1);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(workflow_formviewer_ascx.__stringResource, 0);
            this.__BuildControlTree(this);
        }
    }
}
