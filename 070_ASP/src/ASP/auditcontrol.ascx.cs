/*
 * Builds the audit settings form as a user control. FrameworkInitialize calls __BuildControlTree,
 * which creates literal HTML fragments and input controls in markup order and adds each one as a
 * child, so the literals' opening and closing tags wrap the inputs between them. Each input is
 * also stored in a field inherited from the base class. Each input is wired to a DataBinding
 * handler that fills it, when binding runs, from AuditDefinition, from an enum value list or from
 * ReportGroups. Every created control is passed to __PageInspector_SetTraceData, which forwards to
 * a tracing helper resolved once per type by reflection and does nothing when that helper cannot
 * be found.
 */
namespace ASP
{
    /// <summary>
    ///auditcontrol_ascx class.
    ///</summary>

    using System;
    using System.Diagnostics;
    using System.Text.RegularExpressions;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Reflection;
    using System.Web;
    using System.Web.Caching;
    /// <summary>
    /// Derives from the audit control base class, which supplies the control fields,
    /// AuditDefinition and ReportGroups that the builders and binding handlers below use.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class auditcontrol_ascx : global::Pelrobex.IManWebUI.AuditControl
    {

        /// <summary>
        /// Static, so it is shared by every instance; the first construction sets it to true and
        /// nothing here sets it back.
        /// </summary>
        private static bool __initialized;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public auditcontrol_ascx()
        {
            // Ties each instance to its markup location before anything else in the constructor
            // runs.
            this.AppRelativeVirtualPath = "~/AuditControl.ascx";
            if ((global::ASP.auditcontrol_ascx.__initialized == false))
            {
                global::ASP.auditcontrol_ascx.__initialized = true;
            }
        }

        /// <summary>
        /// Typed view of the request's profile; the cast throws InvalidCastException if
        /// Context.Profile is not a DefaultProfile.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        /// <summary>
        /// Typed view of the running application object; the cast throws InvalidCastException if
        /// the instance is not a global_asax.
        /// </summary>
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
<div class=""auditarea"">
    <table id=""fieldtable"">
        <col class=""fieldname"" />
        <col class=""field"" />
        <tr>
            <td>
                <span class=""inputname"">Action on Transform Error</span>
            </td>
            <td>
                ");
            // The array goes unchanged to the tracing helper; across this control the last element
            // is true for literal fragments and false for server controls.
            object[] pageInspector_parameters = new  object[] {
                __ctrl,
                null,
                278,
                281,
                true};
            __PageInspector_SetTraceData(pageInspector_parameters);
            return __ctrl;
        }

        /// <summary>
        /// Looks up the helper type by assembly-qualified name with throwOnError false, so a
        /// missing assembly or type yields null instead of an exception; otherwise it returns the
        /// public method of that name, or null if there is none.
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
        /// Forwards one control's trace data as a static call (null target); when no helper method
        /// was found at type initialization the call is skipped, so building the tree never depends
        /// on it.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters)
        {
            if ((global::ASP.auditcontrol_ascx.__PageInspector_SetTraceDataMethod != null))
            {
                global::ASP.auditcontrol_ascx.__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList __BuildControlTfmErrorActionDropDown()
        {
            System.IServiceProvider serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::System.Web.UI.WebControls.DropDownList __ctrl;
            if ((serviceProvider != null))
            {
                __ctrl = ((global::System.Web.UI.WebControls.DropDownList)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else
            {
                __ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
#line 1 "AuditControl.ascx"
// Stores the instance in the inherited field before configuring it, so the base class works with
// the same object the tree holds.
this.TfmErrorActionDropDown = __ctrl;
#line default
#line hidden
            // The page's stylesheet skin is applied before the properties below are set, so the
            // values set here override whatever the skin supplies.
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "TfmErrorActionDropDown";
            // Each bound item's Value becomes the option text and its Key the submitted value, so
            // the data source items must expose both properties.
            __ctrl.DataTextField = "Value";
            __ctrl.DataValueField = "Key";
            // The list stays empty until DataBind runs on this control or an ancestor and this
            // handler supplies the DataSource.
            __ctrl.DataBinding += new System.EventHandler(this.__DataBindingTfmErrorActionDropDown);
            object[] pageInspector_parameters = new  object[] {
                __ctrl,
                null,
                559,
                226,
                false};
            __PageInspector_SetTraceData(pageInspector_parameters);
            return __ctrl;
        }


        /// <summary>
        /// Runs during data binding with the drop-down as sender and sets its source to what
        /// ResourceEnumConverter.GetValues returns for eTransformErrorAction; the list control
        /// reads DataSource after raising DataBinding, so these items bind in the same pass.
        /// </summary>
        public void __DataBindingTfmErrorActionDropDown(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.DropDownList __ctrl = ((System.Web.UI.WebControls.DropDownList)(sender));
            System.Web.UI.Control Container = ((System.Web.UI.Control)(__ctrl.BindingContainer));
#line 1 "AuditControl.ascx"
 __ctrl.DataSource = Pelrobex.Resources.ResourceEnumConverter.GetValues(typeof(Pelrobex.Resources.eTransformErrorAction));

#line default
#line hidden
        }


        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control3()
        {
            global::System.Web.UI.LiteralControl __ctrl;
            __ctrl = new global::System.Web.UI.LiteralControl(@"
            </td>
        </tr>
        <tr>
            <td>
                <span class=""inputname"">Log Transform Start</span>
            </td>
            <td>
                ");
            object[] pageInspector_parameters = new  object[] {
                __ctrl,
                null,
                785,
                189,
                true};
            __PageInspector_SetTraceData(pageInspector_parameters);
            return __ctrl;
        }


        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.CheckBox __BuildControlLogStartCheckBox()
        {
            System.IServiceProvider serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::System.Web.UI.WebControls.CheckBox __ctrl;
            if ((serviceProvider != null))
            {
                __ctrl = ((global::System.Web.UI.WebControls.CheckBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.CheckBox))));
            }
            else
            {
                __ctrl = new global::System.Web.UI.WebControls.CheckBox();
            }
#line 1 "AuditControl.ascx"
this.LogStartCheckBox = __ctrl;
#line default
#line hidden
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "LogStartCheckBox";
            __ctrl.DataBinding += new System.EventHandler(this.__DataBindingLogStartCheckBox);
            object[] pageInspector_parameters = new  object[] {
                __ctrl,
                null,
                974,
                126,
                false};
            __PageInspector_SetTraceData(pageInspector_parameters);
            return __ctrl;
        }


        /// <summary>
        /// Copies AuditDefinition.LogStart into Checked at binding time; AuditDefinition must be
        /// non-null by then or the access throws NullReferenceException.
        /// </summary>
        public void __DataBindingLogStartCheckBox(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.CheckBox __ctrl = ((System.Web.UI.WebControls.CheckBox)(sender));
            System.Web.UI.Control Container = ((System.Web.UI.Control)(__ctrl.BindingContainer));
#line 1 "AuditControl.ascx"
 __ctrl.Checked = this.AuditDefinition.LogStart;

#line default
#line hidden
        }


        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control4()
        {
            global::System.Web.UI.LiteralControl __ctrl;
            __ctrl = new global::System.Web.UI.LiteralControl(@"
            </td>
        </tr>
        <tr>
            <td>
                <span class=""inputname"">Log Transform End</span>
            </td>
            <td>
                ");
            object[] pageInspector_parameters = new  object[] {
                __ctrl,
                null,
                1100,
                187,
                true};
            __PageInspector_SetTraceData(pageInspector_parameters);
            return __ctrl;
        }


        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.CheckBox __BuildControlLogEndCheckBox()
        {
            System.IServiceProvider serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::System.Web.UI.WebControls.CheckBox __ctrl;
            if ((serviceProvider != null))
            {
                __ctrl = ((global::System.Web.UI.WebControls.CheckBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.CheckBox))));
            }
            else
            {
                __ctrl = new global::System.Web.UI.WebControls.CheckBox();
            }
#line 1 "AuditControl.ascx"
this.LogEndCheckBox = __ctrl;
#line default
#line hidden
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "LogEndCheckBox";
            __ctrl.DataBinding += new System.EventHandler(this.__DataBindingLogEndCheckBox);
            object[] pageInspector_parameters = new  object[] {
                __ctrl,
                null,
                1287,
                122,
                false};
            __PageInspector_SetTraceData(pageInspector_parameters);
            return __ctrl;
        }


        /// <summary>
        /// Copies AuditDefinition.LogEnd into Checked when binding runs.
        /// </summary>
        public void __DataBindingLogEndCheckBox(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.CheckBox __ctrl = ((System.Web.UI.WebControls.CheckBox)(sender));
            System.Web.UI.Control Container = ((System.Web.UI.Control)(__ctrl.BindingContainer));
#line 1 "AuditControl.ascx"
 __ctrl.Checked = this.AuditDefinition.LogEnd;

#line default
#line hidden
        }


        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control5()
        {
            global::System.Web.UI.LiteralControl __ctrl;
            __ctrl = new global::System.Web.UI.LiteralControl(@"
            </td>
        </tr>
        <tr>
            <td>
                <span class=""inputname"">Log Warnings</span>
            </td>
            <td>
                ");
            object[] pageInspector_parameters = new  object[] {
                __ctrl,
                null,
                1409,
                182,
                true};
            __PageInspector_SetTraceData(pageInspector_parameters);
            return __ctrl;
        }


        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.CheckBox __BuildControlLogWarningsCheckbox()
        {
            System.IServiceProvider serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::System.Web.UI.WebControls.CheckBox __ctrl;
            if ((serviceProvider != null))
            {
                __ctrl = ((global::System.Web.UI.WebControls.CheckBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.CheckBox))));
            }
            else
            {
                __ctrl = new global::System.Web.UI.WebControls.CheckBox();
            }
#line 1 "AuditControl.ascx"
this.LogWarningsCheckbox = __ctrl;
#line default
#line hidden
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "LogWarningsCheckbox";
            __ctrl.DataBinding += new System.EventHandler(this.__DataBindingLogWarningsCheckbox);
            object[] pageInspector_parameters = new  object[] {
                __ctrl,
                null,
                1591,
                135,
                false};
            __PageInspector_SetTraceData(pageInspector_parameters);
            return __ctrl;
        }


        /// <summary>
        /// Copies AuditDefinition.ReportWarnings into Checked when binding runs.
        /// </summary>
        public void __DataBindingLogWarningsCheckbox(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.CheckBox __ctrl = ((System.Web.UI.WebControls.CheckBox)(sender));
            System.Web.UI.Control Container = ((System.Web.UI.Control)(__ctrl.BindingContainer));
#line 1 "AuditControl.ascx"
 __ctrl.Checked = this.AuditDefinition.ReportWarnings;

#line default
#line hidden
        }


        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control6()
        {
            global::System.Web.UI.LiteralControl __ctrl;
            __ctrl = new global::System.Web.UI.LiteralControl(@"
            </td>
        </tr>
    </table>
    <p>
        <span class=""inputname"">Report Group</span>
        ");
            object[] pageInspector_parameters = new  object[] {
                __ctrl,
                null,
                1726,
                120,
                true};
            __PageInspector_SetTraceData(pageInspector_parameters);
            return __ctrl;
        }


        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList __BuildControlReportGroupDropDown()
        {
            System.IServiceProvider serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::System.Web.UI.WebControls.DropDownList __ctrl;
            if ((serviceProvider != null))
            {
                __ctrl = ((global::System.Web.UI.WebControls.DropDownList)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else
            {
                __ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
#line 1 "AuditControl.ascx"
this.ReportGroupDropDown = __ctrl;
#line default
#line hidden
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "ReportGroupDropDown";
            __ctrl.CssClass = "small";
            // Items returned by ReportGroups must expose Text and Value properties; Text is shown
            // and Value is submitted.
            __ctrl.DataTextField = "Text";
            __ctrl.DataValueField = "Value";
            __ctrl.DataBinding += new System.EventHandler(this.__DataBindingReportGroupDropDown);
            object[] pageInspector_parameters = new  object[] {
                __ctrl,
                null,
                1846,
                183,
                false};
            __PageInspector_SetTraceData(pageInspector_parameters);
            return __ctrl;
        }


        /// <summary>
        /// Calls ReportGroups on every binding pass, so the list reflects that method's result at
        /// the moment DataBind runs.
        /// </summary>
        public void __DataBindingReportGroupDropDown(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.DropDownList __ctrl = ((System.Web.UI.WebControls.DropDownList)(sender));
            System.Web.UI.Control Container = ((System.Web.UI.Control)(__ctrl.BindingContainer));
#line 1 "AuditControl.ascx"
 __ctrl.DataSource = this.ReportGroups();

#line default
#line hidden
        }


        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control7()
        {
            global::System.Web.UI.LiteralControl __ctrl;
            __ctrl = new global::System.Web.UI.LiteralControl(@"
    </p>
    <p>
        <span class=""inputname"">Summary Header</span>
        ");
            object[] pageInspector_parameters = new  object[] {
                __ctrl,
                null,
                2029,
                84,
                true};
            __PageInspector_SetTraceData(pageInspector_parameters);
            return __ctrl;
        }


        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox __BuildControlSummaryHdrTextBox()
        {
            System.IServiceProvider serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::System.Web.UI.WebControls.TextBox __ctrl;
            if ((serviceProvider != null))
            {
                __ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else
            {
                __ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
#line 1 "AuditControl.ascx"
this.SummaryHdrTextBox = __ctrl;
#line default
#line hidden
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "SummaryHdrTextBox";
            __ctrl.CssClass = "textfield large";
            __ctrl.DataBinding += new System.EventHandler(this.__DataBindingSummaryHdrTextBox);
            object[] pageInspector_parameters = new  object[] {
                __ctrl,
                null,
                2113,
                124,
                false};
            __PageInspector_SetTraceData(pageInspector_parameters);
            return __ctrl;
        }


        /// <summary>
        /// Converts AuditDefinition.SummaryHeader to a string with the current culture before
        /// assigning it to Text.
        /// </summary>
        public void __DataBindingSummaryHdrTextBox(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.TextBox __ctrl = ((System.Web.UI.WebControls.TextBox)(sender));
            System.Web.UI.Control Container = ((System.Web.UI.Control)(__ctrl.BindingContainer));
#line 1 "AuditControl.ascx"
 __ctrl.Text = System.Convert.ToString(this.AuditDefinition.SummaryHeader, System.Globalization.CultureInfo.CurrentCulture);

#line default
#line hidden
        }


        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control8()
        {
            global::System.Web.UI.LiteralControl __ctrl;
            __ctrl = new global::System.Web.UI.LiteralControl(@"
    </p>
    <p>
        <span class=""inputname"">Audit Summary</span>
        ");
            object[] pageInspector_parameters = new  object[] {
                __ctrl,
                null,
                2237,
                83,
                true};
            __PageInspector_SetTraceData(pageInspector_parameters);
            return __ctrl;
        }


        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.editablelistbox_ascx __BuildControlAuditSummariesEditListBox()
        {
            System.IServiceProvider serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::ASP.editablelistbox_ascx __ctrl;
            if ((serviceProvider != null))
            {
                __ctrl = ((global::ASP.editablelistbox_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.editablelistbox_ascx))));
            }
            else
            {
                __ctrl = new global::ASP.editablelistbox_ascx();
            }
#line 1 "AuditControl.ascx"
this.AuditSummariesEditListBox = __ctrl;
#line default
#line hidden
            global::System.Web.UI.UserControl userControl1 = ((global::System.Web.UI.UserControl)(__ctrl));
            userControl1.InitializeAsUserControl(this.Page);
            __ctrl.AllowHtmlValues = true;
            __ctrl.ID = "AuditSummariesEditListBox";
            __ctrl.DataBinding += new System.EventHandler(this.__DataBindingAuditSummariesEditListBox);
            object[] pageInspector_parameters = new  object[] {
                __ctrl,
                null,
                2320,
                172,
                false};
            __PageInspector_SetTraceData(pageInspector_parameters);
            return __ctrl;
        }


        /// <summary>
        /// Hands AuditDefinition.AuditSummary to the list box as its values when binding runs.
        /// </summary>
        public void __DataBindingAuditSummariesEditListBox(object sender, System.EventArgs e)
        {
            global::ASP.editablelistbox_ascx __ctrl = ((global::ASP.editablelistbox_ascx)(sender));
            System.Web.UI.Control Container = ((System.Web.UI.Control)(__ctrl.BindingContainer));
#line 1 "AuditControl.ascx"
 __ctrl.ListBoxValues = this.AuditDefinition.AuditSummary;

#line default
#line hidden
        }


        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control9()
        {
            global::System.Web.UI.LiteralControl __ctrl;
            __ctrl = new global::System.Web.UI.LiteralControl("\r\n    </p>\r\n</div>");
            object[] pageInspector_parameters = new  object[] {
                __ctrl,
                null,
                2492,
                18,
                true};
            __PageInspector_SetTraceData(pageInspector_parameters);
            return __ctrl;
        }


        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(global::ASP.auditcontrol_ascx __ctrl)
        {
            System.Web.UI.LiteralControl __ctrl1 = this.__BuildControl__control2();
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(__ctrl1);
            global::System.Web.UI.WebControls.DropDownList __ctrl2 = this.__BuildControlTfmErrorActionDropDown();
            __parser.AddParsedSubObject(__ctrl2);
            System.Web.UI.LiteralControl __ctrl3 = this.__BuildControl__control3();
            __parser.AddParsedSubObject(__ctrl3);
            global::System.Web.UI.WebControls.CheckBox __ctrl4 = this.__BuildControlLogStartCheckBox();
            __parser.AddParsedSubObject(__ctrl4);
            System.Web.UI.LiteralControl __ctrl5 = this.__BuildControl__control4();
            __parser.AddParsedSubObject(__ctrl5);
            global::System.Web.UI.WebControls.CheckBox __ctrl6 = this.__BuildControlLogEndCheckBox();
            __parser.AddParsedSubObject(__ctrl6);
            System.Web.UI.LiteralControl __ctrl7 = this.__BuildControl__control5();
            __parser.AddParsedSubObject(__ctrl7);
            global::System.Web.UI.WebControls.CheckBox __ctrl8 = this.__BuildControlLogWarningsCheckbox();
            __parser.AddParsedSubObject(__ctrl8);
            System.Web.UI.LiteralControl __ctrl9 = this.__BuildControl__control6();
            __parser.AddParsedSubObject(__ctrl9);
            global::System.Web.UI.WebControls.DropDownList __ctrl10 = this.__BuildControlReportGroupDropDown();
            __parser.AddParsedSubObject(__ctrl10);
            System.Web.UI.LiteralControl __ctrl11 = this.__BuildControl__control7();
            __parser.AddParsedSubObject(__ctrl11);
            global::System.Web.UI.WebControls.TextBox __ctrl12 = this.__BuildControlSummaryHdrTextBox();
            __parser.AddParsedSubObject(__ctrl12);
            System.Web.UI.LiteralControl __ctrl13 = this.__BuildControl__control8();
            __parser.AddParsedSubObject(__ctrl13);
            global::ASP.editablelistbox_ascx __ctrl14 = this.__BuildControlAuditSummariesEditListBox();
            __parser.AddParsedSubObject(__ctrl14);
            System.Web.UI.LiteralControl __ctrl15 = this.__BuildControl__control9();
            __parser.AddParsedSubObject(__ctrl15);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            this.__BuildControlTree(this);
        }

        /// <summary>
        /// Resolved once when the type initializes and shared by all instances; it is null when the
        /// helper is absent, which turns every trace call into a no-op.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
    }
}
