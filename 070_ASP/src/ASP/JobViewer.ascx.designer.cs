using System;
using System.Diagnostics;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;

namespace ASP
{
    /// <summary>
    /// schedule_jobviewer_ascx class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    [System.Runtime.CompilerServices.CompilerGlobalScope]
    public class schedule_jobviewer_ascx : global::Pelrobex.IManWebUI.Schedule.JobViewer {
        
        private static bool @__initialized;
        
        [DebuggerNonUserCode()]
        public schedule_jobviewer_ascx() {
            base.AppRelativeVirtualPath = "~/Schedule/JobViewer.ascx";
            if ((global::ASP.schedule_jobviewer_ascx.@__initialized == false)) {
                global::ASP.schedule_jobviewer_ascx.@__initialized = true;
            }
        }
        
        /// <summary>
        /// Gets the Profile property.
        /// </summary>
        /// <remarks>
        /// Auto-generated property.
        /// </remarks>
        protected global::ProfileCommon Profile {
            get {
                return ((global::ProfileCommon)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Gets the ApplicationInstance property.
        /// </summary>
        /// <remarks>
        /// Auto-generated property.
        /// </remarks>
        protected global::global_asax ApplicationInstance {
            get {
                return ((global::global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// __BuildControl__control2 builds the control tree.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        private LiteralControl __BuildControl__control2() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl();
            @__ctrl.Text = "\r\n<div class=\"jobviewarea\">\r\n    ";
            __PageInspector_SetTraceData(new object[] {
                    @__ctrl, null, 133, 33, true});
          
            return @__ctrl;
        }
        
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName)
            {
                var helperType = Type.GetType(
                        "Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
                return helperType == null ? null : helperType.GetMethod(helperName);
            }
        private void __PageInspector_SetTraceData(object[] parameters)
            {
                if(__PageInspector_SetTraceDataMethod != null)
                    __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        
        /// <summary>
        /// __BuildControl__control3 builds the control tree.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        private LiteralControl __BuildControl__control3() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl();
            @__ctrl.Text = "\r\n        <h3>\r\n            ";
            __PageInspector_SetTraceData(new object[] {
                    @__ctrl, null, 217, 28, true});
          
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlLiteral1 builds the control tree.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Literal __BuildControlLiteral1() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Literal @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Literal)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Literal))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Literal();
            }
            this.Literal1 = @__ctrl;
            @__ctrl.ID = "Literal1";
            @__ctrl.Text = "Summary";
            __PageInspector_SetTraceData(new object[] {
                    @__ctrl, null, 245, 59, false});
          
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control4 builds the control tree.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        private LiteralControl __BuildControl__control4() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl();
            @__ctrl.Text = "</h3>\r\n        ";
            __PageInspector_SetTraceData(new object[] {
                    @__ctrl, null, 304, 15, true});
          
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlSummaryResultsLabel builds the control tree.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Label __BuildControlSummaryResultsLabel() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Label @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            this.SummaryResultsLabel = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "SummaryResultsLabel";
            @__ctrl.CssClass = "summaryResults";
            __PageInspector_SetTraceData(new object[] {
                    @__ctrl, null, 319, 79, false});
          
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control5 builds the control tree.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        private LiteralControl __BuildControl__control5() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl();
            @__ctrl.Text = "\r\n    ";
            __PageInspector_SetTraceData(new object[] {
                    @__ctrl, null, 398, 6, true});
          
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlSummaryResultsPanel builds the control tree.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Panel __BuildControlSummaryResultsPanel() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            this.SummaryResultsPanel = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "SummaryResultsPanel";
            
            global::System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = this.__BuildControl__control3();
            global::System.Web.UI.IParserAccessor __parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            __parser.AddParsedSubObject(__ctrl1);
            
            global::System.Web.UI.WebControls.Literal __ctrl2;
            __ctrl2 = this.__BuildControlLiteral1();
            __parser.AddParsedSubObject(__ctrl2);
            
            global::System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = this.__BuildControl__control4();
            __parser.AddParsedSubObject(__ctrl3);
            
            global::System.Web.UI.WebControls.Label __ctrl4;
            __ctrl4 = this.__BuildControlSummaryResultsLabel();
            __parser.AddParsedSubObject(__ctrl4);
            
            global::System.Web.UI.LiteralControl __ctrl5;
            __ctrl5 = this.__BuildControl__control5();
            __parser.AddParsedSubObject(__ctrl5);
            
            __PageInspector_SetTraceData(new object[] {
                    @__ctrl, null, 166, 250, false});
          
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control6 builds the control tree.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        private LiteralControl __BuildControl__control6() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl();
            @__ctrl.Text = "\r\n    ";
            __PageInspector_SetTraceData(new object[] {
                    @__ctrl, null, 416, 6, true});
          
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlPanel1 builds the control tree.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Panel __BuildControlPanel1() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            this.Panel1 = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "Panel1";
            @__ctrl.ScrollBars = System.Web.UI.WebControls.ScrollBars.None;
            @__ctrl.Height = new System.Web.UI.WebControls.Unit(5D, System.Web.UI.WebControls.UnitType.Percentage);
            __PageInspector_SetTraceData(new object[] {
                    @__ctrl, null, 422, 70, false});
          
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control7 builds the control tree.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        private LiteralControl __BuildControl__control7() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl();
            @__ctrl.Text = "\r\n    ";
            __PageInspector_SetTraceData(new object[] {
                    @__ctrl, null, 492, 6, true});
          
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control8 builds the control tree.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        private LiteralControl __BuildControl__control8() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl();
            @__ctrl.Text = "\r\n        <h3>\r\n            ";
            __PageInspector_SetTraceData(new object[] {
                    @__ctrl, null, 548, 28, true});
          
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlLiteral2 builds the control tree.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Literal __BuildControlLiteral2() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Literal @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Literal)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Literal))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Literal();
            }
            this.Literal2 = @__ctrl;
            @__ctrl.ID = "Literal2";
            @__ctrl.Text = "Detail Processing Results";
            __PageInspector_SetTraceData(new object[] {
                    @__ctrl, null, 576, 77, false});
          
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control9 builds the control tree.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        private LiteralControl __BuildControl__control9() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl();
            @__ctrl.Text = "</h3>\r\n        ";
            __PageInspector_SetTraceData(new object[] {
                    @__ctrl, null, 653, 15, true});
          
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control10 builds the control tree.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        private LiteralControl __BuildControl__control10() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl();
            @__ctrl.Text = "\r\n            <p>\r\n                ";
            __PageInspector_SetTraceData(new object[] {
                    @__ctrl, null, 731, 35, true});
          
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlTrimmedResultsWarningLabel builds the control tree.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Label __BuildControlTrimmedResultsWarningLabel() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Label @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            this.TrimmedResultsWarningLabel = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TrimmedResultsWarningLabel";
            __PageInspector_SetTraceData(new object[] {
                    @__ctrl, null, 766, 60, false});
          
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control11 builds the control tree.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        private LiteralControl __BuildControl__control11() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl();
            @__ctrl.Text = "\r\n            </p>\r\n        ";
            __PageInspector_SetTraceData(new object[] {
                    @__ctrl, null, 826, 28, true});
          
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlTrimmedResultsWarning builds the control tree.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        private global::System.Web.UI.HtmlControls.HtmlGenericControl __BuildControlTrimmedResultsWarning() {
            global::System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl;
            @__ctrl = new global::System.Web.UI.HtmlControls.HtmlGenericControl("div");
            this.TrimmedResultsWarning = @__ctrl;
            @__ctrl.Visible = false;
            @__ctrl.ID = "TrimmedResultsWarning";
            
            global::System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = this.__BuildControl__control10();
            global::System.Web.UI.IParserAccessor __parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            __parser.AddParsedSubObject(__ctrl1);
            
            global::System.Web.UI.WebControls.Label __ctrl2;
            __ctrl2 = this.__BuildControlTrimmedResultsWarningLabel();
            __parser.AddParsedSubObject(__ctrl2);
            
            global::System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = this.__BuildControl__control11();
            __parser.AddParsedSubObject(__ctrl3);
            
            __PageInspector_SetTraceData(new object[] {
                    @__ctrl, null, 668, 192, false});
          
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control12 builds the control tree.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        private LiteralControl __BuildControl__control12() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl();
            @__ctrl.Text = "\r\n        ";
            __PageInspector_SetTraceData(new object[] {
                    @__ctrl, null, 860, 10, true});
          
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlDetailResultsLabel builds the control tree.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Label __BuildControlDetailResultsLabel() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Label @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            this.DetailResultsLabel = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "DetailResultsLabel";
            @__ctrl.CssClass = "detailResults";
            __PageInspector_SetTraceData(new object[] {
                    @__ctrl, null, 870, 77, false});
          
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control13 builds the control tree.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        private LiteralControl __BuildControl__control13() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl();
            @__ctrl.Text = "   \r\n    ";
            __PageInspector_SetTraceData(new object[] {
                    @__ctrl, null, 947, 9, true});
          
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlDetailResultsPanel builds the control tree.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Panel __BuildControlDetailResultsPanel() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            this.DetailResultsPanel = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "DetailResultsPanel";
            
            global::System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = this.__BuildControl__control8();
            global::System.Web.UI.IParserAccessor __parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            __parser.AddParsedSubObject(__ctrl1);
            
            global::System.Web.UI.WebControls.Literal __ctrl2;
            __ctrl2 = this.__BuildControlLiteral2();
            __parser.AddParsedSubObject(__ctrl2);
            
            global::System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = this.__BuildControl__control9();
            __parser.AddParsedSubObject(__ctrl3);
            
            global::System.Web.UI.HtmlControls.HtmlGenericControl __ctrl4;
            __ctrl4 = this.__BuildControlTrimmedResultsWarning();
            __parser.AddParsedSubObject(__ctrl4);
            
            global::System.Web.UI.LiteralControl __ctrl5;
            __ctrl5 = this.__BuildControl__control12();
            __parser.AddParsedSubObject(__ctrl5);
            
            global::System.Web.UI.WebControls.Label __ctrl6;
            __ctrl6 = this.__BuildControlDetailResultsLabel();
            __parser.AddParsedSubObject(__ctrl6);
            
            global::System.Web.UI.LiteralControl __ctrl7;
            __ctrl7 = this.__BuildControl__control13();
            __parser.AddParsedSubObject(__ctrl7);
            
            __PageInspector_SetTraceData(new object[] {
                    @__ctrl, null, 498, 470, false});
          
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control14 builds the control tree.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        private LiteralControl __BuildControl__control14() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl();
            @__ctrl.Text = "\r\n</div>";
            __PageInspector_SetTraceData(new object[] {
                    @__ctrl, null, 968, 8, true});
          
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlTree builds the control tree.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        private void __BuildControlTree(global::ASP.schedule_jobviewer_ascx __ctrl) {
            System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = this.__BuildControl__control2();
            global::System.Web.UI.IParserAccessor __parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(__ctrl1);
            
            global::System.Web.UI.WebControls.Panel __ctrl2;
            __ctrl2 = this.__BuildControlSummaryResultsPanel();
            __parser.AddParsedSubObject(__ctrl2);
            
            global::System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = this.__BuildControl__control6();
            __parser.AddParsedSubObject(__ctrl3);
            
            global::System.Web.UI.WebControls.Panel __ctrl4;
            __ctrl4 = this.__BuildControlPanel1();
            __parser.AddParsedSubObject(__ctrl4);
            
            global::System.Web.UI.LiteralControl __ctrl5;
            __ctrl5 = this.__BuildControl__control7();
            __parser.AddParsedSubObject(__ctrl5);
            
            global::System.Web.UI.WebControls.Panel __ctrl6;
            __ctrl6 = this.__BuildControlDetailResultsPanel();
            __parser.AddParsedSubObject(__ctrl6);
            
            global::System.Web.UI.LiteralControl __ctrl7;
            __ctrl7 = this.__BuildControl__control14();
            __parser.AddParsedSubObject(__ctrl7);
        }
        
        #pragma warning disable 1998
        /// <summary>
        /// FrameworkInitialize method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [DebuggerNonUserCode()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.__BuildControlTree(this);
        }
        #pragma warning restore 1998

        static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
    }
}
