/*
 * Builds a small user control that wraps a database connection selector in a labelled paragraph.
 * FrameworkInitialize builds a tree of an opening literal, the selector and a closing literal, in
 * that order. At data binding, the selector receives the connection string, error report and
 * mediator from this control's base class, copying whatever they hold at that moment. Each child
 * is reported to a tracing helper resolved once by reflection, and that call is skipped when the
 * helper is absent.
 */
namespace ASP
{
    /// <summary>
    ///dbiocontroller_ascx class.
    ///</summary>

    using System;
    using System.Diagnostics;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Reflection;
    using System.Web;
    using System.Web.Caching;
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class dbiocontroller_ascx : global::Pelrobex.IManWebUI.DBIOController
    {

        /// <summary>
        /// Shared by all instances; the first construction sets it to true and nothing here resets
        /// it.
        /// </summary>
        private static bool __initialized;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public dbiocontroller_ascx()
        {
            this.AppRelativeVirtualPath = "~/DBIOController.ascx";
            if ((global::ASP.dbiocontroller_ascx.__initialized == false))
            {
                global::ASP.dbiocontroller_ascx.__initialized = true;
            }
        }

        protected global::System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        protected global::ASP.global_asax ApplicationInstance
        {
            get
            {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control2()
        {
            global::System.Web.UI.LiteralControl __ctrl;
            __ctrl = new global::System.Web.UI.LiteralControl(@"
<div>
    <p>
        <span class=""inputname"">Database Connection/Connection String</span>
        ");

            object[] pageInspector_parameters = new  object[] {
                __ctrl,
                null,
                248,
                104,
                true};
            __PageInspector_SetTraceData(pageInspector_parameters);
            return __ctrl;
        }

        /// <summary>
        /// Returns the named method of the tracing helper type, or null when the type cannot be
        /// loaded (throwOnError is false) or has no such method.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName)
        {
            System.Type helperType = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((helperType != null))
            {
                return helperType.GetMethod(helperName);
            }
            return null;
        }

        /// <summary>
        /// Invokes the helper statically only when it was found, so rendering works the same
        /// without it.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters)
        {
            if ((global::ASP.dbiocontroller_ascx.__PageInspector_SetTraceDataMethod != null))
            {
                global::ASP.dbiocontroller_ascx.__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.databaseconnectionselector_ascx __BuildControlDatabaseConnectionSelector()
        {
            System.IServiceProvider serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::ASP.databaseconnectionselector_ascx __ctrl;
            if ((serviceProvider != null))
            {
                __ctrl = ((global::ASP.databaseconnectionselector_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.databaseconnectionselector_ascx))));
            }
            else
            {
                __ctrl = new global::ASP.databaseconnectionselector_ascx();
            }
#line 1 "DBIOController.ascx"
this.DatabaseConnectionSelector = __ctrl;
#line default
#line hidden
            global::System.Web.UI.UserControl userControl1 = ((global::System.Web.UI.UserControl)(__ctrl));
            userControl1.InitializeAsUserControl(this.Page);
            __ctrl.ID = "DatabaseConnectionSelector";
            __ctrl.DataBinding += new System.EventHandler(this.__DataBindingDatabaseConnectionSelector);
            object[] pageInspector_parameters = new  object[] {
                __ctrl,
                null,
                352,
                206,
                false};
            __PageInspector_SetTraceData(pageInspector_parameters);
            return __ctrl;
        }


        /// <summary>
        /// Runs when DataBind reaches the selector and pushes three values into it in order; the
        /// selector only sees these values after binding has run.
        /// </summary>
        public void __DataBindingDatabaseConnectionSelector(object sender, System.EventArgs e)
        {
            global::ASP.databaseconnectionselector_ascx __ctrl = ((global::ASP.databaseconnectionselector_ascx)(sender));
            System.Web.UI.Control Container = ((System.Web.UI.Control)(__ctrl.BindingContainer));
#line 1 "DBIOController.ascx"
 // ConnectionStringProperty is converted to a string with the current culture before it is
 // assigned.
 __ctrl.DatabaseConnection = System.Convert.ToString(this.ConnectionStringProperty, System.Globalization.CultureInfo.CurrentCulture);

#line default
#line hidden
#line 1 "DBIOController.ascx"
 __ctrl.ErrorReport = this.ErrorReport;

#line default
#line hidden
#line 1 "DBIOController.ascx"
 // The cast requires this.Mediator to be a MediatR.Mediator; any other implementation throws
 // InvalidCastException here.
 __ctrl.Mediator = ((global::MediatR.Mediator)(this.Mediator));

#line default
#line hidden
        }


        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control3()
        {
            global::System.Web.UI.LiteralControl __ctrl;
            __ctrl = new global::System.Web.UI.LiteralControl(@"
    </p>
</div>
");
            object[] pageInspector_parameters = new  object[] {
                __ctrl,
                null,
                558,
                20,
                true};
            __PageInspector_SetTraceData(pageInspector_parameters);
            return __ctrl;
        }


        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(global::ASP.dbiocontroller_ascx __ctrl)
        {
            System.Web.UI.LiteralControl __ctrl1 = this.__BuildControl__control2();
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(__ctrl1);
            global::ASP.databaseconnectionselector_ascx __ctrl2 = this.__BuildControlDatabaseConnectionSelector();
            __parser.AddParsedSubObject(__ctrl2);
            System.Web.UI.LiteralControl __ctrl3 = this.__BuildControl__control3();
            __parser.AddParsedSubObject(__ctrl3);
        }


        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            this.__BuildControlTree(this);
        }

        /// <summary>
        /// Resolved once per type; null means every trace call does nothing.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
    }
}
