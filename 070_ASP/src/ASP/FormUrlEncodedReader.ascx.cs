/*
 * Assembles a tabbed editing user control. It has three tab panels (setup, field mapping, audit)
 * that start hidden, followed by a preview grid and an error report. FrameworkInitialize calls
 * __BuildControlTree, which creates each child in render order, stores the named ones in fields
 * inherited from FormURLEncodedReader, and places LiteralControl fragments between them to open
 * and close the HTML div layout. Controls inside UpdatePanels and grid columns are built later,
 * when each template is instantiated, so those fields stay null until then. DataBinding handlers
 * push GetTransformDef() and per-cell values into children, and buttons and grid events route to
 * base-class handlers. Most builders report their control to an optional tracing hook that is
 * found by reflection.
 */
namespace ASP
{
    using Pelrobex.IManWebUI;
    using Pelrobex.IManWebUI.Controls;
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Web;
    using System.Web.Configuration;

    /// <summary>
    /// Derives from FormURLEncodedReader. That base class declares every control field assigned
    /// here and every handler wired here, such as RefreshPreview_Click, SaveChangesButton_Click,
    /// GetTransformDef and the grid event handlers. This class builds and wires the tree and holds
    /// no other logic.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class formurlencodedreader_ascx : global::Pelrobex.IManWebUI.FormURLEncodedReader
    {

        /// <summary>
        /// Static, so one value is shared by every instance in the application domain. The
        /// constructor sets it on the first construction, and later constructions skip the branch.
        /// </summary>
        private static bool __initialized;


        /// <summary>
        /// Runs before FrameworkInitialize. The path set here is what the control uses to resolve
        /// its relative URLs against "~/FormURLEncodedReader.ascx". The child tree is built later,
        /// not here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public formurlencodedreader_ascx()
        {
            this.AppRelativeVirtualPath = "~/FormURLEncodedReader.ascx";
            // The check and the set are not locked together, so two first constructions at once
            // can both enter the branch. Both only write true.
            if ((global::ASP.formurlencodedreader_ascx.__initialized == false))
            {
                global::ASP.formurlencodedreader_ascx.__initialized = true;
            }
        }

        /// <summary>
        /// Casts the request's profile to DefaultProfile. A profile of another runtime type throws
        /// InvalidCastException, and a null profile yields null.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        /// <summary>
        /// Typed access to the HttpApplication serving the request. The cast succeeds only when the
        /// running application object is a global_asax; any other type throws InvalidCastException.
        /// </summary>
        protected global::ASP.global_asax ApplicationInstance
        {
            get
            {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }

        /// <summary>
        /// Builds the signaler, which is the first child in the tree. When
        /// HttpRuntime.WebObjectActivator is configured, the instance is requested from that
        /// service provider, so a registered subclass can be supplied; otherwise it is constructed
        /// directly. The provider must return a non-null TranformModelSignalerCtl, because the
        /// result is used at once. Every later builder with the same if/else follows this rule.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__BuildControlTranformModelSignaler()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__ctrl;
            if ((serviceProvider != null))
            {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl))));
            }
            else
            {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl();
            }
            // The inherited field is assigned before ID, skin and the binding handler are applied.
            // Base-class code that reads TranformModelSignaler therefore gets the instance that is
            // placed in the tree.
            this.TranformModelSignaler = @__ctrl;
            ((global::System.Web.UI.Control)(@__ctrl)).ApplyStyleSheetSkin(this.Page);
            ((global::System.Web.UI.Control)(@__ctrl)).ID = "TranformModelSignaler";
            ((global::System.Web.UI.Control)(@__ctrl)).DataBinding += new global::System.EventHandler(this.__DataBindingTranformModelSignaler);
            // Row identity handed to the tracing hook: slot 0 is the control, slot 1 stays null,
            // and slots 2 to 4 are constants passed on unchanged. In this class slot 4 is true in
            // every literal builder and false in every control builder.
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 1369;
            __pageInspectorRowIdentity[3] = 250;
            __pageInspectorRowIdentity[4] = false;
            // A no-op unless the tracing helper was found when the type's static fields were
            // initialized.
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Runs when DataBind reaches the signaler. It copies three strings into it: the transform
        /// hash, the UniqueID of FieldMappingGridUpdatePanel and the UniqueID of FieldMappingGrid.
        /// FieldMappingGrid is assigned only when that panel's content template is instantiated.
        /// Binding must therefore happen after that point, or reading the grid's UniqueID
        /// dereferences a null field.
        /// </summary>
        public void __DataBindingTranformModelSignaler(object sender, global::System.EventArgs e)
        {
            global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl target = ((global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(target)).BindingContainer;
            // Formats the hash with the current culture before assigning it. If HashCode is
            // numeric, a negative value takes its sign from that culture's number format.
            target.TransformHash = global::System.Convert.ToString(this.GetTransformDef().HashCode, global::System.Globalization.CultureInfo.CurrentCulture);
            // UniqueID carries the naming-container path, with parent IDs joined by '$'. It is
            // final only once the panel sits at its place in the tree, which is why it is read at
            // binding time and not at construction.
            target.UpdatePanelUniqueId = global::System.Convert.ToString(this.FieldMappingGridUpdatePanel.UniqueID, global::System.Globalization.CultureInfo.CurrentCulture);
            target.FieldMappingGridUniqueId = global::System.Convert.ToString(((global::System.Web.UI.Control)(this.FieldMappingGrid)).UniqueID, global::System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Resolves the tracing helper type by assembly-qualified name with throwOnError false. If
        /// the assembly cannot be loaded, GetType returns null and this method returns null.
        /// GetMethod by name alone returns null when no public method has that name. It throws
        /// AmbiguousMatchException if several overloads share the name, and because the only caller
        /// is a static field initializer, that would surface as a TypeInitializationException.
        /// </summary>
        private static global::System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName)
        {
            global::System.Type helperType = global::System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((helperType != null))
            {
                return helperType.GetMethod(helperName);
            }
            return null;
        }

        /// <summary>
        /// Invokes the helper as a static method, with a null target and the five-slot array as its
        /// arguments. The array must fit the helper's parameter list, or Invoke throws.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters)
        {
            if ((formurlencodedreader_ascx.__PageInspector_SetTraceDataMethod != null))
            {
                formurlencodedreader_ascx.__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }

        /// <summary>
        /// Opens the formlayout and first content divs, the empty tabElement placeholder and the
        /// setupTab panel (display:none). It ends inside that tab's inputarea div. These divs stay
        /// open across the next builders and are closed by later literals, so the div nesting
        /// depends on the child order in __BuildControlTree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control2()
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

            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 1619;
            __pageInspectorRowIdentity[3] = 287;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Child user controls get InitializeAsUserControl(this.Page) instead of
        /// ApplyStyleSheetSkin. This attaches them to the same page and has them build their own
        /// child trees.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.transformidcontrol_ascx @__BuildControlTransformIdControl()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.transformidcontrol_ascx @__ctrl;
            if ((serviceProvider != null))
            {
                @__ctrl = ((global::ASP.transformidcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.transformidcontrol_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.transformidcontrol_ascx();
            }
            this.TransformIdControl = @__ctrl;
            ((global::System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            ((global::System.Web.UI.Control)(@__ctrl)).ID = "TransformIdControl";
            ((global::System.Web.UI.Control)(@__ctrl)).DataBinding += new global::System.EventHandler(this.__DataBindingTransformIdControl);
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 1906;
            __pageInspectorRowIdentity[3] = 111;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// The ID editor receives the definition only when DataBind runs on it or on an ancestor,
        /// not when it is constructed.
        /// </summary>
        public void __DataBindingTransformIdControl(object sender, global::System.EventArgs e)
        {
            global::ASP.transformidcontrol_ascx target = ((global::ASP.transformidcontrol_ascx)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(target)).BindingContainer;
            target.TransformDefinition = this.GetTransformDef();
        }

        /// <summary>
        /// Whitespace between the ID editor and the description editor; it renders as text and
        /// keeps the markup spacing.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control3()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    ");

            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 2017;
            __pageInspectorRowIdentity[3] = 22;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Second editor in the setup tab, built the same way as the ID editor and wired to its own
        /// binding handler.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.descriptioncontrol_ascx @__BuildControlDescriptionControl()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.descriptioncontrol_ascx @__ctrl;
            if ((serviceProvider != null))
            {
                @__ctrl = ((global::ASP.descriptioncontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.descriptioncontrol_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.descriptioncontrol_ascx();
            }
            this.DescriptionControl = @__ctrl;
            ((global::System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            ((global::System.Web.UI.Control)(@__ctrl)).ID = "DescriptionControl";
            ((global::System.Web.UI.Control)(@__ctrl)).DataBinding += new global::System.EventHandler(this.__DataBindingDescriptionControl);
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 2039;
            __pageInspectorRowIdentity[3] = 111;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Calls GetTransformDef() again. The ID, description and priority editors each receive the
        /// result of a separate call, so they share one object only if that method returns the same
        /// instance each time.
        /// </summary>
        public void __DataBindingDescriptionControl(object sender, global::System.EventArgs e)
        {
            global::ASP.descriptioncontrol_ascx target = ((global::ASP.descriptioncontrol_ascx)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(target)).BindingContainer;
            target.TransformDefinition = this.GetTransformDef();
        }

        /// <summary>
        /// Spacing literal placed between the description editor and the priority editor.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control4()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    ");

            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 2150;
            __pageInspectorRowIdentity[3] = 22;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Third editor in the setup tab. Its position between two spacing literals sets its place
        /// in the rendered inputarea.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.transformpriority_ascx @__BuildControlTransformPriorityControl()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.transformpriority_ascx @__ctrl;
            if ((serviceProvider != null))
            {
                @__ctrl = ((global::ASP.transformpriority_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.transformpriority_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.transformpriority_ascx();
            }
            this.TransformPriorityControl = @__ctrl;
            ((global::System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            ((global::System.Web.UI.Control)(@__ctrl)).ID = "TransformPriorityControl";
            ((global::System.Web.UI.Control)(@__ctrl)).DataBinding += new global::System.EventHandler(this.__DataBindingTransformPriorityControl);
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 2172;
            __pageInspectorRowIdentity[3] = 123;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Last of the three handlers that pass GetTransformDef() to a setup-tab editor. Changing
        /// how the definition is obtained affects all three in the same way.
        /// </summary>
        public void __DataBindingTransformPriorityControl(object sender, global::System.EventArgs e)
        {
            global::ASP.transformpriority_ascx target = ((global::ASP.transformpriority_ascx)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(target)).BindingContainer;
            target.TransformDefinition = this.GetTransformDef();
        }

        /// <summary>
        /// Spacing literal placed before the coordinator control.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control5()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    ");

            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 2295;
            __pageInspectorRowIdentity[3] = 22;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Unlike the three editors above it, this coordinator gets no DataBinding handler, so no
        /// value from this class is bound into it. It is only initialized and given its ID.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.iocontrollercoordinator_ascx @__BuildControlIOControllerCoordinator()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.iocontrollercoordinator_ascx @__ctrl;
            if ((serviceProvider != null))
            {
                @__ctrl = ((global::ASP.iocontrollercoordinator_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.iocontrollercoordinator_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.iocontrollercoordinator_ascx();
            }
            this.IOControllerCoordinator = @__ctrl;
            ((global::System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            ((global::System.Web.UI.Control)(@__ctrl)).ID = "IOControllerCoordinator";
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 2317;
            __pageInspectorRowIdentity[3] = 74;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Closes the setup tab's inputarea and opens its groupbottombtn row, which holds
        /// ButtonUpdatePanel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control6()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                </div>
                <div class=""groupbottombtn"">
                    ");

            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 2391;
            __pageInspectorRowIdentity[3] = 92;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Content template of ButtonUpdatePanel, run when the panel instantiates its template. It
        /// adds the left group with Refresh and the right group with Apply and Close.
        /// RefreshPreviewButton, SaveChangesButton and CloseButton are assigned only here, so they
        /// are null before the panel creates its contents.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control7(System.Web.UI.Control @__ctrl)
        {
            global::System.Web.UI.LiteralControl @__ctrl2 = this.@__BuildControl__control8();
            // The container passed in by the panel receives each child through IParserAccessor, in
            // the order they render.
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.WebControls.Button @__ctrl3 = this.@__BuildControlRefreshPreviewButton();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.LiteralControl @__ctrl4 = this.@__BuildControl__control9();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.WebControls.Button @__ctrl5 = this.@__BuildControlSaveChangesButton();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.LiteralControl @__ctrl6 = this.@__BuildControl__control10();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.WebControls.Button @__ctrl7 = this.@__BuildControlCloseButton();
            @__parser.AddParsedSubObject(@__ctrl7);
            global::System.Web.UI.LiteralControl @__ctrl8 = this.@__BuildControl__control11();
            @__parser.AddParsedSubObject(@__ctrl8);
        }

        /// <summary>
        /// TemplateControl is set on each direct child of a template container so that it resolves
        /// against this user control. Deeper descendants inherit it through their Parent instead.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control8()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            <div class=""leftbuttongrp"">
                                ");

            @__ctrl.TemplateControl = this;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 2606;
            __pageInspectorRowIdentity[3] = 91;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Both AsyncPostBackTriggers in this class name this button by its ID
        /// "RefreshPreviewButton". Changing the ID leaves the transaction and field-mapping panels
        /// without the trigger that makes them re-render on its click.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlRefreshPreviewButton()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.RefreshPreviewButton = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "RefreshPreviewButton";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Text = "Refresh";
            // Removing the handler before adding it leaves exactly one subscription. This holds
            // even when the activator hands back a Button that already had this builder run on it,
            // so RefreshPreview_Click fires once per click.
            @__ctrl.Click -= new EventHandler(RefreshPreview_Click);
            @__ctrl.Click += new EventHandler(RefreshPreview_Click);
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 2697;
            __pageInspectorRowIdentity[3] = 175;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Closes the left button group and opens middlerightgrp, where Apply and Close sit.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control9()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            </div>
                            <div class=""middlerightgrp"">
                                ");

            @__ctrl.TemplateControl = this;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 2872;
            __pageInspectorRowIdentity[3] = 128;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// ValidationGroup "AllControls" links this Apply button to TranIdRegExValidator. The click
        /// validates the transaction ID box on the client and calls Page.Validate for that group on
        /// the server before SaveChangesButton_Click runs. The handler still runs when validation
        /// fails; it must check Page.IsValid itself.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlSaveChangesButton()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null))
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
            @__ctrl.ValidationGroup = "AllControls";
            @__ctrl.Click -= new EventHandler(SaveChangesButton_Click);
            @__ctrl.Click += new EventHandler(SaveChangesButton_Click);
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 3000;
            __pageInspectorRowIdentity[3] = 200;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Blank-line literal between Apply and Close; it only affects the spacing of the rendered
        /// markup.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control10()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"

                                ");

            @__ctrl.TemplateControl = this;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 3200;
            __pageInspectorRowIdentity[3] = 36;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// No Click handler is attached, so a server round trip from this button runs no code wired
        /// in this class. It has no ValidationGroup, which puts it in the default group, and no
        /// validator here belongs to that group.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlCloseButton()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null))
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
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 3236;
            __pageInspectorRowIdentity[3] = 132;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Closes the middlerightgrp div opened two literals earlier.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control11()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            </div>
                        ");

            @__ctrl.TemplateControl = this;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 3368;
            __pageInspectorRowIdentity[3] = 62;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// In Conditional mode this panel re-renders during a partial postback only when one of its
        /// own children posts back, when a trigger fires (none are registered here) or when
        /// Update() is called.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlButtonUpdatePanel()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((serviceProvider != null))
            {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.ButtonUpdatePanel = @__ctrl;
            // The template method is wrapped in a delegate and not run here. The panel calls it
            // when it creates its contents, which is when the button fields get their values.
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control7));
            @__ctrl.ID = "ButtonUpdatePanel";
            @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 2483;
            __pageInspectorRowIdentity[3] = 1005;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Closes the setup tab's button row and the tab itself, then opens fieldMappingTab
        /// (display:none) down to its inputarea.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control12()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                </div>
            </div>
        </div>
        <div id=""fieldMappingTab"" style=""display: none"" class=""designTab"">
            <div class=""contentOuter"">
                <div class=""inputarea"">
                    ");

            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 3488;
            __pageInspectorRowIdentity[3] = 239;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Content template of TransactionUpdatePanel. It wraps TransactionControlsPanel in two
        /// whitespace literals.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control13(System.Web.UI.Control @__ctrl)
        {
            global::System.Web.UI.LiteralControl @__ctrl2 = this.@__BuildControl__control14();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.WebControls.Panel @__ctrl3 = this.@__BuildControlTransactionControlsPanel();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.LiteralControl @__ctrl4 = this.@__BuildControl__control18();
            @__parser.AddParsedSubObject(@__ctrl4);
        }

        /// <summary>
        /// Leading whitespace inside the transaction panel's template, ahead of
        /// TransactionControlsPanel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control14()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            ");

            @__ctrl.TemplateControl = this;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 3855;
            __pageInspectorRowIdentity[3] = 30;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// The Panel renders as one element around the transaction ID row. Because it is kept in a
        /// field, setting its Visible to false hides the label, text box and validator together.
        /// Its five children are added through IParserAccessor in markup order: opening text, box,
        /// spacing, validator, closing text.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Panel @__BuildControlTransactionControlsPanel()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((serviceProvider != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            this.TransactionControlsPanel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TransactionControlsPanel";
            // Children are built and added after the panel's own ID is set, so they join a
            // container that is already named.
            global::System.Web.UI.LiteralControl @__ctrl2 = this.@__BuildControl__control15();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.WebControls.TextBox @__ctrl3 = this.@__BuildControlTransactionIdTextBox();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.LiteralControl @__ctrl4 = this.@__BuildControl__control16();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.WebControls.RegularExpressionValidator @__ctrl5 = this.@__BuildControlTranIdRegExValidator();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.LiteralControl @__ctrl6 = this.@__BuildControl__control17();
            @__parser.AddParsedSubObject(@__ctrl6);
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 3885;
            __pageInspectorRowIdentity[3] = 980;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Opens a paragraph and writes the "Transaction Id" label in front of the text box.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control15()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                <p>
                                    <span class=""inputname"">Transaction Id</span>
                                    ");

            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 3941;
            __pageInspectorRowIdentity[3] = 158;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// This box gets no TemplateControl of its own; it inherits one from
        /// TransactionControlsPanel. Its ID must stay equal to the validator's ControlToValidate
        /// value, or the validator cannot find it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControlTransactionIdTextBox()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((serviceProvider != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            this.TransactionIdTextBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TransactionIdTextBox";
            @__ctrl.CssClass = "textfield medium";
            // The box's own validation setting applies only to postbacks the box raises itself.
            // The Apply buttons validate it through the AllControls group instead.
            @__ctrl.CausesValidation = true;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 4099;
            __pageInspectorRowIdentity[3] = 199;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Spacing literal between the text box and its validator.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control16()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    ");

            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 4298;
            __pageInspectorRowIdentity[3] = 38;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Accepts one or more ASCII letters or digits. For example, "Tx42" passes, while "Tx-42"
        /// and "Tx 42" fail. An empty box passes, because RegularExpressionValidator skips empty
        /// input. The check runs only for buttons in the AllControls group.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.RegularExpressionValidator @__BuildControlTranIdRegExValidator()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.RegularExpressionValidator @__ctrl;
            if ((serviceProvider != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.RegularExpressionValidator)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.RegularExpressionValidator))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.RegularExpressionValidator();
            }
            this.TranIdRegExValidator = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TranIdRegExValidator";
            @__ctrl.ErrorMessage = "Transaction Ids can only contain alphanumeric characters.";
            @__ctrl.ValidationExpression = "^[a-zA-Z0-9]+$";
            // On failure, focus moves to the box. Dynamic display takes no layout space until the
            // error message is shown.
            @__ctrl.SetFocusOnError = true;
            @__ctrl.ControlToValidate = "TransactionIdTextBox";
            @__ctrl.Display = System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            @__ctrl.ValidationGroup = "AllControls";
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 4336;
            __pageInspectorRowIdentity[3] = 449;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Closes the paragraph opened before the label.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control17()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                </p>
                            ");

            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 4785;
            __pageInspectorRowIdentity[3] = 68;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Trailing whitespace after TransactionControlsPanel inside the template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control18()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                        ");

            @__ctrl.TemplateControl = this;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 4865;
            __pageInspectorRowIdentity[3] = 26;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Conditional, with one trigger on RefreshPreviewButton. The transaction row re-renders on
        /// that button's click, when one of its own children posts back, or when Update() is
        /// called. The trigger ID has to be findable from this control's naming scope, which
        /// includes the inside of ButtonUpdatePanel because an UpdatePanel is not a naming
        /// container.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlTransactionUpdatePanel()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((serviceProvider != null))
            {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.TransactionUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control13));
            @__ctrl.ID = "TransactionUpdatePanel";
            @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
            // Triggers are filled after the ID and mode are set, and the single trigger is added
            // directly to the panel's collection.
            @__BuildControl__control19(@__ctrl.Triggers);
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 3727;
            __pageInspectorRowIdentity[3] = 1386;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Adds the one trigger that links this panel to the setup tab's Refresh button.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control19(System.Web.UI.UpdatePanelTriggerCollection @__ctrl)
        {
            global::System.Web.UI.AsyncPostBackTrigger @__ctrl2 = this.@__BuildControl__control20();
            @__ctrl.Add(@__ctrl2);
        }

        /// <summary>
        /// Names only the Refresh button inside ButtonUpdatePanel. FldMapRefreshBtn and
        /// AuditRefreshBtn share its Click handler but are not triggers of this panel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.AsyncPostBackTrigger @__BuildControl__control20()
        {
            global::System.Web.UI.AsyncPostBackTrigger @__ctrl;
            @__ctrl = new global::System.Web.UI.AsyncPostBackTrigger();
            @__ctrl.ControlID = "RefreshPreviewButton";
            return @__ctrl;
        }

        /// <summary>
        /// Opens the fieldMappingGrid div that holds FieldMappingGridUpdatePanel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control21()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    <div class=""fieldMappingGrid"">
                        ");

            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 5113;
            __pageInspectorRowIdentity[3] = 78;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Content template of FieldMappingGridUpdatePanel. FieldMappingGrid is assigned when this
        /// runs, which the signaler's binding depends on.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control22(System.Web.UI.Control @__ctrl)
        {
            global::System.Web.UI.LiteralControl @__ctrl2 = this.@__BuildControl__control23();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl3 = this.@__BuildControlFieldMappingGrid();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.LiteralControl @__ctrl4 = this.@__BuildControl__control51();
            @__parser.AddParsedSubObject(@__ctrl4);
        }

        /// <summary>
        /// Leading whitespace ahead of the grid inside its update panel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control23()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                ");

            @__ctrl.TemplateControl = this;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 5328;
            __pageInspectorRowIdentity[3] = 34;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// PageSize 15 means 40 field rows show as three pages of 15, 15 and 10, with at most seven
        /// page-number buttons in the pager. Callbacks and row double-click postbacks are off.
        /// DataMember "DefaultView" picks which member of the bound source the grid reads, and
        /// AutoFormat applies a named appearance preset.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__BuildControlFieldMappingGrid()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl;
            if ((serviceProvider != null))
            {
                @__ctrl = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl))));
            }
            else
            {
                @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl();
            }
            this.FieldMappingGrid = @__ctrl;
            ((global::System.Web.UI.Control)(@__ctrl)).TemplateControl = this;
            ((global::System.Web.UI.Control)(@__ctrl)).ApplyStyleSheetSkin(this.Page);
            ((global::System.Web.UI.Control)(@__ctrl)).ID = "FieldMappingGrid";
            @__ctrl.BorderCollapse = Syncfusion.Web.UI.WebControls.Grid.Grouping.BorderCollapse.Separate;
            @__ctrl.DragSelectionBackColor = global::System.Drawing.Color.Yellow;
            @__ctrl.AutoFormat = "VS 2008";
            ((global::System.Web.UI.WebControls.DataBoundControl)(@__ctrl)).DataMember = "DefaultView";
            @__ctrl.DataSourceCachingMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode.DataSource;
            @__ctrl.ShowGroupDropArea = false;
            @__ctrl.EnableCallbacks = false;
            @__ctrl.PageSize = 15;
            @__ctrl.PageIndexButtonCount = 7;
            @__ctrl.PostBackOnRowDblClick = false;
            // The table descriptor and the button bar are configured before the event handlers are
            // attached. Both handlers are defined in the base class.
            this.@__BuildControl__control24(@__ctrl.TableDescriptor);
            this.@__BuildControl__control41(@__ctrl.ButtonBars);
            // Each -= and += pair keeps the handler subscribed once. BarButtonItemClicked answers
            // clicks on the pager-bar items configured below, and DataSourceControlRowUpdating
            // answers row updates sent to a data source control.
            @__ctrl.BarButtonItemClicked -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(FieldMappingGrid_BarButtonItemClicked);
            @__ctrl.BarButtonItemClicked += new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(FieldMappingGrid_BarButtonItemClicked);
            @__ctrl.DataSourceControlRowUpdating -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(FieldMappingGrid_DataSourceControlRowUpdating);
            @__ctrl.DataSourceControlRowUpdating += new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(FieldMappingGrid_DataSourceControlRowUpdating);
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 5362;
            __pageInspectorRowIdentity[3] = 4836;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Turns off the grid's own add, edit and remove. Row values change only through the check
        /// box and drop-down templates in the import and type columns.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control24(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableDescriptor @__ctrl)
        {
            ((Syncfusion.Grouping.TableDescriptor)(@__ctrl)).AllowNew = false;
            ((Syncfusion.Grouping.TableDescriptor)(@__ctrl)).AllowEdit = false;
            ((Syncfusion.Grouping.TableDescriptor)(@__ctrl)).AllowRemove = false;
            // VisibleColumns fixes the display order as name, import, type. Columns supplies each
            // column's mapping, header, width and template.
            this.@__BuildControl__control25(@__ctrl.VisibleColumns);
            this.@__BuildControl__control29(@__ctrl.Columns);
        }

        /// <summary>
        /// Adds the three visible-column entries in display order; moving an Add moves the column
        /// on screen.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control25(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptorCollection @__ctrl)
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl2 = this.@__BuildControl__control26();
            @__ctrl.Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl3 = this.@__BuildControl__control27();
            @__ctrl.Add(@__ctrl3);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl4 = this.@__BuildControl__control28();
            @__ctrl.Add(@__ctrl4);
        }

        /// <summary>
        /// First visible column. Its Name must equal a descriptor Name in Columns.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control26()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "name";
            return @__ctrl;
        }

        /// <summary>
        /// Second visible column: the import check box.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control27()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "import";
            return @__ctrl;
        }

        /// <summary>
        /// Third visible column: the type drop-down.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control28()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "type";
            return @__ctrl;
        }

        /// <summary>
        /// Each descriptor's MappingName must match a field of the bound rows. All three are 80
        /// wide, 240 in total.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control29(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptorCollection @__ctrl)
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl2 = this.@__BuildControl__control30();
            @__ctrl.Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl3 = this.@__BuildControl__control31();
            @__ctrl.Add(@__ctrl3);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl4 = this.@__BuildControl__control36();
            @__ctrl.Add(@__ctrl4);
        }

        /// <summary>
        /// No template, so the grid shows the field name as plain text under the header "Field
        /// Name".
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control30()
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
        /// The import column renders a check box per row through the template delegate and does not
        /// show the raw value.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control31()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.ItemTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control32));
            @__ctrl.Name = "import";
            @__ctrl.MappingName = "import";
            @__ctrl.HeaderText = "Import";
            @__ctrl.Width = 80;
            return @__ctrl;
        }

        /// <summary>
        /// Builds one cell's contents each time the grid instantiates the import template, so it
        /// runs once per rendered row. The check box is not kept in a field because there is one
        /// per row.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control32(System.Web.UI.Control @__ctrl)
        {
            global::System.Web.UI.LiteralControl @__ctrl2 = this.@__BuildControl__control33();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.WebControls.CheckBox @__ctrl3 = this.@__BuildControl__control34();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.LiteralControl @__ctrl4 = this.@__BuildControl__control35();
            @__parser.AddParsedSubObject(@__ctrl4);
        }

        /// <summary>
        /// Leading whitespace inside each import cell, ahead of the check box.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control33()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                    ");

            @__ctrl.TemplateControl = this;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 7166;
            __pageInspectorRowIdentity[3] = 54;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Every row's check box gets the ID "ImportCheckBox", so they can coexist only if each
        /// templated cell is a separate naming scope. A width of 100% fills the 80-wide column.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.CheckBox @__BuildControl__control34()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.CheckBox @__ctrl;
            if ((serviceProvider != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.CheckBox))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.CheckBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ImportCheckBox";
            @__ctrl.Width = new System.Web.UI.WebControls.Unit(100, System.Web.UI.WebControls.UnitType.Percentage);
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control34);
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 7220;
            __pageInspectorRowIdentity[3] = 179;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Container is the grid cell that holds the check box. The cast throws
        /// InvalidCastException if the template is ever bound outside a GridCellTemplated.
        /// GetBoolFieldValue derives Checked from that cell.
        /// </summary>
        public void __DataBinding__control34(object sender, System.EventArgs e)
        {
            global::System.Web.UI.WebControls.CheckBox target = ((global::System.Web.UI.WebControls.CheckBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated)(target.BindingContainer));
            target.Checked = this.GetBoolFieldValue(Container);
        }

        /// <summary>
        /// Trailing whitespace after the check box in each import cell.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control35()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                ");

            @__ctrl.TemplateControl = this;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 7399;
            __pageInspectorRowIdentity[3] = 50;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// The type column renders a drop-down per row through the template delegate.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control36()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.ItemTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control37));
            @__ctrl.Name = "type";
            @__ctrl.MappingName = "type";
            @__ctrl.HeaderText = "Type";
            @__ctrl.Width = 80;
            return @__ctrl;
        }

        /// <summary>
        /// Runs once per rendered type cell, adding whitespace, the drop-down and whitespace to
        /// that cell.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control37(System.Web.UI.Control @__ctrl)
        {
            global::System.Web.UI.LiteralControl @__ctrl2 = this.@__BuildControl__control38();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.WebControls.DropDownList @__ctrl3 = this.@__BuildControl__control39();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.LiteralControl @__ctrl4 = this.@__BuildControl__control40();
            @__parser.AddParsedSubObject(@__ctrl4);
        }

        /// <summary>
        /// Leading whitespace inside each type cell, ahead of the drop-down.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control38()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                    ");

            @__ctrl.TemplateControl = this;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 7796;
            __pageInspectorRowIdentity[3] = 54;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// DataValueField "Value" means each item from GetFieldTypeList must expose a Value member.
        /// No DataTextField is set, so each ListItem shows its value as its text.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList @__BuildControl__control39()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((serviceProvider != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FieldTypeDropDown";
            @__ctrl.Width = new System.Web.UI.WebControls.Unit(100, System.Web.UI.WebControls.UnitType.Percentage);
            @__ctrl.DataValueField = "Value";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBinding__control39);
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 7850;
            __pageInspectorRowIdentity[3] = 314;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Both assignments happen inside the DataBinding event, before the list builds its items
        /// from DataSource. ListControl holds an index set ahead of its items and applies it once
        /// binding fills them. An index at or past the item count then throws
        /// ArgumentOutOfRangeException; for example, four field types accept 0 to 3, and -1 clears
        /// the selection.
        /// </summary>
        public void __DataBinding__control39(object sender, System.EventArgs e)
        {
            global::System.Web.UI.WebControls.DropDownList target = ((global::System.Web.UI.WebControls.DropDownList)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated)(target.BindingContainer));
            target.DataSource = this.GetFieldTypeList();
            target.SelectedIndex = this.GetTypeDropDownValue(Container);
        }

        /// <summary>
        /// Trailing whitespace after the drop-down in each type cell.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control40()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                ");

            @__ctrl.TemplateControl = this;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 8164;
            __pageInspectorRowIdentity[3] = 50;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Adds the grid's only button bar, a pager bar, through the collection's ArrayList base.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control41(Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarCollection @__ctrl)
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__ctrl2 = this.@__BuildControl__control42();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl2);
        }

        /// <summary>
        /// The pager bar's buttons use the system control colour. Its items are filled through the
        /// Bar base's BarItems collection.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__BuildControl__control42()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar();
            ((Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBar)(@__ctrl)).ButtonBackColor = global::System.Drawing.SystemColors.Control;
            this.@__BuildControl__control43(((Syncfusion.Web.UI.WebControls.Grid.Grouping.Bar)(@__ctrl)).BarItems);
            return @__ctrl;
        }

        /// <summary>
        /// Adds seven items in order: Start Edit, Save Changes, Cancel Changes, expand/collapse
        /// all, clear filter, toggle filter bar and refresh. Refresh is set visible, Start Edit
        /// keeps its default visibility, and the other five are hidden. Clicks on any of them reach
        /// FieldMappingGrid_BarButtonItemClicked.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control43(Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItemCollection @__ctrl)
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl2 = this.@__BuildControl__control44();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl3 = this.@__BuildControl__control45();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl3);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl4 = this.@__BuildControl__control46();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl4);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl5 = this.@__BuildControl__control47();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl5);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl6 = this.@__BuildControl__control48();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl6);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl7 = this.@__BuildControl__control49();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl7);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl8 = this.@__BuildControl__control50();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl8);
        }

        /// <summary>
        /// Only a tooltip is set, so the item's type and visibility keep their defaults.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control44()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.Tooltip = "Start Edit";
            return @__ctrl;
        }

        /// <summary>
        /// Hidden, so users cannot send a grid-level save through the bar.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control45()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.Tooltip = "Save Changes";
            ((Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItem)(@__ctrl)).Visible = false;
            return @__ctrl;
        }

        /// <summary>
        /// Hidden along with the save item, so the bar has no cancel step.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control46()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.Tooltip = "Cancel Changes";
            ((Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItem)(@__ctrl)).Visible = false;
            return @__ctrl;
        }

        /// <summary>
        /// Hidden, which removes expand/collapse-all from the bar.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control47()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.PagerExpandCollapseAll;
            ((Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItem)(@__ctrl)).Visible = false;
            return @__ctrl;
        }

        /// <summary>
        /// Hidden; with the toggle item below also hidden, the bar offers no filter controls.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control48()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.ClearFilter;
            ((Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItem)(@__ctrl)).Visible = false;
            return @__ctrl;
        }

        /// <summary>
        /// Hidden, so the bar cannot show the filter row.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control49()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.ToggleFilterBar;
            ((Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItem)(@__ctrl)).Visible = false;
            return @__ctrl;
        }

        /// <summary>
        /// Refresh is the only item this builder makes visible explicitly.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control50()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Refresh;
            ((Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItem)(@__ctrl)).Visible = true;
            return @__ctrl;
        }

        /// <summary>
        /// Trailing whitespace after the grid inside its update panel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control51()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            ");

            @__ctrl.TemplateControl = this;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 10198;
            __pageInspectorRowIdentity[3] = 30;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// The signaler receives this panel's UniqueID during binding, so changing the ID changes
        /// what client-side code is given. Like the transaction panel, it is Conditional with a
        /// trigger on RefreshPreviewButton, so both re-render on that click.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlFieldMappingGridUpdatePanel()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((serviceProvider != null))
            {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.FieldMappingGridUpdatePanel = @__ctrl;
            // The grid template is deferred until the panel creates its contents; FieldMappingGrid
            // stays null until then.
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control22));
            @__ctrl.ID = "FieldMappingGridUpdatePanel";
            @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
            @__BuildControl__control52(@__ctrl.Triggers);
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 5191;
            __pageInspectorRowIdentity[3] = 5275;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Adds the single trigger for the grid panel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control52(System.Web.UI.UpdatePanelTriggerCollection @__ctrl)
        {
            global::System.Web.UI.AsyncPostBackTrigger @__ctrl2 = this.@__BuildControl__control53();
            @__ctrl.Add(@__ctrl2);
        }

        /// <summary>
        /// A separate trigger object for the grid panel, naming the same button as the transaction
        /// panel's trigger.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.AsyncPostBackTrigger @__BuildControl__control53()
        {
            global::System.Web.UI.AsyncPostBackTrigger @__ctrl;
            @__ctrl = new global::System.Web.UI.AsyncPostBackTrigger();
            @__ctrl.ControlID = "RefreshPreviewButton";
            return @__ctrl;
        }

        /// <summary>
        /// Closes the fieldMappingGrid div. The save confirmation that follows stays inside the
        /// tab's inputarea.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control54()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    </div>
                    ");

            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 10466;
            __pageInspectorRowIdentity[3] = 50;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Confirmation dialog titled "Changes Detected" that asks about deleting fields. Save and
        /// Cancel are both wired to DestructiveChangesSaveCallBack_Confirm, so that one handler
        /// receives both answers and must tell them apart from what the SaveEvalDelegate passes it.
        /// ErrorReport uses the same control type but sets neither IsSaveDialog nor any event.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.savecallback_savecallbackcontrol_ascx @__BuildControlDestructiveChangesSaveCallBack()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl;
            if ((serviceProvider != null))
            {
                @__ctrl = ((global::ASP.savecallback_savecallbackcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.savecallback_savecallbackcontrol_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.savecallback_savecallbackcontrol_ascx();
            }
            this.DestructiveChangesSaveCallBack = @__ctrl;
            ((global::System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            ((global::System.Web.UI.Control)(@__ctrl)).ID = "DestructiveChangesSaveCallBack";
            @__ctrl.ConfirmationTitle = "Changes Detected";
            @__ctrl.ConfirmationText = "Are you sure you want to delete these fields?";
            @__ctrl.IsSaveDialog = true;
            // Each -= and += pair keeps the shared handler subscribed once per event.
            @__ctrl.Save -= new Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
            @__ctrl.Save += new Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
            @__ctrl.Cancel -= new Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
            @__ctrl.Cancel += new Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 10516;
            __pageInspectorRowIdentity[3] = 340;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Closes the field mapping inputarea and opens its groupbottombtn row.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control55()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                </div>
                <div class=""groupbottombtn"">
                    ");

            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 10856;
            __pageInspectorRowIdentity[3] = 92;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Repeats the setup tab's button row with FldMap-prefixed IDs and the same two handlers,
        /// so Refresh and Apply run the same server code on either tab.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control56(System.Web.UI.Control @__ctrl)
        {
            global::System.Web.UI.LiteralControl @__ctrl2 = this.@__BuildControl__control57();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.WebControls.Button @__ctrl3 = this.@__BuildControlFldMapRefreshBtn();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.LiteralControl @__ctrl4 = this.@__BuildControl__control58();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.WebControls.Button @__ctrl5 = this.@__BuildControlFldMapSaveBtn();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.LiteralControl @__ctrl6 = this.@__BuildControl__control59();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.WebControls.Button @__ctrl7 = this.@__BuildControlFldMapCloseBtn();
            @__parser.AddParsedSubObject(@__ctrl7);
            global::System.Web.UI.LiteralControl @__ctrl8 = this.@__BuildControl__control60();
            @__parser.AddParsedSubObject(@__ctrl8);
        }

        /// <summary>
        /// Opens the left button group of the field mapping row.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control57()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            <div class=""leftbuttongrp"">
                                ");

            @__ctrl.TemplateControl = this;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 11077;
            __pageInspectorRowIdentity[3] = 91;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Shares RefreshPreview_Click with RefreshPreviewButton, but no update panel lists it as a
        /// trigger. On a partial postback from this button, the transaction and grid panels
        /// re-render only if the handler calls Update() on them.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlFldMapRefreshBtn()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null))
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
            @__ctrl.Click -= new EventHandler(RefreshPreview_Click);
            @__ctrl.Click += new EventHandler(RefreshPreview_Click);
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 11168;
            __pageInspectorRowIdentity[3] = 171;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Closes the left group and opens the right group for Apply and Close.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control58()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            </div>
                            <div class=""middlerightgrp"">
                                ");

            @__ctrl.TemplateControl = this;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 11339;
            __pageInspectorRowIdentity[3] = 128;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Also in "AllControls". Apply on this tab validates the transaction ID box, which sits in
        /// this same tab, before SaveChangesButton_Click runs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlFldMapSaveBtn()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null))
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
            @__ctrl.ValidationGroup = "AllControls";
            @__ctrl.Click -= new EventHandler(SaveChangesButton_Click);
            @__ctrl.Click += new EventHandler(SaveChangesButton_Click);
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 11467;
            __pageInspectorRowIdentity[3] = 196;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Blank-line spacing between Apply and Close on the field mapping tab.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control59()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"

                                ");

            @__ctrl.TemplateControl = this;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 11663;
            __pageInspectorRowIdentity[3] = 36;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// No Click handler, matching CloseButton. A server round trip from it runs no code wired
        /// here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlFldMapCloseBtn()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null))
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
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 11699;
            __pageInspectorRowIdentity[3] = 135;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Closes the right button group of the field mapping row.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control60()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            </div>
                        ");

            @__ctrl.TemplateControl = this;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 11834;
            __pageInspectorRowIdentity[3] = 62;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Conditional with no triggers. A click on a button inside it re-renders this row. Other
        /// Conditional panels re-render only through their own triggers or Update().
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlFldMapButtonUpdatePanel()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((serviceProvider != null))
            {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.FldMapButtonUpdatePanel = @__ctrl;
            // The field mapping button template is deferred; FldMapRefreshBtn, FldMapSaveBtn and
            // FldMapCloseBtn are null until the panel instantiates it.
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control56));
            @__ctrl.ID = "FldMapButtonUpdatePanel";
            @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 10948;
            __pageInspectorRowIdentity[3] = 1006;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Closes the field mapping tab and opens auditTab (display:none) down to its inputarea.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control61()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                </div>
            </div>
        </div>
        <div id=""auditTab"" style=""display: none"" class=""designTab"">
            <div class=""contentOuter"">
                <div class=""inputarea"">
                    ");

            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 11954;
            __pageInspectorRowIdentity[3] = 232;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// The audit view is initialized and named only; no binding handler or event is attached to
        /// it here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.auditcontrol_ascx @__BuildControlAuditControl()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.auditcontrol_ascx @__ctrl;
            if ((serviceProvider != null))
            {
                @__ctrl = ((global::ASP.auditcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.auditcontrol_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.auditcontrol_ascx();
            }
            this.AuditControl = @__ctrl;
            ((global::System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            ((global::System.Web.UI.Control)(@__ctrl)).ID = "AuditControl";
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 12186;
            __pageInspectorRowIdentity[3] = 64;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Closes the audit inputarea and opens its groupbottombtn row.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control62()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                </div>
                <div class=""groupbottombtn"">
                    ");

            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 12250;
            __pageInspectorRowIdentity[3] = 92;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Audit tab's button row: a third copy with Audit-prefixed IDs, wired to the same Refresh
        /// and Apply handlers.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control63(System.Web.UI.Control @__ctrl)
        {
            global::System.Web.UI.LiteralControl @__ctrl2 = this.@__BuildControl__control64();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.WebControls.Button @__ctrl3 = this.@__BuildControlAuditRefreshBtn();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.LiteralControl @__ctrl4 = this.@__BuildControl__control65();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.WebControls.Button @__ctrl5 = this.@__BuildControlAuditSaveBtn();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.LiteralControl @__ctrl6 = this.@__BuildControl__control66();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.WebControls.Button @__ctrl7 = this.@__BuildControlAuditCloseBtn();
            @__parser.AddParsedSubObject(@__ctrl7);
            global::System.Web.UI.LiteralControl @__ctrl8 = this.@__BuildControl__control67();
            @__parser.AddParsedSubObject(@__ctrl8);
        }

        /// <summary>
        /// Opens the left button group of the audit row.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control64()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            <div class=""leftbuttongrp"">
                                ");

            @__ctrl.TemplateControl = this;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 12464;
            __pageInspectorRowIdentity[3] = 91;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Third button wired to RefreshPreview_Click. Like FldMapRefreshBtn, it is not listed as a
        /// trigger by any update panel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlAuditRefreshBtn()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null))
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
            @__ctrl.Click -= new EventHandler(RefreshPreview_Click);
            @__ctrl.Click += new EventHandler(RefreshPreview_Click);
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 12555;
            __pageInspectorRowIdentity[3] = 170;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Closes the left group and opens the right group for Apply and Close.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control65()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            </div>
                            <div class=""middlerightgrp"">
                                ");

            @__ctrl.TemplateControl = this;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 12725;
            __pageInspectorRowIdentity[3] = 128;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// In "AllControls", so Apply here validates the same transaction ID box, which lives in
        /// the field mapping tab. A bad value there stops Apply on this tab too.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlAuditSaveBtn()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null))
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
            @__ctrl.ValidationGroup = "AllControls";
            @__ctrl.Click -= new EventHandler(SaveChangesButton_Click);
            @__ctrl.Click += new EventHandler(SaveChangesButton_Click);
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 12853;
            __pageInspectorRowIdentity[3] = 195;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Blank-line spacing between Apply and Close on the audit tab.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control66()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"

                                ");

            @__ctrl.TemplateControl = this;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 13048;
            __pageInspectorRowIdentity[3] = 36;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// No Click handler, like the other two Close buttons.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlAuditCloseBtn()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null))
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
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 13084;
            __pageInspectorRowIdentity[3] = 134;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Closes the right button group of the audit row.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control67()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            </div>
                        ");

            @__ctrl.TemplateControl = this;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 13218;
            __pageInspectorRowIdentity[3] = 62;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Conditional with no triggers. It re-renders for postbacks from its own three buttons or
        /// on Update().
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlAuditUpdatePanel()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((serviceProvider != null))
            {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.AuditUpdatePanel = @__ctrl;
            // The template runs later, so the Audit*Btn fields are assigned only when this panel
            // creates its contents.
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control63));
            @__ctrl.ID = "AuditUpdatePanel";
            @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 12342;
            __pageInspectorRowIdentity[3] = 996;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Closes the audit tab, the tab container and the first content div, then opens a second
        /// content div for the preview.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control68()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                </div>
            </div>
        </div>
    </div>
    <div class=""content"">
        ");

            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 13338;
            __pageInspectorRowIdentity[3] = 109;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Sits outside all three tabs, so it is not hidden with them. It is only initialized and
        /// named here; nothing is bound into it from this class.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.previewgrid_previewgridcontrol_ascx @__BuildControlPreviewGridControl()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.previewgrid_previewgridcontrol_ascx @__ctrl;
            if ((serviceProvider != null))
            {
                @__ctrl = ((global::ASP.previewgrid_previewgridcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.previewgrid_previewgridcontrol_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.previewgrid_previewgridcontrol_ascx();
            }
            this.PreviewGridControl = @__ctrl;
            ((global::System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            ((global::System.Web.UI.Control)(@__ctrl)).ID = "PreviewGridControl";
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 13447;
            __pageInspectorRowIdentity[3] = 64;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Closes the preview content div and formlayout, then opens the div that holds the error
        /// report.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control69()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
    </div>
</div>
<div>
    ");

            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 13511;
            __pageInspectorRowIdentity[3] = 33;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// ClientObjectID "errorReport" is the name client-side script uses to reach this instance.
        /// No Save or Cancel handlers are attached, unlike DestructiveChangesSaveCallBack.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.savecallback_savecallbackcontrol_ascx @__BuildControlErrorReport()
        {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl;
            if ((serviceProvider != null))
            {
                @__ctrl = ((global::ASP.savecallback_savecallbackcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.savecallback_savecallbackcontrol_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.savecallback_savecallbackcontrol_ascx();
            }
            this.ErrorReport = @__ctrl;
            ((global::System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            ((global::System.Web.UI.Control)(@__ctrl)).ID = "ErrorReport";
            @__ctrl.ClientObjectID = "errorReport";
            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 13544;
            __pageInspectorRowIdentity[3] = 80;
            __pageInspectorRowIdentity[4] = false;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Closes the error report's div, the last markup the control emits.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control70()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
</div>
");

            object[] __pageInspectorRowIdentity = new object[5];
            __pageInspectorRowIdentity[0] = @__ctrl;
            __pageInspectorRowIdentity[2] = 13624;
            __pageInspectorRowIdentity[3] = 10;
            __pageInspectorRowIdentity[4] = true;
            __PageInspector_SetTraceData(__pageInspectorRowIdentity);
            return @__ctrl;
        }

        /// <summary>
        /// Adds 28 children in render order through IParserAccessor.AddParsedSubObject, alternating
        /// markup literals with controls. The five UpdatePanels receive only their templates and
        /// triggers here; their contents appear when each instantiates its template. Moving a child
        /// changes both where it renders and how the literal div tags around it nest.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.formurlencodedreader_ascx @__ctrl)
        {
            // The signaler is built first, ahead of all layout markup. Its binding reads fields
            // assigned later in this method and inside templates, so it must be bound after those
            // exist.
            global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__ctrl2 = this.@__BuildControlTranformModelSignaler();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control2();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::ASP.transformidcontrol_ascx @__ctrl4 = this.@__BuildControlTransformIdControl();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5 = this.@__BuildControl__control3();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::ASP.descriptioncontrol_ascx @__ctrl6 = this.@__BuildControlDescriptionControl();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.LiteralControl @__ctrl7 = this.@__BuildControl__control4();
            @__parser.AddParsedSubObject(@__ctrl7);
            global::ASP.transformpriority_ascx @__ctrl8 = this.@__BuildControlTransformPriorityControl();
            @__parser.AddParsedSubObject(@__ctrl8);
            global::System.Web.UI.LiteralControl @__ctrl9 = this.@__BuildControl__control5();
            @__parser.AddParsedSubObject(@__ctrl9);
            global::ASP.iocontrollercoordinator_ascx @__ctrl10 = this.@__BuildControlIOControllerCoordinator();
            @__parser.AddParsedSubObject(@__ctrl10);
            global::System.Web.UI.LiteralControl @__ctrl11 = this.@__BuildControl__control6();
            @__parser.AddParsedSubObject(@__ctrl11);
            // The first update panel is added to the tree here. Its buttons, including the target
            // of both AsyncPostBackTriggers, are created only when its template is instantiated.
            global::System.Web.UI.UpdatePanel @__ctrl12 = this.@__BuildControlButtonUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl12);
            global::System.Web.UI.LiteralControl @__ctrl13 = this.@__BuildControl__control12();
            @__parser.AddParsedSubObject(@__ctrl13);
            global::System.Web.UI.UpdatePanel @__ctrl14 = this.@__BuildControlTransactionUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl14);
            global::System.Web.UI.LiteralControl @__ctrl15 = this.@__BuildControl__control21();
            @__parser.AddParsedSubObject(@__ctrl15);
            global::System.Web.UI.UpdatePanel @__ctrl16 = this.@__BuildControlFieldMappingGridUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl16);
            global::System.Web.UI.LiteralControl @__ctrl17 = this.@__BuildControl__control54();
            @__parser.AddParsedSubObject(@__ctrl17);
            // Placed between the grid's closing literal and the field mapping button row, so the
            // confirmation renders inside the field mapping tab.
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl18 = this.@__BuildControlDestructiveChangesSaveCallBack();
            @__parser.AddParsedSubObject(@__ctrl18);
            global::System.Web.UI.LiteralControl @__ctrl19 = this.@__BuildControl__control55();
            @__parser.AddParsedSubObject(@__ctrl19);
            global::System.Web.UI.UpdatePanel @__ctrl20 = this.@__BuildControlFldMapButtonUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl20);
            global::System.Web.UI.LiteralControl @__ctrl21 = this.@__BuildControl__control61();
            @__parser.AddParsedSubObject(@__ctrl21);
            global::ASP.auditcontrol_ascx @__ctrl22 = this.@__BuildControlAuditControl();
            @__parser.AddParsedSubObject(@__ctrl22);
            global::System.Web.UI.LiteralControl @__ctrl23 = this.@__BuildControl__control62();
            @__parser.AddParsedSubObject(@__ctrl23);
            global::System.Web.UI.UpdatePanel @__ctrl24 = this.@__BuildControlAuditUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl24);
            global::System.Web.UI.LiteralControl @__ctrl25 = this.@__BuildControl__control68();
            @__parser.AddParsedSubObject(@__ctrl25);
            global::ASP.previewgrid_previewgridcontrol_ascx @__ctrl26 = this.@__BuildControlPreviewGridControl();
            @__parser.AddParsedSubObject(@__ctrl26);
            global::System.Web.UI.LiteralControl @__ctrl27 = this.@__BuildControl__control69();
            @__parser.AddParsedSubObject(@__ctrl27);
            // The second save-callback instance sits in the trailing div, outside the tabs and the
            // preview.
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl28 = this.@__BuildControlErrorReport();
            @__parser.AddParsedSubObject(@__ctrl28);
            global::System.Web.UI.LiteralControl @__ctrl29 = this.@__BuildControl__control70();
            @__parser.AddParsedSubObject(@__ctrl29);
        }

        /// <summary>
        /// Each instance builds its own children, so no control is shared between instances unless
        /// the activator returns shared objects.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize()
        {
            // Base initialization runs before the tree is built. The build then adds its children
            // to this instance.
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
        }

        /// <summary>
        /// Set once per application domain when the type's static fields initialize. It is null
        /// whenever the helper type or its SetTraceData method is absent, and then every
        /// __PageInspector_SetTraceData call does nothing.
        /// </summary>
        private static MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
    }
}
#pragma warning restore 1591
