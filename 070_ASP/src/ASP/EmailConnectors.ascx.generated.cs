namespace ASP {
    
    /// <summary>
    /// Concrete class for the .ascx. It layers the markup-built tree and four control fields over
    /// the base class, which supplies the event handlers, GetFieldValue and the grid, panel and
    /// exception-handler members assigned below.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class setup_emailconnectors_ascx : global::Pelrobex.IManWebUI.Setup.EmailConnectors {
        
        /// <summary>
        /// Assigned only inside __BuildControlTestBtn, which runs when the grid instantiates its
        /// edit-form template. Before that it is null, and each later instantiation overwrites it
        /// with the newest button.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button TestBtn;
        
        /// <summary>
        /// Same lifetime as TestBtn: set by __BuildControlCheckOKImage inside the edit-form
        /// template, null until the form is first built and pointing at the most recently built
        /// image afterwards.
        /// </summary>
        protected global::System.Web.UI.WebControls.Image CheckOKImage;
        
        /// <summary>
        /// Label beside the result image in the test area. It is assigned in
        /// __BuildControlResultsLabel, so it follows the same template-driven lifetime as TestBtn.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label ResultsLabel;
        
        /// <summary>
        /// Label inside ExceptionPanel, which is itself part of the edit-form template. It stays
        /// null until that template has run at least once.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label ExceptionLabel;
        
        /// <summary>
        /// Static flag shared by every instance of the class. The constructor flips it on the first
        /// construction, and no other code in this class reads it.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// Sets the control's path and marks the one-time initialization. No child controls are
        /// created here; that happens later in FrameworkInitialize.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public setup_emailconnectors_ascx() {
            // App-relative path the framework associates with this control, used for example when
            // child controls resolve relative URLs against the control's location.
            this.AppRelativeVirtualPath = "~/Setup/EmailConnectors.ascx";
            // Only the first instance ever enters this block, because it sets the flag to true and
            // later instances skip it; the block does nothing beyond setting the flag.
            if ((global::ASP.setup_emailconnectors_ascx.@__initialized == false)) {
                global::ASP.setup_emailconnectors_ascx.@__initialized = true;
            }
        }
        
        /// <summary>
        /// Typed view of the request's profile. The explicit cast throws InvalidCastException if
        /// Context.Profile holds some other type, and passes a null profile through as null.
        /// </summary>
        protected global::ASP.ProfileCommon Profile {
            get {
                return ((global::ASP.ProfileCommon)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Typed view of the running application object, with the same cast rules as Profile: a
        /// different type throws InvalidCastException, null stays null.
        /// </summary>
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Builds the static opening markup: a div with the POP3 Servers heading. Like the other
        /// literals added directly to this control in __BuildControlTree and the asterisks inside
        /// validators, it gets no TemplateControl.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control2() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n<div>\r\n    <h3>POP3 Servers\r\n    </h3>\r\n    ");
            // Trace record layout used by every tracing builder: slot 0 holds the new control,
            // slot 1 stays null, slots 2 and 3 hold two integers, and slot 4 is true for each
            // literal in this class and false for each server control.
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 691;
            parameters[3] = 46;
            parameters[4] = true;
            // Hands the record to the optional helper; when no helper was found, this call does
            // nothing and the control is returned unchanged.
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Resolved once, when the class is first used. It is null when the helper type or its
        /// assembly cannot be found, and then every trace call in the class becomes a no-op.
        /// </summary>
        static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
        
        /// <summary>
        /// Looks up a helper type by its assembly-qualified name and returns its public method with
        /// the given name, or null when the type is not found. Type.GetType with throwOnError set
        /// to false returns null for a missing type or assembly instead of throwing.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            // The third argument turns off case-insensitive matching, so the type name must match
            // exactly.
            System.Type helpers = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            // Without the type there is nothing to reflect on; the null result below is what keeps
            // SetTraceData silent.
            if ((helpers != null)) {
                return helpers.GetMethod(helperName);
            }
            return null;
        }
        
        /// <summary>
        /// Invokes the resolved helper as a static method, with a null target, passing the caller's
        /// five-slot array as its arguments. If the helper throws, MethodInfo.Invoke wraps the
        /// exception in TargetInvocationException, and that propagates out of the builder that
        /// called it.
        /// </summary>
        private void __PageInspector_SetTraceData(params object[] parameters) {
            // The null check is the only guard, so when the helper type exists but lacks a public
            // method of that name, GetMethod's null result also skips the call.
            if ((__PageInspector_SetTraceDataMethod != null)) {
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        /// <summary>
        /// Whitespace literal that opens the GridPanel content template. TemplateControl is set to
        /// this so the literal, though parented by the UpdatePanel, still reports this user control
        /// as its template owner.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control4() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n            ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 836;
            parameters[3] = 14;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// First literal of the edit-form template built by __BuildControl__control6; it is only
        /// whitespace in front of the form markup.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control7() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1613;
            parameters[3] = 26;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Opens the form's wrapper div and the setuptable, writes an empty header row, and starts
        /// the ID row up to its open value cell. IdTB must be added directly after it for the HTML
        /// to nest correctly.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control8() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        <div>\r\n" +
                    "                            <table class=\"setuptable\">\r\n" +
                    "                                <tr>\r\n" +
                    "                                    <th scope=\"col\" class=\"fields\"></th>\r\n" +
                    "                                    <th scope=\"row\" class=\"values\"></th>\r\n" +
                    "                                </tr>\r\n                                <tr>\r\n                                    <td" +
                    ">ID:\r\n                                    </td>\r\n                                    " +
                    "<td>\r\n                                        ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1668;
            parameters[3] = 522;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the ID text box. When HttpRuntime.WebObjectActivator is configured the instance
        /// comes from that service provider, otherwise it is constructed directly.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control9() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            // The activator's result is cast and used without a null check, so a provider that
            // returns null for TextBox makes the next property assignment throw
            // NullReferenceException.
            if ((activator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            // Ties the text box to this user control as its template owner even though its parent
            // will be the grid's form container.
            @__ctrl.TemplateControl = this;
            // Applies any style sheet theme skin for TextBox first, so the CssClass and MaxLength
            // set on the following lines override values coming from the skin.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            // IdFldValidator refers to this ID through ControlToValidate; renaming one without the
            // other breaks the validator's lookup of its target.
            @__ctrl.ID = "IdTB";
            // MaxLength is written to the rendered input and limits typing in the browser; it does
            // not shorten a posted value on the server.
            @__ctrl.MaxLength = 50;
            @__ctrl.CssClass = "textfield large";
            // The handler fires when the edit form is data bound and pulls the Id field from the
            // grid's current record.
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBinding__control9);
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2190;
            parameters[3] = 293;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills and enables the ID box from the grid row being edited. The box's BindingContainer
        /// must be a GridFormEditCell, as it is when the grid instantiates the form template; bound
        /// anywhere else, the cast throws InvalidCastException.
        /// </summary>
        public void @__DataBinding__control9(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox target = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            // Enabled is true only when CurrentRecord is not a GridRecord. For a record already in
            // the grid the ID is shown read-only; with CurrentRecord null the is test yields
            // false, so the box is enabled.
            target.Enabled = ((Container.CurrentRecord is global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) == false);
            // Unlike Description and Host, the Id value is read whatever the record type.
            // Convert.ToString turns a null field value into an empty string, so a missing Id
            // shows a blank box.
            target.Text = System.Convert.ToString(this.GetFieldValue("Id", Container), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// Whitespace between IdTB and its validator inside the same table cell.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control10() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                        ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2483;
            parameters[3] = 42;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Asterisk added to the ID validator by __BuildControl__control11; it is what the
        /// validator shows inline when IdTB is empty.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control12() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("*");
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2817;
            parameters[3] = 1;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Required-field validator for IdTB. It shares the RequiredFields validation group with
        /// the Description, Host and User Name validators, so a control that validates that group
        /// checks all four together.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.RequiredFieldValidator @__BuildControl__control11() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl;
            if ((activator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.RequiredFieldValidator)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.RequiredFieldValidator))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.RequiredFieldValidator();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "IdFldValidator";
            // Must name the ID of the text box built by __BuildControl__control9; the validator
            // finds its target by this string within the same naming container.
            @__ctrl.ControlToValidate = "IdTB";
            // Dynamic display reserves no layout space while the field is valid, so the cell does
            // not grow until the asterisk appears.
            @__ctrl.Display = global::System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            @__ctrl.ErrorMessage = "An ID is required.";
            @__ctrl.ToolTip = "An ID is required.";
            // Validators in a group are checked only by controls that validate that same group; a
            // control with no group does not trigger these.
            @__ctrl.ValidationGroup = "RequiredFields";
            global::System.Web.UI.LiteralControl @__ctrl1;
            // Adding the asterisk literal as a parsed child makes it the validator's Text, which
            // is shown inline, while ErrorMessage stays separate for use in a validation summary.
            @__ctrl1 = this.@__BuildControl__control12();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2525;
            parameters[3] = 322;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the ID cell and row and opens the Description row with its label cell and open
        /// value cell.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control13() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n" +
                    "                                </tr>\r\n                                <tr>\r\n             " +
                    "                       <td>Description:\r\n                                    </td>\r\n       " +
                    "                             <td>\r\n                                        ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2847;
            parameters[3] = 301;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the Description text box, created through the activator or directly like IdTB and
        /// skinned before its own settings.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control14() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((activator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "DescriptionTB";
            // Typing is capped at 60 characters in the browser; the same cap is used for Host.
            @__ctrl.MaxLength = 60;
            @__ctrl.CssClass = "textfield large";
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBinding__control14);
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3148;
            parameters[3] = 289;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills the Description box from the grid's current record. The field is read only when
        /// CurrentRecord is a GridRecord; any other current record gives the empty string, so the
        /// box opens blank.
        /// </summary>
        public void @__DataBinding__control14(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox target = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            // Both branches end in Convert.ToString, so a GridRecord whose Description is null
            // also produces an empty string rather than throwing.
            target.Text = System.Convert.ToString(((Container.CurrentRecord is global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) ? this.GetFieldValue("Description", Container) : ""), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// Whitespace between DescriptionTB and its validator.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control15() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                        ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3437;
            parameters[3] = 42;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Asterisk that becomes the inline text of the Description validator.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control17() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("*");
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3805;
            parameters[3] = 1;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Required-field validator for DescriptionTB in the RequiredFields group, built the same
        /// way as the ID validator.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.RequiredFieldValidator @__BuildControl__control16() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl;
            if ((activator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.RequiredFieldValidator)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.RequiredFieldValidator))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.RequiredFieldValidator();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "DescriptionTBValidator";
            // Must stay equal to the ID set in __BuildControl__control14 for the validator to find
            // its target.
            @__ctrl.ControlToValidate = "DescriptionTB";
            @__ctrl.Display = global::System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            @__ctrl.ErrorMessage = "A description is required.";
            @__ctrl.ToolTip = "An description is required.";
            @__ctrl.ValidationGroup = "RequiredFields";
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control17();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3479;
            parameters[3] = 356;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the Description row and opens the Host row with its label and value cell.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control18() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n" +
                    "                                </tr>\r\n                                <tr>\r\n             " +
                    "                       <td>Host:\r\n                                    </td>\r\n            " +
                    "                        <td>\r\n                                        ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3835;
            parameters[3] = 294;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the Host text box. Its DataBinding handler follows the same GridRecord rule as
        /// Description.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control19() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((activator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "HostTB";
            // Browser-side cap of 60 characters on the host name.
            @__ctrl.MaxLength = 60;
            @__ctrl.CssClass = "textfield large";
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBinding__control19);
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4129;
            parameters[3] = 221;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Host is read only when CurrentRecord is a GridRecord; otherwise the box gets an empty
        /// string. A null Host field on a GridRecord also becomes empty through Convert.ToString.
        /// </summary>
        public void @__DataBinding__control19(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox target = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            target.Text = System.Convert.ToString(((Container.CurrentRecord is global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) ? this.GetFieldValue("Host", Container) : ""), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// Whitespace between HostTB and its validator.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control20() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                        ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4350;
            parameters[3] = 42;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Asterisk that becomes the inline text of the Host validator.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control22() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("*");
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4695;
            parameters[3] = 1;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Required-field validator for HostTB, also in the RequiredFields group. Its ID does not
        /// follow the TB-plus-Validator pattern of the others, so code that looks it up must use
        /// the name set here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.RequiredFieldValidator @__BuildControl__control21() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl;
            if ((activator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.RequiredFieldValidator)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.RequiredFieldValidator))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.RequiredFieldValidator();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "EmailServerFldValidator";
            // The target is HostTB even though the validator's own ID is EmailServerFldValidator.
            @__ctrl.ControlToValidate = "HostTB";
            @__ctrl.ErrorMessage = "A Host is required.";
            @__ctrl.ToolTip = "Host is required.";
            // Display is assigned after the messages here; the order of these property assignments
            // has no effect on the result.
            @__ctrl.Display = global::System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            @__ctrl.ValidationGroup = "RequiredFields";
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control22();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4392;
            parameters[3] = 333;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the Host row and opens the Port row with its label and value cell.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control23() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n" +
                    "                                </tr>\r\n                                <tr>\r\n             " +
                    "                       <td>Port:\r\n                                    </td>\r\n            " +
                    "                        <td>\r\n                                        ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4725;
            parameters[3] = 294;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the port box as a NumericTextbox. Unlike the standard text boxes, no
        /// ApplyStyleSheetSkin call is made for it, so a theme skin is not applied here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Pelrobex.IManWebUI.Controls.NumericTextbox @__BuildControl__control24() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl;
            if ((activator != null)) {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.NumericTextbox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.NumericTextbox))));
            }
            else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.NumericTextbox();
            }
            // Template ownership is set as for the other inputs even though skinning is skipped.
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "PortNTB";
            @__ctrl.CssClass = "textfield verysmall";
            // Zero decimal places, so only whole numbers are accepted for the port.
            @__ctrl.Decimals = 0;
            int[] argArray;
            // new decimal(int[4]) reads the array as low, middle and high 32-bit words plus a
            // flags word. With all four words zero the result is 0m, so Minimum is 0.
            argArray = new int[4];
            @__ctrl.Minimum = new decimal(argArray);
            int[] argArray1;
            // With only the low word set to 65535 and scale and sign left at zero, the array
            // yields 65535m, giving a range of 0 to 65535, the full span of a TCP port number.
            argArray1 = new int[4];
            argArray1[0] = 65535;
            @__ctrl.Maximum = new decimal(argArray1);
            // The handler copies the stored Port value into the box when the form is data bound.
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBinding__control24);
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 5019;
            parameters[3] = 232;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Sets the box's Value from the Port field via Convert.ToInt32, widened to decimal. No
        /// GridRecord check is made, unlike Description and Host, so the field is read for any
        /// current record.
        /// </summary>
        public void @__DataBinding__control24(object sender, System.EventArgs e) {
            global::Pelrobex.IManWebUI.Controls.NumericTextbox target = ((global::Pelrobex.IManWebUI.Controls.NumericTextbox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            // Convert.ToInt32 gives 0 for a null field, parses a numeric string using the current
            // culture, throws FormatException for non-numeric text, OverflowException outside the
            // Int32 range, and InvalidCastException for DBNull; for example, a stored 995 becomes
            // Value 995m.
            target.Value = ((decimal)(System.Convert.ToInt32(this.GetFieldValue("Port", Container))));
        }
        
        /// <summary>
        /// Ends the Port row and opens the User Name row with its label and value cell.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control25() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                        <div>\r\n                " +
                    "                    </td>\r\n                                </tr>\r\n              " +
                    "                  <tr>\r\n                                    <td>User Name:\r\n       " +
                    "                             </td>\r\n                                    <td>\r\n     " +
                    "                                   ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 5251;
            parameters[3] = 346;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the user name text box, created through the activator or directly and skinned
        /// like IdTB.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control26() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((activator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "UserNameTB";
            // This box allows up to 500 characters in the browser, far more than the 50 or 60 of
            // the other text boxes.
            @__ctrl.MaxLength = 500;
            @__ctrl.CssClass = "textfield large";
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBinding__control26);
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 5597;
            parameters[3] = 184;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills the User Name box from the grid's current record. Like the ID box it reads the
        /// field without checking the record type; a null value becomes an empty string through
        /// Convert.ToString.
        /// </summary>
        public void @__DataBinding__control26(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox target = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            target.Text = System.Convert.ToString(this.GetFieldValue("UserName", Container), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// Whitespace between UserNameTB and its validator.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control27() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                        ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 5781;
            parameters[3] = 42;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Asterisk that becomes the inline text of the User Name validator.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control29() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("*");
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 6138;
            parameters[3] = 1;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Required-field validator for UserNameTB, the fourth member of the RequiredFields group.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.RequiredFieldValidator @__BuildControl__control28() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl;
            if ((activator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.RequiredFieldValidator)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.RequiredFieldValidator))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.RequiredFieldValidator();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "UserNameTBValidator";
            @__ctrl.ControlToValidate = "UserNameTB";
            @__ctrl.Display = global::System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            @__ctrl.ErrorMessage = "A user name is required.";
            @__ctrl.ToolTip = "A user name is required.";
            @__ctrl.ValidationGroup = "RequiredFields";
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control29();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 5823;
            parameters[3] = 345;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the User Name row and opens the Password row with its label and value cell.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control30() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n" +
                    "                                </tr>\r\n                                <tr>\r\n             " +
                    "                       <td>Password:\r\n                                    </td>\r\n        " +
                    "                            <td>\r\n                                        ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 6168;
            parameters[3] = 298;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the nested password-field user control. It is prepared with
        /// InitializeAsUserControl instead of TemplateControl and a skin, then named and given the
        /// field name it works with.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private passwordctl_passwordfield_ascx @__BuildControl__control31() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            passwordctl_passwordfield_ascx @__ctrl;
            if ((activator != null)) {
                @__ctrl = ((passwordctl_passwordfield_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(passwordctl_passwordfield_ascx))));
            }
            else {
                @__ctrl = new passwordctl_passwordfield_ascx();
            }
            // Initializes the nested user control against this page, which user controls created
            // in code need before they take part in the page's lifecycle.
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "PasswordCtl";
            // FieldName is Password, the same field name the DataBinding handler reads from the
            // grid record.
            @__ctrl.FieldName = "Password";
            // The handler supplies the stored password plus the entity type and Id the nested
            // control needs.
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBinding__control31);
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 6466;
            parameters[3] = 339;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Hands the nested control three strings: the stored Password field, the full type name of
        /// the EmailServer entity class, and the record's Id as text. No GridRecord check is made,
        /// so the same reads happen for any current record.
        /// </summary>
        public void @__DataBinding__control31(object sender, System.EventArgs e) {
            passwordctl_passwordfield_ascx target = ((passwordctl_passwordfield_ascx)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            // A null Password field becomes an empty string through Convert.ToString rather than
            // null.
            target.Password = System.Convert.ToString(this.GetFieldValue("Password", Container), System.Globalization.CultureInfo.CurrentCulture);
            // typeof(...).FullName is already a string, so Convert.ToString returns it unchanged;
            // the value is the same for every record.
            target.EntityType = System.Convert.ToString(typeof(global::Pelrobex.Utils.Entities.EmailServer).FullName, System.Globalization.CultureInfo.CurrentCulture);
            // Reads Id again from the same container as the ID box, so the nested control and IdTB
            // see the same record key, with null turning into an empty string.
            target.EntityId = System.Convert.ToString(this.GetFieldValue("Id", Container), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// Closes the Password row and opens the SPA row with its label and value cell.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control32() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n             " +
                    "                   <tr>\r\n                                    <td>SPA:\r\n                  " +
                    "                  </td>\r\n                                    <td>\r\n                    " +
                    "                    ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 6805;
            parameters[3] = 293;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the SPA check box, created through the activator or directly and skinned before
        /// its ID is set.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.CheckBox @__BuildControl__control33() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.CheckBox @__ctrl;
            if ((activator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.CheckBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.CheckBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            // The SPA, SSL and TLS boxes differ only in ID, field name and handler.
            @__ctrl.ID = "SPAChkBox";
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBinding__control33);
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 7098;
            parameters[3] = 162;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Sets Checked from the SPA field only when CurrentRecord is a GridRecord; otherwise the
        /// box starts unchecked.
        /// </summary>
        public void @__DataBinding__control33(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.CheckBox target = ((global::System.Web.UI.WebControls.CheckBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            // Convert.ToBoolean returns false for null, treats any nonzero number as true, accepts
            // the strings True and False in any case, and throws FormatException for other text;
            // for example, a stored 1 gives Checked true.
            target.Checked = ((bool)(((Container.CurrentRecord is global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) ? System.Convert.ToBoolean(this.GetFieldValue("SPA", Container)) : false)));
        }
        
        /// <summary>
        /// Closes the SPA row and opens the SSL row with its label and value cell.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control34() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n             " +
                    "                   <tr>\r\n                                    <td>SSL:\r\n                  " +
                    "                  </td>\r\n                                    <td>\r\n                    " +
                    "                    ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 7260;
            parameters[3] = 293;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the SSL check box, the same way as SPAChkBox.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.CheckBox @__BuildControl__control35() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.CheckBox @__ctrl;
            if ((activator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.CheckBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.CheckBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "SSLChkBox";
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBinding__control35);
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 7553;
            parameters[3] = 162;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Sets Checked from the SSL field for a GridRecord and false otherwise, with the same
        /// Convert.ToBoolean rules as the SPA handler.
        /// </summary>
        public void @__DataBinding__control35(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.CheckBox target = ((global::System.Web.UI.WebControls.CheckBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            target.Checked = ((bool)(((Container.CurrentRecord is global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) ? System.Convert.ToBoolean(this.GetFieldValue("SSL", Container)) : false)));
        }
        
        /// <summary>
        /// Closes the SSL row and opens the TLS row with its label and value cell.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control36() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n             " +
                    "                   <tr>\r\n                                    <td>TLS:\r\n                  " +
                    "                  </td>\r\n                                    <td>\r\n                    " +
                    "                    ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 7715;
            parameters[3] = 293;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the TLS check box, the same way as SPAChkBox.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.CheckBox @__BuildControl__control37() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.CheckBox @__ctrl;
            if ((activator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.CheckBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.CheckBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TLSChkBox";
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBinding__control37);
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 8008;
            parameters[3] = 162;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Sets Checked from the TLS field for a GridRecord and false otherwise, using the same
        /// conversion rules as SPA and SSL.
        /// </summary>
        public void @__DataBinding__control37(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.CheckBox target = ((global::System.Web.UI.WebControls.CheckBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            target.Checked = ((bool)(((Container.CurrentRecord is global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) ? System.Convert.ToBoolean(this.GetFieldValue("TLS", Container)) : false)));
        }
        
        /// <summary>
        /// Closes the TLS row and opens the Read Timeout row with its label and value cell.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control38() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n             " +
                    "                   <tr>\r\n                                    <td>Read Timeout:\r\n           " +
                    "                         </td>\r\n                                    <td>\r\n             " +
                    "                           ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 8170;
            parameters[3] = 302;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the read timeout box as a NumericTextbox, without skinning, like the port box.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Pelrobex.IManWebUI.Controls.NumericTextbox @__BuildControl__control39() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl;
            if ((activator != null)) {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.NumericTextbox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.NumericTextbox))));
            }
            else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.NumericTextbox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "ReadTimeoutNTB";
            @__ctrl.CssClass = "textfield verysmall";
            // Whole numbers only, with the same decimal construction as the port box below, so the
            // accepted range is again 0 to 65535.
            @__ctrl.Decimals = 0;
            int[] argArray;
            argArray = new int[4];
            @__ctrl.Minimum = new decimal(argArray);
            int[] argArray1;
            argArray1 = new int[4];
            argArray1[0] = 65535;
            @__ctrl.Maximum = new decimal(argArray1);
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBinding__control39);
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 8472;
            parameters[3] = 246;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Copies the ReadTimeout field into the box via Convert.ToInt32 with no record-type check;
        /// a null field shows 0, and DBNull or non-numeric text throws.
        /// </summary>
        public void @__DataBinding__control39(object sender, System.EventArgs e) {
            global::Pelrobex.IManWebUI.Controls.NumericTextbox target = ((global::Pelrobex.IManWebUI.Controls.NumericTextbox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            // Stored values above 65535 still reach Value here; only the box's Maximum carries the
            // limit.
            target.Value = ((decimal)(System.Convert.ToInt32(this.GetFieldValue("ReadTimeout", Container))));
        }
        
        /// <summary>
        /// Ends the Read Timeout row and opens the Connect Timeout row with its label and value
        /// cell.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control40() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                        <div>\r\n                " +
                    "                    </td>\r\n                                </tr>\r\n              " +
                    "                  <tr>\r\n                                    <td>Connect Timeout:\r\n      " +
                    "                              </td>\r\n                                    <td>\r\n        " +
                    "                                ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 8718;
            parameters[3] = 352;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the connect timeout box, configured identically to the read timeout box apart
        /// from its ID and handler.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Pelrobex.IManWebUI.Controls.NumericTextbox @__BuildControl__control41() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl;
            if ((activator != null)) {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.NumericTextbox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.NumericTextbox))));
            }
            else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.NumericTextbox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "ConnectTimeoutNTB";
            @__ctrl.CssClass = "textfield verysmall";
            // Zero decimals and bounds of 0 to 65535, built from the same two decimal arrays as
            // the other numeric boxes.
            @__ctrl.Decimals = 0;
            int[] argArray;
            argArray = new int[4];
            @__ctrl.Minimum = new decimal(argArray);
            int[] argArray1;
            argArray1 = new int[4];
            argArray1[0] = 65535;
            @__ctrl.Maximum = new decimal(argArray1);
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBinding__control41);
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 9070;
            parameters[3] = 252;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Copies the ConnectTimeout field into the box with the same Convert.ToInt32 rules as Port
        /// and ReadTimeout.
        /// </summary>
        public void @__DataBinding__control41(object sender, System.EventArgs e) {
            global::Pelrobex.IManWebUI.Controls.NumericTextbox target = ((global::Pelrobex.IManWebUI.Controls.NumericTextbox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            target.Value = ((decimal)(System.Convert.ToInt32(this.GetFieldValue("ConnectTimeout", Container))));
        }
        
        /// <summary>
        /// Ends the Connect Timeout row and opens a full-width cell spanning both columns, padded
        /// 10 pixels above and below, which holds TestUpdatePanel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control42() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                        <div>\r\n                " +
                    "                    </td>\r\n                                </tr>\r\n              " +
                    "                  <tr>\r\n                                    <td colspan=\"2\" style=\"p" +
                    "adding-top: 10px; padding-bottom: 10px;\">\r\n                                        "+
                    "");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 9322;
            parameters[3] = 312;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Whitespace before the Test button inside TestUpdatePanel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control45() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                                ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 9750;
            parameters[3] = 50;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the Test button and stores it in TestBtn straight after creation, so base-class
        /// code can reach the most recent instance.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlTestBtn() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((activator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            // The field is assigned before any properties are set, so it already refers to this
            // instance while the rest of the builder runs.
            this.TestBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TestBtn";
            @__ctrl.Text = "Test";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Width = new System.Web.UI.WebControls.Unit(90, System.Web.UI.WebControls.UnitType.Pixel);
            // Removing the handler before adding it keeps exactly one TestBtn_Click subscription
            // on this button; on a new instance the removal is a no-op.
            @__ctrl.Click -= new System.EventHandler(this.TestBtn_Click);
            @__ctrl.Click += new System.EventHandler(this.TestBtn_Click);
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 9800;
            parameters[3] = 168;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Whitespace between the Test button and the result image.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control46() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                                ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 9968;
            parameters[3] = 50;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the result image and stores it in CheckOKImage; it starts with no picture and
        /// hidden.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Image @__BuildControlCheckOKImage() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Image @__ctrl;
            if ((activator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Image)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Image))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Image();
            }
            this.CheckOKImage = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CheckOKImage";
            // With an empty ImageUrl the image has no source yet, and the inline display: none set
            // just below keeps it hidden until code changes the style or URL.
            @__ctrl.ImageUrl = "";
            @__ctrl.CssClass = "setupitemresulticon";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("Style", "display: none");
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 10018;
            parameters[3] = 111;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Opens an inline span with class inputname that wraps ResultsLabel;
        /// __BuildControl__control48 closes it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control47() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                                <span style=\"display: inline\" class=\"inputn" +
                    "ame\">\r\n                                                    ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 10129;
            parameters[3] = 152;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the result label and stores it in ResultsLabel. It starts with empty text, so
        /// nothing shows beside the image until text is assigned.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Label @__BuildControlResultsLabel() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Label @__ctrl;
            if ((activator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            this.ResultsLabel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ResultsLabel";
            @__ctrl.Text = "";
            // Styled with the scriptEvalExceptionLabel class; the plain ExceptionLabel further
            // down carries no class.
            @__ctrl.CssClass = "scriptEvalExceptionLabel";
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 10281;
            parameters[3] = 100;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the span around ResultsLabel and adds trailing whitespace.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control48() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("</span>\r\n                                            ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 10381;
            parameters[3] = 53;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Content of TestUpdatePanel, run when that panel instantiates its template. It adds
        /// whitespace, the Test button, whitespace, the hidden image, the span opening, the result
        /// label and the span closing, in that order; the two span literals must stay around the
        /// label.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control44(System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control45();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // Children go in through IParserAccessor, the same path markup parsing uses, so each
            // control lands in the container's Controls collection in call order.
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Button @__ctrl2;
            @__ctrl2 = this.@__BuildControlTestBtn();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control46();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.WebControls.Image @__ctrl4;
            @__ctrl4 = this.@__BuildControlCheckOKImage();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control47();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.WebControls.Label @__ctrl6;
            @__ctrl6 = this.@__BuildControlResultsLabel();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.LiteralControl @__ctrl7;
            @__ctrl7 = this.@__BuildControl__control48();
            @__parser.AddParsedSubObject(@__ctrl7);
        }
        
        /// <summary>
        /// Builds TestUpdatePanel. Its ContentTemplate is a CompiledTemplateBuilder over
        /// __BuildControl__control44, so the button, image and label are created when the panel
        /// instantiates that template, not in this method.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControl__control43() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((activator != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            @__ctrl.TemplateControl = this;
            // No UpdateMode is assigned, so this panel keeps the UpdatePanel default, unlike
            // GridPanel and ExceptionPanel which set theirs explicitly.
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(this.@__BuildControl__control44);
            @__ctrl.ID = "TestUpdatePanel";
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 9634;
            parameters[3] = 878;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the last cell and row and ends the setuptable; ExceptionPanel follows outside the
        /// table but inside the form div.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control49() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n             " +
                    "               </table>\r\n                            ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 10512;
            parameters[3] = 150;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Whitespace before ExceptionLabel inside ExceptionPanel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control52() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 10785;
            parameters[3] = 38;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the exception label and stores it in ExceptionLabel. It starts empty and, unlike
        /// ResultsLabel, has no CSS class.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Label @__BuildControlExceptionLabel() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Label @__ctrl;
            if ((activator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            this.ExceptionLabel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ExceptionLabel";
            @__ctrl.Text = "";
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 10823;
            parameters[3] = 56;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Whitespace after ExceptionLabel inside ExceptionPanel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control53() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 10879;
            parameters[3] = 34;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Content of ExceptionPanel: whitespace, ExceptionLabel, whitespace. It runs when that
        /// panel instantiates its template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control51(System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control52();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Label @__ctrl2;
            @__ctrl2 = this.@__BuildControlExceptionLabel();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control53();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// Builds ExceptionPanel, whose ContentTemplate builds ExceptionLabel on demand through
        /// __BuildControl__control51.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControl__control50() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((activator != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(this.@__BuildControl__control51);
            @__ctrl.ID = "ExceptionPanel";
            // With UpdateMode Always, the panel's content is re-rendered on every asynchronous
            // postback on the page, so text placed in ExceptionLabel reaches the browser even when
            // another panel caused the postback.
            @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Always;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 10662;
            parameters[3] = 317;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the form's wrapper div opened by __BuildControl__control8.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control54() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        </div>\r\n                    ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 10979;
            parameters[3] = 54;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the edit form for one grid record into the container the grid passes in; it is
        /// reached only through the FormModeTemplate set in __BuildControl__control5. Literals and
        /// inputs alternate, and each literal closes the previous cell and opens the next label and
        /// value cell, so the order ID, Description, Host, Port, User Name, Password, SPA, SSL,
        /// TLS, Read Timeout, Connect Timeout, test area, exception panel must be kept. Each call
        /// builds a fresh set of controls and reassigns the four fields declared in this class.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control6(System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control7();
            // All children are added through this one parser accessor, so the container receives
            // them in exactly the order of the calls below.
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.LiteralControl @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control8();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.WebControls.TextBox @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control9();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.LiteralControl @__ctrl4;
            @__ctrl4 = this.@__BuildControl__control10();
            @__parser.AddParsedSubObject(@__ctrl4);
            // Each validator is added right after its text box and a whitespace literal, so the
            // asterisk renders beside the input it checks.
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control11();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.LiteralControl @__ctrl6;
            @__ctrl6 = this.@__BuildControl__control13();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.WebControls.TextBox @__ctrl7;
            @__ctrl7 = this.@__BuildControl__control14();
            @__parser.AddParsedSubObject(@__ctrl7);
            global::System.Web.UI.LiteralControl @__ctrl8;
            @__ctrl8 = this.@__BuildControl__control15();
            @__parser.AddParsedSubObject(@__ctrl8);
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl9;
            @__ctrl9 = this.@__BuildControl__control16();
            @__parser.AddParsedSubObject(@__ctrl9);
            global::System.Web.UI.LiteralControl @__ctrl10;
            @__ctrl10 = this.@__BuildControl__control18();
            @__parser.AddParsedSubObject(@__ctrl10);
            global::System.Web.UI.WebControls.TextBox @__ctrl11;
            @__ctrl11 = this.@__BuildControl__control19();
            @__parser.AddParsedSubObject(@__ctrl11);
            global::System.Web.UI.LiteralControl @__ctrl12;
            @__ctrl12 = this.@__BuildControl__control20();
            @__parser.AddParsedSubObject(@__ctrl12);
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl13;
            @__ctrl13 = this.@__BuildControl__control21();
            @__parser.AddParsedSubObject(@__ctrl13);
            global::System.Web.UI.LiteralControl @__ctrl14;
            @__ctrl14 = this.@__BuildControl__control23();
            @__parser.AddParsedSubObject(@__ctrl14);
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl15;
            @__ctrl15 = this.@__BuildControl__control24();
            @__parser.AddParsedSubObject(@__ctrl15);
            global::System.Web.UI.LiteralControl @__ctrl16;
            @__ctrl16 = this.@__BuildControl__control25();
            @__parser.AddParsedSubObject(@__ctrl16);
            global::System.Web.UI.WebControls.TextBox @__ctrl17;
            @__ctrl17 = this.@__BuildControl__control26();
            @__parser.AddParsedSubObject(@__ctrl17);
            global::System.Web.UI.LiteralControl @__ctrl18;
            @__ctrl18 = this.@__BuildControl__control27();
            @__parser.AddParsedSubObject(@__ctrl18);
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl19;
            @__ctrl19 = this.@__BuildControl__control28();
            @__parser.AddParsedSubObject(@__ctrl19);
            global::System.Web.UI.LiteralControl @__ctrl20;
            @__ctrl20 = this.@__BuildControl__control30();
            @__parser.AddParsedSubObject(@__ctrl20);
            // The password field sits between the User Name and SPA rows; its value and entity
            // identity come from its own DataBinding handler.
            passwordctl_passwordfield_ascx @__ctrl21;
            @__ctrl21 = this.@__BuildControl__control31();
            @__parser.AddParsedSubObject(@__ctrl21);
            global::System.Web.UI.LiteralControl @__ctrl22;
            @__ctrl22 = this.@__BuildControl__control32();
            @__parser.AddParsedSubObject(@__ctrl22);
            global::System.Web.UI.WebControls.CheckBox @__ctrl23;
            @__ctrl23 = this.@__BuildControl__control33();
            @__parser.AddParsedSubObject(@__ctrl23);
            global::System.Web.UI.LiteralControl @__ctrl24;
            @__ctrl24 = this.@__BuildControl__control34();
            @__parser.AddParsedSubObject(@__ctrl24);
            global::System.Web.UI.WebControls.CheckBox @__ctrl25;
            @__ctrl25 = this.@__BuildControl__control35();
            @__parser.AddParsedSubObject(@__ctrl25);
            global::System.Web.UI.LiteralControl @__ctrl26;
            @__ctrl26 = this.@__BuildControl__control36();
            @__parser.AddParsedSubObject(@__ctrl26);
            global::System.Web.UI.WebControls.CheckBox @__ctrl27;
            @__ctrl27 = this.@__BuildControl__control37();
            @__parser.AddParsedSubObject(@__ctrl27);
            global::System.Web.UI.LiteralControl @__ctrl28;
            @__ctrl28 = this.@__BuildControl__control38();
            @__parser.AddParsedSubObject(@__ctrl28);
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl29;
            @__ctrl29 = this.@__BuildControl__control39();
            @__parser.AddParsedSubObject(@__ctrl29);
            global::System.Web.UI.LiteralControl @__ctrl30;
            @__ctrl30 = this.@__BuildControl__control40();
            @__parser.AddParsedSubObject(@__ctrl30);
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl31;
            @__ctrl31 = this.@__BuildControl__control41();
            @__parser.AddParsedSubObject(@__ctrl31);
            global::System.Web.UI.LiteralControl @__ctrl32;
            @__ctrl32 = this.@__BuildControl__control42();
            @__parser.AddParsedSubObject(@__ctrl32);
            // TestUpdatePanel and ExceptionPanel belong to the form, so TestBtn, CheckOKImage,
            // ResultsLabel and ExceptionLabel exist only after the grid has instantiated this
            // template.
            global::System.Web.UI.UpdatePanel @__ctrl33;
            @__ctrl33 = this.@__BuildControl__control43();
            @__parser.AddParsedSubObject(@__ctrl33);
            global::System.Web.UI.LiteralControl @__ctrl34;
            @__ctrl34 = this.@__BuildControl__control49();
            @__parser.AddParsedSubObject(@__ctrl34);
            // ExceptionPanel is added after the literal that closes the table, placing it below
            // the table inside the form div.
            global::System.Web.UI.UpdatePanel @__ctrl35;
            @__ctrl35 = this.@__BuildControl__control50();
            @__parser.AddParsedSubObject(@__ctrl35);
            global::System.Web.UI.LiteralControl @__ctrl36;
            @__ctrl36 = this.@__BuildControl__control54();
            @__parser.AddParsedSubObject(@__ctrl36);
        }
        
        /// <summary>
        /// Column for the Id field. MappingName must match the data field name, the same name the
        /// form reads with GetFieldValue("Id"); Name here is an upper-case descriptor name.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control56() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "ID";
            @__ctrl.MappingName = "Id";
            @__ctrl.HeaderText = "Id";
            return @__ctrl;
        }
        
        /// <summary>
        /// Column bound to the Description field, headed Description.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control57() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "DESCRIPTION";
            @__ctrl.MappingName = "Description";
            @__ctrl.HeaderText = "Description";
            return @__ctrl;
        }
        
        /// <summary>
        /// Column bound to the Type field. The grid shows it, but the edit form has no input that
        /// reads or writes Type.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control58() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "TYPE";
            @__ctrl.MappingName = "Type";
            @__ctrl.HeaderText = "Type";
            return @__ctrl;
        }
        
        /// <summary>
        /// Column bound to the Host field, the same name the HostTB handler reads.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control59() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "HOST";
            @__ctrl.MappingName = "Host";
            @__ctrl.HeaderText = "Host";
            return @__ctrl;
        }
        
        /// <summary>
        /// Column bound to the Port field, the same name the port box handler reads.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control60() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "PORT";
            @__ctrl.MappingName = "Port";
            @__ctrl.HeaderText = "Port";
            return @__ctrl;
        }
        
        /// <summary>
        /// Column bound to the UserName field; its header reads Username while the form label reads
        /// User Name.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control61() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "USERNAME";
            @__ctrl.MappingName = "UserName";
            @__ctrl.HeaderText = "Username";
            return @__ctrl;
        }
        
        /// <summary>
        /// Column bound to the SPA field, the same name the SPA check box handler reads.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control62() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "SPA";
            @__ctrl.MappingName = "SPA";
            @__ctrl.HeaderText = "SPA";
            return @__ctrl;
        }
        
        /// <summary>
        /// Column bound to the SSL field.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control63() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "SSL";
            @__ctrl.MappingName = "SSL";
            @__ctrl.HeaderText = "SSL";
            return @__ctrl;
        }
        
        /// <summary>
        /// Column bound to the TLS field.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control64() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "TLS";
            @__ctrl.MappingName = "TLS";
            @__ctrl.HeaderText = "TLS";
            return @__ctrl;
        }
        
        /// <summary>
        /// Column bound to the ReadTimeout field, headed Read Timeout.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control65() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "READTIMEOUT";
            @__ctrl.MappingName = "ReadTimeout";
            @__ctrl.HeaderText = "Read Timeout";
            return @__ctrl;
        }
        
        /// <summary>
        /// Column bound to the ConnectTimeout field, headed Connect Timeout.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control66() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "CONNECTTIMEOUT";
            @__ctrl.MappingName = "ConnectTimeout";
            @__ctrl.HeaderText = "Connect Timeout";
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds the eleven column descriptors to the grid's table in this order: Id, Description,
        /// Type, Host, Port, UserName, SPA, SSL, TLS, ReadTimeout, ConnectTimeout. Password has no
        /// column, so it appears only in the edit form.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control55(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptorCollection @__ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control56();
            @__ctrl.Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control57();
            @__ctrl.Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control58();
            @__ctrl.Add(@__ctrl3);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl4;
            @__ctrl4 = this.@__BuildControl__control59();
            @__ctrl.Add(@__ctrl4);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control60();
            @__ctrl.Add(@__ctrl5);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl6;
            @__ctrl6 = this.@__BuildControl__control61();
            @__ctrl.Add(@__ctrl6);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl7;
            @__ctrl7 = this.@__BuildControl__control62();
            @__ctrl.Add(@__ctrl7);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl8;
            @__ctrl8 = this.@__BuildControl__control63();
            @__ctrl.Add(@__ctrl8);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl9;
            @__ctrl9 = this.@__BuildControl__control64();
            @__ctrl.Add(@__ctrl9);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl10;
            @__ctrl10 = this.@__BuildControl__control65();
            @__ctrl.Add(@__ctrl10);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl11;
            @__ctrl11 = this.@__BuildControl__control66();
            @__ctrl.Add(@__ctrl11);
        }
        
        /// <summary>
        /// Edit-form settings for the table, with the form edit mode set to the library's Cell
        /// value.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings @__BuildControl__control67() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings();
            // The mode comes from the library's TableEditMode enum; what Cell changes is decided
            // by the grid library.
            @__ctrl.FormEditMode = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.TableEditMode.Cell;
            return @__ctrl;
        }
        
        /// <summary>
        /// Configures the grid's table descriptor: the edit-form template, the allowed operations,
        /// a hidden top-level caption, the columns, the edit settings, and a handler for
        /// current-record changes.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control5(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableDescriptor @__ctrl) {
            // Only a delegate over __BuildControl__control6 is stored here; no form controls are
            // built until the grid instantiates the template.
            @__ctrl.FormModeTemplate = new global::System.Web.UI.CompiledTemplateBuilder(this.@__BuildControl__control6);
            // New, edit and remove are all allowed at table level; deletions also raise the grid's
            // RecordDeleting event, handled by the inherited ConnectorGrid_RecordDeleting wired in
            // __BuildControlConnectorGrid.
            @__ctrl.AllowNew = true;
            @__ctrl.AllowEdit = true;
            @__ctrl.AllowRemove = true;
            // An empty caption together with ShowCaption false removes the top-level group caption
            // row.
            @__ctrl.TopLevelGroupOptions.CaptionText = "";
            @__ctrl.TopLevelGroupOptions.ShowCaption = false;
            // Columns are filled in place on the descriptor's existing collection rather than
            // replaced.
            this.@__BuildControl__control55(@__ctrl.Columns);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control67();
            @__ctrl.EditFormSettings = @__ctrl1;
            // Detach-then-attach leaves exactly one Table_CurrentRecordContextChange subscription
            // on this descriptor, even if this method were run twice on it.
            @__ctrl.CurrentRecordContextChange -= new Syncfusion.Grouping.CurrentRecordContextChangeEventHandler(this.Table_CurrentRecordContextChange);
            @__ctrl.CurrentRecordContextChange += new Syncfusion.Grouping.CurrentRecordContextChangeEventHandler(this.Table_CurrentRecordContextChange);
        }
        
        /// <summary>
        /// Bar item that opens the edit form for the current record.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control71() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.EditForm;
            return @__ctrl;
        }
        
        /// <summary>
        /// Bar item that cancels the current edit.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control72() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Cancel;
            return @__ctrl;
        }
        
        /// <summary>
        /// Bar item that saves the current edit.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control73() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Save;
            return @__ctrl;
        }
        
        /// <summary>
        /// Separator between the edit items and the navigation items.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control74() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Separator;
            return @__ctrl;
        }
        
        /// <summary>
        /// Bar item that moves to the first record.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control75() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.First;
            return @__ctrl;
        }
        
        /// <summary>
        /// Bar item that moves to the previous record.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control76() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Previous;
            return @__ctrl;
        }
        
        /// <summary>
        /// Bar item that moves to the next record; no Last item is added to this bar.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control77() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Next;
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds the seven bar items in this order: EditForm, Cancel, Save, Separator, First,
        /// Previous, Next. The collection is cast to ArrayList to call Add, so the cast throws
        /// InvalidCastException if BarItemCollection is not an ArrayList.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control70(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItemCollection @__ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control71();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control72();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control73();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl3);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl4;
            @__ctrl4 = this.@__BuildControl__control74();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl4);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control75();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl5);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl6;
            @__ctrl6 = this.@__BuildControl__control76();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl6);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl7;
            @__ctrl7 = this.@__BuildControl__control77();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl7);
        }
        
        /// <summary>
        /// Builds the single navigator bar, with button backgrounds in the system Control colour,
        /// and fills its items.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar @__BuildControl__control69() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar();
            // SystemColors.Control follows the host's colour scheme rather than a fixed value.
            @__ctrl.ButtonBackColor = System.Drawing.SystemColors.Control;
            this.@__BuildControl__control70(@__ctrl.BarItems);
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds the navigator bar as the grid's only button bar, using the same ArrayList cast as
        /// the bar item collection.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control68(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarCollection @__ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control69();
            ((global::System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl1);
        }
        
        /// <summary>
        /// Builds the email server grid and stores it in the inherited ConnectorGrid member. It
        /// sets layout and behaviour options, configures the table and button bars, then wires four
        /// inherited event handlers.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__BuildControlConnectorGrid() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl;
            if ((activator != null)) {
                @__ctrl = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl))));
            }
            else {
                @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl();
            }
            // ConnectorGrid is not declared in this class; the assignment fills the inherited
            // member that base-class handlers use.
            this.ConnectorGrid = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            // With callbacks off, grid actions post back normally instead of using the grid's own
            // callback mechanism.
            @__ctrl.EnableCallbacks = false;
            @__ctrl.ID = "ConnectorGrid";
            @__ctrl.Width = new System.Web.UI.WebControls.Unit(690, System.Web.UI.WebControls.UnitType.Pixel);
            @__ctrl.AutoFormat = "VS 2008";
            // Hides the area where users drag column headers to group records.
            @__ctrl.ShowGroupDropArea = false;
            @__ctrl.DataSourceCachingMode = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode.ViewsInMemory;
            // Double-clicking a row causes a postback to the server.
            @__ctrl.PostBackOnRowDblClick = true;
            // The table descriptor and button bars are configured before the events below are
            // wired; the descriptor's own CurrentRecordContextChange handler is attached inside
            // __BuildControl__control5.
            this.@__BuildControl__control5(@__ctrl.TableDescriptor);
            this.@__BuildControl__control68(@__ctrl.ButtonBars);
            // Each of these four handlers is removed before being added, which keeps a single
            // subscription per event on this grid instance.
            @__ctrl.BarButtonItemClicked -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.ConnectorGrid_BarButtonItemClicked);
            @__ctrl.BarButtonItemClicked += new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.ConnectorGrid_BarButtonItemClicked);
            // ConnectorGrid_PreRender runs during the grid's PreRender phase, after postback
            // events have been handled.
            @__ctrl.PreRender -= new System.EventHandler(this.ConnectorGrid_PreRender);
            @__ctrl.PreRender += new System.EventHandler(this.ConnectorGrid_PreRender);
            // Exceptions the grid reports through ExceptionRaised go to the inherited
            // ConnectorGrid_ExceptionRaised handler.
            @__ctrl.ExceptionRaised -= new Syncfusion.Grouping.ExceptionRaisedEventHandler(this.ConnectorGrid_ExceptionRaised);
            @__ctrl.ExceptionRaised += new Syncfusion.Grouping.ExceptionRaisedEventHandler(this.ConnectorGrid_ExceptionRaised);
            // Record deletions pass through ConnectorGrid_RecordDeleting before the grid removes
            // the record.
            @__ctrl.RecordDeleting -= new Syncfusion.Grouping.RecordEventHandler(this.ConnectorGrid_RecordDeleting);
            @__ctrl.RecordDeleting += new Syncfusion.Grouping.RecordEventHandler(this.ConnectorGrid_RecordDeleting);
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 850;
            parameters[3] = 12596;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Trailing whitespace after the grid inside GridPanel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control78() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n        ");
            @__ctrl.TemplateControl = this;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 13446;
            parameters[3] = 10;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Content of GridPanel: whitespace, the grid, whitespace. GridPanel runs it when it
        /// instantiates its template, and only then is ConnectorGrid assigned.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control3(System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control4();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl2;
            @__ctrl2 = this.@__BuildControlConnectorGrid();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control78();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// Builds GridPanel and stores it in the inherited GridPanel member before its content
        /// exists; the grid is built later through the ContentTemplate.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlGridPanel() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((activator != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            // The field is set before the template is attached, so it refers to this panel while
            // ConnectorGrid is still unassigned.
            this.GridPanel = @__ctrl;
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(this.@__BuildControl__control3);
            @__ctrl.ID = "GridPanel";
            // In Conditional mode the panel's region is refreshed during an asynchronous postback
            // only when one of its triggers or child controls causes it, or when code calls
            // Update() on it.
            @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 737;
            parameters[3] = 12761;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the heading div and opens a second div that holds the exception display handler.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control79() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n</div>\r\n<div>\r\n    ");
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 13498;
            parameters[3] = 21;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the exception display user control and stores it in the inherited
        /// ExceptionDisplayHandler member.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.setup_exceptiondisplayhandler_ascx @__BuildControlExceptionDisplayHandler() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.setup_exceptiondisplayhandler_ascx @__ctrl;
            if ((activator != null)) {
                @__ctrl = ((global::ASP.setup_exceptiondisplayhandler_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.setup_exceptiondisplayhandler_ascx))));
            }
            else {
                @__ctrl = new global::ASP.setup_exceptiondisplayhandler_ascx();
            }
            // Assigned before InitializeAsUserControl, so the member already points at this
            // instance while it is being initialized.
            this.ExceptionDisplayHandler = @__ctrl;
            // Initializes the nested user control against this page before its ID is set, the same
            // way the password field control is prepared.
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "ExceptionDisplayHandler";
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 13519;
            parameters[3] = 97;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the second div opened by __BuildControl__control79.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control80() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n</div>\r\n");
            System.Object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 13616;
            parameters[3] = 10;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the top level of this control: the heading literal, GridPanel, a separator
        /// literal, ExceptionDisplayHandler and a closing literal. Together they open and close two
        /// sibling divs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.setup_emailconnectors_ascx @__ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control2();
            // Children are added to this control through the same parser interface the nested
            // builders use, keeping them in call order.
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.UpdatePanel @__ctrl2;
            @__ctrl2 = this.@__BuildControlGridPanel();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control79();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::ASP.setup_exceptiondisplayhandler_ascx @__ctrl4;
            @__ctrl4 = this.@__BuildControlExceptionDisplayHandler();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control80();
            @__parser.AddParsedSubObject(@__ctrl5);
        }
        
        /// <summary>
        /// Runs the base initialization and then builds this control's top-level tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            // Base initialization runs first, so anything the base class prepares there is in
            // place before child controls are added.
            base.FrameworkInitialize();
            // After this returns, GridPanel and ExceptionDisplayHandler exist. ConnectorGrid waits
            // for GridPanel's template, and the edit-form controls and the four fields declared
            // here wait for the grid to instantiate its form template.
            this.@__BuildControlTree(this);
        }
    }
}
