namespace ASP {
    public partial class setup_lookuptables_ascx : global::Pelrobex.IManWebUI.Setup.LookupTables {
        /// <summary>
        /// Literal that closes the field-group div and opens the lookupgroupbottombtn div and its
        /// first paragraph. __BuildControl__control114 appends the Save button right after it, so
        /// that button renders inside this paragraph.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control125() {
            global::System.Web.UI.LiteralControl __ctrl;
            __ctrl = new global::System.Web.UI.LiteralControl("\r\n                        </div>\r\n                        <div class=\"lookupgroupbottombtn\">\r\n                            <p>\r\n                                ");
            // Records this user control as the template that contains the literal. The literals
            // inside the update panel set this, but the security-tab literals built by
            // __BuildControl__control128 and __BuildControl__control129 leave it unset.
            __ctrl.TemplateControl = this;
            // Passes the new control and its trace values to the page-inspector hook. Literal
            // builders in this class pass true as the last value, and server-control builders pass
            // false.
            this.__PageInspector_SetTraceData(new object[] { __ctrl, null, 17950, 159, true });
            return __ctrl;
        }
        
        /// <summary>
        /// Builds the Save button. Its ValidationGroup of RequiredCtls means a click validates only
        /// the validators in that group before SaveLookupButton_Click runs, so Page.IsValid inside
        /// the handler reflects just that group.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlSaveLookupButton() {
            global::System.Web.UI.WebControls.Button __ctrl;
            // When an activator is registered, the button comes from its GetService call. The cast
            // throws InvalidCastException if the activator hands back an object that is not a
            // Button.
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                __ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                // No activator is registered, so the button is constructed directly.
                __ctrl = new global::System.Web.UI.WebControls.Button();
            }
            // The field is assigned before the properties are set, so code using SaveLookupButton
            // sees the same instance that ends up in the template container.
            this.SaveLookupButton = __ctrl;
            // After the containing template is set, the Click handler below is detached and then
            // attached. A button instance that the activator hands out again therefore carries a
            // single SaveLookupButton_Click subscription, and on a fresh button the removal does
            // nothing.
            __ctrl.TemplateControl = this;
            // The page's StyleSheetTheme skin is applied before the explicit assignments. ID,
            // CssClass, ValidationGroup and Text set afterwards therefore override any skin values
            // for those properties.
            __ctrl.ApplyStyleSheetSkin(this.Page);
            ((global::System.Web.UI.WebControls.Button)(__ctrl)).ID = "SaveLookupButton";
            ((global::System.Web.UI.WebControls.Button)(__ctrl)).CssClass = "button lookupsave";
            ((global::System.Web.UI.WebControls.Button)(__ctrl)).ValidationGroup = "RequiredCtls";
            ((global::System.Web.UI.WebControls.Button)(__ctrl)).Text = "Save";
            ((global::System.Web.UI.WebControls.Button)(__ctrl)).Click -= new global::System.EventHandler(this.SaveLookupButton_Click);
            ((global::System.Web.UI.WebControls.Button)(__ctrl)).Click += new global::System.EventHandler(this.SaveLookupButton_Click);
            // The server-control entry is reported with false as its last value. This is done only
            // after the handlers are wired.
            this.__PageInspector_SetTraceData(new object[] { __ctrl, null, 18109, 241, false });
            return __ctrl;
        }
        
        /// <summary>
        /// Literal that closes the Save paragraph and opens a second paragraph. The Cancel button
        /// is placed in that second paragraph.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control126() {
            global::System.Web.UI.LiteralControl __ctrl;
            __ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </p>\r\n                            <p>\r\n                                ");
            __ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[] { __ctrl, null, 18350, 101, true });
            return __ctrl;
        }
        
        /// <summary>
        /// Builds the Cancel button in the same way as Save, but it sets no ValidationGroup. With
        /// CausesValidation left at its default, a click validates only the validators that have no
        /// group, not those in RequiredCtls, before CancelLookupButton_Click runs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlCancelLookupButton() {
            global::System.Web.UI.WebControls.Button __ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                __ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                __ctrl = new global::System.Web.UI.WebControls.Button();
            }
            // Stored in CancelLookupButton before configuration, so the field and the control in
            // the tree are the same object.
            this.CancelLookupButton = __ctrl;
            // As with Save, the Click handler below is removed before it is added, keeping one
            // CancelLookupButton_Click subscription per button instance.
            __ctrl.TemplateControl = this;
            // The skin is applied first so that the explicit CssClass "button lookupclose" and the
            // Text "Cancel" take precedence.
            __ctrl.ApplyStyleSheetSkin(this.Page);
            ((global::System.Web.UI.WebControls.Button)(__ctrl)).ID = "CancelLookupButton";
            ((global::System.Web.UI.WebControls.Button)(__ctrl)).CssClass = "button lookupclose";
            ((global::System.Web.UI.WebControls.Button)(__ctrl)).Text = "Cancel";
            ((global::System.Web.UI.WebControls.Button)(__ctrl)).Click -= new global::System.EventHandler(this.CancelLookupButton_Click);
            ((global::System.Web.UI.WebControls.Button)(__ctrl)).Click += new global::System.EventHandler(this.CancelLookupButton_Click);
            this.__PageInspector_SetTraceData(new object[] { __ctrl, null, 18451, 180, false });
            return __ctrl;
        }
        
        /// <summary>
        /// Closing literal for the template content. It ends the Cancel paragraph, the button div
        /// and the two enclosing divs opened earlier in the form.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control127() {
            global::System.Web.UI.LiteralControl __ctrl;
            __ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </p>\r\n                        </div>\r\n                    </div>\r\n                ");
            __ctrl.TemplateControl = this;
            this.__PageInspector_SetTraceData(new object[] { __ctrl, null, 18631, 112, true });
            return __ctrl;
        }
        
        /// <summary>
        /// Template body for LookupTableSetupUpdatePanel. It receives the container created by the
        /// panel and appends twenty children, alternating literal HTML and server controls in
        /// markup order. It runs each time the template is instantiated, and each run reassigns the
        /// fields set by the child builders to the newest controls.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control114(global::System.Web.UI.Control __ctrl) {
            // AddParsedSubObject is reached through IParserAccessor because it is an explicit
            // interface member. For a plain container it adds each child to Controls in call
            // order.
            global::System.Web.UI.IParserAccessor __parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));

            global::System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = this.__BuildControl__control115();
            __parser.AddParsedSubObject(__ctrl1);
            global::System.Web.UI.WebControls.TextBox __ctrl2;
            // The lookup id textbox comes right after the opening literal. Because of that order,
            // the validators that follow in the markup come after it.
            __ctrl2 = this.__BuildControlLookupTablesIdTB();
            __parser.AddParsedSubObject(__ctrl2);
            global::System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = this.__BuildControl__control116();
            __parser.AddParsedSubObject(__ctrl3);
            global::System.Web.UI.WebControls.RequiredFieldValidator __ctrl4;
            // The required-field and regular-expression validators come between the id textbox and
            // the description textbox. Their targets and groups are set inside their own builders.
            __ctrl4 = this.__BuildControlTextFieldDelimiterFldValidator();
            __parser.AddParsedSubObject(__ctrl4);
            global::System.Web.UI.LiteralControl __ctrl5;
            __ctrl5 = this.__BuildControl__control117();
            __parser.AddParsedSubObject(__ctrl5);
            global::System.Web.UI.WebControls.RegularExpressionValidator __ctrl6;
            __ctrl6 = this.__BuildControlTransformIdTBValidator();
            __parser.AddParsedSubObject(__ctrl6);
            global::System.Web.UI.LiteralControl __ctrl7;
            __ctrl7 = this.__BuildControl__control118();
            __parser.AddParsedSubObject(__ctrl7);
            global::System.Web.UI.WebControls.TextBox __ctrl8;
            // The description textbox follows the validators and is followed by the lookup result
            // label textbox.
            __ctrl8 = this.__BuildControlDescriptionTB();
            __parser.AddParsedSubObject(__ctrl8);
            global::System.Web.UI.LiteralControl __ctrl9;
            __ctrl9 = this.__BuildControl__control119();
            __parser.AddParsedSubObject(__ctrl9);
            global::System.Web.UI.WebControls.TextBox __ctrl10;
            __ctrl10 = this.__BuildControlLookupResultLabelTB();
            __parser.AddParsedSubObject(__ctrl10);
            global::System.Web.UI.LiteralControl __ctrl11;
            __ctrl11 = this.__BuildControl__control120();
            __parser.AddParsedSubObject(__ctrl11);
            global::System.Web.UI.UpdatePanel __ctrl12;
            // A nested UpdatePanel placed after the form fields and before the dynamic-field user
            // control.
            __ctrl12 = this.__BuildControlExceptionPanel();
            __parser.AddParsedSubObject(__ctrl12);
            global::System.Web.UI.LiteralControl __ctrl13;
            __ctrl13 = this.__BuildControl__control124();
            __parser.AddParsedSubObject(__ctrl13);
            global::ASP.setup_lookuptabledynamicfldsetup_ascx __ctrl14;
            // This child is a setup_lookuptabledynamicfldsetup_ascx user control placed inside the
            // same template. Its builder also assigns it to a field.
            __ctrl14 = this.__BuildControlDynamicFieldSetup();
            __parser.AddParsedSubObject(__ctrl14);
            global::System.Web.UI.LiteralControl __ctrl15;
            __ctrl15 = this.__BuildControl__control125();
            __parser.AddParsedSubObject(__ctrl15);
            global::System.Web.UI.WebControls.Button __ctrl16;
            // Save is appended before Cancel, matching the paragraph literals around them.
            // Reordering these pairs would move the buttons out of their paragraphs.
            __ctrl16 = this.__BuildControlSaveLookupButton();
            __parser.AddParsedSubObject(__ctrl16);
            global::System.Web.UI.LiteralControl __ctrl17;
            __ctrl17 = this.__BuildControl__control126();
            __parser.AddParsedSubObject(__ctrl17);
            global::System.Web.UI.WebControls.Button __ctrl18;
            __ctrl18 = this.__BuildControlCancelLookupButton();
            __parser.AddParsedSubObject(__ctrl18);
            global::System.Web.UI.LiteralControl __ctrl19;
            // The final literal closes the divs, so it has to stay the last child added.
            __ctrl19 = this.__BuildControl__control127();
            __parser.AddParsedSubObject(__ctrl19);
        }
        
        /// <summary>
        /// Builds the update panel itself but not its contents. UpdateMode Conditional means that
        /// on an asynchronous postback the panel re-renders only when one of its triggers fires or
        /// when Update is called on it, rather than on every partial postback.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel __BuildControlLookupTableSetupUpdatePanel() {
            global::System.Web.UI.UpdatePanel __ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                __ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                __ctrl = new global::System.Web.UI.UpdatePanel();
            }
            // The field is set before the template is attached, so LookupTableSetupUpdatePanel
            // exists even before any form controls have been created.
            this.LookupTableSetupUpdatePanel = __ctrl;
            // CompiledTemplateBuilder wraps __BuildControl__control114 as an ITemplate. When the
            // panel instantiates the template, that method runs with the panel's content
            // container, which is when SaveLookupButton, CancelLookupButton and the other form
            // fields are first assigned.
            __ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.__BuildControl__control114));
            ((global::System.Web.UI.UpdatePanel)(__ctrl)).ID = "LookupTableSetupUpdatePanel";
            ((global::System.Web.UI.UpdatePanel)(__ctrl)).UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
            // Reports the panel once its template and UpdateMode are set.
            this.__PageInspector_SetTraceData(new object[] { __ctrl, null, 14488, 4305, false });
            return __ctrl;
        }
        
        /// <summary>
        /// Literal that closes the setup div and opens the securityTab div, which is hidden with an
        /// inline display:none and has class designTab, along with an inner lookuptable div. It
        /// does not set TemplateControl, unlike the literals built for the update panel template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control128() {
            global::System.Web.UI.LiteralControl __ctrl;
            __ctrl = new global::System.Web.UI.LiteralControl("\r\n        </div>\r\n        <div id=\"securityTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"lookuptable\">\r\n                ");
            this.__PageInspector_SetTraceData(new object[] { __ctrl, null, 18793, 145, true });
            return __ctrl;
        }
        
        /// <summary>
        /// Builds the LookupSecurity user control. Because it is added directly under
        /// LookupSetupPanel rather than through the update panel's template, it is created when the
        /// panel is built.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.setup_lookuptablesecurity_ascx __BuildControlLookupSecurity() {
            global::ASP.setup_lookuptablesecurity_ascx __ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                __ctrl = ((global::ASP.setup_lookuptablesecurity_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.setup_lookuptablesecurity_ascx))));
            }
            else {
                __ctrl = new global::ASP.setup_lookuptablesecurity_ascx();
            }
            // Stored in the LookupSecurity field before initialization, so the field is valid by
            // the time the control is added to the panel.
            this.LookupSecurity = __ctrl;
            ((global::System.Web.UI.UserControl)(__ctrl)).InitializeAsUserControl(this.Page);
            ((global::System.Web.UI.Control)(__ctrl)).ID = "LookupSecurity";
            ((global::System.Web.UI.Control)(__ctrl)).DataBinding += new global::System.EventHandler(this.__DataBindingLookupSecurity);
            // The control is initialized against this.Page before it is added, and it gets a
            // DataBinding handler that fills in its lookup id. Unlike the button Click handlers,
            // this handler is only added, never removed first.
            this.__PageInspector_SetTraceData(new object[] { __ctrl, null, 18938, 93, false });
            return __ctrl;
        }
        
        /// <summary>
        /// Runs only when DataBind reaches LookupSecurity, either directly or through an ancestor.
        /// Without such a call, LookupId keeps whatever value it had. It copies the id from
        /// base.GetLookupId into the child control as text.
        /// </summary>
        public void __DataBindingLookupSecurity(object sender, global::System.EventArgs e) {
            // The sender is cast straight to the security control type, so attaching this handler
            // to any other control would throw InvalidCastException.
            global::ASP.setup_lookuptablesecurity_ascx Target = ((global::ASP.setup_lookuptablesecurity_ascx)(sender));

            // The id is formatted with CultureInfo.CurrentCulture. For example, if GetLookupId
            // returns the integer 42, LookupId becomes "42".
            Target.LookupId = System.Convert.ToString(base.GetLookupId(), System.Globalization.CultureInfo.CurrentCulture); 
        }
        
        /// <summary>
        /// Literal that closes the lookuptable div and the securityTab div. It must follow
        /// LookupSecurity so that the control renders inside the tab.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control129() {
            global::System.Web.UI.LiteralControl __ctrl;
            __ctrl = new global::System.Web.UI.LiteralControl("\r\n            </div>\r\n        </div>\r\n    ");
            this.__PageInspector_SetTraceData(new object[] { __ctrl, null, 19031, 42, true });
            return __ctrl;
        }
        
        /// <summary>
        /// Outermost container built here. The Panel gets an inline "display: none;" style through
        /// IAttributeAccessor, so its whole subtree, including the update panel and the security
        /// tab, is rendered into the HTML but not shown. Its five children are appended in the
        /// order the markup nests them.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Panel __BuildControlLookupSetupPanel() {
            global::System.Web.UI.WebControls.Panel __ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                __ctrl = ((global::System.Web.UI.WebControls.Panel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            }
            else {
                __ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            this.LookupSetupPanel = __ctrl;
            // The skin is applied before ID and the style attribute are set, so those assignments
            // are applied after it.
            __ctrl.ApplyStyleSheetSkin(this.Page);
            ((global::System.Web.UI.WebControls.Panel)(__ctrl)).ID = "LookupSetupPanel";
            ((global::System.Web.UI.IAttributeAccessor)(__ctrl)).SetAttribute("Style", "display: none;");
            // The same explicit-interface route used by the template body, here applied to the
            // panel's own children.
            global::System.Web.UI.IParserAccessor __parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            global::System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = this.__BuildControl__control113();
            __parser.AddParsedSubObject(__ctrl1);
            global::System.Web.UI.UpdatePanel __ctrl2;
            // Only the update panel shell is created at this point; its form controls appear when
            // the panel instantiates its ContentTemplate.
            __ctrl2 = this.__BuildControlLookupTableSetupUpdatePanel();
            __parser.AddParsedSubObject(__ctrl2);
            global::System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = this.__BuildControl__control128();
            __parser.AddParsedSubObject(__ctrl3);
            global::ASP.setup_lookuptablesecurity_ascx __ctrl4;
            // Added after the literal that opens securityTab and before the literal that closes
            // it, which places the security control inside the hidden tab.
            __ctrl4 = this.__BuildControlLookupSecurity();
            __parser.AddParsedSubObject(__ctrl4);
            global::System.Web.UI.LiteralControl __ctrl5;
            __ctrl5 = this.__BuildControl__control129();
            __parser.AddParsedSubObject(__ctrl5);
            // The panel is reported only after all five children have been added.
            this.__PageInspector_SetTraceData(new object[] { __ctrl, null, 14298, 4787, false });
            return __ctrl;
        }
        
        /// <summary>
        /// Whitespace-only literal. The parent it joins is decided by whichever builder calls it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control130() {
            global::System.Web.UI.LiteralControl __ctrl;
            __ctrl = new global::System.Web.UI.LiteralControl("\r\n    ");
            this.__PageInspector_SetTraceData(new object[] { __ctrl, null, 19085, 6, true });
            return __ctrl;
        }
        
        /// <summary>
        /// LOOKUPID string parameter that keeps ConvertEmptyStringToNull at its default of true, so
        /// an empty id reaches the data source as null rather than as "".
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control132() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "LOOKUPID";
            __ctrl.Type = global::System.TypeCode.String;
            return __ctrl;
        }
        
        /// <summary>
        /// Fills a ParameterCollection supplied by the caller with the single LOOKUPID parameter
        /// from __BuildControl__control132. Add appends, so running this twice on the same
        /// collection would leave two LOOKUPID entries.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control131(global::System.Web.UI.WebControls.ParameterCollection __ctrl) {
            global::System.Web.UI.WebControls.Parameter __ctrl1;
            __ctrl1 = this.__BuildControl__control132();
            __ctrl.Add(__ctrl1);
        }
        
        /// <summary>
        /// LOOKUPDESC sets ConvertEmptyStringToNull to false, so a blank description is passed on
        /// as "" instead of null.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control134() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "LOOKUPDESC";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        /// <summary>
        /// A second LOOKUPID parameter that differs from __BuildControl__control132 only in
        /// ConvertEmptyStringToNull being false. An empty id here stays "" where the other one
        /// would become null.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control135() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "LOOKUPID";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        /// <summary>
        /// FLD01 is typed Boolean and keeps ConvertEmptyStringToNull true. A value of "True"
        /// converts to true, while an empty string becomes null instead of being converted, so
        /// conversion does not fail on blank input.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control136() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD01";
            __ctrl.Type = global::System.TypeCode.Boolean;
            return __ctrl;
        }
        
        /// <summary>
        /// FLD01NAME is a string with empty-to-null turned off, like every NAME, DEF and TYP
        /// parameter in this run. A blank value therefore reaches the data source as "".
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control137() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD01NAME";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        /// <summary>
        /// FLD01DEF uses the same string handling, so an empty value stays "" instead of becoming
        /// null.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control138() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD01DEF";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        /// <summary>
        /// FLD01TYP completes the set for field 01. Each numbered field gets four parameters in
        /// this order: a Boolean flag, then NAME, DEF and TYP strings.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control139() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD01TYP";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        /// <summary>
        /// FLD02 starts the four-parameter set for the second field. As with FLD01, the Boolean
        /// flag keeps the default empty-to-null conversion.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control140() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD02";
            __ctrl.Type = global::System.TypeCode.Boolean;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control141() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            // The string parameters for each field have the same shape. Changing
            // ConvertEmptyStringToNull on one of them alters only how that column receives blank
            // input.
            __ctrl.Name = "FLD02NAME";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control142() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD02DEF";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control143() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD02TYP";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        /// <summary>
        /// FLD03 flag: with the default conversion left on, an empty value yields null, while
        /// "False" converts to false.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control144() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD03";
            __ctrl.Type = global::System.TypeCode.Boolean;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control145() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD03NAME";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control146() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD03DEF";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control147() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            // FLD03TYP is passed as text. An empty value becomes "" because conversion to null is
            // off.
            __ctrl.Name = "FLD03TYP";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        /// <summary>
        /// FLD04 flag, typed Boolean with ConvertEmptyStringToNull left at true.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control148() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD04";
            __ctrl.Type = global::System.TypeCode.Boolean;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control149() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD04NAME";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control150() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            // FLD04DEF keeps an empty default value as "" rather than null.
            __ctrl.Name = "FLD04DEF";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control151() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD04TYP";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        /// <summary>
        /// FLD05 flag. As with the earlier fields, it is followed by its NAME, DEF and TYP string
        /// parameters in that order.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control152() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD05";
            __ctrl.Type = global::System.TypeCode.Boolean;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control153() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD05NAME";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control154() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD05DEF";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control155() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            // FLD05TYP is typed String with empty-to-null disabled, matching the other TYP
            // parameters.
            __ctrl.Name = "FLD05TYP";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        /// <summary>
        /// FLD06 flag. Only the Boolean parameters in this run leave ConvertEmptyStringToNull at
        /// its default of true.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control156() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD06";
            __ctrl.Type = global::System.TypeCode.Boolean;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control157() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD06NAME";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control158() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            // FLD06DEF passes a blank default through as "".
            __ctrl.Name = "FLD06DEF";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control159() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD06TYP";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        /// <summary>
        /// FLD07 flag follows the same Boolean rule, so an empty value becomes null rather than
        /// failing conversion.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control160() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD07";
            __ctrl.Type = global::System.TypeCode.Boolean;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control161() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            // FLD07NAME passes blank text as "", not null.
            __ctrl.Name = "FLD07NAME";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control162() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD07DEF";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control163() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD07TYP";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        /// <summary>
        /// FLD08 flag with the default empty-to-null conversion.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control164() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD08";
            __ctrl.Type = global::System.TypeCode.Boolean;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control165() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD08NAME";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control166() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD08DEF";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control167() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            // FLD08TYP, a string with conversion to null disabled.
            __ctrl.Name = "FLD08TYP";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        /// <summary>
        /// FLD09 flag. A blank value becomes null, and "True" or "False" convert to the matching
        /// bool.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control168() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD09";
            __ctrl.Type = global::System.TypeCode.Boolean;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control169() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD09NAME";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control170() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            // FLD09DEF keeps empty defaults as "".
            __ctrl.Name = "FLD09DEF";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control171() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD09TYP";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        /// <summary>
        /// FLD10 flag begins the tenth set of four parameters.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control172() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD10";
            __ctrl.Type = global::System.TypeCode.Boolean;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control173() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD10NAME";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control174() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD10DEF";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control175() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            // FLD10TYP, passed as a string with blanks kept as "".
            __ctrl.Name = "FLD10TYP";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        /// <summary>
        /// FLD11 flag, typed Boolean with the default conversion kept.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control176() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD11";
            __ctrl.Type = global::System.TypeCode.Boolean;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control177() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD11NAME";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control178() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            // FLD11DEF follows the string rule shared by all DEF parameters.
            __ctrl.Name = "FLD11DEF";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control179() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD11TYP";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        /// <summary>
        /// FLD12 flag. Its NAME, DEF and TYP parameters follow in the usual order.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control180() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD12";
            __ctrl.Type = global::System.TypeCode.Boolean;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control181() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD12NAME";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control182() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD12DEF";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control183() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            // FLD12TYP keeps blank input as "" rather than null.
            __ctrl.Name = "FLD12TYP";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
        
        /// <summary>
        /// FLD13 flag, typed Boolean, where an empty value becomes null before conversion.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control184() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD13";
            __ctrl.Type = global::System.TypeCode.Boolean;
            return __ctrl;
        }
        
        /// <summary>
        /// FLD13NAME is a string with ConvertEmptyStringToNull set to false, so an empty name is
        /// sent as "".
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control185() {
            global::System.Web.UI.WebControls.Parameter __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.Parameter();
            __ctrl.Name = "FLD13NAME";
            __ctrl.Type = global::System.TypeCode.String;
            ((global::System.Web.UI.WebControls.Parameter)(__ctrl)).ConvertEmptyStringToNull = false;
            return __ctrl;
        }
    }
}
