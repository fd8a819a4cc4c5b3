/*
 * Assembles the form for editing a process task, a hidden audit tab and a preview area, then
 * attaches them to this user control in markup order. FrameworkInitialize calls
 * __BuildControlTree, which calls one builder per node and appends each result with
 * AddParsedSubObject. Builders get the control from HttpRuntime.WebObjectActivator when one is
 * registered, or create it with new. Each builder then stores it in a base-class field, sets its
 * properties and hooks DataBinding handlers that later pull values from GetProperty, GetPassword
 * or GetTransformDef. Both button bars sit in UpdatePanels whose contents are built from templates
 * when the panel instantiates them. Every builder also reports to a reflection-loaded trace
 * helper, which is skipped when that helper cannot be found.
 */
#pragma warning disable 1591

namespace ASP {
    
    
    /// <summary>
    /// Control class for ~/TaskProcess.ascx. It derives from TaskProcess, which must declare every
    /// control field assigned below (TransformIdControl, CommandTextBox, RefreshButton and the
    /// rest), the value accessors GetProperty, GetPassword and GetTransformDef, and the Click
    /// handlers RefreshButton_Click and SaveChangesButton_Click. Renaming any of those in the base
    /// class breaks this class, because it refers to them by name.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class taskprocess_ascx : global::Pelrobex.IManWebUI.TaskProcess {
        
        /// <summary>
        /// Static, so all instances in the application domain share it. It starts false, the first
        /// constructor call sets it to true, and it stays true after that. No other member here
        /// reads it.
        /// </summary>
        private static bool @__initialized;

        /// <summary>
        /// Constructor; its only visible effect is recording the control's markup path. The path is
        /// stored on the base class, which resolves app-relative ("~/") URLs against it for this
        /// control.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public taskprocess_ascx() {
            base.AppRelativeVirtualPath = "~/TaskProcess.ascx";
            // Only the first construction takes this branch, since the flag is never reset. Later
            // instances skip the assignment and otherwise behave the same.
            if ((global::ASP.taskprocess_ascx.@__initialized == false)) {
                global::ASP.taskprocess_ascx.@__initialized = true;
            }
        }
        
        /// <summary>
        /// Typed view of the request's profile. It is read through Context, so it only works while
        /// a request is being processed. The cast throws InvalidCastException if the configured
        /// profile object is not a DefaultProfile.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Typed view of the running application object, cast to the site's global_asax class. As
        /// with Profile, it depends on Context and so is only usable during a request.
        /// </summary>
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }

        /// <summary>
        /// First literal of the tree. It opens the formlayout and content divs, an empty tabElement
        /// div and the setupTab div, which starts hidden by its inline style, then contentOuter and
        /// inputarea. That leaves five divs open; control12, control18, control25, control26 and
        /// control27 close them later.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control2() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n<div id=\"formlayout\">\r\n    <div class=\"content\">\r\n        <div id=\"tabElement\" style=\"overflow: hidden;\"></div>\r\n        <div id=\"setupTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    ");
            // The helper's argument list is passed through unchanged. When the helper type was not
            // found, the call does nothing.
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 1076, 285, true });
            return @__ctrl;
        }

        /// <summary>
        /// Looks up a static method on the trace helper type by name. GetType is called with
        /// throwOnError false, so a missing or unloadable assembly yields null instead of an
        /// exception, and this method then returns null. If the type is found but has no public
        /// method with that name, GetMethod also returns null. Callers must therefore treat null as
        /// "tracing unavailable".
        /// </summary>
        private static global::System.Reflection.MethodInfo __PageInspector_LoadHelper(global::System.String helperName) {
            global::System.Type helperType;
            // The name is assembly-qualified, with version and public key token, so the lookup
            // succeeds only if an assembly with that identity can be bound in this application.
            helperType = global::System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((helperType != null)) {
                return helperType.GetMethod(helperName);
            }
            return null;
        }

        /// <summary>
        /// Resolved once, when the type is initialised, and shared by every instance. If it is null
        /// at that moment, every later __PageInspector_SetTraceData call is skipped for the life of
        /// the application domain, even if the assembly becomes available later.
        /// </summary>
        private static global::System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");

        /// <summary>
        /// Forwards the array as the argument list of the static helper; the null target is what
        /// marks the call as static. The array's length and element types must match the helper's
        /// parameters, or Invoke throws. An exception thrown inside the helper reaches the caller
        /// wrapped in TargetInvocationException and aborts the builder that called it.
        /// </summary>
        private void __PageInspector_SetTraceData(global::System.Object[] parameters) {
            if ((global::ASP.taskprocess_ascx.__PageInspector_SetTraceDataMethod != null)) {
                global::ASP.taskprocess_ascx.__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        /// <summary>
        /// Builder for the first child user control in the setup tab. InitializeAsUserControl ties
        /// the new instance to the hosting Page so it joins the page lifecycle, even though it is
        /// created in code rather than parsed. The field is assigned before the ID and the handler
        /// are set, so the field and the tree always refer to the same object.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::ASP.transformidcontrol_ascx @__BuildControlTransformIdControl() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.transformidcontrol_ascx @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::ASP.transformidcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.transformidcontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.transformidcontrol_ascx();
            }
            // Stored in the base-class field so code there can reach this instance. The builder
            // runs once per control construction, so this field always points at the control that
            // was just added to the tree.
            this.TransformIdControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "TransformIdControl";
            // The handler only runs when DataBind is called on this control or on an ancestor.
            // Without such a call, TransformDefinition keeps whatever default the child control
            // has.
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingTransformIdControl);
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 1361, 111, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills the child's TransformDefinition when it data-binds. sender is cast straight to the
        /// concrete type, so this handler must only be attached to a transformidcontrol_ascx. A
        /// different sender type throws InvalidCastException.
        /// </summary>
        public void __DataBindingTransformIdControl(object sender, global::System.EventArgs e) {
            global::ASP.transformidcontrol_ascx @__ctrl;
            @__ctrl = ((global::ASP.transformidcontrol_ascx)(sender));
            global::System.Web.UI.Control BindingContainer = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            // GetTransformDef is called anew for each of the three child controls that bind it, so
            // one DataBind pass on this control calls it three times.
            @__ctrl.TransformDefinition = this.GetTransformDef();
        }

        /// <summary>
        /// Whitespace-only literal between the first two child controls; it keeps the rendered
        /// markup spaced as in the template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control3() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    ");
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 1472, 22, true });
            return @__ctrl;
        }
        
        /// <summary>
        /// Builder for the second child user control of the setup tab. It follows the same steps as
        /// the TransformIdControl builder: activator or new, base-field assignment, page
        /// initialisation, ID, then the DataBinding hook.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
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
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingDescriptionControl);
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 1494, 111, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Gives DescriptionControl the same object GetTransformDef returns at bind time. The
        /// result is not cached, so a value that changes between the three binding handlers can
        /// differ across the three children.
        /// </summary>
        public void __DataBindingDescriptionControl(object sender, global::System.EventArgs e) {
            global::ASP.descriptioncontrol_ascx @__ctrl;
            @__ctrl = ((global::ASP.descriptioncontrol_ascx)(sender));
            global::System.Web.UI.Control BindingContainer = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.TransformDefinition = this.GetTransformDef();
        }

        /// <summary>
        /// Whitespace literal placed before the priority control.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control4() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    ");
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 1605, 22, true });
            return @__ctrl;
        }
        
        /// <summary>
        /// Builder for the third child user control, which also receives TransformDefinition
        /// through data binding. Its ID, "TransformPriorityControl", is the key the control is
        /// found by with FindControl and the root of its client-side IDs, so it must stay in step
        /// with any code that looks it up by that name.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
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
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingTransformPriorityControl);
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 1627, 123, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Same binding rule as the other two children: cast sender to its concrete type, then
        /// assign the current GetTransformDef result.
        /// </summary>
        public void __DataBindingTransformPriorityControl(object sender, global::System.EventArgs e) {
            global::ASP.transformpriority_ascx @__ctrl;
            @__ctrl = ((global::ASP.transformpriority_ascx)(sender));
            global::System.Web.UI.Control BindingContainer = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.TransformDefinition = this.GetTransformDef();
        }

        /// <summary>
        /// Opens the first paragraph of the plain input fields, with its "Command" label. The
        /// paragraph stays open until control7, so the text box and its validator render inside it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control5() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    <p>\r\n                        <span class=\"inputname\">Command</span>\r\n                        ");
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 1750, 115, true });
            return @__ctrl;
        }
        
        /// <summary>
        /// Builder for the command text box. ApplyStyleSheetSkin runs before CssClass is set, so
        /// the theme's stylesheet skin is applied first and the explicit "textfield large" then
        /// replaces any CssClass the skin set.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControlCommandTextBox() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            this.CommandTextBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            // CommandReqFldValidator refers to this exact ID through ControlToValidate. Renaming
            // it here without renaming it there makes validation fail at runtime because the
            // target cannot be found.
            @__ctrl.ID = "CommandTextBox";
            @__ctrl.CssClass = "textfield large";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingCommandTextBox);
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 1865, 174, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Loads the stored "cmdline" value into the box on DataBind. Convert.ToString with a
        /// provider returns an empty string for null, so a missing value shows an empty box. For
        /// example, a null "cmdline" gives Text "", and the validator then flags the field when
        /// Apply is pressed.
        /// </summary>
        public void __DataBindingCommandTextBox(object sender, global::System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::System.Web.UI.Control BindingContainer = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.Text = System.Convert.ToString(this.GetProperty("cmdline"), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// Whitespace literal between the command box and its validator, inside the still-open
        /// paragraph.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control6() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        ");
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 2039, 26, true });
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the validator that makes the Command box mandatory. RequiredFieldValidator trims
        /// the value before comparing it with its empty InitialValue, so "   " fails just like "".
        /// Display Dynamic takes up layout space only while the message shows, and SetFocusOnError
        /// moves focus to the box when validation fails.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.RequiredFieldValidator @__BuildControlCommandReqFldValidator() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.RequiredFieldValidator)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.RequiredFieldValidator))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.RequiredFieldValidator();
            }
            this.CommandReqFldValidator = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CommandReqFldValidator";
            @__ctrl.ErrorMessage = "Enter a command.";
            @__ctrl.Display = System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            @__ctrl.SetFocusOnError = true;
            @__ctrl.ControlToValidate = "CommandTextBox";
            // Only buttons in the same "AllControls" group trigger this validator:
            // SaveChangesButton and AuditSaveBtn. RefreshButton, AuditRefreshBtn and the Close
            // buttons have no group, so they validate only the default group and post back even
            // when Command is empty.
            @__ctrl.ValidationGroup = "AllControls";
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 2065, 267, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the Command paragraph and opens the "Working Directory" one, leaving it open for
        /// the next text box.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control7() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">Working Directory</span>\r\n                        ");
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 2332, 151, true });
            return @__ctrl;
        }
        
        /// <summary>
        /// Builder for the working-directory text box. It uses the same skin-then-CssClass order as
        /// the command box, with the same "textfield large" class.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControlWorkingDirTextBox() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            this.WorkingDirTextBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "WorkingDirTextBox";
            @__ctrl.CssClass = "textfield large";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingWorkingDirTextBox);
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 2483, 181, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills the box from the "workingdir" property. A null value becomes an empty string,
        /// which matches the help text beside the box describing what an empty entry means.
        /// </summary>
        public void __DataBindingWorkingDirTextBox(object sender, global::System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::System.Web.UI.Control BindingContainer = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.Text = System.Convert.ToString(this.GetProperty("workingdir"), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// Carries the working-directory help text, closes that paragraph and opens "Maximum
        /// Simultaneous Processes". Only the wording is here; how an empty directory is handled is
        /// left to the code that saves the form.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control8() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        <span class=\"formhelp\">Leave empty to use the command\'s path as the working directory.</span>\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">Maximum Simultaneous Processes</span>\r\n                        ");
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 2664, 283, true });
            return @__ctrl;
        }
        
        /// <summary>
        /// Builder for the numeric box. Unlike the plain TextBoxes it gets no ApplyStyleSheetSkin
        /// call. It is configured for whole numbers (Decimals 0) between 0 and 99 inclusive; how
        /// that range is enforced lies inside NumericTextbox.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Pelrobex.IManWebUI.Controls.NumericTextbox @__BuildControlMaxProcessNumTextBox() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.NumericTextbox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.NumericTextbox))));
            }
            else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.NumericTextbox();
            }
            this.MaxProcessNumTextBox = @__ctrl;
            @__ctrl.ID = "MaxProcessNumTextBox";
            @__ctrl.CssClass = "textfield small";
            @__ctrl.Decimals = 0;
            @__ctrl.Minimum = new decimal(0);
            @__ctrl.Maximum = new decimal(99);
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingMaxProcessNumTextBox);
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 2947, 250, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Loads "maxproc" as an Int32. Convert.ToInt32 turns null into 0, parses a string such as
        /// "12" to 12 and throws FormatException for text like "abc". A double is rounded to the
        /// nearest even integer on ties, so 2.5 becomes 2 and 3.5 becomes 4.
        /// </summary>
        public void __DataBindingMaxProcessNumTextBox(object sender, global::System.EventArgs e) {
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl;
            @__ctrl = ((global::Pelrobex.IManWebUI.Controls.NumericTextbox)(sender));
            global::System.Web.UI.Control BindingContainer = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.Value = System.Convert.ToInt32(this.GetProperty("maxproc"));
        }
        
        /// <summary>
        /// Closes the process-count paragraph after an empty help span and opens the "User Id"
        /// paragraph.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control9() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        <span class=\"formhelp\"></span>\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">User Id</span>\r\n                        ");
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 3197, 197, true });
            return @__ctrl;
        }
        
        /// <summary>
        /// Builder for the user-id box, with the narrower "textfield medium" class that the Domain
        /// and Password boxes also use.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControlUserIdTextBox() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            this.UserIdTextBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "UserIdTextBox";
            @__ctrl.CssClass = "textfield medium";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingUserIdTextBox);
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 3394, 173, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Shows the stored "userid" value, or an empty string when GetProperty returns null.
        /// </summary>
        public void __DataBindingUserIdTextBox(object sender, global::System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::System.Web.UI.Control BindingContainer = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.Text = System.Convert.ToString(this.GetProperty("userid"), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// Help text for the user field (empty means the scheduled user; UPN form is accepted),
        /// then opens the "Domain" paragraph.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control10() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        <span class=\"formhelp\">Leave empty to run the process under the scheduled user.<br />\r\n                            The user may be specified in UPN (user@domain) format.</span>\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">Domain</span>\r\n                        ");
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 3567, 342, true });
            return @__ctrl;
        }
        
        /// <summary>
        /// Builder for the domain box, built the same way as the user-id box.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControlDomainTextBox() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            this.DomainTextBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "DomainTextBox";
            @__ctrl.CssClass = "textfield medium";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingDomainTextBox);
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 3909, 177, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Shows the stored "domain" value, or an empty string when GetProperty returns null.
        /// </summary>
        public void __DataBindingDomainTextBox(object sender, global::System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::System.Web.UI.Control BindingContainer = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.Text = System.Convert.ToString(this.GetProperty("domain"), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// Domain help text, then opens the "Password" paragraph.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control11() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        <span class=\"formhelp\">Leave empty when the user is specified in UPN format.</span>\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">Password</span>\r\n                        ");
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 4086, 251, true });
            return @__ctrl;
        }
        
        /// <summary>
        /// Builder for the password box. With TextMode Password the TextBox does not write its Text
        /// into the rendered value attribute, so setting Text alone would show an empty field. The
        /// binding handler below handles this.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControlPasswordTextBox() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            this.PasswordTextBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "PasswordTextBox";
            @__ctrl.CssClass = "textfield medium";
            @__ctrl.TextMode = System.Web.UI.WebControls.TextBoxMode.Password;
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingPasswordTextBox);
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 4337, 106, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Takes the value from GetPassword rather than GetProperty and converts it with
        /// Convert.ToString, so null yields an empty box.
        /// </summary>
        public void __DataBindingPasswordTextBox(object sender, global::System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::System.Web.UI.Control BindingContainer = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.Text = System.Convert.ToString(this.GetPassword(), System.Globalization.CultureInfo.CurrentCulture);
            // A password box renders no value of its own; the stored one is kept masked, so Save
            // and Refresh post it back unchanged.
            @__ctrl.Attributes["value"] = @__ctrl.Text;
        }

        /// <summary>
        /// Closes the Password paragraph and the inputarea div, then opens the groupbottombtn div
        /// that holds the setup tab's button panel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control12() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    </p>\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    ");
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 4443, 118, true });
            return @__ctrl;
        }
        
        /// <summary>
        /// Opens the left button group inside the setup panel's template. TemplateControl is set to
        /// this control because the literal is created inside a template, so it resolves paths
        /// against this control and not the UpdatePanel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control14() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            <div class=\"leftbuttongrp\">\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 4684, 91, true });
            return @__ctrl;
        }
        
        /// <summary>
        /// Builder for the setup tab's Refresh button, fixed at 90 pixels wide. It has no
        /// ValidationGroup, so clicking it never runs the Command validator.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Button @__BuildControlRefreshButton() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.RefreshButton = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "RefreshButton";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Width = new global::System.Web.UI.WebControls.Unit(90D, global::System.Web.UI.WebControls.UnitType.Pixel);
            @__ctrl.Text = "Refresh";
            // Removing the handler before adding it keeps exactly one subscription even if this
            // builder runs again for the same button. Removing a handler that was never added does
            // nothing, because delegates compare equal by target and method.
            @__ctrl.Click -= new System.EventHandler(this.RefreshButton_Click);
            @__ctrl.Click += new System.EventHandler(this.RefreshButton_Click);
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 4775, 178, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the left button group and opens the middle-right group that holds Apply and
        /// Close.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control15() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 4953, 128, true });
            return @__ctrl;
        }
        
        /// <summary>
        /// Builder for the setup tab's Apply button. Its "AllControls" group ties it to
        /// CommandReqFldValidator, so an empty Command box fails validation when it is clicked. The
        /// click is routed to the base class's SaveChangesButton_Click.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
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
            @__ctrl.ValidationGroup = "AllControls";
            // Same single-subscription rule as the Refresh button: remove, then add.
            @__ctrl.Click -= new System.EventHandler(this.SaveChangesButton_Click);
            @__ctrl.Click += new System.EventHandler(this.SaveChangesButton_Click);
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 5081, 200, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Whitespace between Apply and Close.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control16() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 5281, 34, true });
            return @__ctrl;
        }
        
        /// <summary>
        /// Builder for the setup tab's Close button. No Click handler is attached here, so a click
        /// that posts back runs no server handler from this class. Having no ValidationGroup, it
        /// validates only the default group.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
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
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 5315, 132, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the middle-right group at the end of the setup panel's template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control17() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </div>\r\n                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 5447, 62, true });
            return @__ctrl;
        }
        
        /// <summary>
        /// Template body for ButtonUpdatePanel, called with the container the panel instantiates
        /// its content into. It appends seven children in this order: literal, Refresh, literal,
        /// Apply, literal, Close, literal. The literals open and close the two button-group divs,
        /// so the order must be kept. Each instantiation reassigns RefreshButton, SaveChangesButton
        /// and CloseButton.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control13(System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.LiteralControl __ctrl1 = this.@__BuildControl__control14();
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            __parser.AddParsedSubObject(__ctrl1);
            global::System.Web.UI.WebControls.Button __ctrl2 = this.@__BuildControlRefreshButton();
            __parser.AddParsedSubObject(__ctrl2);
            global::System.Web.UI.LiteralControl __ctrl3 = this.@__BuildControl__control15();
            __parser.AddParsedSubObject(__ctrl3);
            global::System.Web.UI.WebControls.Button __ctrl4 = this.@__BuildControlSaveChangesButton();
            __parser.AddParsedSubObject(__ctrl4);
            global::System.Web.UI.LiteralControl __ctrl5 = this.@__BuildControl__control16();
            __parser.AddParsedSubObject(__ctrl5);
            global::System.Web.UI.WebControls.Button __ctrl6 = this.@__BuildControlCloseButton();
            __parser.AddParsedSubObject(__ctrl6);
            global::System.Web.UI.LiteralControl __ctrl7 = this.@__BuildControl__control17();
            __parser.AddParsedSubObject(__ctrl7);
        }
        
        /// <summary>
        /// Builder for the panel around the setup tab's buttons. UpdatePanel needs a ScriptManager
        /// on the page to work. UpdateMode Conditional means an asynchronous postback re-renders
        /// this panel only when one of its own child controls triggers it or Update() is called on
        /// it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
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
            // The template is stored, not run. The buttons exist only after the panel instantiates
            // its template, so before that RefreshButton, SaveChangesButton and CloseButton are
            // still unassigned.
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control13));
            @__ctrl.ID = "ButtonUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 4561, 1006, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes groupbottombtn, contentOuter and the setup tab, then opens the audit tab, hidden
        /// by its inline style, with its own contentOuter and inputarea divs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control18() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div id=\"auditTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    ");
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 5567, 232, true });
            return @__ctrl;
        }
        
        /// <summary>
        /// Builder for the audit child control. Unlike the three setup-tab children it gets no
        /// DataBinding hook, so nothing here passes it a transform definition.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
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
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 5799, 48, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the audit inputarea and opens the audit tab's groupbottombtn div.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control19() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    ");
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 5847, 92, true });
            return @__ctrl;
        }
        
        /// <summary>
        /// Opens the left group of the audit button template; TemplateControl is set to this
        /// control for the same reason as in the setup template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control21() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            <div class=\"leftbuttongrp\">\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 6061, 91, true });
            return @__ctrl;
        }
        
        /// <summary>
        /// Builder for the audit tab's Refresh button. It shares RefreshButton_Click with the setup
        /// tab's Refresh button, so that handler can only tell them apart through sender. It has no
        /// fixed width.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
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
            @__ctrl.Click -= new System.EventHandler(this.RefreshButton_Click);
            @__ctrl.Click += new System.EventHandler(this.RefreshButton_Click);
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 6152, 169, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the audit left group and opens the middle-right group.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control22() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 6321, 128, true });
            return @__ctrl;
        }
        
        /// <summary>
        /// Builder for the audit tab's Apply button. It uses the same handler and the same
        /// "AllControls" group as SaveChangesButton, so an empty Command box on the hidden setup
        /// tab also fails validation when this button is clicked.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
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
            @__ctrl.Click -= new System.EventHandler(this.SaveChangesButton_Click);
            @__ctrl.Click += new System.EventHandler(this.SaveChangesButton_Click);
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 6449, 195, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Two line breaks and indentation between the audit Apply and Close buttons.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control23() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 6644, 36, true });
            return @__ctrl;
        }
        
        /// <summary>
        /// Builder for the audit Close button; like the setup Close button, it gets no Click
        /// handler here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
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
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 6680, 134, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the middle-right group at the end of the audit template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control24() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </div>\r\n                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 6814, 62, true });
            return @__ctrl;
        }
        
        /// <summary>
        /// Template body for AuditUpdatePanel. It has the same seven-child layout as the setup
        /// template, with the audit buttons in place of the setup ones, and it reassigns
        /// AuditRefreshBtn, AuditSaveBtn and AuditCloseBtn each time it is instantiated.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control20(System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.LiteralControl __ctrl1 = this.@__BuildControl__control21();
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            __parser.AddParsedSubObject(__ctrl1);
            global::System.Web.UI.WebControls.Button __ctrl2 = this.@__BuildControlAuditRefreshBtn();
            __parser.AddParsedSubObject(__ctrl2);
            global::System.Web.UI.LiteralControl __ctrl3 = this.@__BuildControl__control22();
            __parser.AddParsedSubObject(__ctrl3);
            global::System.Web.UI.WebControls.Button __ctrl4 = this.@__BuildControlAuditSaveBtn();
            __parser.AddParsedSubObject(__ctrl4);
            global::System.Web.UI.LiteralControl __ctrl5 = this.@__BuildControl__control23();
            __parser.AddParsedSubObject(__ctrl5);
            global::System.Web.UI.WebControls.Button __ctrl6 = this.@__BuildControlAuditCloseBtn();
            __parser.AddParsedSubObject(__ctrl6);
            global::System.Web.UI.LiteralControl __ctrl7 = this.@__BuildControl__control24();
            __parser.AddParsedSubObject(__ctrl7);
        }
        
        /// <summary>
        /// Builder for the panel around the audit buttons. It uses the same Conditional update mode
        /// as ButtonUpdatePanel, so the two panels refresh independently during asynchronous
        /// postbacks.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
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
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control20));
            @__ctrl.ID = "AuditUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 5939, 995, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the audit groupbottombtn, contentOuter, the audit tab and the first content div,
        /// leaving only formlayout open, then opens a second content div for the preview grid.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control25() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n    </div>\r\n    <div class=\"content\">\r\n        ");
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 6934, 109, true });
            return @__ctrl;
        }
        
        /// <summary>
        /// Builder for the preview grid child control. It has no data-binding hook, so whatever it
        /// shows comes from elsewhere.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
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
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 7043, 64, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the second content div and formlayout, then opens a bare div around the error
        /// report. Counting opens and closes from control2 onward, the open divs go 5, 5, 5, 5, 2,
        /// 1, then 0 after control27.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control26() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    </div>\r\n</div>\r\n<div>\r\n    ");
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 7107, 33, true });
            return @__ctrl;
        }
        
        /// <summary>
        /// Builder for the save-callback control, stored in the ErrorReport field. Its
        /// ClientObjectID is set to "errorReport", so any script that looks the control up by that
        /// name depends on this exact string.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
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
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 7140, 80, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the last open div, so the markup of the whole control balances.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control27() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n</div>\r\n");
            __PageInspector_SetTraceData(new System.Object[] { @__ctrl, null, 7220, 10, true });
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the whole tree by appending 31 children to this control in markup order. The
        /// literals hold unbalanced tags that only balance across the full sequence, so reordering,
        /// dropping or inserting a child changes the HTML structure as well as the control order.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControlTree(global::ASP.taskprocess_ascx @__ctrl) {
            global::System.Web.UI.LiteralControl __ctrl1 = this.@__BuildControl__control2();
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            __parser.AddParsedSubObject(__ctrl1);
            global::ASP.transformidcontrol_ascx __ctrl2 = this.@__BuildControlTransformIdControl();
            __parser.AddParsedSubObject(__ctrl2);
            global::System.Web.UI.LiteralControl __ctrl3 = this.@__BuildControl__control3();
            __parser.AddParsedSubObject(__ctrl3);
            global::ASP.descriptioncontrol_ascx __ctrl4 = this.@__BuildControlDescriptionControl();
            __parser.AddParsedSubObject(__ctrl4);
            global::System.Web.UI.LiteralControl __ctrl5 = this.@__BuildControl__control4();
            __parser.AddParsedSubObject(__ctrl5);
            global::ASP.transformpriority_ascx __ctrl6 = this.@__BuildControlTransformPriorityControl();
            __parser.AddParsedSubObject(__ctrl6);
            global::System.Web.UI.LiteralControl __ctrl7 = this.@__BuildControl__control5();
            __parser.AddParsedSubObject(__ctrl7);
            global::System.Web.UI.WebControls.TextBox __ctrl8 = this.@__BuildControlCommandTextBox();
            __parser.AddParsedSubObject(__ctrl8);
            global::System.Web.UI.LiteralControl __ctrl9 = this.@__BuildControl__control6();
            __parser.AddParsedSubObject(__ctrl9);
            global::System.Web.UI.WebControls.RequiredFieldValidator __ctrl10 = this.@__BuildControlCommandReqFldValidator();
            __parser.AddParsedSubObject(__ctrl10);
            global::System.Web.UI.LiteralControl __ctrl11 = this.@__BuildControl__control7();
            __parser.AddParsedSubObject(__ctrl11);
            global::System.Web.UI.WebControls.TextBox __ctrl12 = this.@__BuildControlWorkingDirTextBox();
            __parser.AddParsedSubObject(__ctrl12);
            global::System.Web.UI.LiteralControl __ctrl13 = this.@__BuildControl__control8();
            __parser.AddParsedSubObject(__ctrl13);
            global::Pelrobex.IManWebUI.Controls.NumericTextbox __ctrl14 = this.@__BuildControlMaxProcessNumTextBox();
            __parser.AddParsedSubObject(__ctrl14);
            global::System.Web.UI.LiteralControl __ctrl15 = this.@__BuildControl__control9();
            __parser.AddParsedSubObject(__ctrl15);
            global::System.Web.UI.WebControls.TextBox __ctrl16 = this.@__BuildControlUserIdTextBox();
            __parser.AddParsedSubObject(__ctrl16);
            global::System.Web.UI.LiteralControl __ctrl17 = this.@__BuildControl__control10();
            __parser.AddParsedSubObject(__ctrl17);
            global::System.Web.UI.WebControls.TextBox __ctrl18 = this.@__BuildControlDomainTextBox();
            __parser.AddParsedSubObject(__ctrl18);
            global::System.Web.UI.LiteralControl __ctrl19 = this.@__BuildControl__control11();
            __parser.AddParsedSubObject(__ctrl19);
            global::System.Web.UI.WebControls.TextBox __ctrl20 = this.@__BuildControlPasswordTextBox();
            __parser.AddParsedSubObject(__ctrl20);
            global::System.Web.UI.LiteralControl __ctrl21 = this.@__BuildControl__control12();
            __parser.AddParsedSubObject(__ctrl21);
            global::System.Web.UI.UpdatePanel __ctrl22 = this.@__BuildControlButtonUpdatePanel();
            __parser.AddParsedSubObject(__ctrl22);
            global::System.Web.UI.LiteralControl __ctrl23 = this.@__BuildControl__control18();
            __parser.AddParsedSubObject(__ctrl23);
            global::ASP.auditcontrol_ascx __ctrl24 = this.@__BuildControlAuditControl();
            __parser.AddParsedSubObject(__ctrl24);
            global::System.Web.UI.LiteralControl __ctrl25 = this.@__BuildControl__control19();
            __parser.AddParsedSubObject(__ctrl25);
            global::System.Web.UI.UpdatePanel __ctrl26 = this.@__BuildControlAuditUpdatePanel();
            __parser.AddParsedSubObject(__ctrl26);
            global::System.Web.UI.LiteralControl __ctrl27 = this.@__BuildControl__control25();
            __parser.AddParsedSubObject(__ctrl27);
            global::ASP.previewgrid_previewgridcontrol_ascx __ctrl28 = this.@__BuildControlPreviewGridControl();
            __parser.AddParsedSubObject(__ctrl28);
            global::System.Web.UI.LiteralControl __ctrl29 = this.@__BuildControl__control26();
            __parser.AddParsedSubObject(__ctrl29);
            global::ASP.savecallback_savecallbackcontrol_ascx __ctrl30 = this.@__BuildControlErrorReport();
            __parser.AddParsedSubObject(__ctrl30);
            global::System.Web.UI.LiteralControl __ctrl31 = this.@__BuildControl__control27();
            __parser.AddParsedSubObject(__ctrl31);
        }
        
        /// <summary>
        /// Runs early in the control's lifecycle, before its children's Init. The base call comes
        /// first, then the tree is built, so every child control exists in time to take part in
        /// view state and postback data handling.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
        }
    }
}
#pragma warning restore 1591
