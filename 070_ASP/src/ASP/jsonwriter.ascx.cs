/*
 * Builds the control tree of a JSON writer editor as a user control derived from the JSONWriter
 * base class. The tree has a setup tab, a field-mapping tab around a Syncfusion grouping grid, an
 * audit tab, a preview grid and an error report. FrameworkInitialize calls __BuildControlTree,
 * which calls one builder per child and appends each with AddParsedSubObject, so the order of
 * those calls is the order of the rendered markup. Controls inside UpdatePanel content templates
 * and the grid's popup edit form are created, and their fields assigned, only when those templates
 * are instantiated. Data reaches the controls only through DataBinding handlers that call
 * base-class members when DataBind reaches them, and user actions return through handlers the base
 * class supplies. Every builder also reports its control to an optional tracing helper found by
 * reflection, and that report does nothing when the helper type cannot be loaded.
 */
namespace ASP
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Reflection;
    using System.Web;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Syncfusion.Web.UI.WebControls.Grid.Grouping;
    using Syncfusion.Grouping;
    using Syncfusion.Web.UI.WebControls;
    using Syncfusion.Drawing;
    using Pelrobex.IManWebUI;
    using Pelrobex.IManWebUI.Controls;
    using Pelrobex.Resources;
    using Pelrobex.Resources.Assertions;

    /// <summary>
    /// Creates controls, stores them in members declared on the JSONWriter base type, and wires
    /// data binding and events to base-class methods such as GetTransformDef, OmitHeader,
    /// RewriteType, GetFieldText and the click handlers. All values shown on the page and every
    /// server-side reaction come from those inherited members, so the data each handler reads must
    /// be ready before DataBind runs.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class jsonwriter_ascx : Pelrobex.IManWebUI.JSONWriter
    {

        /// <summary>
        /// Static, so one flag is shared by every instance in the application domain. It starts
        /// false, is set to true by the first constructor call, and is never cleared afterwards.
        /// </summary>
        private static bool __initialized;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public jsonwriter_ascx()
        {
            // Sets the app-relative path of the markup this control stands for. ASP.NET resolves
            // relative and "~/" URLs against it, so this happens before any child control exists.
            this.AppRelativeVirtualPath = "~/JSONWriter.ascx";
            // Only the first instance created in the application domain enters this branch. Every
            // later construction sees the flag already true and skips it.
            if ((global::ASP.jsonwriter_ascx.__initialized == false))
            {
                global::ASP.jsonwriter_ascx.__initialized = true;
            }
        }

        /// <summary>
        /// Returns the request's profile cast to DefaultProfile. A profile object of another type
        /// makes the cast throw InvalidCastException, while a null profile is returned as null.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        /// <summary>
        /// Returns the running HttpApplication cast to global_asax. The cast throws if the
        /// application object is of any other class.
        /// </summary>
        protected global::ASP.global_asax ApplicationInstance
        {
            get
            {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }

        /// <summary>
        /// Creates the TranformModelSignaler control, which is the first child of the tree, and
        /// stores it in the inherited member of the same name. Its DataBinding handler fills in the
        /// transform hash and the unique IDs of the field-mapping update panel and grid only once
        /// DataBind runs, so right after construction those properties are still unset.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl __BuildControlTranformModelSignaler()
        {
            // When the runtime has a WebObjectActivator service provider, the control is requested
            // from it so the provider can supply or configure the instance; otherwise the control
            // is constructed directly. Every server-control builder in this class makes the same
            // choice.
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__ctrl;
            if ((factory != null))
            {
                // The provider's result is used as it comes back. A registered provider therefore
                // has to be able to return this type, because a null instance would fail at the
                // first member assignment below.
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl))));
            }
            else
            {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl();
            }
            // Stored before any further setup, so the base class holds the same instance that ends
            // up in the tree.
            this.TranformModelSignaler = @__ctrl;
            // Applies the page's stylesheet theme skin first. Properties assigned after this call,
            // such as the ID, then override any value the skin sets.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TranformModelSignaler";
            // The handler runs when DataBind reaches this control, not now. The values it reads
            // must be valid at that time.
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingTranformModelSignaler);
            // Reports the control to the optional tracing helper with a fixed array of five
            // values. The numbers are passed through unchanged; literal controls pass true as the
            // last element and server controls pass false.
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        0x518,
                        250,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Fills the signaler's three properties at bind time. FieldMappingGrid is assigned only
        /// when FieldMappingGridUpdatePanel instantiates its content template, so binding this
        /// control before that point would dereference a null member.
        /// </summary>
        public void __DataBindingTranformModelSignaler(object sender, global::System.EventArgs e)
        {
            global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__ctrl = ((global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            // GetTransformDef is called here and again by other binding handlers during one bind;
            // each call asks the base class afresh. The hash is converted to text using the
            // current culture.
            @__ctrl.TransformHash = global::System.Convert.ToString(this.GetTransformDef().HashCode, global::System.Globalization.CultureInfo.CurrentCulture);
            // UniqueID is the naming-container-qualified ID, for example this control's own ID
            // prefixed to the panel ID. Postback and partial-update scripts address controls by
            // that form, which the plain ID alone does not give.
            @__ctrl.UpdatePanelUniqueId = global::System.Convert.ToString(this.FieldMappingGridUpdatePanel.UniqueID, global::System.Globalization.CultureInfo.CurrentCulture);
            @__ctrl.FieldMappingGridUniqueId = global::System.Convert.ToString(this.FieldMappingGrid.UniqueID, global::System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Looks up the tracing helper type by its assembly-qualified name. This overload of
        /// Type.GetType returns null instead of throwing when the type cannot be found, and in that
        /// case no method is returned either.
        /// </summary>
        private static global::System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName)
        {
            global::System.Type helperType = global::System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
            if ((helperType != null))
            {
                // Looks up a public method by name only, so the helper type has to expose one
                // public method called helperName for a match.
                return helperType.GetMethod(helperName);
            }
            // A null result here turns every later trace call into a no-op.
            return null;
        }

        /// <summary>
        /// Passes the five-element array to the cached helper as a static invocation with a null
        /// target. When the helper was not found the call is skipped, so each builder behaves the
        /// same with or without the tracing assembly present.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters)
        {
            global::System.Reflection.MethodInfo method = global::ASP.jsonwriter_ascx.__PageInspector_SetTraceDataMethod;
            // This check is what makes tracing optional. Without it, Invoke on a null MethodInfo
            // would throw inside every builder.
            if ((global::ASP.jsonwriter_ascx.__PageInspector_SetTraceDataMethod != null))
            {
                global::ASP.jsonwriter_ascx.__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }

        /// <summary>
        /// Resolved once when the type is initialised and shared by all instances. The reflection
        /// lookup is therefore not repeated for each control or each request.
        /// </summary>
        private static global::System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = global::ASP.jsonwriter_ascx.__PageInspector_LoadHelper("SetTraceData");

        /// <summary>
        /// Emits the opening markup: the formlayout wrapper, the first content div, the empty
        /// tabElement container, and the setupTab div, hidden by inline style, down to its
        /// inputarea div. These divs stay open until later literals close them, so the literals and
        /// server controls must keep their relative order or the HTML nesting breaks.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control2()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"

<div id=""formlayout"">
    <div class=""content"">
        <div id=""tabElement"" style=""overflow: hidden;""></div>
        <div id=""setupTab"" style=""display: none"" class=""designTab"">
            <div class=""contentOuter"">
                <div class=""inputarea"">
                    ");
            // Literal controls pass true as the last trace value, unlike the server-control
            // builders, which pass false.
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        0x61A,
                        287,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the transform id user control. As with the other user controls in this tree, it
        /// is initialised through InitializeAsUserControl rather than by applying a stylesheet
        /// skin.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.transformidcontrol_ascx __BuildControlTransformIdControl()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.transformidcontrol_ascx @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::ASP.transformidcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.transformidcontrol_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.transformidcontrol_ascx();
            }
            this.TransformIdControl = @__ctrl;
            // Binds the child user control to this page and lets it build its own control tree,
            // which it needs because it is created in code rather than loaded from markup.
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "TransformIdControl";
            // Its TransformDefinition is assigned only by this binding handler, so until DataBind
            // runs the child holds no definition.
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingTransformIdControl);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        0x731,
                        111,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Hands the current transform definition to the child at bind time. DescriptionControl,
        /// TransformPriorityControl and CommitTransaction receive the same object in the same way.
        /// </summary>
        public void __DataBindingTransformIdControl(object sender, global::System.EventArgs e)
        {
            global::ASP.transformidcontrol_ascx @__ctrl = ((global::ASP.transformidcontrol_ascx)(sender));
            // The cast requires the binding container to be a Control, which holds for any
            // container in this tree.
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.TransformDefinition = this.GetTransformDef();
        }

        /// <summary>
        /// Whitespace only, kept so the rendered source lines up; it sits between
        /// TransformIdControl and DescriptionControl in the child list. LiteralControl writes its
        /// text verbatim, without HTML encoding.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control3()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        0x798,
                        22,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the description user control inside the setup tab's input area, right after the
        /// transform id control. It follows the same activator-or-new pattern and binds the
        /// transform definition the same way.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.descriptioncontrol_ascx __BuildControlDescriptionControl()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.descriptioncontrol_ascx @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::ASP.descriptioncontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.descriptioncontrol_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.descriptioncontrol_ascx();
            }
            this.DescriptionControl = @__ctrl;
            // Required for a user control created in code: it attaches the control to the page and
            // runs its own initialisation, including building its child tree.
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "DescriptionControl";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingDescriptionControl);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        0x7B6,
                        111,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Gives the description control the same definition object the transform id control
        /// received. Both read it from GetTransformDef at bind time.
        /// </summary>
        public void __DataBindingDescriptionControl(object sender, global::System.EventArgs e)
        {
            global::ASP.descriptioncontrol_ascx @__ctrl = ((global::ASP.descriptioncontrol_ascx)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.TransformDefinition = this.GetTransformDef();
        }

        /// <summary>
        /// Whitespace separator between DescriptionControl and TransformPriorityControl. Removing
        /// it changes only the rendered source text, not the layout.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control4()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        2085,
                        22,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the transform priority user control, the third of four user controls that receive
        /// the transform definition at bind time.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.transformpriority_ascx __BuildControlTransformPriorityControl()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.transformpriority_ascx @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::ASP.transformpriority_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.transformpriority_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.transformpriority_ascx();
            }
            this.TransformPriorityControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "TransformPriorityControl";
            // Until DataBind runs, the priority control has no TransformDefinition of its own.
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingTransformPriorityControl);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        2107,
                        123,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Supplies the definition to the priority control; its value reflects whatever
        /// GetTransformDef returns at the moment of binding.
        /// </summary>
        public void __DataBindingTransformPriorityControl(object sender, global::System.EventArgs e)
        {
            global::ASP.transformpriority_ascx @__ctrl = ((global::ASP.transformpriority_ascx)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.TransformDefinition = this.GetTransformDef();
        }

        /// <summary>
        /// Whitespace separator placed before the IO controller coordinator.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control5()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        2230,
                        22,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the IO controller coordinator user control. It has no binding handler; instead,
        /// its IOControllerChanged event is routed to the same handler as the response rewrite
        /// drop-down, so a change from either source runs
        /// ResponseTypeDropDown_SelectedIndexChanged.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.iocontrollercoordinator_ascx __BuildControlIOControllerCoordinator()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.iocontrollercoordinator_ascx @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::ASP.iocontrollercoordinator_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.iocontrollercoordinator_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.iocontrollercoordinator_ascx();
            }
            this.IOControllerCoordinator = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "IOControllerCoordinator";
            // Removing before adding keeps the handler attached exactly once, even if this line
            // ran twice on the same instance. The same pairing is used for every event wired in
            // this class.
            @__ctrl.IOControllerChanged -= new System.EventHandler(this.ResponseTypeDropDown_SelectedIndexChanged);
            @__ctrl.IOControllerChanged += new System.EventHandler(this.ResponseTypeDropDown_SelectedIndexChanged);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        2252,
                        140,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Emits a line break between the IO controller coordinator and the commit transaction
        /// control.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control6()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    <br />
                    ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        2392,
                        50,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the commit transaction user control. It is the fourth control to receive the
        /// transform definition when bound.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.writecommittransaction_ascx __BuildControlCommitTransaction()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.writecommittransaction_ascx @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::ASP.writecommittransaction_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.writecommittransaction_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.writecommittransaction_ascx();
            }
            this.CommitTransaction = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "CommitTransaction";
            // Set at build time, before any DataBind, so the control already has this flag when
            // its TransformDefinition arrives.
            @__ctrl.SupportsCommittableTransaction = true;
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingCommitTransaction);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        2442,
                        177,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Gives the commit transaction control the transform definition at bind time, as is done
        /// for the id, description and priority controls.
        /// </summary>
        public void __DataBindingCommitTransaction(object sender, global::System.EventArgs e)
        {
            global::ASP.writecommittransaction_ascx @__ctrl = ((global::ASP.writecommittransaction_ascx)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.TransformDefinition = this.GetTransformDef();
        }

        /// <summary>
        /// Opens a paragraph with the Omit Header Object label. The checkbox follows inside that
        /// paragraph, and the next literal closes it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control7()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    <p>
                        <span class=""inputname"">Omit Header Object</span>
                        ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        2619,
                        126,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the Omit Header checkbox, stores it in OmitHeaderCheckBox, and binds its checked
        /// state from the base class.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.CheckBox __BuildControlOmitHeaderCheckBox()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.CheckBox @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.CheckBox))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.CheckBox();
            }
            this.OmitHeaderCheckBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "OmitHeaderCheckBox";
            // Keeps the control's properties in view state, so a value set at bind time survives
            // later postbacks without rebinding.
            @__ctrl.EnableViewState = true;
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingOmitHeaderCheckBox);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        2745,
                        121,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Sets Checked from OmitHeader() whenever the checkbox is bound. A bind that happens after
        /// the user changes the box replaces the posted state with the stored value.
        /// </summary>
        public void __DataBindingOmitHeaderCheckBox(object sender, global::System.EventArgs e)
        {
            global::System.Web.UI.WebControls.CheckBox @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.Checked = this.OmitHeader();
        }

        /// <summary>
        /// Closes the Omit Header paragraph and opens another that holds
        /// ResponseRewriteUpdatePanel. That paragraph is closed by the literal that follows the
        /// panel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control8()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    </p>
                    <p>
                        ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        2866,
                        77,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// First piece of ResponseRewriteUpdatePanel's content template, created each time that
        /// template is instantiated.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control10()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                ");
            // Template contents are instantiated into another container, so TemplateControl is
            // pointed explicitly at this user control for resolving relative paths and resources.
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        3079,
                        34,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Label text for the response rewrite drop-down, placed first inside
        /// ResponseRewriteDropDownPanel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control11()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    <span class=""inputname"">Rewrite Response Transaction</span>
                                    ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        3211,
                        135,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the response rewrite type drop-down. It is created inside
        /// ResponseRewriteDropDownPanel, which lives in an UpdatePanel template, so
        /// ResponseTypeDropDown stays null until that template is instantiated.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList __BuildControlResponseTypeDropDown()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            this.ResponseTypeDropDown = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ResponseTypeDropDown";
            // Each selection change posts back at once and raises SelectedIndexChanged, which is
            // handled by ResponseTypeDropDown_SelectedIndexChanged.
            @__ctrl.AutoPostBack = true;
            // Items show the source's "value" member as text and submit its "key" member. For
            // example, an entry with key K and value V renders as an option with text V and value
            // K.
            @__ctrl.DataTextField = "value";
            @__ctrl.DataValueField = "key";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingResponseTypeDropDown);
            // The same handler also serves IOControllerCoordinator.IOControllerChanged, so it is
            // reached from two different sources.
            @__ctrl.SelectedIndexChanged -= new System.EventHandler(this.ResponseTypeDropDown_SelectedIndexChanged);
            @__ctrl.SelectedIndexChanged += new System.EventHandler(this.ResponseTypeDropDown_SelectedIndexChanged);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        3346,
                        408,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Only sets DataSource. The options are created from it when the drop-down's DataBind
        /// runs, and come from ResourceEnumConverter.GetValues for the WriterRewriteType
        /// enumeration type.
        /// </summary>
        public void __DataBindingResponseTypeDropDown(object sender, global::System.EventArgs e)
        {
            global::System.Web.UI.WebControls.DropDownList @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.DataSource = Pelrobex.Resources.ResourceEnumConverter.GetValues(typeof(Pelrobex.Resources.WriterRewriteType));
        }

        /// <summary>
        /// Trailing whitespace inside ResponseRewriteDropDownPanel, after the drop-down.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control12()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        3754,
                        34,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the panel around the rewrite label and drop-down. Its children are added directly
        /// rather than through a template, so they exist as soon as this panel is built, and the
        /// panel's visibility is bound to ResponseWriteEnabled.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Panel __BuildControlResponseRewriteDropDownPanel()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            this.ResponseRewriteDropDownPanel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ResponseRewriteDropDownPanel";
            global::System.Web.UI.LiteralControl __ctrl4;
            __ctrl4 = this.__BuildControl__control11();
            // Children are appended in call order (label, drop-down, whitespace), and that order
            // is the rendered order.
            System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl4);
            global::System.Web.UI.WebControls.DropDownList __ctrl5;
            __ctrl5 = this.__BuildControlResponseTypeDropDown();
            @__parser.AddParsedSubObject(__ctrl5);
            global::System.Web.UI.LiteralControl __ctrl6;
            __ctrl6 = this.__BuildControl__control12();
            @__parser.AddParsedSubObject(__ctrl6);
            // Visibility is decided by this handler at bind time, not at build time.
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingResponseRewriteDropDownPanel);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        3113,
                        687,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// When ResponseWriteEnabled is false the panel is not rendered, and neither are its label
        /// and drop-down, though they stay in the control tree. The same property also governs the
        /// Response JPath field in the edit form.
        /// </summary>
        public void __DataBindingResponseRewriteDropDownPanel(object sender, global::System.EventArgs e)
        {
            global::System.Web.UI.WebControls.Panel @__ctrl = ((global::System.Web.UI.WebControls.Panel)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.Visible = this.ResponseWriteEnabled;
        }

        /// <summary>
        /// Closing whitespace of ResponseRewriteUpdatePanel's template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control13()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        3800,
                        30,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Content template of ResponseRewriteUpdatePanel, run whenever the panel instantiates its
        /// template. ResponseRewriteDropDownPanel and ResponseTypeDropDown are created and their
        /// members assigned here, not in the panel builder.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control9(System.Web.UI.Control @__ctrl)
        {
            System.Web.UI.LiteralControl __ctrl2;
            __ctrl2 = this.__BuildControl__control10();
            // The template container receives the literal, the panel and the closing literal in
            // that order.
            System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl2);
            System.Web.UI.WebControls.Panel __ctrl3;
            __ctrl3 = this.__BuildControlResponseRewriteDropDownPanel();
            @__parser.AddParsedSubObject(__ctrl3);
            System.Web.UI.LiteralControl __ctrl7;
            __ctrl7 = this.__BuildControl__control13();
            @__parser.AddParsedSubObject(__ctrl7);
        }

        /// <summary>
        /// Builds the update panel that wraps the response rewrite drop-down panel, so that region
        /// can refresh on a partial postback.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel __BuildControlResponseRewriteUpdatePanel()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.ResponseRewriteUpdatePanel = @__ctrl;
            // Stores only a builder for the children. They are created later when the template is
            // instantiated, and until then their members are null.
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.__BuildControl__control9));
            // In Conditional mode the panel refreshes on an asynchronous postback only when its
            // own controls or triggers cause it, or when Update is called. Other partial postbacks
            // leave it unchanged.
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            @__ctrl.ID = "ResponseRewriteUpdatePanel";
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        2943,
                        949,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Closes the paragraph and the setup tab's inputarea div, then opens the groupbottombtn
        /// div that holds the setup tab's button panel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control14()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    </p>
                </div>
                <div class=""groupbottombtn"">
                    ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        3892,
                        118,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Opens the left button group inside ButtonUpdatePanel's template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control16()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            <div class=""leftbuttongrp"">
                                ");
            // Set because this literal is created by a template builder rather than added
            // directly.
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        4133,
                        91,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the setup tab's Refresh button. Its click goes to RefreshPreview_Click, the same
        /// handler as FldMapRefreshBtn and AuditRefreshBtn, so all three tabs refresh the same way.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlButton1()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.Button1 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "Button1";
            // The CSS classes "button" and "refresh" give its look; the Close and Apply buttons
            // follow the same two-class scheme.
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Text = "Refresh";
            // The handler is attached once; see the remove-then-add pattern used throughout.
            @__ctrl.Click -= new System.EventHandler(this.RefreshPreview_Click);
            @__ctrl.Click += new System.EventHandler(this.RefreshPreview_Click);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        4224,
                        162,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Closes the left button group and opens the middle-right group for Apply and Close.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control17()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            </div>
                            <div class=""middlerightgrp"">
                                ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        4386,
                        128,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the setup tab's Apply button. It shares SaveChangesButton_Click and a validation
        /// group with the field-mapping and audit Apply buttons, so any tab saves through the same
        /// code.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlSaveChangesButton()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.SaveChangesButton = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "SaveChangesButton";
            @__ctrl.CssClass = "button save";
            @__ctrl.Text = "Apply";
            // Only validators in the AllControls group run when this button posts back. The three
            // Apply buttons share this group, so validation before a save is the same from each
            // tab.
            @__ctrl.ValidationGroup = "AllControls";
            @__ctrl.Click -= new System.EventHandler(this.SaveChangesButton_Click);
            @__ctrl.Click += new System.EventHandler(this.SaveChangesButton_Click);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        4514,
                        200,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Whitespace between the Apply and Close buttons.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control18()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"

                                ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        4714,
                        36,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the setup tab's Close button. No Click handler is attached in this class, so a
        /// click posts the form without running a server handler from here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlCloseButton()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.CloseButton = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CloseButton";
            @__ctrl.CssClass = "button close";
            @__ctrl.Text = "Close";
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        4750,
                        132,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Closes the middle-right button group; the last piece of ButtonUpdatePanel's template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control19()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            </div>
                        ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        4882,
                        62,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Template for ButtonUpdatePanel: a left group with Refresh, then a middle-right group
        /// with Apply and Close. Button1, SaveChangesButton and CloseButton are assigned only when
        /// this runs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control15(System.Web.UI.Control @__ctrl)
        {
            System.Web.UI.LiteralControl __ctrl8;
            __ctrl8 = this.__BuildControl__control16();
            System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl8);
            System.Web.UI.WebControls.Button __ctrl9;
            __ctrl9 = this.__BuildControlButton1();
            @__parser.AddParsedSubObject(__ctrl9);
            System.Web.UI.LiteralControl __ctrl10;
            __ctrl10 = this.__BuildControl__control17();
            @__parser.AddParsedSubObject(__ctrl10);
            System.Web.UI.WebControls.Button __ctrl11;
            __ctrl11 = this.__BuildControlSaveChangesButton();
            @__parser.AddParsedSubObject(__ctrl11);
            System.Web.UI.LiteralControl __ctrl12;
            __ctrl12 = this.__BuildControl__control18();
            @__parser.AddParsedSubObject(__ctrl12);
            System.Web.UI.WebControls.Button __ctrl13;
            __ctrl13 = this.__BuildControlCloseButton();
            @__parser.AddParsedSubObject(__ctrl13);
            System.Web.UI.LiteralControl __ctrl14;
            __ctrl14 = this.__BuildControl__control19();
            @__parser.AddParsedSubObject(__ctrl14);
        }

        /// <summary>
        /// Builds the update panel for the setup tab's buttons, letting them sit in a region that
        /// refreshes on partial postbacks.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel __BuildControlButtonUpdatePanel()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.ButtonUpdatePanel = @__ctrl;
            // As with every template here, the buttons are created when the panel instantiates
            // this builder, not at this line.
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.__BuildControl__control15));
            @__ctrl.ID = "ButtonUpdatePanel";
            // Conditional, so this button bar is redrawn only when its own content or an explicit
            // Update triggers it.
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        4010,
                        992,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Closes the groupbottombtn div, the contentOuter div and the setupTab div, then opens the
        /// fieldMappingTab div, also hidden by inline style. That div wraps
        /// FieldMappingGridUpdatePanel and stays open until the literal after it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control20()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                </div>
            </div>
        </div>
        <div id=""fieldMappingTab"" style=""display: none"" class=""designTab"">
            ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        5002,
                        150,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Opens the field-mapping tab's content: contentOuter and inputarea divs, a collapsible
        /// Initial JPath section with its header image, its ExpandableBody div, and a paragraph
        /// with the input label. The paragraph and the body stay open for the following controls.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control22()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    <div class=""contentOuter"">
                        <div class=""inputarea"">
                            <div class=""ExpandableHeader"">
                                <img alt=""plus"" src=""images/plus.svg"" />
                                Initial JPath
                            </div>
                            <div class=""ExpandableBody"">
                                <p>
                                    <span class=""inputname"">Initial JPath</span>
                                    ");
            // Needed because this literal is produced by FieldMappingGridUpdatePanel's template
            // builder.
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        5277,
                        529,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the Initial JPath text box. Unlike InitPathReturnTextBox it has no DataBinding
        /// handler, so nothing in this class sets its text.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox __BuildControlJSONInitPathTextBox()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            this.JSONInitPathTextBox = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "JSONInitPathTextBox";
            // Two CSS classes: "textfield" and the size modifier "large".
            @__ctrl.CssClass = "textfield large";
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        5806,
                        82,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Closes the Initial JPath paragraph. It also carries an HTML comment, which is sent to
        /// the browser as part of the markup and shows in the page source.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control23()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    <!-- The following regex Validator stops any XPaths contain [""//"", ""@"", ""["", ""::"", ""*""] 
                                    The order of the expressions is important. The first expression stops any double /'s, the second any double :'s, the third allows chars and numbers and a 
                                    single / but not any single characters. -->
                                </p>
                                ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        5888,
                        471,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Opening whitespace of InitPathReturnUpdatePanel's template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control25()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                        ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        6502,
                        42,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Opens a paragraph labelled Return JPath inside InitPathReturnPanel; the paragraph closes
        /// after the text box.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control26()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                            <p>
                                                <span class=""inputname"">Return JPath</span>
                                                ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        6595,
                        192,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the Return JPath text box under the Initial JPath section. Its text is bound from
        /// ReturnInitPath, and because it sits inside a template it exists only after
        /// InitPathReturnUpdatePanel instantiates its content.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox __BuildControlInitPathReturnTextBox()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            this.InitPathReturnTextBox = @__ctrl;
            // Takes the theme skin before its ID and CSS class are set, so the explicit values
            // win.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "InitPathReturnTextBox";
            @__ctrl.CssClass = "textfield large";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingInitPathReturnTextBox);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        6787,
                        115,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Sets Text from ReturnInitPath() at bind time, converted with the current culture.
        /// Rebinding replaces anything the user typed since the last bind.
        /// </summary>
        public void __DataBindingInitPathReturnTextBox(object sender, global::System.EventArgs e)
        {
            global::System.Web.UI.WebControls.TextBox @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.Text = global::System.Convert.ToString(this.ReturnInitPath(), global::System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Closes the Return JPath paragraph.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control27()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                            </p>
                                        ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        6902,
                        92,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the panel holding the Return JPath label and text box. It has no binding handler,
        /// so its visibility is never changed by this class, unlike ResponseRewriteDropDownPanel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Panel __BuildControlInitPathReturnPanel()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            this.InitPathReturnPanel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "InitPathReturnPanel";
            global::System.Web.UI.LiteralControl __ctrl15;
            __ctrl15 = this.__BuildControl__control26();
            // The three children are appended in rendered order: label paragraph, text box,
            // closing paragraph.
            System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl15);
            global::System.Web.UI.WebControls.TextBox __ctrl16;
            __ctrl16 = this.__BuildControlInitPathReturnTextBox();
            @__parser.AddParsedSubObject(__ctrl16);
            global::System.Web.UI.LiteralControl __ctrl17;
            __ctrl17 = this.__BuildControl__control27();
            @__parser.AddParsedSubObject(__ctrl17);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        6544,
                        462,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Closing whitespace of InitPathReturnUpdatePanel's template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control28()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        7006,
                        38,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Content template of InitPathReturnUpdatePanel. It creates InitPathReturnPanel and the
        /// text box inside it, and assigns their members, each time it runs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control24(System.Web.UI.Control @__ctrl)
        {
            System.Web.UI.LiteralControl __ctrl18;
            __ctrl18 = this.__BuildControl__control25();
            System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl18);
            System.Web.UI.WebControls.Panel __ctrl19;
            __ctrl19 = this.__BuildControlInitPathReturnPanel();
            @__parser.AddParsedSubObject(__ctrl19);
            System.Web.UI.LiteralControl __ctrl20;
            __ctrl20 = this.__BuildControl__control28();
            @__parser.AddParsedSubObject(__ctrl20);
        }

        /// <summary>
        /// Names ResponseTypeDropDown as a postback trigger. The ID is looked up when the owning
        /// panel resolves its triggers, so it has to match the drop-down's ID exactly; renaming the
        /// drop-down means changing both trigger builders.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.PostBackTrigger __BuildControl__control30()
        {
            global::System.Web.UI.PostBackTrigger @__ctrl;
            @__ctrl = new global::System.Web.UI.PostBackTrigger();
            @__ctrl.ControlID = "ResponseTypeDropDown";
            return @__ctrl;
        }

        /// <summary>
        /// Fills InitPathReturnUpdatePanel's trigger collection with its single trigger.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control29(System.Web.UI.UpdatePanelTriggerCollection @__ctrl)
        {
            global::System.Web.UI.PostBackTrigger __ctrl5;
            __ctrl5 = this.__BuildControl__control30();
            @__ctrl.Add(__ctrl5);
        }

        /// <summary>
        /// Builds the update panel around the Return JPath input. It is tied to the response type
        /// drop-down through a postback trigger, so that drop-down's postbacks are full postbacks
        /// for this panel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel __BuildControlInitPathReturnUpdatePanel()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.InitPathReturnUpdatePanel = @__ctrl;
            @__ctrl.TemplateControl = this;
            // The template builder creates InitPathReturnPanel when the panel instantiates its
            // content.
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.__BuildControl__control24));
            @__ctrl.ID = "InitPathReturnUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            // Adds the ResponseTypeDropDown trigger. Until the page resolves it, the trigger is
            // only configuration.
            this.__BuildControl__control29(@__ctrl.Triggers);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        6359,
                        950,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Closes the Initial JPath ExpandableBody div; HeirarchicalSelectionPanel follows outside
        /// that collapsible section.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control31()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            </div>
                            ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        7309,
                        66,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Opens the Current Transaction Id paragraph inside HeirarchicalSelectionPanel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control32()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                <p>
                                    <span class=""inputname"">Current Transaction Id</span>
                                    ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        7433,
                        166,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the Current Transaction Id drop-down. It fills from TransactionIdentifiers at
        /// bind time and posts back on each change to
        /// TransactionIdentifierDropDown_SelectedIndexChanged.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList __BuildControlTransactionIdentifierDropDown()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            this.TransactionIdentifierDropDown = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TransactionIdentifierDropDown";
            // A change of selection posts back immediately and runs the handler wired below.
            @__ctrl.AutoPostBack = true;
            // Unlike the response type list, items here show a "text" member and submit a "value"
            // member, so the source returned by TransactionIdentifiers must expose members with
            // those names.
            @__ctrl.DataTextField = "text";
            @__ctrl.DataValueField = "value";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingTransactionIdentifierDropDown);
            @__ctrl.SelectedIndexChanged -= new System.EventHandler(this.TransactionIdentifierDropDown_SelectedIndexChanged);
            @__ctrl.SelectedIndexChanged += new System.EventHandler(this.TransactionIdentifierDropDown_SelectedIndexChanged);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        7599,
                        391,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Only sets DataSource. The list is rebuilt from TransactionIdentifiers() when the
        /// drop-down's DataBind runs, which clears the previous items first unless appended items
        /// are kept.
        /// </summary>
        public void __DataBindingTransactionIdentifierDropDown(object sender, global::System.EventArgs e)
        {
            global::System.Web.UI.WebControls.DropDownList @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.DataSource = this.TransactionIdentifiers();
        }

        /// <summary>
        /// Help text under the transaction id drop-down, closing its paragraph.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control33()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    <span class=""formhelp"">Select the transaction id to edit.</span>
                                </p>
                            ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        7990,
                        170,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the panel for the transaction id picker. Nothing in this class binds its
        /// visibility, so it renders whenever its container does.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Panel __BuildControlHeirarchicalSelectionPanel()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            this.HeirarchicalSelectionPanel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "HeirarchicalSelectionPanel";
            global::System.Web.UI.LiteralControl __ctrl21;
            __ctrl21 = this.__BuildControl__control32();
            // Children are added in rendered order: label, drop-down, help text.
            System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl21);
            global::System.Web.UI.WebControls.DropDownList __ctrl22;
            __ctrl22 = this.__BuildControlTransactionIdentifierDropDown();
            @__parser.AddParsedSubObject(__ctrl22);
            global::System.Web.UI.LiteralControl __ctrl23;
            __ctrl23 = this.__BuildControl__control33();
            @__parser.AddParsedSubObject(__ctrl23);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        7375,
                        797,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Opens a paragraph and a collapsible Transaction Type JPath section with its
        /// TransactionJSONPathOptions div and a labelled paragraph. These elements stay open until
        /// the literal after RecordPathReturnUpdatePanel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control34()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            <p>
                                <div class=""ExpandableHeader"">
                                    <img alt=""plus"" src=""images/plus.svg"" />
                                    Transaction Type JPath
                                </div>
                                <div class=""ExpandableBody"">
                                    <div id=""TransactionJSONPathOptions"">
                                        <p>
                                            <span class=""inputname"">JPath</span>
                                            ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        8172,
                        585,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the JPath text box for the transaction type. Like JSONInitPathTextBox it has no
        /// binding handler, so nothing in this class fills its text.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox __BuildControlRecordJSONPathTextBox()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            this.RecordJSONPathTextBox = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "RecordJSONPathTextBox";
            @__ctrl.CssClass = "textfield large";
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        8757,
                        84,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Closes the JPath paragraph; RecordPathReturnUpdatePanel follows inside the still-open
        /// options div.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control35()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                        </p>
                                        ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        8841,
                        88,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Opening whitespace of RecordPathReturnUpdatePanel's template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control37()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        9082,
                        50,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Opens the Return JPath paragraph for the transaction type section.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control38()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                    <p>
                                                        <span class=""inputname"">Return JPath</span>
                                                        ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        9185,
                        216,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the transaction type's Return JPath text box. Its text comes from
        /// ReturnRecordPath at bind time, mirroring InitPathReturnTextBox, which uses
        /// ReturnInitPath.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox __BuildControlRecordPathReturnTextBox()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            this.RecordPathReturnTextBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "RecordPathReturnTextBox";
            @__ctrl.CssClass = "textfield large";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingRecordPathReturnTextBox);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        9401,
                        119,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Fills Text from ReturnRecordPath() on each bind, formatted with the current culture. An
        /// edit in progress is overwritten if a bind happens before it is read.
        /// </summary>
        public void __DataBindingRecordPathReturnTextBox(object sender, global::System.EventArgs e)
        {
            global::System.Web.UI.WebControls.TextBox @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.Text = global::System.Convert.ToString(this.ReturnRecordPath(), global::System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Closes the transaction type's Return JPath paragraph.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control39()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                    </p>
                                                ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        9520,
                        108,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the panel wrapping the transaction type's Return JPath input; its structure
        /// matches InitPathReturnPanel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Panel __BuildControlReturnRecordPathPanel()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            this.ReturnRecordPathPanel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ReturnRecordPathPanel";
            global::System.Web.UI.LiteralControl __ctrl24;
            __ctrl24 = this.__BuildControl__control38();
            // Appends label, text box and closing literal in rendered order.
            System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl24);
            global::System.Web.UI.WebControls.TextBox __ctrl25;
            __ctrl25 = this.__BuildControlRecordPathReturnTextBox();
            @__parser.AddParsedSubObject(__ctrl25);
            global::System.Web.UI.LiteralControl __ctrl26;
            __ctrl26 = this.__BuildControl__control39();
            @__parser.AddParsedSubObject(__ctrl26);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        9132,
                        508,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Closing whitespace of RecordPathReturnUpdatePanel's template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control40()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                            ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        9640,
                        46,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Content template of RecordPathReturnUpdatePanel. ReturnRecordPathPanel and
        /// RecordPathReturnTextBox are created and assigned only when this runs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control36(System.Web.UI.Control @__ctrl)
        {
            System.Web.UI.LiteralControl __ctrl27;
            __ctrl27 = this.__BuildControl__control37();
            System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl27);
            System.Web.UI.WebControls.Panel __ctrl28;
            __ctrl28 = this.__BuildControlReturnRecordPathPanel();
            @__parser.AddParsedSubObject(__ctrl28);
            System.Web.UI.LiteralControl __ctrl29;
            __ctrl29 = this.__BuildControl__control40();
            @__parser.AddParsedSubObject(__ctrl29);
        }

        /// <summary>
        /// A second trigger for the same drop-down, built as a new object so that each update panel
        /// gets its own trigger instance.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.PostBackTrigger __BuildControl__control42()
        {
            global::System.Web.UI.PostBackTrigger @__ctrl;
            @__ctrl = new global::System.Web.UI.PostBackTrigger();
            @__ctrl.ControlID = "ResponseTypeDropDown";
            return @__ctrl;
        }

        /// <summary>
        /// Adds the single trigger to RecordPathReturnUpdatePanel's collection.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control41(System.Web.UI.UpdatePanelTriggerCollection @__ctrl)
        {
            global::System.Web.UI.PostBackTrigger __ctrl30;
            __ctrl30 = this.__BuildControl__control42();
            @__ctrl.Add(__ctrl30);
        }

        /// <summary>
        /// Builds the update panel around the transaction type's Return JPath input. Like
        /// InitPathReturnUpdatePanel, it treats postbacks from ResponseTypeDropDown as full
        /// postbacks.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel __BuildControlRecordPathReturnUpdatePanel()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.RecordPathReturnUpdatePanel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.__BuildControl__control36));
            @__ctrl.ID = "RecordPathReturnUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            // Attaches the ResponseTypeDropDown trigger after the template, matching
            // InitPathReturnUpdatePanel.
            this.__BuildControl__control41(@__ctrl.Triggers);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        8929,
                        1054,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Closes the TransactionJSONPathOptions div, the ExpandableBody div and the surrounding
        /// paragraph, then opens the fieldMappingGrid div that wraps the grid.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control43()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    </div>
                                </div>
                            </p>
                            <div class=""fieldMappingGrid"">
                                ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        9983,
                        212,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// First piece of the grid's popup edit form: opens the contentfld div and labels the Field
        /// Name box.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control46()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                            <div class=""contentfld"">
                                                <span class=""inputname"">Field Name</span>
                                                ");
            // Needed because the edit form is instantiated by the grid into its own cell, not into
            // this control.
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        13998,
                        211,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the Field Name text box of the edit form. No member holds it, because a new one
        /// exists in each form instance, so code outside the template has to find it through the
        /// form container by the ID "NameTB".
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox __BuildControl__control47()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "NameTB";
            @__ctrl.CssClass = "textfield small";
            // Disabled, so the name is shown but cannot be edited. Browsers do not submit disabled
            // inputs, so its value never comes back in post data.
            @__ctrl.Enabled = false;
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control47);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        14209,
                        183,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Sets the text from GetFieldText with the key "name" and the form cell. The key matches
        /// the grid's "name" column.
        /// </summary>
        public void __DataBinding__control47(object sender, global::System.EventArgs e)
        {
            global::System.Web.UI.WebControls.TextBox @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(sender));
            // BindingContainer must be the grid's GridFormEditCell; any other container makes this
            // cast throw InvalidCastException. All the edit form's binding handlers rely on this.
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(@__ctrl.BindingContainer));
            @__ctrl.Text = global::System.Convert.ToString(this.GetFieldText("name", Container), global::System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Label for the Export Field checkbox in the edit form.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control48()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                <span class=""inputname"">Export Field</span>
                                                ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        14392,
                        143,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the Export checkbox of the edit form, reachable only through the form by the ID
        /// "ExportFldChkBox".
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.CheckBox __BuildControl__control49()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.CheckBox @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.CheckBox))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.CheckBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ExportFldChkBox";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control49);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        14535,
                        108,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Checked comes from GetBoolFieldValue with the key "export", the same name as the Export
        /// column's mapping, passed together with the edited record's form cell.
        /// </summary>
        public void __DataBinding__control49(object sender, global::System.EventArgs e)
        {
            global::System.Web.UI.WebControls.CheckBox @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(@__ctrl.BindingContainer));
            @__ctrl.Checked = this.GetBoolFieldValue("export", Container);
        }

        /// <summary>
        /// Label for the Is Relative JPath checkbox.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control50()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                <span class=""inputname"">Is Relative JPath</span>
                                                ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        14643,
                        148,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the relative-path checkbox of the edit form, identified by
        /// "RelativeJSONPathChkBox".
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.CheckBox __BuildControl__control51()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.CheckBox @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.CheckBox))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.CheckBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "RelativeJSONPathChkBox";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control51);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        14791,
                        119,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Reads the "isrelative" value for the record in this form cell, matching the Relative
        /// column's mapping name.
        /// </summary>
        public void __DataBinding__control51(object sender, global::System.EventArgs e)
        {
            global::System.Web.UI.WebControls.CheckBox @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(@__ctrl.BindingContainer));
            @__ctrl.Checked = this.GetBoolFieldValue("isrelative", Container);
        }

        /// <summary>
        /// Label for the per-field JPath text box.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control52()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                <span class=""inputname"">JPath</span>
                                                ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        14910,
                        136,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the JPath text box of the edit form. It is enabled, unlike the name box, so its
        /// value is posted back when the form is submitted.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox __BuildControl__control53()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "JSONPathTB";
            @__ctrl.CssClass = "textfield large";
            @__ctrl.Enabled = true;
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control53);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        15046,
                        199,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// The key is "xpath", the mapping name of the column whose header reads "JPath", so the
        /// label and the data key differ.
        /// </summary>
        public void __DataBinding__control53(object sender, global::System.EventArgs e)
        {
            global::System.Web.UI.WebControls.TextBox @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(@__ctrl.BindingContainer));
            @__ctrl.Text = global::System.Convert.ToString(this.GetFieldText("xpath", Container), global::System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Label for the Default Value text box.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control54()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                <span class=""inputname"">Default Value</span>
                                                ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        15245,
                        144,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the Default Value text box of the edit form, found by the ID "DefaultValueTB".
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox __BuildControl__control55()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "DefaultValueTB";
            @__ctrl.CssClass = "textfield large";
            @__ctrl.Enabled = true;
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control55);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        15389,
                        244,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// The field key is a shared resource constant rather than a literal, so this box reads the
        /// same key as any other code that uses that constant.
        /// </summary>
        public void __DataBinding__control55(object sender, global::System.EventArgs e)
        {
            global::System.Web.UI.WebControls.TextBox @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(@__ctrl.BindingContainer));
            @__ctrl.Text = global::System.Convert.ToString(this.GetFieldText(Pelrobex.Resources.GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE, Container), global::System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Help text saying that an empty value omits the field and the text "null" writes a null,
        /// so the box has three distinct meanings: empty, "null" and any other text.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control56()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                <span class=""formhelp"">The value to set if the field has no value. Leave empty to omit the field. Set to null to write a null.</span>
                                                ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        15633,
                        233,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Label for the rewrite key checkbox inside RewriteKeyFieldPanel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control58()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                    <span class=""inputname"">Is Rewrite Key Field</span>
                                                    ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        15980,
                        159,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the rewrite key checkbox. Because it sits inside RewriteKeyFieldPanel, it renders
        /// only when that panel is visible.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.CheckBox __BuildControl__control59()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.CheckBox @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.CheckBox))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.CheckBox();
            }
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "IsRewriteKeyFieldChkBox";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control59);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        16139,
                        120,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Checked comes from the "rewritekey" value of the edited record, the mapping name of the
        /// Rewrite Key column.
        /// </summary>
        public void __DataBinding__control59(object sender, global::System.EventArgs e)
        {
            global::System.Web.UI.WebControls.CheckBox @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(@__ctrl.BindingContainer));
            @__ctrl.Checked = this.GetBoolFieldValue("rewritekey", Container);
        }

        /// <summary>
        /// Closing whitespace inside RewriteKeyFieldPanel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control60()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        16259,
                        50,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the panel around the rewrite key checkbox. No member holds it; its visibility is
        /// decided per form instance by its binding handler.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Panel __BuildControl__control57()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "RewriteKeyFieldPanel";
            global::System.Web.UI.LiteralControl __ctrl31;
            __ctrl31 = this.__BuildControl__control58();
            // Children are appended in rendered order: label, checkbox, whitespace.
            System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl31);
            global::System.Web.UI.WebControls.CheckBox __ctrl32;
            __ctrl32 = this.__BuildControl__control59();
            @__parser.AddParsedSubObject(__ctrl32);
            global::System.Web.UI.LiteralControl __ctrl33;
            __ctrl33 = this.__BuildControl__control60();
            @__parser.AddParsedSubObject(__ctrl33);
            // The handler runs when the edit form is bound, so visibility follows RewriteType() at
            // that moment.
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control57);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        15866,
                        455,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// The cast here still requires the panel's binding container to be a GridFormEditCell, as
        /// in the other edit form handlers.
        /// </summary>
        public void __DataBinding__control57(object sender, global::System.EventArgs e)
        {
            global::System.Web.UI.WebControls.Panel @__ctrl = ((global::System.Web.UI.WebControls.Panel)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(@__ctrl.BindingContainer));
            // The rewrite-key checkbox is shown only when the rewrite type is KeyedText (the keyed replay matches by it).
            // For every other type the panel is hidden, and its checkbox is not rendered in the
            // edit form.
            @__ctrl.Visible = this.RewriteType() == Pelrobex.Resources.WriterRewriteType.KeyedText;
        }

        /// <summary>
        /// Whitespace between the rewrite key panel and the response path panel in the edit form.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control61()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        16321,
                        50,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Label for the Response JPath text box in the edit form.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control63()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                    <span class=""inputname"">Response JPath</span>
                                                    ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        16461,
                        153,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the Response JPath text box, reachable through the form by "ReturnPathTB".
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox __BuildControl__control64()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ReturnPathTB";
            @__ctrl.CssClass = "textfield large";
            @__ctrl.Enabled = true;
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control64);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        16614,
                        153,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Reads the "returnpath" value of the edited record. That name appears in the grid's
        /// visible columns but has no entry among the column descriptors.
        /// </summary>
        public void __DataBinding__control64(object sender, global::System.EventArgs e)
        {
            global::System.Web.UI.WebControls.TextBox @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(@__ctrl.BindingContainer));
            @__ctrl.Text = global::System.Convert.ToString(this.GetFieldText("returnpath", Container), global::System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Closing whitespace inside ReturnFieldPathPanel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control65()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        16767,
                        50,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the panel around the Response JPath input in the edit form, with visibility bound
        /// to ResponseWriteEnabled.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Panel __BuildControl__control62()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ReturnFieldPathPanel";
            global::System.Web.UI.LiteralControl __ctrl34;
            __ctrl34 = this.__BuildControl__control63();
            // Appends label, text box and whitespace in rendered order.
            System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl34);
            global::System.Web.UI.WebControls.TextBox __ctrl35;
            __ctrl35 = this.__BuildControl__control64();
            @__parser.AddParsedSubObject(__ctrl35);
            global::System.Web.UI.LiteralControl __ctrl36;
            __ctrl36 = this.__BuildControl__control65();
            @__parser.AddParsedSubObject(__ctrl36);
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control62);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        16371,
                        458,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Shown only when ResponseWriteEnabled is true, the same rule that governs
        /// ResponseRewriteDropDownPanel. The per-field response path and the rewrite type drop-down
        /// therefore appear or hide together.
        /// </summary>
        public void __DataBinding__control62(object sender, global::System.EventArgs e)
        {
            global::System.Web.UI.WebControls.Panel @__ctrl = ((global::System.Web.UI.WebControls.Panel)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(@__ctrl.BindingContainer));
            @__ctrl.Visible = this.ResponseWriteEnabled;
        }

        /// <summary>
        /// Closes the contentfld div opened at the start of the edit form.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control66()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                            </div>
                                        ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        16829,
                        94,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// The grid's popup edit form template, run for each form instance. In order it adds Field
        /// Name, Export, Is Relative, JPath, Default Value with help text, the rewrite key panel
        /// and the response path panel. The order here is the order of the inputs in the form.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control45(System.Web.UI.Control @__ctrl)
        {
            System.Web.UI.LiteralControl __ctrl37;
            __ctrl37 = this.__BuildControl__control46();
            System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl37);
            System.Web.UI.WebControls.TextBox __ctrl38;
            __ctrl38 = this.__BuildControl__control47();
            @__parser.AddParsedSubObject(__ctrl38);
            System.Web.UI.LiteralControl __ctrl39;
            __ctrl39 = this.__BuildControl__control48();
            @__parser.AddParsedSubObject(__ctrl39);
            System.Web.UI.WebControls.CheckBox __ctrl40;
            __ctrl40 = this.__BuildControl__control49();
            @__parser.AddParsedSubObject(__ctrl40);
            System.Web.UI.LiteralControl __ctrl41;
            __ctrl41 = this.__BuildControl__control50();
            @__parser.AddParsedSubObject(__ctrl41);
            System.Web.UI.WebControls.CheckBox __ctrl42;
            __ctrl42 = this.__BuildControl__control51();
            @__parser.AddParsedSubObject(__ctrl42);
            System.Web.UI.LiteralControl __ctrl43;
            __ctrl43 = this.__BuildControl__control52();
            @__parser.AddParsedSubObject(__ctrl43);
            System.Web.UI.WebControls.TextBox __ctrl44;
            __ctrl44 = this.__BuildControl__control53();
            @__parser.AddParsedSubObject(__ctrl44);
            System.Web.UI.LiteralControl __ctrl45;
            __ctrl45 = this.__BuildControl__control54();
            @__parser.AddParsedSubObject(__ctrl45);
            System.Web.UI.WebControls.TextBox __ctrl46;
            __ctrl46 = this.__BuildControl__control55();
            @__parser.AddParsedSubObject(__ctrl46);
            System.Web.UI.LiteralControl __ctrl47;
            __ctrl47 = this.__BuildControl__control56();
            @__parser.AddParsedSubObject(__ctrl47);
            System.Web.UI.WebControls.Panel __ctrl48;
            __ctrl48 = this.__BuildControl__control57();
            @__parser.AddParsedSubObject(__ctrl48);
            System.Web.UI.LiteralControl __ctrl49;
            __ctrl49 = this.__BuildControl__control61();
            @__parser.AddParsedSubObject(__ctrl49);
            System.Web.UI.WebControls.Panel __ctrl50;
            __ctrl50 = this.__BuildControl__control62();
            @__parser.AddParsedSubObject(__ctrl50);
            System.Web.UI.LiteralControl __ctrl51;
            __ctrl51 = this.__BuildControl__control66();
            @__parser.AddParsedSubObject(__ctrl51);
        }

        /// <summary>
        /// Visible column bound to the "name" field; first in display order.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control68()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "name";
            return @__ctrl;
        }

        /// <summary>
        /// Visible column for "type". The edit form has no input for this field.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control69()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "type";
            return @__ctrl;
        }

        /// <summary>
        /// Visible column for "export".
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control70()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "export";
            return @__ctrl;
        }

        /// <summary>
        /// Visible column for "xpath", headed "JPath" by its descriptor.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control71()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "xpath";
            return @__ctrl;
        }

        /// <summary>
        /// Visible column for "isrelative".
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control72()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "isrelative";
            return @__ctrl;
        }

        /// <summary>
        /// Visible column for "returnpath". The column descriptors below have no entry with this
        /// name.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control73()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "returnpath";
            return @__ctrl;
        }

        /// <summary>
        /// Adds six visible columns, and the order of Add sets their left-to-right order: name,
        /// type, export, xpath, isrelative, returnpath. hashcode and rewritekey have descriptors
        /// but are not in this list.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control67(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptorCollection @__ctrl)
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __ctrl52;
            __ctrl52 = this.__BuildControl__control68();
            @__ctrl.Add(__ctrl52);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __ctrl53;
            __ctrl53 = this.__BuildControl__control69();
            @__ctrl.Add(__ctrl53);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __ctrl54;
            __ctrl54 = this.__BuildControl__control70();
            @__ctrl.Add(__ctrl54);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __ctrl55;
            __ctrl55 = this.__BuildControl__control71();
            @__ctrl.Add(__ctrl55);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __ctrl56;
            __ctrl56 = this.__BuildControl__control72();
            @__ctrl.Add(__ctrl56);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __ctrl57;
            __ctrl57 = this.__BuildControl__control73();
            @__ctrl.Add(__ctrl57);
        }

        /// <summary>
        /// Describes the hashcode field with the header "HashCode" and width 80. It is not among
        /// the visible columns.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control75()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "hashcode";
            @__ctrl.MappingName = "hashcode";
            @__ctrl.HeaderText = "HashCode";
            @__ctrl.Width = 80;
            return @__ctrl;
        }

        /// <summary>
        /// Maps the name field with the header "Field Name" and width 80.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control76()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "name";
            @__ctrl.MappingName = "name";
            @__ctrl.HeaderText = "Field Name";
            @__ctrl.Width = 80;
            return @__ctrl;
        }

        /// <summary>
        /// Maps export with the header "Export" at width 40, half the width most columns use.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control77()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "export";
            @__ctrl.MappingName = "export";
            @__ctrl.HeaderText = "Export";
            @__ctrl.Width = 40;
            return @__ctrl;
        }

        /// <summary>
        /// Maps isrelative with the header "Relative" at width 80.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control78()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "isrelative";
            @__ctrl.MappingName = "isrelative";
            @__ctrl.HeaderText = "Relative";
            @__ctrl.Width = 80;
            return @__ctrl;
        }

        /// <summary>
        /// Maps the xpath field with the header "JPath", which is why the grid shows JPath where
        /// the data says xpath.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control79()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "xpath";
            @__ctrl.MappingName = "xpath";
            @__ctrl.HeaderText = "JPath";
            @__ctrl.Width = 80;
            return @__ctrl;
        }

        /// <summary>
        /// Maps type with the header "Type" at width 80.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control80()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "type";
            @__ctrl.MappingName = "type";
            @__ctrl.HeaderText = "Type";
            @__ctrl.Width = 80;
            return @__ctrl;
        }

        /// <summary>
        /// Maps rewritekey with the header "Rewrite Key" at width 30, the narrowest column. It is
        /// not in the visible column list.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control81()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "rewritekey";
            @__ctrl.MappingName = "rewritekey";
            @__ctrl.HeaderText = "Rewrite Key";
            @__ctrl.Width = 30;
            return @__ctrl;
        }

        /// <summary>
        /// Adds seven descriptors, each pairing Name with the same MappingName and giving a header
        /// and width. For example export gets width 40 and rewritekey width 30, while the other
        /// five get 80.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control74(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptorCollection @__ctrl)
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl58;
            __ctrl58 = this.__BuildControl__control75();
            @__ctrl.Add(__ctrl58);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl59;
            __ctrl59 = this.__BuildControl__control76();
            @__ctrl.Add(__ctrl59);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl60;
            __ctrl60 = this.__BuildControl__control77();
            @__ctrl.Add(__ctrl60);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl61;
            __ctrl61 = this.__BuildControl__control78();
            @__ctrl.Add(__ctrl61);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl62;
            __ctrl62 = this.__BuildControl__control79();
            @__ctrl.Add(__ctrl62);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl63;
            __ctrl63 = this.__BuildControl__control80();
            @__ctrl.Add(__ctrl63);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl64;
            __ctrl64 = this.__BuildControl__control81();
            @__ctrl.Add(__ctrl64);
        }

        /// <summary>
        /// Sets the edit form mode to Popup, so editing a record opens the form template in a popup
        /// rather than inline in the row.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings __BuildControl__control82()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings();
            @__ctrl.FormEditMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.TableEditMode.Popup;
            return @__ctrl;
        }

        /// <summary>
        /// Configures the grid's table: the popup form template, the add, edit and remove
        /// permissions, the visible columns, the column descriptors, the edit form settings and the
        /// record-change event.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control44(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableDescriptor @__ctrl)
        {
            // Each time a record is edited, the grid instantiates the edit form from this builder.
            @__ctrl.FormModeTemplate = new System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.__BuildControl__control45));
            // New and remove are disabled on the table and only editing is allowed, even though
            // the button bar below also has New and Delete items.
            @__ctrl.AllowNew = false;
            @__ctrl.AllowEdit = true;
            @__ctrl.AllowRemove = false;
            this.__BuildControl__control67(@__ctrl.VisibleColumns);
            this.__BuildControl__control74(@__ctrl.Columns);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings __ctrl65;
            __ctrl65 = this.__BuildControl__control82();
            @__ctrl.EditFormSettings = __ctrl65;
            // Moves between records raise CurrentRecordContextChange, handled by
            // FieldMappingGrid_CurrentRecordContextChange.
            @__ctrl.CurrentRecordContextChange -= new Syncfusion.Grouping.CurrentRecordContextChangeEventHandler(this.FieldMappingGrid_CurrentRecordContextChange);
            @__ctrl.CurrentRecordContextChange += new Syncfusion.Grouping.CurrentRecordContextChangeEventHandler(this.FieldMappingGrid_CurrentRecordContextChange);
        }

        /// <summary>
        /// Button bar item of the built-in New type.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control86()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.NewButton;
            return @__ctrl;
        }

        /// <summary>
        /// Button bar item of the built-in Edit type.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control87()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.EditButton;
            return @__ctrl;
        }

        /// <summary>
        /// Button bar item of the built-in Delete type.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control88()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.DeleteButton;
            return @__ctrl;
        }

        /// <summary>
        /// Separator between the built-in items and the two custom move arrows.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control89()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Separator;
            return @__ctrl;
        }

        /// <summary>
        /// Custom item shown only as an up-arrow image, with empty text. Its click raises
        /// BarButtonItemClicked, and it differs from the down item only in image and tooltip.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control90()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.CustomWithBarItemClick;
            @__ctrl.Text = "";
            @__ctrl.ImageUrl = "images/UpArrow.png";
            @__ctrl.Tooltip = "Move Record Up";
            return @__ctrl;
        }

        /// <summary>
        /// Custom down-arrow item with empty text and the tooltip "Move Record Down". Like the up
        /// item, its click goes to BarButtonItemClicked.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control91()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.CustomWithBarItemClick;
            @__ctrl.Text = "";
            @__ctrl.ImageUrl = "images/DownArrow.png";
            @__ctrl.Tooltip = "Move Record Down";
            return @__ctrl;
        }

        /// <summary>
        /// Adds six items in bar order: New, Edit, Delete, separator, up arrow, down arrow.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control85(Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItemCollection @__ctrl)
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl66;
            __ctrl66 = this.__BuildControl__control86();
            @__ctrl.Add(__ctrl66);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl67;
            __ctrl67 = this.__BuildControl__control87();
            @__ctrl.Add(__ctrl67);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl68;
            __ctrl68 = this.__BuildControl__control88();
            @__ctrl.Add(__ctrl68);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl69;
            __ctrl69 = this.__BuildControl__control89();
            @__ctrl.Add(__ctrl69);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl70;
            __ctrl70 = this.__BuildControl__control90();
            @__ctrl.Add(__ctrl70);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl71;
            __ctrl71 = this.__BuildControl__control91();
            @__ctrl.Add(__ctrl71);
        }

        /// <summary>
        /// Builds the pager bar that carries the button items, with the system control colour as
        /// the button background.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar __BuildControl__control84()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar();
            @__ctrl.ButtonBackColor = System.Drawing.SystemColors.Control;
            this.__BuildControl__control85(@__ctrl.BarItems);
            return @__ctrl;
        }

        /// <summary>
        /// Adds the single pager bar to the grid's button bars.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control83(Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarCollection @__ctrl)
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar __ctrl72;
            __ctrl72 = this.__BuildControl__control84();
            @__ctrl.Add(__ctrl72);
        }

        /// <summary>
        /// Builds the field-mapping grid, the largest control in the tree. Its table descriptor,
        /// button bars and four event handlers are all set here, and its member is assigned only
        /// when FieldMappingGridUpdatePanel's template runs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl __BuildControlFieldMappingGrid()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl))));
            }
            else
            {
                @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl();
            }
            this.FieldMappingGrid = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FieldMappingGrid";
            // Separate borders and a yellow drag-selection colour are presentation settings only.
            @__ctrl.BorderCollapse = Syncfusion.Web.UI.WebControls.Grid.Grouping.BorderCollapse.Separate;
            @__ctrl.DragSelectionBackColor = System.Drawing.Color.Yellow;
            // Applies a named preset look to the grid.
            @__ctrl.AutoFormat = "VS 2008";
            // The grid binds the source's "DefaultView" member, so its data source has to expose a
            // member with that name.
            @__ctrl.DataMember = "DefaultView";
            // With caching turned off, the grid keeps no copy of its data source between requests,
            // so the data has to be supplied again on each request that shows or edits the grid.
            @__ctrl.DataSourceCachingMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode.None;
            @__ctrl.ShowGroupDropArea = false;
            // With callbacks disabled, grid actions go through postbacks. Together with
            // PostBackOnRowDblClick, double-clicking a row posts back, which inside the update
            // panel is an asynchronous postback.
            @__ctrl.EnableCallbacks = false;
            // At most 15 records per page. For example, 40 mappings show as pages of 15, 15 and
            // 10, with up to seven page index buttons in the pager.
            @__ctrl.PageSize = 15;
            @__ctrl.PageIndexButtonCount = 7;
            @__ctrl.PostBackOnRowDblClick = true;
            // The table descriptor is configured before the button bars and events, so the form
            // template and columns are in place when handlers first run.
            this.__BuildControl__control44(@__ctrl.TableDescriptor);
            this.__BuildControl__control83(@__ctrl.ButtonBars);
            // Clicks on the custom up and down items arrive here. The handler is attached once, as
            // for the other events below.
            @__ctrl.BarButtonItemClicked -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.FieldMappingGrid_BarButtonItemClicked);
            @__ctrl.BarButtonItemClicked += new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.FieldMappingGrid_BarButtonItemClicked);
            // FieldMappingGrid_PreRender runs on each request before the grid renders.
            @__ctrl.PreRender -= new System.EventHandler(this.FieldMappingGrid_PreRender);
            @__ctrl.PreRender += new System.EventHandler(this.FieldMappingGrid_PreRender);
            // Row updates from the popup edit form go through
            // FieldMappingGrid_DataSourceControlRowUpdating.
            @__ctrl.DataSourceControlRowUpdating -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(this.FieldMappingGrid_DataSourceControlRowUpdating);
            @__ctrl.DataSourceControlRowUpdating += new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(this.FieldMappingGrid_DataSourceControlRowUpdating);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        10195,
                        8107,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Closes the fieldMappingGrid div and the field-mapping inputarea div, then opens the
        /// groupbottombtn div for this tab's buttons.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control92()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            </div>
                        </div>
                        <div class=""groupbottombtn"">
                            ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        18302,
                        152,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Opens the left button group for the field-mapping tab.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control94()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    <div class=""leftbuttongrp"">
                                        ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        18591,
                        107,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the field-mapping tab's Refresh button, another entry point to
        /// RefreshPreview_Click.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlFldMapRefreshBtn()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.FldMapRefreshBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FldMapRefreshBtn";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Text = "Refresh";
            // Shares RefreshPreview_Click with Button1 and AuditRefreshBtn.
            @__ctrl.Click -= new System.EventHandler(this.RefreshPreview_Click);
            @__ctrl.Click += new System.EventHandler(this.RefreshPreview_Click);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        18698,
                        179,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Closes the left group and opens the middle-right group for Apply and Close.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control95()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    </div>
                                    <div class=""middlerightgrp"">
                                        ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        18877,
                        152,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the field-mapping tab's Apply button, which saves through the same handler and
        /// validation group as the other two Apply buttons.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlFldMapSaveBtn()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.FldMapSaveBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FldMapSaveBtn";
            @__ctrl.CssClass = "button save";
            @__ctrl.Text = "Apply";
            // Runs only the AllControls validators before SaveChangesButton_Click, the same group
            // the setup and audit Apply buttons use.
            @__ctrl.ValidationGroup = "AllControls";
            @__ctrl.Click -= new System.EventHandler(this.SaveChangesButton_Click);
            @__ctrl.Click += new System.EventHandler(this.SaveChangesButton_Click);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        19029,
                        204,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Whitespace between Apply and Close.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control96()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"

                                        ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        19233,
                        44,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the field-mapping tab's Close button. Like the other Close buttons, no server
        /// Click handler is attached here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlFldMapCloseBtn()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.FldMapCloseBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FldMapCloseBtn";
            @__ctrl.CssClass = "button close";
            @__ctrl.Text = "Close";
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        19277,
                        143,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Closes the middle-right group; last piece of FldMapButtonUpdatePanel's template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control97()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    </div>
                                ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        19420,
                        78,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Template for the field-mapping button bar: Refresh on the left, then Apply and Close.
        /// FldMapRefreshBtn, FldMapSaveBtn and FldMapCloseBtn are assigned only when this runs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control93(System.Web.UI.Control @__ctrl)
        {
            System.Web.UI.LiteralControl __ctrl73;
            __ctrl73 = this.__BuildControl__control94();
            System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl73);
            System.Web.UI.WebControls.Button __ctrl74;
            __ctrl74 = this.__BuildControlFldMapRefreshBtn();
            @__parser.AddParsedSubObject(__ctrl74);
            System.Web.UI.LiteralControl __ctrl75;
            __ctrl75 = this.__BuildControl__control95();
            @__parser.AddParsedSubObject(__ctrl75);
            System.Web.UI.WebControls.Button __ctrl76;
            __ctrl76 = this.__BuildControlFldMapSaveBtn();
            @__parser.AddParsedSubObject(__ctrl76);
            System.Web.UI.LiteralControl __ctrl77;
            __ctrl77 = this.__BuildControl__control96();
            @__parser.AddParsedSubObject(__ctrl77);
            System.Web.UI.WebControls.Button __ctrl78;
            __ctrl78 = this.__BuildControlFldMapCloseBtn();
            @__parser.AddParsedSubObject(__ctrl78);
            System.Web.UI.LiteralControl __ctrl79;
            __ctrl79 = this.__BuildControl__control97();
            @__parser.AddParsedSubObject(__ctrl79);
        }

        /// <summary>
        /// Builds the update panel holding the field-mapping buttons, nested inside
        /// FieldMappingGridUpdatePanel's template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel __BuildControlFldMapButtonUpdatePanel()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.FldMapButtonUpdatePanel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.__BuildControl__control93));
            @__ctrl.ID = "FldMapButtonUpdatePanel";
            // A Conditional child panel refreshes on its own, without forcing the enclosing
            // field-mapping panel to redraw.
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        18454,
                        1110,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Closes the groupbottombtn and contentOuter divs of the field-mapping tab; the last piece
        /// of the tab's template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control98()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                        </div>
                    </div>
                ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        19564,
                        78,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Content template of FieldMappingGridUpdatePanel, holding the whole field-mapping tab:
        /// the Initial JPath input, its return panel, the transaction id picker, the transaction
        /// type JPath section, the grid and the button bar. Every member these controls are stored
        /// in, FieldMappingGrid included, is set only when this runs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control21(System.Web.UI.Control @__ctrl)
        {
            System.Web.UI.LiteralControl __ctrl80;
            __ctrl80 = this.__BuildControl__control22();
            // Children are appended in rendered order. Because the surrounding literals open and
            // close divs, moving a control changes which HTML element it ends up in.
            System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl80);
            System.Web.UI.WebControls.TextBox __ctrl81;
            __ctrl81 = this.__BuildControlJSONInitPathTextBox();
            @__parser.AddParsedSubObject(__ctrl81);
            System.Web.UI.LiteralControl __ctrl82;
            __ctrl82 = this.__BuildControl__control23();
            @__parser.AddParsedSubObject(__ctrl82);
            System.Web.UI.UpdatePanel __ctrl83;
            __ctrl83 = this.__BuildControlInitPathReturnUpdatePanel();
            @__parser.AddParsedSubObject(__ctrl83);
            System.Web.UI.LiteralControl __ctrl84;
            __ctrl84 = this.__BuildControl__control31();
            @__parser.AddParsedSubObject(__ctrl84);
            System.Web.UI.WebControls.Panel __ctrl85;
            __ctrl85 = this.__BuildControlHeirarchicalSelectionPanel();
            @__parser.AddParsedSubObject(__ctrl85);
            System.Web.UI.LiteralControl __ctrl86;
            __ctrl86 = this.__BuildControl__control34();
            @__parser.AddParsedSubObject(__ctrl86);
            System.Web.UI.WebControls.TextBox __ctrl87;
            __ctrl87 = this.__BuildControlRecordJSONPathTextBox();
            @__parser.AddParsedSubObject(__ctrl87);
            System.Web.UI.LiteralControl __ctrl88;
            __ctrl88 = this.__BuildControl__control35();
            @__parser.AddParsedSubObject(__ctrl88);
            System.Web.UI.UpdatePanel __ctrl89;
            __ctrl89 = this.__BuildControlRecordPathReturnUpdatePanel();
            @__parser.AddParsedSubObject(__ctrl89);
            System.Web.UI.LiteralControl __ctrl90;
            __ctrl90 = this.__BuildControl__control43();
            @__parser.AddParsedSubObject(__ctrl90);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl __ctrl91;
            __ctrl91 = this.__BuildControlFieldMappingGrid();
            @__parser.AddParsedSubObject(__ctrl91);
            System.Web.UI.LiteralControl __ctrl92;
            __ctrl92 = this.__BuildControl__control92();
            @__parser.AddParsedSubObject(__ctrl92);
            System.Web.UI.UpdatePanel __ctrl93;
            __ctrl93 = this.__BuildControlFldMapButtonUpdatePanel();
            @__parser.AddParsedSubObject(__ctrl93);
            System.Web.UI.LiteralControl __ctrl94;
            __ctrl94 = this.__BuildControl__control98();
            @__parser.AddParsedSubObject(__ctrl94);
        }

        /// <summary>
        /// Builds the update panel that wraps the field-mapping tab. Its UniqueID is also handed to
        /// TranformModelSignaler at bind time.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel __BuildControlFieldMappingGridUpdatePanel()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.FieldMappingGridUpdatePanel = @__ctrl;
            // The whole field-mapping subtree is created from this builder when the panel
            // instantiates its template.
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.__BuildControl__control21));
            @__ctrl.ID = "FieldMappingGridUpdatePanel";
            // Conditional, so partial postbacks from other panels, such as the setup tab's
            // buttons, do not redraw the grid region.
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        5152,
                        14540,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Closes the fieldMappingTab div and opens the hidden auditTab with its contentOuter and
        /// inputarea divs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control99()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
        </div>
        <div id=""auditTab"" style=""display: none"" class=""designTab"">
            <div class=""contentOuter"">
                <div class=""inputarea"">
                    ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        19692,
                        188,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the audit user control. It has no binding handler and no event wiring here, so
        /// whatever it shows comes from its own code.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.auditcontrol_ascx __BuildControlAuditControl()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.auditcontrol_ascx @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::ASP.auditcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.auditcontrol_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.auditcontrol_ascx();
            }
            this.AuditControl = @__ctrl;
            // Initialised as a user control so it builds its own child tree under this page.
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "AuditControl";
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        19880,
                        64,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Closes the audit inputarea div and opens its groupbottombtn div.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control100()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                </div>
                <div class=""groupbottombtn"">
                    ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        19944,
                        92,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Opens the left button group for the audit tab.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control102()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            <div class=""leftbuttongrp"">
                                ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        20158,
                        91,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the audit tab's Refresh button, the third route into RefreshPreview_Click.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlAuditRefreshBtn()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.AuditRefreshBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AuditRefreshBtn";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Text = "Refresh";
            // Attached once to the shared refresh handler.
            @__ctrl.Click -= new System.EventHandler(this.RefreshPreview_Click);
            @__ctrl.Click += new System.EventHandler(this.RefreshPreview_Click);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        20249,
                        170,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Closes the audit tab's left group and opens its middle-right group.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control103()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            </div>
                            <div class=""middlerightgrp"">
                                ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        20419,
                        128,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the audit tab's Apply button, which saves through SaveChangesButton_Click like
        /// the other tabs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlAuditSaveBtn()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.AuditSaveBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AuditSaveBtn";
            @__ctrl.CssClass = "button save";
            @__ctrl.Text = "Apply";
            // Uses the shared AllControls group, so the same validators run whichever Apply button
            // is pressed.
            @__ctrl.ValidationGroup = "AllControls";
            @__ctrl.Click -= new System.EventHandler(this.SaveChangesButton_Click);
            @__ctrl.Click += new System.EventHandler(this.SaveChangesButton_Click);
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        20547,
                        195,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Whitespace between the audit Apply and Close buttons.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control104()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"

                                ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        20742,
                        36,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the audit tab's Close button, with no server Click handler attached here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlAuditCloseBtn()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.AuditCloseBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AuditCloseBtn";
            @__ctrl.CssClass = "button close";
            @__ctrl.Text = "Close";
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        20778,
                        134,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Closes the audit tab's middle-right group.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control105()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            </div>
                        ");
            @__ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        20912,
                        62,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Template for the audit button bar, assigning AuditRefreshBtn, AuditSaveBtn and
        /// AuditCloseBtn when it is instantiated.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control101(System.Web.UI.Control @__ctrl)
        {
            System.Web.UI.LiteralControl __ctrl95;
            __ctrl95 = this.__BuildControl__control102();
            System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl95);
            System.Web.UI.WebControls.Button __ctrl96;
            __ctrl96 = this.__BuildControlAuditRefreshBtn();
            @__parser.AddParsedSubObject(__ctrl96);
            System.Web.UI.LiteralControl __ctrl97;
            __ctrl97 = this.__BuildControl__control103();
            @__parser.AddParsedSubObject(__ctrl97);
            System.Web.UI.WebControls.Button __ctrl98;
            __ctrl98 = this.__BuildControlAuditSaveBtn();
            @__parser.AddParsedSubObject(__ctrl98);
            System.Web.UI.LiteralControl __ctrl99;
            __ctrl99 = this.__BuildControl__control104();
            @__parser.AddParsedSubObject(__ctrl99);
            System.Web.UI.WebControls.Button __ctrl100;
            __ctrl100 = this.__BuildControlAuditCloseBtn();
            @__parser.AddParsedSubObject(__ctrl100);
            System.Web.UI.LiteralControl __ctrl101;
            __ctrl101 = this.__BuildControl__control105();
            @__parser.AddParsedSubObject(__ctrl101);
        }

        /// <summary>
        /// Builds the update panel for the audit buttons, in the same form as the setup and
        /// field-mapping button panels.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel __BuildControlAuditUpdatePanel()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.AuditUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.__BuildControl__control101));
            @__ctrl.ID = "AuditUpdatePanel";
            // Conditional, matching the other button panels, so the bar refreshes only for its own
            // postbacks or an explicit Update.
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        20036,
                        996,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Closes the audit tab and the first content div, then opens a second content div. The
        /// preview grid therefore sits outside all three tabs and stays in place whichever tab is
        /// shown.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control106()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                </div>
            </div>
        </div>
    </div>
    <div class=""content"">
        ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        21032,
                        109,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the preview grid user control in the second content div. It has no binding or
        /// event wiring in this class.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.previewgrid_previewgridcontrol_ascx __BuildControlPreviewGridControl()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.previewgrid_previewgridcontrol_ascx @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::ASP.previewgrid_previewgridcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.previewgrid_previewgridcontrol_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.previewgrid_previewgridcontrol_ascx();
            }
            this.PreviewGridControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "PreviewGridControl";
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        21141,
                        64,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Closes the second content div and the formlayout wrapper, then opens a div for the error
        /// report.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control107()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
    </div>
</div>
<div>
    ");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        21205,
                        33,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Builds the save callback user control, stored as ErrorReport.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.savecallback_savecallbackcontrol_ascx __BuildControlErrorReport()
        {
            global::System.IServiceProvider factory = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl;
            if ((factory != null))
            {
                @__ctrl = ((global::ASP.savecallback_savecallbackcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.savecallback_savecallbackcontrol_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.savecallback_savecallbackcontrol_ascx();
            }
            this.ErrorReport = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "ErrorReport";
            // Sets the client-side object name "errorReport" under which this control is exposed
            // to page script, so that name has to match any script that refers to it.
            @__ctrl.ClientObjectID = "errorReport";
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        21238,
                        80,
                        false});
            return @__ctrl;
        }

        /// <summary>
        /// Closes the error report's div, which balances the last open element of the markup.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control108()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
</div>
");
            this.__PageInspector_SetTraceData(new object[5] {
                        @__ctrl,
                        null,
                        21318,
                        10,
                        true});
            return @__ctrl;
        }

        /// <summary>
        /// Adds the top-level children in rendered order: signaler, setup tab controls, the three
        /// tab panels, audit control, preview grid and error report. Literals carry the opening and
        /// closing tags around them, so reordering calls breaks the HTML nesting.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(jsonwriter_ascx @__ctrl)
        {
            global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__ctrl1;
            @__ctrl1 = this.__BuildControlTranformModelSignaler();
            // The control passed in is this instance, so the children become direct children of
            // this user control.
            System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.LiteralControl __ctrl2;
            __ctrl2 = this.__BuildControl__control2();
            @__parser.AddParsedSubObject(__ctrl2);
            global::ASP.transformidcontrol_ascx __ctrl3;
            __ctrl3 = this.__BuildControlTransformIdControl();
            @__parser.AddParsedSubObject(__ctrl3);
            System.Web.UI.LiteralControl __ctrl4;
            __ctrl4 = this.__BuildControl__control3();
            @__parser.AddParsedSubObject(__ctrl4);
            global::ASP.descriptioncontrol_ascx __ctrl5;
            __ctrl5 = this.__BuildControlDescriptionControl();
            @__parser.AddParsedSubObject(__ctrl5);
            System.Web.UI.LiteralControl __ctrl6;
            __ctrl6 = this.__BuildControl__control4();
            @__parser.AddParsedSubObject(__ctrl6);
            global::ASP.transformpriority_ascx __ctrl7;
            __ctrl7 = this.__BuildControlTransformPriorityControl();
            @__parser.AddParsedSubObject(__ctrl7);
            System.Web.UI.LiteralControl __ctrl8;
            __ctrl8 = this.__BuildControl__control5();
            @__parser.AddParsedSubObject(__ctrl8);
            global::ASP.iocontrollercoordinator_ascx __ctrl9;
            __ctrl9 = this.__BuildControlIOControllerCoordinator();
            @__parser.AddParsedSubObject(__ctrl9);
            System.Web.UI.LiteralControl __ctrl10;
            __ctrl10 = this.__BuildControl__control6();
            @__parser.AddParsedSubObject(__ctrl10);
            global::ASP.writecommittransaction_ascx __ctrl11;
            __ctrl11 = this.__BuildControlCommitTransaction();
            @__parser.AddParsedSubObject(__ctrl11);
            System.Web.UI.LiteralControl __ctrl12;
            __ctrl12 = this.__BuildControl__control7();
            @__parser.AddParsedSubObject(__ctrl12);
            System.Web.UI.WebControls.CheckBox __ctrl13;
            __ctrl13 = this.__BuildControlOmitHeaderCheckBox();
            @__parser.AddParsedSubObject(__ctrl13);
            System.Web.UI.LiteralControl __ctrl14;
            __ctrl14 = this.__BuildControl__control8();
            @__parser.AddParsedSubObject(__ctrl14);
            System.Web.UI.UpdatePanel __ctrl15;
            __ctrl15 = this.__BuildControlResponseRewriteUpdatePanel();
            @__parser.AddParsedSubObject(__ctrl15);
            System.Web.UI.LiteralControl __ctrl16;
            __ctrl16 = this.__BuildControl__control14();
            @__parser.AddParsedSubObject(__ctrl16);
            System.Web.UI.UpdatePanel __ctrl17;
            __ctrl17 = this.__BuildControlButtonUpdatePanel();
            @__parser.AddParsedSubObject(__ctrl17);
            System.Web.UI.LiteralControl __ctrl18;
            __ctrl18 = this.__BuildControl__control20();
            @__parser.AddParsedSubObject(__ctrl18);
            System.Web.UI.UpdatePanel __ctrl19;
            __ctrl19 = this.__BuildControlFieldMappingGridUpdatePanel();
            @__parser.AddParsedSubObject(__ctrl19);
            System.Web.UI.LiteralControl __ctrl20;
            __ctrl20 = this.__BuildControl__control99();
            @__parser.AddParsedSubObject(__ctrl20);
            global::ASP.auditcontrol_ascx __ctrl21;
            __ctrl21 = this.__BuildControlAuditControl();
            @__parser.AddParsedSubObject(__ctrl21);
            System.Web.UI.LiteralControl __ctrl22;
            __ctrl22 = this.__BuildControl__control100();
            @__parser.AddParsedSubObject(__ctrl22);
            System.Web.UI.UpdatePanel __ctrl23;
            __ctrl23 = this.__BuildControlAuditUpdatePanel();
            @__parser.AddParsedSubObject(__ctrl23);
            System.Web.UI.LiteralControl __ctrl24;
            __ctrl24 = this.__BuildControl__control106();
            @__parser.AddParsedSubObject(__ctrl24);
            global::ASP.previewgrid_previewgridcontrol_ascx __ctrl25;
            __ctrl25 = this.__BuildControlPreviewGridControl();
            @__parser.AddParsedSubObject(__ctrl25);
            System.Web.UI.LiteralControl __ctrl26;
            __ctrl26 = this.__BuildControl__control107();
            @__parser.AddParsedSubObject(__ctrl26);
            global::ASP.savecallback_savecallbackcontrol_ascx __ctrl27;
            __ctrl27 = this.__BuildControlErrorReport();
            @__parser.AddParsedSubObject(__ctrl27);
            System.Web.UI.LiteralControl __ctrl28;
            __ctrl28 = this.__BuildControl__control108();
            @__parser.AddParsedSubObject(__ctrl28);
        }

        /// <summary>
        /// Builds the tree during framework initialisation, which happens before Init. Child
        /// controls therefore exist, and can take part in view state and postback processing, from
        /// the earliest lifecycle stage.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize()
        {
            // The base initialisation runs first, and the tree is then built on top of it.
            base.FrameworkInitialize();
            this.__BuildControlTree(this);
        }
    }
}
