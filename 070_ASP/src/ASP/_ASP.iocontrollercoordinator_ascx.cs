/*
 * Builds the fixed control tree for a user control whose event handlers and data methods live in
 * its base class. FrameworkInitialize calls __BuildControlTree, which adds an UpdatePanel and a
 * trailing literal. When the panel's content template is instantiated, it builds a selection panel
 * (label, auto-posting drop-down, save-callback control), then an expandable header label and a
 * DynamicControlsPlaceholder. Each builder stores its control in a base-class field before
 * returning it, so base handlers can reach it. Every builder also passes its control to a trace
 * hook that does nothing unless a helper method was resolved when the type was first loaded.
 */
namespace ASP {
    
    
    /// <summary>
    ///iocontrollercoordinator_ascx class.
    ///</summary>
    /// <remarks>
    /// Auto-generated class.
    ///</remarks>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class iocontrollercoordinator_ascx : global::Pelrobex.IManWebUI.IOControllerCoordinator {
        
        /// <summary>
        /// Becomes true when the first instance is constructed and is never reset, so the
        /// assignment in the constructor happens once per AppDomain.
        /// </summary>
        private static bool @__initialized;
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public iocontrollercoordinator_ascx() {
            // Records the app-relative location of the markup this control renders; the control
            // uses it as its template source path when resolving relative URLs.
            base.AppRelativeVirtualPath = "~/IOControllerCoordinator.ascx";
            if ((global::ASP.iocontrollercoordinator_ascx.@__initialized == false)) {
                global::ASP.iocontrollercoordinator_ascx.@__initialized = true;
            }
        }
        /// <summary>
        /// A hard cast, so it throws InvalidCastException if the context's profile object is not a
        /// DefaultProfile.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Also a hard cast: it throws if the running application object is not the global_asax
        /// type.
        /// </summary>
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Builds the whitespace literal that opens the UpdatePanel's template. TemplateControl is
        /// set here because the literal is added straight to the template container rather than to
        /// a panel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control3() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
        ");
            @__ctrl.TemplateControl = this;
            // This is the five-slot argument array passed to the trace helper. Slot 0 holds the
            // control and slot 1 stays null. Slots 2 to 4 hold two integers and a flag that this
            // class only forwards. The same layout recurs in every builder below.
            global::System.Object[] @__parameterArray = new global::System.Object[5];
            @__parameterArray[0] = @__ctrl;
            @__parameterArray[2] = 529;
            @__parameterArray[3] = 10;
            @__parameterArray[4] = true;
            // This call is a no-op when no helper method was resolved at type load.
            __PageInspector_SetTraceData(@__parameterArray);
            return @__ctrl;
        }
        
        /// <summary>
        /// Type.GetType with throwOnError false returns null when the helper assembly or type
        /// cannot be found, so this method returns null instead of failing. GetMethod likewise
        /// yields null if the type has no public method of that name.
        /// </summary>
        private static global::System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            global::System.Type helperType = global::System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((helperType != null)) {
                return helperType.GetMethod(helperName);
            }
            return null;
        }
        
        /// <summary>
        /// Invoke gets a null target, so the helper must be static. The argument array must match
        /// its signature; otherwise reflection throws, and an exception thrown inside the helper
        /// arrives wrapped in a TargetInvocationException.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((__PageInspector_SetTraceDataMethod != null)) {
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        /// <summary>
        /// Opens the paragraph and styled span that surround the read/write label inside the
        /// selection panel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control4() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
            <p>
                <span class=""inputname"">
                    ");
            global::System.Object[] @__parameterArray = new global::System.Object[5];
            @__parameterArray[0] = @__ctrl;
            @__parameterArray[2] = 599;
            @__parameterArray[3] = 81;
            @__parameterArray[4] = true;
            __PageInspector_SetTraceData(@__parameterArray);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Label @__BuildControlReadOrWriteLabel() {
            global::System.Web.UI.WebControls.Label @__ctrl;
            // If the runtime has a WebObjectActivator registered, the label is requested from it
            // so an injected instance can be supplied; otherwise it is constructed directly. If
            // the activator returns null, the following member accesses throw.
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            // The field is assigned before ID and skin are set, so base-class code sees the same
            // instance that ends up in the tree.
            this.ReadOrWriteLabel = @__ctrl;
            // Applies the page theme's default skin for Label before any explicit properties are
            // set.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ReadOrWriteLabel";
            global::System.Object[] @__parameterArray = new global::System.Object[5];
            @__parameterArray[0] = @__ctrl;
            @__parameterArray[2] = 680;
            @__parameterArray[3] = 50;
            @__parameterArray[4] = false;
            __PageInspector_SetTraceData(@__parameterArray);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control5() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // Closes the span opened by the literal before the label.
            @__ctrl = new global::System.Web.UI.LiteralControl(@"</span>
                ");
            global::System.Object[] @__parameterArray = new global::System.Object[5];
            @__parameterArray[0] = @__ctrl;
            @__parameterArray[2] = 730;
            @__parameterArray[3] = 25;
            @__parameterArray[4] = true;
            __PageInspector_SetTraceData(@__parameterArray);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.DropDownList @__BuildControlControllerTypeDropDown() {
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            // Uses the same activator-or-new pattern as the other server controls.
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            this.ControllerTypeDropDown = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ControllerTypeDropDown";
            @__ctrl.CssClass = "medium";
            // Each item in the bound data source must expose properties named Text and Value, or
            // DataBind throws when it reads them.
            @__ctrl.DataTextField = "Text";
            @__ctrl.DataValueField = "Value";
            // AutoPostBack posts back as soon as the selection changes. Because the drop-down sits
            // inside the UpdatePanel's template, that postback can refresh the panel
            // asynchronously.
            @__ctrl.AutoPostBack = true;
            // The list is filled only when DataBind runs on the drop-down or on a container above
            // it; the handler then supplies the source just before the items are bound.
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingControllerTypeDropDown);
            // Removing the handler before adding it leaves at most one subscription from this
            // builder; on a freshly created control the removal matches nothing.
            @__ctrl.SelectedIndexChanged -= new global::System.EventHandler(base.ControllerTypeDropDown_SelectedIndexChanged);
            @__ctrl.SelectedIndexChanged += new global::System.EventHandler(base.ControllerTypeDropDown_SelectedIndexChanged);
            global::System.Object[] @__parameterArray = new global::System.Object[5];
            @__parameterArray[0] = @__ctrl;
            @__parameterArray[2] = 755;
            @__parameterArray[3] = 294;
            @__parameterArray[4] = false;
            __PageInspector_SetTraceData(@__parameterArray);
            return @__ctrl;
        }
        
        /// <summary>
        /// Runs on every DataBind of the drop-down and calls the base ControllerTypes method again
        /// each time, so the items reflect its current result.
        /// </summary>
        public void __DataBindingControllerTypeDropDown(object sender, global::System.EventArgs e) {
            global::System.Web.UI.WebControls.DropDownList target;
            target = ((global::System.Web.UI.WebControls.DropDownList)(sender));
            System.Object Container;
            Container = target.BindingContainer;
            target.DataSource = base.ControllerTypes();
        }
        
        /// <summary>
        /// Closes the paragraph that holds the label and drop-down.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control6() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
            </p>
            ");
            global::System.Object[] @__parameterArray = new global::System.Object[5];
            @__parameterArray[0] = @__ctrl;
            @__parameterArray[2] = 1049;
            @__parameterArray[3] = 32;
            @__parameterArray[4] = true;
            __PageInspector_SetTraceData(@__parameterArray);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::ASP.savecallback_savecallbackcontrol_ascx @__BuildControlControllerTypeSaveCallBack() {
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                // Same activator-or-new pattern; for the nested user control, the requested type
                // is its compiled markup class.
                @__ctrl = ((global::ASP.savecallback_savecallbackcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.savecallback_savecallbackcontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.savecallback_savecallbackcontrol_ascx();
            }
            this.ControllerTypeSaveCallBack = @__ctrl;
            ((global::System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            ((global::System.Web.UI.Control)(@__ctrl)).ID = "ControllerTypeSaveCallBack";
            // The text shown in the confirmation prompt before a controller-type change is saved.
            @__ctrl.ConfirmationText = "Changing the controller type will invalidate the current controller setup. Do" +
                " you wish to continue?";
            @__ctrl.ConfirmationTitle = "Confirmation";
            // Marks the callback as a save dialog, alongside the confirmation text and title set
            // above.
            @__ctrl.IsSaveDialog = true;
            ((global::System.Web.UI.Control)(@__ctrl)).DataBinding += new global::System.EventHandler(this.__DataBindingControllerTypeSaveCallBack);
            // Save and Cancel each use the remove-then-add pattern, so each base handler is
            // subscribed once on this instance.
            @__ctrl.Save -= new global::Pelrobex.IManWebUI.SaveEvalDelegate(base.ControllerTypeSaveCallBack_Save);
            @__ctrl.Save += new global::Pelrobex.IManWebUI.SaveEvalDelegate(base.ControllerTypeSaveCallBack_Save);
            @__ctrl.Cancel -= new global::Pelrobex.IManWebUI.SaveEvalDelegate(base.ControllerTypeSaveCallBack_Cancel);
            @__ctrl.Cancel += new global::Pelrobex.IManWebUI.SaveEvalDelegate(base.ControllerTypeSaveCallBack_Cancel);
            global::System.Object[] @__parameterArray = new global::System.Object[5];
            @__parameterArray[0] = @__ctrl;
            @__parameterArray[2] = 1081;
            @__parameterArray[3] = 398;
            @__parameterArray[4] = false;
            __PageInspector_SetTraceData(@__parameterArray);
            return @__ctrl;
        }
        
        /// <summary>
        /// Points the callback at the drop-down whose change it confirms. By bind time the
        /// drop-down field is set, because the selection panel builder creates the drop-down before
        /// this control.
        /// </summary>
        public void __DataBindingControllerTypeSaveCallBack(object sender, global::System.EventArgs e) {
            global::ASP.savecallback_savecallbackcontrol_ascx target;
            target = ((global::ASP.savecallback_savecallbackcontrol_ascx)(sender));
            System.Object Container;
            Container = ((global::System.Web.UI.Control)(target)).BindingContainer;
            target.Control = this.ControllerTypeDropDown;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control7() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // Whitespace that follows the save-callback control, closing the selection panel's
            // content.
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
        ");
            global::System.Object[] @__parameterArray = new global::System.Object[5];
            @__parameterArray[0] = @__ctrl;
            @__parameterArray[2] = 1479;
            @__parameterArray[3] = 10;
            @__parameterArray[4] = true;
            __PageInspector_SetTraceData(@__parameterArray);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the controller-type selection panel. Children render in the order they are added:
        /// paragraph opening, label, span close, drop-down, paragraph close, save callback,
        /// whitespace.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Panel @__BuildControlControllerTypeSelectionPanel() {
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            this.ControllerTypeSelectionPanel = @__ctrl;
            // The panel is added directly to the template container, so it gets this control as
            // its TemplateControl, like the other template-level children.
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ControllerTypeSelectionPanel";
            global::System.Web.UI.LiteralControl @__ctrl1 = this.__BuildControl__control4();
            // AddParsedSubObject adds each child to the panel's Controls in call order, so
            // reordering these calls changes the rendered markup.
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Label @__ctrl2 = this.__BuildControlReadOrWriteLabel();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.__BuildControl__control5();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.WebControls.DropDownList @__ctrl4 = this.__BuildControlControllerTypeDropDown();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5 = this.__BuildControl__control6();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl6 = this.__BuildControlControllerTypeSaveCallBack();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.LiteralControl @__ctrl7 = this.__BuildControl__control7();
            @__parser.AddParsedSubObject(@__ctrl7);
            global::System.Object[] @__parameterArray = new global::System.Object[5];
            @__parameterArray[0] = @__ctrl;
            @__parameterArray[2] = 539;
            @__parameterArray[3] = 962;
            @__parameterArray[4] = false;
            __PageInspector_SetTraceData(@__parameterArray);
            return @__ctrl;
        }
        
        /// <summary>
        /// Opens the expandable header: a div with a plus icon, followed by the controller-type
        /// label.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control8() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
        <div class=""ExpandableHeader"">
            <img src=""images/plus.svg"" alt=""plus"" class=""expandicon"" />
            ");
            @__ctrl.TemplateControl = this;
            global::System.Object[] @__parameterArray = new global::System.Object[5];
            @__parameterArray[0] = @__ctrl;
            @__parameterArray[2] = 1501;
            @__parameterArray[3] = 127;
            @__parameterArray[4] = true;
            __PageInspector_SetTraceData(@__parameterArray);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the header label; its text is not set here and comes only from the binding
        /// handler below.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Label @__BuildControlControllerTypeLabel() {
            global::System.Web.UI.WebControls.Label @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            this.ControllerTypeLabel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ControllerTypeLabel";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingControllerTypeLabel);
            global::System.Object[] @__parameterArray = new global::System.Object[5];
            @__parameterArray[0] = @__ctrl;
            @__parameterArray[2] = 1628;
            @__parameterArray[3] = 163;
            @__parameterArray[4] = false;
            __PageInspector_SetTraceData(@__parameterArray);
            return @__ctrl;
        }
        
        /// <summary>
        /// Runs when the label is data-bound. A null TransformDefinition or IOController on the
        /// base class makes this throw at that point.
        /// </summary>
        public void __DataBindingControllerTypeLabel(object sender, global::System.EventArgs e) {
            global::System.Web.UI.WebControls.Label target;
            target = ((global::System.Web.UI.WebControls.Label)(sender));
            System.Object Container;
            Container = target.BindingContainer;
            // The resource converter turns the controller type into its display string, which is
            // wrapped with a leading space and a suffix. For example, if the converter returns
            // "X", the text becomes " X Options". The ChangeType call only converts a string to a
            // string.
            target.Text = ((string)(System.Convert.ChangeType((" " + Pelrobex.Resources.ResourceEnumConverter.ConvertToString(this.TransformDefinition.IOController.Type) + " Options"), typeof(string), System.Globalization.CultureInfo.CurrentCulture)));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control9() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // Closes the header and opens the expandable body. The HTML comment is sent to the
            // browser as part of the literal.
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
        </div>
        <div class=""ExpandableBody"">
            <!-- DynamicControlsPlaceholder automatically recreates any controls added to it. !-->
            ");
            @__ctrl.TemplateControl = this;
            global::System.Object[] @__parameterArray = new global::System.Object[5];
            @__parameterArray[0] = @__ctrl;
            @__parameterArray[2] = 1791;
            @__parameterArray[3] = 168;
            @__parameterArray[4] = true;
            __PageInspector_SetTraceData(@__parameterArray);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the placeholder that holds the controller-specific controls, and assigns it to
        /// the base-class field through which they are reached.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Pelrobex.IManWebUI.Controls.DynamicControlsPlaceholder @__BuildControlControllerPanel() {
            global::Pelrobex.IManWebUI.Controls.DynamicControlsPlaceholder @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.DynamicControlsPlaceholder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.DynamicControlsPlaceholder))));
            }
            else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.DynamicControlsPlaceholder();
            }
            this.ControllerPanel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "ControllerPanel";
            global::System.Object[] @__parameterArray = new global::System.Object[5];
            @__parameterArray[0] = @__ctrl;
            @__parameterArray[2] = 1959;
            @__parameterArray[3] = 115;
            @__parameterArray[4] = false;
            __PageInspector_SetTraceData(@__parameterArray);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control10() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // Closes the expandable body div and ends the template content.
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
        </div>
    ");
            @__ctrl.TemplateControl = this;
            global::System.Object[] @__parameterArray = new global::System.Object[5];
            @__parameterArray[0] = @__ctrl;
            @__parameterArray[2] = 2074;
            @__parameterArray[3] = 22;
            @__parameterArray[4] = true;
            __PageInspector_SetTraceData(@__parameterArray);
            return @__ctrl;
        }
        
        /// <summary>
        /// This is the template build method. The UpdatePanel calls it when it instantiates its
        /// content template, passing its content container as the target. Each call creates fresh
        /// controls and reassigns every base-class field to them.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control2(global::System.Web.UI.Control @__ctrl) {
            // Children are appended in order: whitespace, selection panel, header opening, header
            // label, body opening, placeholder, body closing.
            global::System.Web.UI.LiteralControl @__ctrl1 = this.__BuildControl__control3();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Panel @__ctrl2 = this.__BuildControlControllerTypeSelectionPanel();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.__BuildControl__control8();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.WebControls.Label @__ctrl4 = this.__BuildControlControllerTypeLabel();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5 = this.__BuildControl__control9();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::Pelrobex.IManWebUI.Controls.DynamicControlsPlaceholder @__ctrl6 = this.__BuildControlControllerPanel();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.LiteralControl @__ctrl7 = this.__BuildControl__control10();
            @__parser.AddParsedSubObject(@__ctrl7);
        }
        
        /// <summary>
        /// Builds the UpdatePanel that wraps all visible content of this control.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.UpdatePanel @__BuildControlIOControllerUpdatePanel() {
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.IOControllerUpdatePanel = @__ctrl;
            // Only the template is assigned here. The controls inside it, and the base-class
            // fields pointing at them, stay unset until the panel instantiates the template.
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control2));
            // In Conditional mode, an asynchronous postback refreshes this panel only when one of
            // its triggers fires, when a child control causes the postback, or when Update is
            // called on it.
            @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
            @__ctrl.ID = "IOControllerUpdatePanel";
            global::System.Object[] @__parameterArray = new global::System.Object[5];
            @__parameterArray[0] = @__ctrl;
            @__parameterArray[2] = 420;
            @__parameterArray[3] = 1714;
            @__parameterArray[4] = false;
            __PageInspector_SetTraceData(@__parameterArray);
            return @__ctrl;
        }
        
        /// <summary>
        /// Trailing newline literal that follows the UpdatePanel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control11() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
");
            global::System.Object[] @__parameterArray = new global::System.Object[5];
            @__parameterArray[0] = @__ctrl;
            @__parameterArray[2] = 2134;
            @__parameterArray[3] = 2;
            @__parameterArray[4] = true;
            __PageInspector_SetTraceData(@__parameterArray);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the root tree for the control: the UpdatePanel first, then the newline literal,
        /// in that order.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControlTree(global::ASP.iocontrollercoordinator_ascx @__ctrl) {
            global::System.Web.UI.UpdatePanel @__ctrl1 = this.__BuildControlIOControllerUpdatePanel();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.LiteralControl @__ctrl2 = this.__BuildControl__control11();
            @__parser.AddParsedSubObject(@__ctrl2);
        }
        
        /// <summary>
        /// The framework calls this during early initialization. Base initialization must run
        /// before the tree is built, so the child controls exist before Init and later lifecycle
        /// events reach them.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.__BuildControlTree(this);
        }

        /// <summary>
        /// As a static initializer, this runs once when the type is initialized, before any
        /// instance is constructed, so every builder sees the resolved value. It stays null when
        /// the helper cannot be loaded, which makes all trace calls no-ops.
        /// </summary>
        private static global::System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
    }
}
