/*
 * Builds the server control tree for a database-write settings form, in render order: a setup tab,
 * a field-mapping tab with an editable grid, an audit tab, a preview grid and an error report.
 * FrameworkInitialize runs __BuildControlTree, which calls one builder per child. Each builder
 * gets its control from HttpRuntime.WebObjectActivator when one is registered, or creates it with
 * new. It then stores the control in an inherited member, sets properties, wires handlers and
 * reports to an optional trace helper. Controls inside UpdatePanel and grid templates are built
 * only when those templates are instantiated, and data-binding handlers pull their values from
 * inherited methods when DataBind runs.
 */
#pragma warning disable 1591

namespace ASP {
    
    
    /// <summary>
    /// dbwriter_ascx class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class dbwriter_ascx : global::Pelrobex.IManWebUI.DBWriter {
        
        /// <summary>
        /// Static, so one value is shared by all instances in the application domain; the first
        /// constructor call sets it to true and later calls find it already set.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// Records this control's location as ~/DBWriter.ascx. TemplateSourceDirectory is derived
        /// from this path, so ResolveUrl and similar relative lookups resolve against the
        /// application root folder; for example, in an application mounted at /app,
        /// ResolveUrl("img/a.png") would yield /app/img/a.png.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public dbwriter_ascx() {
            global::System.Web.UI.UserControl page;
            // The local is this same instance viewed as a UserControl; the cast on the next line
            // changes no object, it only reaches the AppRelativeVirtualPath setter through that
            // type.
            page = this;
            ((global::System.Web.UI.UserControl)(page)).AppRelativeVirtualPath = "~/DBWriter.ascx";
            if ((global::ASP.dbwriter_ascx.@__initialized == false)) {
                global::ASP.dbwriter_ascx.@__initialized = true;
            }
        }
        
        /// <summary>
        /// Typed view of the request's profile. The cast requires Context.Profile to be a
        /// DefaultProfile; any other profile type raises InvalidCastException, and reading the
        /// property with no page and no current HttpContext fails on the null Context.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Typed view of the running application object; the cast succeeds only when
        /// Context.ApplicationInstance is the class declared as ASP.global_asax, and throws
        /// InvalidCastException for any other application type.
        /// </summary>
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Creates the signaler control, the first child of this user control. Its ID, skin and
        /// DataBinding handler are set here, but the values it carries are filled in only later,
        /// when DataBind reaches it and __DataBindingTranformModelSignaler runs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__BuildControlTranformModelSignaler() {
            // When the application has registered an IServiceProvider as WebObjectActivator, the
            // control is requested from it so a dependency-injection container can construct it;
            // otherwise it is created with its parameterless constructor. The same choice is
            // repeated in each builder below that creates a server control.
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__ctrl;
            if ((serviceProvider != null)) {
                // The provider's result is cast straight to the requested type. If GetService
                // returns null, the member assigned next becomes null and the following method
                // call on the control throws NullReferenceException; a result of another type
                // throws InvalidCastException here.
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl))));
            }
            else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl();
            }
            // Stored in the inherited member before any other setup, so base-class code reaches
            // the same instance that is added to the tree.
            this.TranformModelSignaler = @__ctrl;
            // Applies the page's StyleSheetTheme skin first; because ID and the other properties
            // are assigned afterwards, values set explicitly in these builders override anything
            // the skin supplies.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TranformModelSignaler";
            // Registers the handler that copies values into the control when DataBind runs on it
            // or on an ancestor; until then TransformHash and the two unique-ID properties keep
            // whatever values the control starts with.
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBindingTranformModelSignaler);
            // Arguments for the optional trace helper: slot 0 holds the control, slot 1 is left
            // null, slots 2 and 3 carry the numbers written below unchanged, and slot 4 is a flag,
            // true in the literal builders of this class and false in its server-control builders.
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1811;
            parameters[3] = 250;
            parameters[4] = false;
            // Does nothing when the helper method was not found, so the control tree is built the
            // same way with or without the tracing assembly present.
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Runs during DataBind and reads three values: the HashCode of the definition returned by
        /// GetTransformDef, and the UniqueIDs of FieldMappingGridUpdatePanel and FieldMappingGrid.
        /// FieldMappingGrid is assigned by this class only when that update panel instantiates its
        /// content template; if the member is still null when this handler runs, the UniqueID read
        /// throws NullReferenceException.
        /// </summary>
        public void @__DataBindingTranformModelSignaler(object sender, global::System.EventArgs e) {
            global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl Target = ((global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(Target.BindingContainer));
            // Convert.ToString with CurrentCulture formats the hash using the current culture's
            // rules; if HashCode is an integer such as 1234, the text is "1234", since integer
            // formatting without a format string adds no group separators.
            Target.TransformHash = System.Convert.ToString(this.GetTransformDef().HashCode, System.Globalization.CultureInfo.CurrentCulture);
            // UniqueID is the hierarchical name used in form posts, built from the IDs of
            // enclosing naming containers joined by '$'. For example, if this user control's
            // UniqueID were Writer, the panel's would read Writer$FieldMappingGridUpdatePanel. A
            // string argument passes through Convert.ToString unchanged.
            Target.UpdatePanelUniqueId = System.Convert.ToString(this.FieldMappingGridUpdatePanel.UniqueID, System.Globalization.CultureInfo.CurrentCulture);
            Target.FieldMappingGridUniqueId = System.Convert.ToString(this.FieldMappingGrid.UniqueID, System.Globalization.CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// Resolved once, when the class's static fields are initialized, and shared by every
        /// instance; it stays null when the helper type or its SetTraceData method is absent, which
        /// turns each later trace call into a no-op.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");

        /// <summary>
        /// Looks up a public method by name on the tracing helper type. Type.GetType with
        /// throwOnError false returns null instead of throwing when the assembly or type cannot be
        /// found, so a missing helper yields null rather than stopping this class from loading.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            var helpersType = System.Type.GetType(@"Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", throwOnError: false);
            if (helpersType != null) {
                // GetMethod returns null when the type has no public method with this name, which
                // the caller treats the same as a missing type.
                return helpersType.GetMethod(helperName);
            }
            return null;
        }

        /// <summary>
        /// Forwards the parameter array to the helper by reflection. The null first argument to
        /// Invoke calls a static method; an exception thrown inside the helper reaches the caller
        /// wrapped in TargetInvocationException, and an array whose length does not match the
        /// method's parameter count makes Invoke throw TargetParameterCountException.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters) {
            if (__PageInspector_SetTraceDataMethod != null) {
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        /// <summary>
        /// Emits the opening HTML of the form: the formlayout and content divs, an empty tabElement
        /// div, and the setup tab with its contentOuter and inputarea divs. These divs stay open;
        /// __BuildControl__control12 and __BuildControl__control18 close the setup tab's divs, and
        /// control74 and control75 close content and formlayout, so moving or dropping a literal
        /// builder breaks the nesting.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control2() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // The setup tab, like the field-mapping and audit tabs below, starts with style
            // display: none, so it is hidden in the rendered page until its style is changed on
            // the client.
            @__ctrl = new global::System.Web.UI.LiteralControl(@"

<div id=""formlayout"">
    <div class=""content"">
        <div id=""tabElement"" style=""overflow: hidden;""></div>
        <div id=""setupTab"" style=""display: none"" class=""designTab"">
            <div class=""contentOuter"">
                <div class=""inputarea"">
                    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2061;
            parameters[3] = 287;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the nested TransformIdControl user control and registers a DataBinding handler
        /// that hands it the transform definition.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.transformidcontrol_ascx @__BuildControlTransformIdControl() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.transformidcontrol_ascx @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::ASP.transformidcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.transformidcontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.transformidcontrol_ascx();
            }
            this.TransformIdControl = @__ctrl;
            // InitializeAsUserControl attaches the nested user control to this page and runs its
            // framework initialization, which builds its own child controls, before it is named
            // and added under this control.
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "TransformIdControl";
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBindingTransformIdControl);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2348;
            parameters[3] = 111;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Sets TransformDefinition from GetTransformDef during DataBind. The same assignment is
        /// made separately for DescriptionControl, TransformPriorityControl and CommitTransaction,
        /// so binding the whole tree calls GetTransformDef five times in all, counting the
        /// signaler's hash read.
        /// </summary>
        public void @__DataBindingTransformIdControl(object sender, global::System.EventArgs e) {
            global::ASP.transformidcontrol_ascx Target = ((global::ASP.transformidcontrol_ascx)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(Target.BindingContainer));
            Target.TransformDefinition = this.GetTransformDef();
        }
        
        /// <summary>
        /// Whitespace between the nested controls, kept so the rendered HTML keeps the layout's
        /// line breaks and indentation; it carries no server behaviour.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control3() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2459;
            parameters[3] = 22;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates DescriptionControl with the same steps as TransformIdControl: activator or new,
        /// nested initialization, ID, and a DataBinding handler.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.descriptioncontrol_ascx @__BuildControlDescriptionControl() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.descriptioncontrol_ascx @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::ASP.descriptioncontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.descriptioncontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.descriptioncontrol_ascx();
            }
            this.DescriptionControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "DescriptionControl";
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBindingDescriptionControl);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2481;
            parameters[3] = 111;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// The definition is read from GetTransformDef when this handler runs, so
        /// DescriptionControl receives whatever the method returns at bind time, not at build time.
        /// </summary>
        public void @__DataBindingDescriptionControl(object sender, global::System.EventArgs e) {
            global::ASP.descriptioncontrol_ascx Target = ((global::ASP.descriptioncontrol_ascx)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(Target.BindingContainer));
            Target.TransformDefinition = this.GetTransformDef();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control4() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2592;
            parameters[3] = 22;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates TransformPriorityControl; it follows the same initialize, name and bind steps as
        /// the two nested controls before it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.transformpriority_ascx @__BuildControlTransformPriorityControl() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.transformpriority_ascx @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::ASP.transformpriority_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.transformpriority_ascx))));
            }
            else {
                @__ctrl = new global::ASP.transformpriority_ascx();
            }
            this.TransformPriorityControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "TransformPriorityControl";
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBindingTransformPriorityControl);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2614;
            parameters[3] = 123;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Same binding as the other nested controls: the result of GetTransformDef at bind time
        /// becomes TransformPriorityControl.TransformDefinition.
        /// </summary>
        public void @__DataBindingTransformPriorityControl(object sender, global::System.EventArgs e) {
            global::ASP.transformpriority_ascx Target = ((global::ASP.transformpriority_ascx)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(Target.BindingContainer));
            Target.TransformDefinition = this.GetTransformDef();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control5() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2737;
            parameters[3] = 22;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates IOControllerCoordinator. Unlike the neighbouring nested controls it gets no
        /// DataBinding handler here, so nothing in this class assigns a transform definition to it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.iocontrollercoordinator_ascx @__BuildControlIOControllerCoordinator() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.iocontrollercoordinator_ascx @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::ASP.iocontrollercoordinator_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.iocontrollercoordinator_ascx))));
            }
            else {
                @__ctrl = new global::ASP.iocontrollercoordinator_ascx();
            }
            this.IOControllerCoordinator = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "IOControllerCoordinator";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2759;
            parameters[3] = 74;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control6() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2833;
            parameters[3] = 22;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// First child of the SQL-operation update panel's template: the opening paragraph and its
        /// label. It is created when that template is instantiated, not while __BuildControlTree
        /// runs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control9() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            <p>
                                <span class=""inputname"">SQL Operation</span>
                                ");
            // TemplateControl points the literal at this user control; the direct children of
            // template containers in this class all set it this way, so lookups that go through
            // TemplateControl resolve against this control.
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2955;
            parameters[3] = 145;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the SQL operation drop-down inside the update panel template. It runs each time
        /// that template is instantiated, and each run reassigns the inherited SQLOpDropDown member
        /// to the newest instance.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList @__BuildControlSQLOpDropDown() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            this.SQLOpDropDown = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "SQLOpDropDown";
            @__ctrl.CssClass = "small";
            // Each bound item has to expose members named value (shown as the item text) and key
            // (posted as the item value); the data binder matches property names without regard to
            // case, so Key and Value properties, as on a KeyValuePair, also match.
            @__ctrl.DataTextField = "value";
            // AutoPostBack makes a selection change submit the form at once. Because the list sits
            // inside an UpdatePanel whose children act as triggers by default, that submission
            // becomes a partial postback refreshing this panel when partial rendering is enabled
            // on the page.
            @__ctrl.AutoPostBack = true;
            @__ctrl.DataValueField = "key";
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBindingSQLOpDropDown);
            // The removal is a no-op on a fresh control and drops an earlier subscription of the
            // same handler otherwise, because delegates compare equal by target and method;
            // repeated setup therefore does not make SelectedIndexChanged call the handler twice.
            @__ctrl.SelectedIndexChanged -= new global::System.EventHandler(this.SQLOpDropDown_SelectedIndexChanged);
            @__ctrl.SelectedIndexChanged += new global::System.EventHandler(this.SQLOpDropDown_SelectedIndexChanged);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3100;
            parameters[3] = 351;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Supplies the list items from the resource converter for the eDBWriteSqlOperation enum
        /// type. ListControl raises DataBinding before it reads DataSource, so the source assigned
        /// here is the one bound in the same DataBind call.
        /// </summary>
        public void @__DataBindingSQLOpDropDown(object sender, global::System.EventArgs e) {
            global::System.Web.UI.WebControls.DropDownList Target = ((global::System.Web.UI.WebControls.DropDownList)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(Target.BindingContainer));
            Target.DataSource = global::Pelrobex.Resources.ResourceEnumConverter.GetValues(typeof(global::Pelrobex.Resources.eDBWriteSqlOperation));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control10() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            </p>
                        ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3451;
            parameters[3] = 60;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Template builder for the SQL operation panel. The framework calls it with the panel's
        /// content container each time the template is instantiated, and it appends the label
        /// literal, the drop-down and the closing literal in that order, which is also their render
        /// order.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control8(global::System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control9();
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.DropDownList @__ctrl2 = this.@__BuildControlSQLOpDropDown();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control10();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// Creates the update panel around the SQL operation selector. It gets no ID and is stored
        /// in no member, so it receives an automatic ID of the ctlNN form when named and other code
        /// cannot reach it by name.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControl__control7() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            // CompiledTemplateBuilder wraps __BuildControl__control8 as the content template;
            // nothing inside it exists until the panel instantiates the template, so SQLOpDropDown
            // is not assigned by this class before then.
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control8));
            // Conditional mode: in a partial postback this panel re-renders only when one of its
            // own child controls caused it, a registered trigger fires, a parent panel re-renders,
            // or Update is called, rather than on every asynchronous postback.
            @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2855;
            parameters[3] = 714;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control11() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3569;
            parameters[3] = 22;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the commit-transaction nested control. Its caption, help text and
        /// SupportsCommitNoData are assigned after InitializeAsUserControl, so they land on a
        /// control that has already built its own children.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.writecommittransaction_ascx @__BuildControlCommitTransaction() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.writecommittransaction_ascx @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::ASP.writecommittransaction_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.writecommittransaction_ascx))));
            }
            else {
                @__ctrl = new global::ASP.writecommittransaction_ascx();
            }
            this.CommitTransaction = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "CommitTransaction";
            @__ctrl.CommitControlDescription = "Commit Transaction";
            @__ctrl.CommitControlHelp = "Set to (none) to commit the entire dataset as a single transaction.";
            @__ctrl.SupportsCommitNoData = false;
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBindingCommitTransaction);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3591;
            parameters[3] = 327;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        public void @__DataBindingCommitTransaction(object sender, global::System.EventArgs e) {
            global::ASP.writecommittransaction_ascx Target = ((global::ASP.writecommittransaction_ascx)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(Target.BindingContainer));
            Target.TransformDefinition = this.GetTransformDef();
        }
        
        /// <summary>
        /// Closes the setup tab's inputarea div and opens the button bar div that ButtonUpdatePanel
        /// fills; __BuildControl__control18 closes that div again.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control12() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                </div>
                <div class=""groupbottombtn"">
                    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3918;
            parameters[3] = 92;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Opens the left button group inside the setup tab's button panel template, where the
        /// Refresh button is placed.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control14() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            <div class=""leftbuttongrp"">
                                ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4133;
            parameters[3] = 91;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the setup tab's Refresh button. Its Click goes to RefreshPreview_Click, the same
        /// handler wired to FldMapRefreshBtn and AuditRefreshBtn, so the sender argument is what
        /// tells the three buttons apart.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlButton1() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.Button1 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "Button1";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Text = "Refresh";
            @__ctrl.Click -= new global::System.EventHandler(this.RefreshPreview_Click);
            @__ctrl.Click += new global::System.EventHandler(this.RefreshPreview_Click);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4224;
            parameters[3] = 162;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control15() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            </div>
                            <div class=""middlerightgrp"">
                                ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4386;
            parameters[3] = 128;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the setup tab's Apply button, wired to SaveChangesButton_Click like
        /// FldMapSaveBtn and AuditSaveBtn.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlSaveChangesButton() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.SaveChangesButton = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "SaveChangesButton";
            @__ctrl.CssClass = "button save";
            @__ctrl.Text = "Apply";
            // With the default CausesValidation, a click runs Page.Validate for the AllControls
            // group only, so validators outside that group are not checked. The server-side Click
            // is raised whether or not validation passes, and Page.IsValid reports the result to
            // the handler.
            @__ctrl.ValidationGroup = "AllControls";
            @__ctrl.Click -= new global::System.EventHandler(this.SaveChangesButton_Click);
            @__ctrl.Click += new global::System.EventHandler(this.SaveChangesButton_Click);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4514;
            parameters[3] = 200;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control16() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"

                                ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4714;
            parameters[3] = 36;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the setup tab's Close button. No Click handler is attached to it in this class,
        /// and with no ValidationGroup set a click validates the default, unnamed group.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlCloseButton() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.CloseButton = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CloseButton";
            @__ctrl.CssClass = "button close";
            @__ctrl.Text = "Close";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4750;
            parameters[3] = 131;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control17() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            </div>
                        ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4881;
            parameters[3] = 62;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Template builder for the setup tab's button bar: a left group holding Refresh, then a
        /// right group holding Apply and Close, each button framed by literal HTML in render order.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control13(global::System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control14();
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Button @__ctrl2 = this.@__BuildControlButton1();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control15();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.WebControls.Button @__ctrl4 = this.@__BuildControlSaveChangesButton();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5 = this.@__BuildControl__control16();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.WebControls.Button @__ctrl6 = this.@__BuildControlCloseButton();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.LiteralControl @__ctrl7 = this.@__BuildControl__control17();
            @__parser.AddParsedSubObject(@__ctrl7);
        }
        
        /// <summary>
        /// Wraps the setup tab's buttons in their own conditional update panel. ButtonUpdatePanel
        /// is assigned here, but Button1, SaveChangesButton and CloseButton are assigned only once
        /// this panel instantiates its template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlButtonUpdatePanel() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.ButtonUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control13));
            @__ctrl.ID = "ButtonUpdatePanel";
            @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4010;
            parameters[3] = 991;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the setup tab's button bar, contentOuter and setupTab divs, and opens the hidden
        /// fieldMappingTab div, which FieldMappingGridUpdatePanel fills and
        /// __BuildControl__control67 closes.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control18() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                </div>
            </div>
        </div>
        <div id=""fieldMappingTab"" style=""display: none"" class=""designTab"">
            ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 5001;
            parameters[3] = 150;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Opens the field-mapping tab's contentOuter and inputarea divs; this is the first child
        /// of the FieldMappingGridUpdatePanel template, and __BuildControl__control60 and
        /// __BuildControl__control66 close these two divs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control20() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    <div class=""contentOuter"">
                        <div class=""inputarea"">
                            ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 5276;
            parameters[3] = 127;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Starts the selection block: a div 45px narrower than the full width, closed by
        /// __BuildControl__control29, and the paragraph labelled Current Transaction Id. It sets no
        /// TemplateControl; a control without one takes its parent's, here
        /// HeirarchicalSelectionPanel's, which is this user control.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control21() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                <div style=""width: calc(100% - 45px)"">
                                    <p>
                                        <span class=""inputname"">Current Transaction Id</span>
                                        ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 5461;
            parameters[3] = 250;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the transaction id selector. It lives in HeirarchicalSelectionPanel, which is
        /// itself inside the FieldMappingGridUpdatePanel template, so this builder runs only after
        /// that template is instantiated.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList @__BuildControlTransactionIdentifierDropDown() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            this.TransactionIdentifierDropDown = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TransactionIdentifierDropDown";
            // AutoPostBack posts on each selection change; the handler wired below runs in that
            // postback's event phase, after the posted selection has been loaded into the list.
            @__ctrl.AutoPostBack = true;
            // Bound items need members named text (shown) and value (posted); this is the reverse
            // of SQLOpDropDown, whose shown text comes from a member named value.
            @__ctrl.DataTextField = "text";
            @__ctrl.DataValueField = "value";
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBindingTransactionIdentifierDropDown);
            @__ctrl.SelectedIndexChanged -= new global::System.EventHandler(this.TransactionIdentifierDropDown_SelectedIndexChanged);
            @__ctrl.SelectedIndexChanged += new global::System.EventHandler(this.TransactionIdentifierDropDown_SelectedIndexChanged);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 5711;
            parameters[3] = 403;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills the list from TransactionIdentifiers() at bind time. AppendDataBoundItems is not
        /// set here, so earlier items are cleared before binding, and an empty sequence leaves the
        /// list empty with SelectedIndex -1.
        /// </summary>
        public void @__DataBindingTransactionIdentifierDropDown(object sender, global::System.EventArgs e) {
            global::System.Web.UI.WebControls.DropDownList Target = ((global::System.Web.UI.WebControls.DropDownList)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(Target.BindingContainer));
            Target.DataSource = this.TransactionIdentifiers();
        }
        
        /// <summary>
        /// Ends the transaction id paragraph with its help text and opens the Map To Table
        /// paragraph for the auto-complete box.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control22() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                        <span class=""formhelp"">Select the transaction id to edit.</span>
                                    </p>
                                    <p>
                                        <span class=""inputname"">Map To Table</span>
                                        ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 6114;
            parameters[3] = 316;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the table-name auto-complete box inside the selection panel and stores it in
        /// MapToTableAutoComplete.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Pelrobex.IManWebUI.Controls.AutoCompletCtl @__BuildControlMapToTableAutoComplete() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::Pelrobex.IManWebUI.Controls.AutoCompletCtl @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.AutoCompletCtl)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.AutoCompletCtl))));
            }
            else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.AutoCompletCtl();
            }
            this.MapToTableAutoComplete = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "MapToTableAutoComplete";
            @__ctrl.CssClass = "medium";
            // Reads the warning text from the IManAdmin global resource under
            // DB_WRITER_INVALID_TABLE, once per build and in the culture current at that moment.
            // If the lookup yields null, Convert.ToString turns it into an empty string rather
            // than null.
            @__ctrl.WarningMessage = System.Convert.ToString(this.GetGlobalResourceObject("IManAdmin", "DB_WRITER_INVALID_TABLE"), System.Globalization.CultureInfo.CurrentCulture);
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBindingMapToTableAutoComplete);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 6430;
            parameters[3] = 252;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Binds the table choices and the current value at DataBind time. Tables is cast to
        /// IList&lt;AutoCompleteItem&gt;, so it must implement that interface or the cast throws
        /// InvalidCastException; the shown value is MapToTable() passed through Convert.ToString
        /// with the current culture.
        /// </summary>
        public void @__DataBindingMapToTableAutoComplete(object sender, global::System.EventArgs e) {
            global::Pelrobex.IManWebUI.Controls.AutoCompletCtl Target = ((global::Pelrobex.IManWebUI.Controls.AutoCompletCtl)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(Target.BindingContainer));
            Target.DataSource = ((System.Collections.Generic.IList<Pelrobex.IManWebUI.Controls.AutoCompleteItem>)(this.Tables));
            Target.Value = System.Convert.ToString(this.MapToTable(), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// Closes the Map To Table paragraph with its help text and leaves the width-limited div
        /// open for the where-clause update panel that follows.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control23() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                        <span class=""formhelp"">The table to insert/update records on.</span>
                                    </p>
                                    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 6682;
            parameters[3] = 190;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Leading whitespace inside the where-clause update panel template, placed before
        /// WhereClausePanel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control25() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                            ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 7016;
            parameters[3] = 46;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Opens the Where Clause paragraph inside WhereClausePanel; __BuildControl__control27
        /// closes the paragraph after the text box.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control26() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                <p>
                                                    <span class=""inputname"">Where Clause</span>
                                                    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 7110;
            parameters[3] = 204;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the where-clause text box. It sits inside two templates, the outer field-mapping
        /// one and the where-clause one, so it exists only after both update panels around it have
        /// instantiated their content.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControlWhereClauseTextBox() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            this.WhereClauseTextBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "WhereClauseTextBox";
            @__ctrl.CssClass = "textfield large";
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBindingWhereClauseTextBox);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 7314;
            parameters[3] = 109;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Each DataBind that reaches the box replaces its Text, including any value loaded from
        /// the postback, with the result of WhereClause() formatted by Convert.ToString.
        /// </summary>
        public void @__DataBindingWhereClauseTextBox(object sender, global::System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox Target = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(Target.BindingContainer));
            Target.Text = System.Convert.ToString(this.WhereClause(), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control27() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                    <span class=""formhelp"">The 'where' clause to specify the records to update.</span>
                                                </p>
                                            ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 7423;
            parameters[3] = 236;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates WhereClausePanel and, unlike the update panels, builds its children at once: the
        /// label literal, the text box and the closing literal are added here through the panel's
        /// IParserAccessor in render order. The panel renders as a div around them.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Panel @__BuildControlWhereClausePanel() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            this.WhereClausePanel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "WhereClausePanel";
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control26();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.TextBox @__ctrl2 = this.@__BuildControlWhereClauseTextBox();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control27();
            @__parser.AddParsedSubObject(@__ctrl3);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 7062;
            parameters[3] = 609;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control28() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                        ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 7671;
            parameters[3] = 42;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Content template of WhereClauseUpdatePanel: whitespace, WhereClausePanel, whitespace,
        /// appended to the panel's content container on each instantiation.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control24(global::System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control25();
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Panel @__ctrl2 = this.@__BuildControlWhereClausePanel();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control28();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// Creates the update panel for the where clause, nested in FieldMappingGridUpdatePanel. In
        /// conditional mode it re-renders on its own triggers, and it also re-renders whenever the
        /// outer panel does, since nested panels refresh along with their parent.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlWhereClauseUpdatePanel() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.WhereClauseUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control24));
            @__ctrl.ID = "WhereClauseUpdatePanel";
            @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 6872;
            parameters[3] = 915;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the width-limited div opened by __BuildControl__control21, ending the selection
        /// block.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control29() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                </div>
                            ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 7787;
            parameters[3] = 70;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates HeirarchicalSelectionPanel and fills it at once with the transaction selector,
        /// the table box, the nested where-clause update panel and their literals. The panel itself
        /// is built inside the FieldMappingGridUpdatePanel template, so each instantiation rebuilds
        /// all of these children and reassigns their members.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Panel @__BuildControlHeirarchicalSelectionPanel() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            this.HeirarchicalSelectionPanel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "HeirarchicalSelectionPanel";
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control21();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.DropDownList @__ctrl2 = this.@__BuildControlTransactionIdentifierDropDown();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control22();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::Pelrobex.IManWebUI.Controls.AutoCompletCtl @__ctrl4 = this.@__BuildControlMapToTableAutoComplete();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5 = this.@__BuildControl__control23();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.UpdatePanel @__ctrl6 = this.@__BuildControlWhereClauseUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.LiteralControl @__ctrl7 = this.@__BuildControl__control29();
            @__parser.AddParsedSubObject(@__ctrl7);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 5403;
            parameters[3] = 2466;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Opens the fieldMappingGrid div around the grid; __BuildControl__control60 closes it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control30() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            <div class=""fieldMappingGrid"">
                                ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 7869;
            parameters[3] = 94;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Visible-column entry for name. Grid descriptors are not controls, so these descriptor
        /// builders skip the activator lookup and the trace call.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control33() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "name";
            return @__ctrl;
        }
        
        /// <summary>
        /// Visible-column entry for type; the Columns collection built below describes hashcode,
        /// name, mapto and sqlop, with no entry named type.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control34() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "type";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control35() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "mapto";
            return @__ctrl;
        }
        
        /// <summary>
        /// Visible-column entry for sqlop, the last of the four names listed as visible.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control36() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "sqlop";
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills VisibleColumns in the order name, type, mapto, sqlop. The hashcode column, though
        /// described in Columns, is not listed here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control32(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptorCollection @__ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl1 = this.@__BuildControl__control33();
            @__ctrl.Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl2 = this.@__BuildControl__control34();
            @__ctrl.Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl3 = this.@__BuildControl__control35();
            @__ctrl.Add(@__ctrl3);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl4 = this.@__BuildControl__control36();
            @__ctrl.Add(@__ctrl4);
        }
        
        /// <summary>
        /// Column descriptor for hashcode, bound to the data field of the same name, with header
        /// text HashCode and width 80.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control38() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "hashcode";
            @__ctrl.MappingName = "hashcode";
            @__ctrl.HeaderText = "HashCode";
            @__ctrl.Width = 80;
            return @__ctrl;
        }
        
        /// <summary>
        /// Column descriptor for name, headed Field Name and 80 wide; it has no item template,
        /// unlike mapto and sqlop.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control39() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "name";
            @__ctrl.MappingName = "name";
            @__ctrl.HeaderText = "Field Name";
            @__ctrl.Width = 80;
            return @__ctrl;
        }
        
        /// <summary>
        /// Leading whitespace inside the mapto cell template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control42() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                    ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 10107;
            parameters[3] = 54;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the auto-complete box for one mapto cell. The item template runs once per
        /// instantiated cell, so several instances exist at a time; none is stored in a member, and
        /// code reaches a given row's box through its cell, as the DataBinding handler does with
        /// BindingContainer.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Pelrobex.IManWebUI.Controls.AutoCompletCtl @__BuildControl__control43() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::Pelrobex.IManWebUI.Controls.AutoCompletCtl @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.AutoCompletCtl)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.AutoCompletCtl))));
            }
            else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.AutoCompletCtl();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            // The fixed ID AutoCompletCtl is given to each copy made for a cell.
            @__ctrl.ID = "AutoCompletCtl";
            @__ctrl.CssClass = "small";
            // Warning text comes from DB_WRITER_INVALID_FIELD in the IManAdmin global resource,
            // read again for each instance built; a null lookup becomes an empty string.
            @__ctrl.WarningMessage = System.Convert.ToString(this.GetGlobalResourceObject("IManAdmin", "DB_WRITER_INVALID_FIELD"), System.Globalization.CultureInfo.CurrentCulture);
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBinding__control43);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 10161;
            parameters[3] = 267;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Binds one cell's auto-complete. The choices are the Columns list, cast to
        /// IList&lt;AutoCompleteItem&gt;, which throws InvalidCastException for any other type; the
        /// current value is GetFieldText called with this cell.
        /// </summary>
        public void @__DataBinding__control43(object sender, global::System.EventArgs e) {
            global::Pelrobex.IManWebUI.Controls.AutoCompletCtl Target = ((global::Pelrobex.IManWebUI.Controls.AutoCompletCtl)(sender));
            // BindingContainer must be a GridCellTemplated, so this handler works only for a box
            // created inside a grid cell template; anywhere else the cast throws
            // InvalidCastException.
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated)(Target.BindingContainer));
            Target.DataSource = ((System.Collections.Generic.IList<Pelrobex.IManWebUI.Controls.AutoCompleteItem>)(this.Columns));
            // GetFieldText receives the cell container itself, not a field name, and its result
            // becomes Value after Convert.ToString with the current culture.
            Target.Value = System.Convert.ToString(this.GetFieldText(Container), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control44() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 10428;
            parameters[3] = 50;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Item template for the mapto column: whitespace, the auto-complete box, whitespace, added
        /// to each cell container in that order.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control41(global::System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control42();
            @__parser.AddParsedSubObject(@__ctrl1);
            global::Pelrobex.IManWebUI.Controls.AutoCompletCtl @__ctrl2 = this.@__BuildControl__control43();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control44();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// Describes the mapto column: bound to field mapto, headed Column, 150 wide, and drawn
        /// through the auto-complete item template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control40() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.ItemTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control41));
            @__ctrl.Name = "mapto";
            @__ctrl.MappingName = "mapto";
            @__ctrl.HeaderText = "Column";
            @__ctrl.Width = 150;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control47() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                    ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 10835;
            parameters[3] = 54;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the text box shown in each sqlop cell. Like the mapto box, it carries one fixed
        /// ID, SQLOpTextBox, on every copy, is stored in no member, and is reached through its
        /// cell.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control48() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.CssClass = "textfield small";
            @__ctrl.ID = "SQLOpTextBox";
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBinding__control48);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 10889;
            parameters[3] = 113;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills the text box with GetFieldText for its own cell, the same method the mapto cell
        /// calls; any difference between the two columns' text has to come from the cell passed in.
        /// </summary>
        public void @__DataBinding__control48(object sender, global::System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox Target = ((global::System.Web.UI.WebControls.TextBox)(sender));
            // Same requirement as the mapto box: the binding container has to be a grid cell, or
            // the cast throws InvalidCastException.
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated)(Target.BindingContainer));
            Target.Text = System.Convert.ToString(this.GetFieldText(Container), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control49() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 11002;
            parameters[3] = 50;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control46(global::System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control47();
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.TextBox @__ctrl2 = this.@__BuildControl__control48();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control49();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// Describes the sqlop column: bound to sqlop, headed SQL Command, 150 wide, and drawn
        /// through the text-box item template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control45() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.ItemTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control46));
            @__ctrl.Name = "sqlop";
            @__ctrl.MappingName = "sqlop";
            @__ctrl.HeaderText = "SQL Command";
            @__ctrl.Width = 150;
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds the four column descriptors in the order hashcode, name, mapto, sqlop; only mapto
        /// and sqlop carry item templates, so only they get controls built per cell.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control37(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptorCollection @__ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl1 = this.@__BuildControl__control38();
            @__ctrl.Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl2 = this.@__BuildControl__control39();
            @__ctrl.Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl3 = this.@__BuildControl__control40();
            @__ctrl.Add(@__ctrl3);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl4 = this.@__BuildControl__control45();
            @__ctrl.Add(@__ctrl4);
        }
        
        /// <summary>
        /// Configures the grid's table with AllowNew, AllowEdit and AllowRemove all false,
        /// switching off the grid's own add, edit and delete row actions, then fills the
        /// visible-column and column collections.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control31(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableDescriptor @__ctrl) {
            @__ctrl.AllowNew = false;
            @__ctrl.AllowEdit = false;
            @__ctrl.AllowRemove = false;
            this.@__BuildControl__control32(@__ctrl.VisibleColumns);
            this.@__BuildControl__control37(@__ctrl.Columns);
        }
        
        /// <summary>
        /// Pager item with tooltip Start Edit. Visible is not set, so it keeps the item's default
        /// visibility, whereas each later item sets Visible explicitly.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control53() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.Tooltip = "Start Edit";
            return @__ctrl;
        }
        
        /// <summary>
        /// The Save Changes item, like Cancel Changes in the next builder, starts hidden; showing
        /// either takes a change to Visible at run time.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control54() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.Tooltip = "Save Changes";
            @__ctrl.Visible = false;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control55() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.Tooltip = "Cancel Changes";
            @__ctrl.Visible = false;
            return @__ctrl;
        }
        
        /// <summary>
        /// Of the four paging and export items, PageUp and the PDF and Word navigation buttons
        /// start hidden, and only PageDown in __BuildControl__control59 is set visible.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control56() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.PageUp;
            @__ctrl.Visible = false;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control57() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.NavigatePdfButton;
            @__ctrl.Visible = false;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control58() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.NavigateWordButton;
            @__ctrl.Visible = false;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control59() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.PageDown;
            @__ctrl.Visible = true;
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds the seven pager items in this order: Start Edit, Save Changes, Cancel Changes,
        /// PageUp, PDF, Word, PageDown. BarItems is cast to ArrayList for Add, so the collection
        /// must derive from ArrayList or the cast throws.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control52(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItemCollection @__ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl1 = this.@__BuildControl__control53();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl2 = this.@__BuildControl__control54();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl3 = this.@__BuildControl__control55();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl3);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl4 = this.@__BuildControl__control56();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl4);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl5 = this.@__BuildControl__control57();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl5);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl6 = this.@__BuildControl__control58();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl6);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl7 = this.@__BuildControl__control59();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl7);
        }
        
        /// <summary>
        /// Creates the single pager bar, with buttons in the system Control color, and fills its
        /// items.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__BuildControl__control51() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar();
            @__ctrl.ButtonBackColor = System.Drawing.SystemColors.Control;
            this.@__BuildControl__control52(@__ctrl.BarItems);
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds the pager bar to the grid's ButtonBars collection, again through an ArrayList cast.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control50(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarCollection @__ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__ctrl1 = this.@__BuildControl__control51();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl1);
        }
        
        /// <summary>
        /// Creates the field-mapping grid. It is built inside the FieldMappingGridUpdatePanel
        /// template, so FieldMappingGrid, the member the signaler's binding reads, is assigned here
        /// only once that template is instantiated.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__BuildControlFieldMappingGrid() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl))));
            }
            else {
                @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl();
            }
            this.FieldMappingGrid = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FieldMappingGrid";
            @__ctrl.BorderCollapse = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.BorderCollapse.Collapse;
            @__ctrl.DragSelectionBackColor = System.Drawing.Color.Yellow;
            @__ctrl.AutoFormat = "VS 2008";
            // DataMember names DefaultView as the member of the assigned data source that the grid
            // displays.
            @__ctrl.DataMember = "DefaultView";
            @__ctrl.DataSourceCachingMode = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode.Rows;
            @__ctrl.ShowGroupDropArea = false;
            // With callbacks off, grid actions such as paging use ordinary postbacks, which the
            // surrounding update panel can turn into partial ones.
            @__ctrl.EnableCallbacks = false;
            // Fifteen rows per page: 40 rows, for example, give three pages of 15, 15 and 10 rows;
            // PageIndexButtonCount 7 caps how many page-number buttons are offered at once.
            @__ctrl.PageSize = 15;
            @__ctrl.PageIndexButtonCount = 7;
            @__ctrl.PostBackOnRowDblClick = false;
            this.@__BuildControl__control31(@__ctrl.TableDescriptor);
            this.@__BuildControl__control50(@__ctrl.ButtonBars);
            // Pager-bar clicks go to FieldMappingGrid_BarButtonItemClicked, and row updates from
            // the grid's data source control go to FieldMappingGrid_DataSourceControlRowUpdating;
            // each is removed before it is added, so repeated setup does not attach it twice.
            @__ctrl.BarButtonItemClicked -= new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.FieldMappingGrid_BarButtonItemClicked);
            @__ctrl.BarButtonItemClicked += new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.FieldMappingGrid_BarButtonItemClicked);
            @__ctrl.DataSourceControlRowUpdating -= new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(this.FieldMappingGrid_DataSourceControlRowUpdating);
            @__ctrl.DataSourceControlRowUpdating += new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(this.FieldMappingGrid_DataSourceControlRowUpdating);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 7963;
            parameters[3] = 5073;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the fieldMappingGrid and inputarea divs and opens the tab's button bar div, which
        /// FldMapButtonUpdatePanel fills.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control60() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            </div>
                        </div>
                        <div class=""groupbottombtn"">
                            ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 13036;
            parameters[3] = 152;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Opens the left button group of the field-mapping tab, holding its Refresh button.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control62() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    <div class=""leftbuttongrp"">
                                        ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 13325;
            parameters[3] = 107;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Field-mapping tab's Refresh button; Click goes to the shared RefreshPreview_Click.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlFldMapRefreshBtn() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.FldMapRefreshBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FldMapRefreshBtn";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Text = "Refresh";
            @__ctrl.Click -= new global::System.EventHandler(this.RefreshPreview_Click);
            @__ctrl.Click += new global::System.EventHandler(this.RefreshPreview_Click);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 13432;
            parameters[3] = 179;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control63() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    </div>
                                    <div class=""middlerightgrp"">
                                        ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 13611;
            parameters[3] = 152;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Field-mapping tab's Apply button, in the AllControls validation group and wired to the
        /// same SaveChangesButton_Click as the setup tab's Apply, so either tab's Apply reaches the
        /// same handler.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlFldMapSaveBtn() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.FldMapSaveBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FldMapSaveBtn";
            @__ctrl.CssClass = "button save";
            @__ctrl.Text = "Apply";
            @__ctrl.ValidationGroup = "AllControls";
            @__ctrl.Click -= new global::System.EventHandler(this.SaveChangesButton_Click);
            @__ctrl.Click += new global::System.EventHandler(this.SaveChangesButton_Click);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 13763;
            parameters[3] = 204;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control64() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"

                                        ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 13967;
            parameters[3] = 44;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Field-mapping tab's Close button; like the other Close buttons, it has no Click handler
        /// attached in this class.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlFldMapCloseBtn() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.FldMapCloseBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FldMapCloseBtn";
            @__ctrl.CssClass = "button close";
            @__ctrl.Text = "Close";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 14011;
            parameters[3] = 142;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control65() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    </div>
                                ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 14153;
            parameters[3] = 78;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Template for the field-mapping button bar, with the same left and right groups as the
        /// setup tab's bar.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control61(global::System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control62();
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Button @__ctrl2 = this.@__BuildControlFldMapRefreshBtn();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control63();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.WebControls.Button @__ctrl4 = this.@__BuildControlFldMapSaveBtn();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5 = this.@__BuildControl__control64();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.WebControls.Button @__ctrl6 = this.@__BuildControlFldMapCloseBtn();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.LiteralControl @__ctrl7 = this.@__BuildControl__control65();
            @__parser.AddParsedSubObject(@__ctrl7);
        }
        
        /// <summary>
        /// Button panel nested in the FieldMappingGridUpdatePanel template. As a direct child of
        /// that template it sets TemplateControl to this control, and it re-renders with the outer
        /// panel as well as on its own triggers.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlFldMapButtonUpdatePanel() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.FldMapButtonUpdatePanel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control61));
            @__ctrl.ID = "FldMapButtonUpdatePanel";
            @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 13188;
            parameters[3] = 1109;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the button bar div and the tab's contentOuter div, ending the
        /// FieldMappingGridUpdatePanel content.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control66() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                        </div>
                    </div>
                ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 14297;
            parameters[3] = 78;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Content template of FieldMappingGridUpdatePanel, holding the whole field-mapping tab
        /// body: selection panel, grid and button bar. Members assigned by the builders it calls
        /// are assigned only when the panel instantiates this template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control19(global::System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control20();
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Panel @__ctrl2 = this.@__BuildControlHeirarchicalSelectionPanel();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control30();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl4 = this.@__BuildControlFieldMappingGrid();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5 = this.@__BuildControl__control60();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.UpdatePanel @__ctrl6 = this.@__BuildControlFldMapButtonUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.LiteralControl @__ctrl7 = this.@__BuildControl__control66();
            @__parser.AddParsedSubObject(@__ctrl7);
        }
        
        /// <summary>
        /// Creates the outer field-mapping update panel. Its UniqueID is what the signaler receives
        /// as UpdatePanelUniqueId, alongside the UniqueID of the grid inside its template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlFieldMappingGridUpdatePanel() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.FieldMappingGridUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control19));
            @__ctrl.ID = "FieldMappingGridUpdatePanel";
            @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 5151;
            parameters[3] = 9274;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the fieldMappingTab div and opens the hidden auditTab with its contentOuter and
        /// inputarea divs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control67() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
        </div>
        <div id=""auditTab"" style=""display: none"" class=""designTab"">
            <div class=""contentOuter"">
                <div class=""inputarea"">
                    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 14425;
            parameters[3] = 188;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the nested AuditControl; like IOControllerCoordinator, it gets no DataBinding
        /// handler in this class.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.auditcontrol_ascx @__BuildControlAuditControl() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.auditcontrol_ascx @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::ASP.auditcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.auditcontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.auditcontrol_ascx();
            }
            this.AuditControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "AuditControl";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 14613;
            parameters[3] = 64;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the audit tab's inputarea div and opens its button bar div for AuditUpdatePanel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control68() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                </div>
                <div class=""groupbottombtn"">
                    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 14677;
            parameters[3] = 92;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control70() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            <div class=""leftbuttongrp"">
                                ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 14891;
            parameters[3] = 91;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Audit tab's Refresh button, wired to the shared RefreshPreview_Click.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlAuditRefreshBtn() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.AuditRefreshBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AuditRefreshBtn";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Text = "Refresh";
            @__ctrl.Click -= new global::System.EventHandler(this.RefreshPreview_Click);
            @__ctrl.Click += new global::System.EventHandler(this.RefreshPreview_Click);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 14982;
            parameters[3] = 170;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control71() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            </div>
                            <div class=""middlerightgrp"">
                                ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 15152;
            parameters[3] = 128;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Audit tab's Apply button, in the AllControls validation group and wired to
        /// SaveChangesButton_Click; all three Apply buttons post to the same handler.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlAuditSaveBtn() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.AuditSaveBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AuditSaveBtn";
            @__ctrl.CssClass = "button save";
            @__ctrl.Text = "Apply";
            @__ctrl.ValidationGroup = "AllControls";
            @__ctrl.Click -= new global::System.EventHandler(this.SaveChangesButton_Click);
            @__ctrl.Click += new global::System.EventHandler(this.SaveChangesButton_Click);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 15280;
            parameters[3] = 195;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control72() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"

                                ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 15475;
            parameters[3] = 36;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Audit tab's Close button, with no Click handler attached here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlAuditCloseBtn() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.AuditCloseBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AuditCloseBtn";
            @__ctrl.CssClass = "button close";
            @__ctrl.Text = "Close";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 15511;
            parameters[3] = 133;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control73() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            </div>
                        ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 15644;
            parameters[3] = 62;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Template for the audit tab's button bar, with the same left and right groups as the
        /// other two bars.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control69(global::System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control70();
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Button @__ctrl2 = this.@__BuildControlAuditRefreshBtn();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control71();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.WebControls.Button @__ctrl4 = this.@__BuildControlAuditSaveBtn();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5 = this.@__BuildControl__control72();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.WebControls.Button @__ctrl6 = this.@__BuildControlAuditCloseBtn();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.LiteralControl @__ctrl7 = this.@__BuildControl__control73();
            @__parser.AddParsedSubObject(@__ctrl7);
        }
        
        /// <summary>
        /// Conditional update panel around the audit buttons. It is a direct child of this control
        /// rather than of a template, and, unlike FldMapButtonUpdatePanel, sets no TemplateControl
        /// explicitly.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlAuditUpdatePanel() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.AuditUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control69));
            @__ctrl.ID = "AuditUpdatePanel";
            @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 14769;
            parameters[3] = 995;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the audit tab's button bar, contentOuter and auditTab divs and the first content
        /// div, then opens a second content div for the preview grid.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control74() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                </div>
            </div>
        </div>
    </div>
    <div class=""content"">
        ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 15764;
            parameters[3] = 109;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the nested preview grid control below the tabs, outside every tab div; it gets
        /// no DataBinding handler here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.previewgrid_previewgridcontrol_ascx @__BuildControlPreviewGridControl() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.previewgrid_previewgridcontrol_ascx @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::ASP.previewgrid_previewgridcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.previewgrid_previewgridcontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.previewgrid_previewgridcontrol_ascx();
            }
            this.PreviewGridControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "PreviewGridControl";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 15873;
            parameters[3] = 64;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the preview content div and the formlayout div, then opens a plain div for the
        /// error report.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control75() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
    </div>
</div>
<div>
    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 15937;
            parameters[3] = 33;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the error-report nested control. ClientObjectID is set to errorReport, which
        /// differs in case from the server ID ErrorReport; the two are separate properties.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.savecallback_savecallbackcontrol_ascx @__BuildControlErrorReport() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::ASP.savecallback_savecallbackcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.savecallback_savecallbackcontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.savecallback_savecallbackcontrol_ascx();
            }
            this.ErrorReport = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "ErrorReport";
            @__ctrl.ClientObjectID = "errorReport";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 15970;
            parameters[3] = 80;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the error report's div, ending the rendered output of this control.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control76() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
</div>
");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 16050;
            parameters[3] = 10;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds this control's twenty-six direct children in render order, alternating server
        /// controls and literals. The literals form balanced HTML only in this exact sequence, and
        /// the templates inside the update panels are not expanded here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.dbwriter_ascx @__ctrl) {
            global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__ctrl1 = this.@__BuildControlTranformModelSignaler();
            // AddParsedSubObject is the parser's way of adding a child; for this control it
            // appends to the Controls collection, so the call order below is the render order.
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.LiteralControl @__ctrl2 = this.@__BuildControl__control2();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::ASP.transformidcontrol_ascx @__ctrl3 = this.@__BuildControlTransformIdControl();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.LiteralControl @__ctrl4 = this.@__BuildControl__control3();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::ASP.descriptioncontrol_ascx @__ctrl5 = this.@__BuildControlDescriptionControl();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.LiteralControl @__ctrl6 = this.@__BuildControl__control4();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::ASP.transformpriority_ascx @__ctrl7 = this.@__BuildControlTransformPriorityControl();
            @__parser.AddParsedSubObject(@__ctrl7);
            global::System.Web.UI.LiteralControl @__ctrl8 = this.@__BuildControl__control5();
            @__parser.AddParsedSubObject(@__ctrl8);
            global::ASP.iocontrollercoordinator_ascx @__ctrl9 = this.@__BuildControlIOControllerCoordinator();
            @__parser.AddParsedSubObject(@__ctrl9);
            global::System.Web.UI.LiteralControl @__ctrl10 = this.@__BuildControl__control6();
            @__parser.AddParsedSubObject(@__ctrl10);
            global::System.Web.UI.UpdatePanel @__ctrl11 = this.@__BuildControl__control7();
            @__parser.AddParsedSubObject(@__ctrl11);
            global::System.Web.UI.LiteralControl @__ctrl12 = this.@__BuildControl__control11();
            @__parser.AddParsedSubObject(@__ctrl12);
            global::ASP.writecommittransaction_ascx @__ctrl13 = this.@__BuildControlCommitTransaction();
            @__parser.AddParsedSubObject(@__ctrl13);
            global::System.Web.UI.LiteralControl @__ctrl14 = this.@__BuildControl__control12();
            @__parser.AddParsedSubObject(@__ctrl14);
            global::System.Web.UI.UpdatePanel @__ctrl15 = this.@__BuildControlButtonUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl15);
            global::System.Web.UI.LiteralControl @__ctrl16 = this.@__BuildControl__control18();
            @__parser.AddParsedSubObject(@__ctrl16);
            global::System.Web.UI.UpdatePanel @__ctrl17 = this.@__BuildControlFieldMappingGridUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl17);
            global::System.Web.UI.LiteralControl @__ctrl18 = this.@__BuildControl__control67();
            @__parser.AddParsedSubObject(@__ctrl18);
            global::ASP.auditcontrol_ascx @__ctrl19 = this.@__BuildControlAuditControl();
            @__parser.AddParsedSubObject(@__ctrl19);
            global::System.Web.UI.LiteralControl @__ctrl20 = this.@__BuildControl__control68();
            @__parser.AddParsedSubObject(@__ctrl20);
            global::System.Web.UI.UpdatePanel @__ctrl21 = this.@__BuildControlAuditUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl21);
            global::System.Web.UI.LiteralControl @__ctrl22 = this.@__BuildControl__control74();
            @__parser.AddParsedSubObject(@__ctrl22);
            global::ASP.previewgrid_previewgridcontrol_ascx @__ctrl23 = this.@__BuildControlPreviewGridControl();
            @__parser.AddParsedSubObject(@__ctrl23);
            global::System.Web.UI.LiteralControl @__ctrl24 = this.@__BuildControl__control75();
            @__parser.AddParsedSubObject(@__ctrl24);
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl25 = this.@__BuildControlErrorReport();
            @__parser.AddParsedSubObject(@__ctrl25);
            global::System.Web.UI.LiteralControl @__ctrl26 = this.@__BuildControl__control76();
            @__parser.AddParsedSubObject(@__ctrl26);
        }
        
        /// <summary>
        /// The framework calls this while setting the control up. Base initialization runs first,
        /// then __BuildControlTree creates the children, so they exist before later lifecycle
        /// stages such as Init.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
        }
    }
}

#pragma warning restore 1591
