/*
 * Builds the whole control tree for a setup screen once, in FrameworkInitialize. The screen lists
 * webservice lookups in a Syncfusion grouping grid and edits one record at a time in a form
 * template. __BuildControlTree adds heading markup, the GridPanel update panel that holds the
 * grid, an outer exception panel and a nested exception display control. The grid's table
 * descriptor points its FormModeTemplate at __BuildControl__control6, which lays out an HTML table
 * of text boxes, drop-down lists, required-field validators, a header editor and a checkbox. Each
 * editor fills itself from the current grid record in its DataBinding event through base-class
 * helpers such as GetFieldValue, and grid events go to base-class handlers. Every builder also
 * hands the finished control to an optional tracing helper found by reflection, and that call does
 * nothing when the helper is absent.
 */
#pragma warning disable 1591

namespace ASP {
    
    
    /// <summary>
    /// setup_webservicelookup_ascx class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class setup_webservicelookup_ascx : global::Pelrobex.IManWebUI.Setup.WebserviceLookupSetup {
        
        /// <summary>
        /// ExceptionLabel control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label ExceptionLabel;
        
        /// <summary>
        /// The flag is static, so one value is shared by every instance of this control in the app
        /// domain; only the constructor below touches it.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// Profile property.
        /// </summary>
        /// <remarks>
        /// Auto-generated property.
        /// </remarks>
        protected ProfileCommon Profile {
            // Casts the request's profile to ProfileCommon on every read, with no caching. If the
            // configured profile object is of another type, the cast throws InvalidCastException
            // instead of yielding null. A null Context.Profile simply comes back as null.
            get {
                return ((ProfileCommon)(base.Context.Profile));
            }
        }
        
        /// <summary>
        /// ApplicationInstance property.
        /// </summary>
        /// <remarks>
        /// Auto-generated property.
        /// </remarks>
        protected global::global_asax ApplicationInstance {
            // Returns the HttpApplication that serves this request, typed as global_asax. The cast
            // throws InvalidCastException if the application instance is of a different class.
            // Nothing is stored, so each read goes back to Context.
            get {
                return ((global::global_asax)(base.Context.ApplicationInstance));
            }
        }

        /// <summary>
        /// Initialize App_Web_kjsr42ro.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public setup_webservicelookup_ascx() {
            // Records the control's app-relative path so that relative URLs and paths used by
            // child controls resolve against the Setup folder. The constructor runs before
            // FrameworkInitialize, so the path is already in place when the tree is built.
            this.AppRelativeVirtualPath = "~/Setup/WebserviceLookup.ascx";
// Because the flag is static, this block sets it for the first instance created in the app domain
// and is skipped by every later construction.
if ((global::ASP.setup_webservicelookup_ascx.@__initialized == false)) {
global::ASP.setup_webservicelookup_ascx.@__initialized = true;
}
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control2() {
            // Opening markup of the whole control: an outer div and the "Webservice Lookup"
            // heading. __BuildControlTree adds it first, so it renders ahead of GridPanel. The div
            // it opens is closed only by the literal from __BuildControl__control52, so the two
            // must stay paired around GridPanel.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
<div>
    <h3>Webservice Lookup
    </h3>
    ");

            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
            #line default
            #line hidden
            
            #line 81 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Argument array for the reflected SetTraceData helper. Slot 0 is the control just
            // built, slots 2 to 4 carry fixed values that are passed through unchanged, and slot 1
            // is never assigned, so it stays null. Every builder below uses the same five-slot
            // layout with its own values.
            object[] __PageInspector_TraceParameters1 = new object[5];
            __PageInspector_TraceParameters1[0] = @__ctrl;
            __PageInspector_TraceParameters1[2] = 717;
            __PageInspector_TraceParameters1[3] = 51;
            __PageInspector_TraceParameters1[4] = true;
            // This runs on every request, not only under a debugger. When the helper type or
            // method could not be found, __PageInspector_SetTraceData returns at once, so the
            // returned control is the same either way.
            __PageInspector_SetTraceData(__PageInspector_TraceParameters1);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Finds the tracing helper by its assembly-qualified type name. With throwOnError false, a
        /// missing assembly or type gives null instead of an exception. With ignoreCase false, the
        /// name must match exactly.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            System.Type helpersType = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((helpersType != null)) {
                // GetMethod looks for a public method with exactly this name. It returns null if
                // there is none and throws AmbiguousMatchException if the name is overloaded. A
                // null result disables tracing through the check in __PageInspector_SetTraceData.
                return helpersType.GetMethod(helperName);
            }
            //somehow we got into debug scenario without correct BrLink.Tracing infrastructure available
            return null;
        }
        
        /// <summary>
        /// A static initialiser, so the reflection lookup runs once, when the type is first used,
        /// rather than once per control or per request. The field is null whenever the helper could
        /// not be loaded, and every trace call checks for that.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");

        /// <summary>
        /// Calls the helper as a static method, with a null target, passing the caller's array as
        /// its argument list. When the lookup failed the call is skipped, so the control tree never
        /// depends on tracing. An exception thrown inside the helper reaches the caller wrapped in
        /// TargetInvocationException, as MethodInfo.Invoke always does.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((__PageInspector_SetTraceDataMethod != null)) {
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control4() {
            
            #line 81 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Whitespace-only literal that opens GridPanel's content template.
            // __BuildControl__control3 adds it before the grid, so it renders only as spacing
            // ahead of the grid's markup.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
            ");
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
            #line default
            #line hidden
            
            #line 81 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Makes this user control the literal's TemplateControl, so relative paths and handler
            // lookups tied to the literal resolve against this control and not against the hosting
            // page. Each later builder repeats this for its own control.
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 126 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters2 = new object[5];
            __PageInspector_TraceParameters2[0] = @__ctrl;
            __PageInspector_TraceParameters2[2] = 867;
            __PageInspector_TraceParameters2[3] = 14;
            __PageInspector_TraceParameters2[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters2);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control7() {
            
            #line 126 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // First child of the grid's edit-form template: a whitespace literal. It comes just
            // ahead of the literal that opens the form's div and table.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
                        ");
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
            #line default
            #line hidden
            
            #line 126 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 135 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters3 = new object[5];
            __PageInspector_TraceParameters3[0] = @__ctrl;
            __PageInspector_TraceParameters3[2] = 1731;
            __PageInspector_TraceParameters3[3] = 26;
            __PageInspector_TraceParameters3[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters3);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control8() {
            
            #line 135 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Opens the edit-form layout: a div, the setuptable with its two header cells, and the
            // first row with the "ID:" caption and an open value cell. LookupIdTB is added into
            // that open cell next. This row is closed only by the literal from
            // __BuildControl__control13, and the table only by the one from
            // __BuildControl__control30, so the order in __BuildControl__control6 must be kept or
            // the HTML will not nest.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
                        <div>
                            <table class=""setuptable"">
                                <tr>
                                    <th scope=""col"" class=""fields"" />
                                    <th scope=""row"" class=""values"" />
                                </tr>
                                <tr>
                                    <td>ID:
                                    </td>
                                    <td>
                                        ");
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
            #line default
            #line hidden
            
            #line 135 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 145 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters4 = new object[5];
            __PageInspector_TraceParameters4[0] = @__ctrl;
            __PageInspector_TraceParameters4[2] = 1777;
            __PageInspector_TraceParameters4[3] = 516;
            __PageInspector_TraceParameters4[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters4);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control9() {
            // When HttpRuntime.WebObjectActivator is set, the text box is requested from that
            // service provider, so a registered container can supply the instance. Otherwise it is
            // constructed directly. Every other web control in the tree is created the same way.
            System.IServiceProvider @__serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(@__serviceProvider.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            
            #line 145 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 145 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Applies the page's StyleSheetTheme skin for TextBox before the declared values
            // below. ID, MaxLength, CssClass and the DataBinding hook set afterwards therefore
            // override anything the skin set. Moving this call after them would let the skin's
            // values win instead.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 147 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // The validator from __BuildControl__control11 finds this box through
            // ControlToValidate "LookupIdTB". Renaming one without the other makes that validator
            // throw an HttpException when it checks its properties, because it can no longer find
            // its target.
            @__ctrl.ID = "LookupIdTB";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 148 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Rendered as the input's maxlength attribute, so the browser stops input at 12
            // characters. The server neither trims nor rejects a longer value that is posted some
            // other way.
            @__ctrl.MaxLength = 12;
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 149 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.CssClass = "textfield small";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 150 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Hooks the box to __DataBinding__control9, which sets Text and Enabled from the
            // record being edited. The handler runs only when DataBind reaches this control,
            // directly or through an ancestor. Until then the box is empty and enabled.
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control9);
            
            #line default
            #line hidden
            
            #line 169 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Traces the text box only after all its properties and the binding hook are set, so
            // the helper receives the finished control.
            object[] __PageInspector_TraceParameters5 = new object[5];
            __PageInspector_TraceParameters5[0] = @__ctrl;
            __PageInspector_TraceParameters5[2] = 2293;
            __PageInspector_TraceParameters5[3] = 306;
            __PageInspector_TraceParameters5[4] = false;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters5);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills the ID box from the record that the surrounding GridFormEditCell is editing. The
        /// sender is the text box itself. Its BindingContainer must be a GridFormEditCell: any
        /// other container makes the cast throw InvalidCastException, so this control works only
        /// inside the grid's form template.
        /// </summary>
        public void @__DataBinding__control9(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox Container;
            Container = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell BindingContainer;
            BindingContainer = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(Container.BindingContainer))));
            // The box is editable only when the cell's CurrentRecord is not a GridRecord. A null
            // CurrentRecord also tests false with "is", so the box is enabled then too. When an
            // existing GridRecord is shown the box is disabled, and browsers do not post disabled
            // inputs, so the shown ID cannot be typed over on that form.
            Container.Enabled = !(BindingContainer.CurrentRecord is global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord);
            // GetFieldValue takes the field name and the cell. Convert.ToString turns a null
            // result into an empty string and formats numbers and dates with the request's current
            // culture. For example, a decimal 1234.5 shows as "1234,5" under a culture that uses a
            // comma for decimals.
            Container.Text = System.Convert.ToString(this.GetFieldValue("LookupId", BindingContainer), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control10() {
            
            #line 169 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Whitespace between LookupIdTB and its validator, inside the same table cell, so the
            // asterisk follows the input.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
                                        ");
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
            #line default
            #line hidden
            
            #line 169 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 171 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters6 = new object[5];
            __PageInspector_TraceParameters6[0] = @__ctrl;
            __PageInspector_TraceParameters6[2] = 2599;
            __PageInspector_TraceParameters6[3] = 42;
            __PageInspector_TraceParameters6[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters6);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control12() {
            // The "*" text becomes the validator's inline display. __BuildControl__control11
            // passes this literal to AddParsedSubObject, and a validator, being a Label, copies a
            // lone literal child into its Text. The cell therefore shows an asterisk next to the
            // box, while ErrorMessage is the wording a validation summary would list.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("*");
            
            #line default
            #line hidden
            
            #line 184 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters7 = new object[5];
            __PageInspector_TraceParameters7[0] = @__ctrl;
            __PageInspector_TraceParameters7[2] = 2942;
            __PageInspector_TraceParameters7[3] = 1;
            __PageInspector_TraceParameters7[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters7);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.RequiredFieldValidator @__BuildControl__control11() {
            // Required-field check for the ID box. It is created through the activator when one is
            // registered, like the inputs.
            System.IServiceProvider @__serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.RequiredFieldValidator)(@__serviceProvider.GetService(typeof(global::System.Web.UI.WebControls.RequiredFieldValidator))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.RequiredFieldValidator();
            }
            
            #line 171 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 171 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Skin first, declared values after, as with the text boxes, so the properties set
            // below take precedence over the theme.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 177 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // The validator's own ID. It is separate from the ID of the control it checks.
            @__ctrl.ID = "LookupIdValidator";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 178 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Names the target by ID. The validator resolves it within its naming container, which
            // is this same form template, so both controls must stay in one template.
            @__ctrl.ControlToValidate = "LookupIdTB";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 179 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // With Dynamic display the validator takes no layout space while the field is valid
            // and inserts the asterisk only on failure. Static display would reserve that space
            // all the time.
            @__ctrl.Display = System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 180 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // ErrorMessage is the text a validation summary lists. The next line repeats the same
            // sentence as the tooltip shown when hovering over the asterisk.
            @__ctrl.ErrorMessage = "An ID is required.";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 181 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.ToolTip = "An ID is required.";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 182 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // The validator is checked only when validation runs for group "RequiredFields": a
            // postback from a control with that ValidationGroup, or
            // Page.Validate("RequiredFields"). A postback from a control with no group, or another
            // group, leaves it unchecked.
            @__ctrl.ValidationGroup = "RequiredFields";
            
            #line default
            #line hidden
            System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control12();
            // IParserAccessor exposes AddParsedSubObject, which is otherwise protected on Control.
            // Going through it triggers the validator's Label handling that turns the literal
            // child into its Text.
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            
            #line 184 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Traced after the "*" child has been attached, so the helper receives the validator
            // with its display text in place.
            object[] __PageInspector_TraceParameters8 = new object[5];
            __PageInspector_TraceParameters8[0] = @__ctrl;
            __PageInspector_TraceParameters8[2] = 2641;
            __PageInspector_TraceParameters8[3] = 331;
            __PageInspector_TraceParameters8[4] = false;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters8);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control13() {
            
            #line 184 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Closes the ID cell and row, then opens the "Description:" row and its value cell,
            // ready for DescriptionTB.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
                                    </td>
                                </tr>
                                <tr>
                                    <td>Description:
                                    </td>
                                    <td>
                                        ");
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
            #line default
            #line hidden
            
            #line 184 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 193 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters9 = new object[5];
            __PageInspector_TraceParameters9[0] = @__ctrl;
            __PageInspector_TraceParameters9[2] = 2972;
            __PageInspector_TraceParameters9[3] = 301;
            __PageInspector_TraceParameters9[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters9);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control14() {
            // Description box, created and skinned with the same steps as LookupIdTB.
            System.IServiceProvider @__serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(@__serviceProvider.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            
            #line 193 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 193 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 195 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // RequiredFieldValidator2 targets this box through ControlToValidate "DescriptionTB",
            // so the two IDs must be changed together.
            @__ctrl.ID = "DescriptionTB";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 196 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Enabled is set explicitly here. Unlike the ID box, no binding handler changes it, so
            // the description stays editable for every record.
            @__ctrl.Enabled = true;
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 197 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Limits typing to 60 characters in the browser. As with the ID box, nothing on the
            // server enforces it.
            @__ctrl.MaxLength = 60;
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 198 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.CssClass = "textfield large";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 199 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Fills the description when DataBind reaches this box.
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control14);
            
            #line default
            #line hidden
            
            #line 207 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters10 = new object[5];
            __PageInspector_TraceParameters10[0] = @__ctrl;
            __PageInspector_TraceParameters10[2] = 3273;
            __PageInspector_TraceParameters10[3] = 258;
            __PageInspector_TraceParameters10[4] = false;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters10);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Same cast rule as the ID handler: the box must sit inside a GridFormEditCell. The
        /// handler fills Text from field "Description" and leaves Enabled alone. A null field value
        /// shows as an empty box, and the required-field validator then fails until something is
        /// typed.
        /// </summary>
        public void @__DataBinding__control14(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox Container;
            Container = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell BindingContainer;
            BindingContainer = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(Container.BindingContainer))));
            Container.Text = System.Convert.ToString(this.GetFieldValue("Description", BindingContainer), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control15() {
            
            #line 207 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Whitespace between DescriptionTB and its validator, keeping the asterisk in the same
            // cell.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
                                        ");
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
            #line default
            #line hidden
            
            #line 207 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 209 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters11 = new object[5];
            __PageInspector_TraceParameters11[0] = @__ctrl;
            __PageInspector_TraceParameters11[2] = 3531;
            __PageInspector_TraceParameters11[3] = 42;
            __PageInspector_TraceParameters11[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters11);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control17() {
            // Display text for the description validator, attached as its child in
            // __BuildControl__control16, exactly as for the ID.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("*");
            
            #line default
            #line hidden
            
            #line 222 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters12 = new object[5];
            __PageInspector_TraceParameters12[0] = @__ctrl;
            __PageInspector_TraceParameters12[2] = 3899;
            __PageInspector_TraceParameters12[3] = 1;
            __PageInspector_TraceParameters12[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters12);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.RequiredFieldValidator @__BuildControl__control16() {
            // Required-field check for the description, built with the same steps as the ID
            // validator.
            System.IServiceProvider @__serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.RequiredFieldValidator)(@__serviceProvider.GetService(typeof(global::System.Web.UI.WebControls.RequiredFieldValidator))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.RequiredFieldValidator();
            }
            
            #line 209 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 209 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 215 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Its ID differs in pattern from LookupIdValidator. Any FindControl call for it must
            // use this exact string.
            @__ctrl.ID = "RequiredFieldValidator2";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 216 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Checks DescriptionTB, which is resolved in the same naming container as the
            // validator.
            @__ctrl.ControlToValidate = "DescriptionTB";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 217 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.Display = System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 218 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Summary text for the failing description. The tooltip on the following line repeats
            // it.
            @__ctrl.ErrorMessage = "A description is required.";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 219 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.ToolTip = "A description is required.";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 220 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Both validators share group "RequiredFields", so one validation pass for that group
            // checks ID and description together. For example, an empty ID with description "x"
            // fails only LookupIdValidator, and Page.IsValid is false.
            @__ctrl.ValidationGroup = "RequiredFields";
            
            #line default
            #line hidden
            System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control17();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // Attaches the "*" literal, which the validator's Label logic copies into Text.
            @__parser.AddParsedSubObject(@__ctrl1);
            
            #line 222 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters13 = new object[5];
            __PageInspector_TraceParameters13[0] = @__ctrl;
            __PageInspector_TraceParameters13[2] = 3573;
            __PageInspector_TraceParameters13[3] = 356;
            __PageInspector_TraceParameters13[4] = false;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters13);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control18() {
            
            #line 222 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Closes the Description row and opens the "Webservice Behaviour:" row, whose value
            // cell receives WSBehavioursDD.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
                                    </td>
                                </tr>
                                <tr>
                                    <td>Webservice Behaviour:
                                    </td>
                                    <td>
                                        ");
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
            #line default
            #line hidden
            
            #line 222 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 232 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters14 = new object[5];
            __PageInspector_TraceParameters14[0] = @__ctrl;
            __PageInspector_TraceParameters14[2] = 3929;
            __PageInspector_TraceParameters14[3] = 310;
            __PageInspector_TraceParameters14[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters14);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.DropDownList @__BuildControl__control19() {
            // Drop-down list for the behaviour. It is created through the activator when one is
            // set, otherwise constructed directly.
            System.IServiceProvider @__serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(@__serviceProvider.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            
            #line 232 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 232 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 234 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Identifier of the behaviour list. No validator in this tree refers to it.
            @__ctrl.ID = "WSBehavioursDD";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 235 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.CssClass = "textfield medium";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 236 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Each item from the data source must expose a Key property for the option value and,
            // on the next line, a Value property for its text. For example, a KeyValuePair of 2
            // and "B" becomes an option with value "2" and text "B". An item lacking either
            // property makes binding throw an HttpException.
            @__ctrl.DataValueField = "Key";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 237 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.DataTextField = "Value";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 238 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // The items and the selection are both supplied in __DataBinding__control19 at bind
            // time, not here.
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control19);
            
            #line default
            #line hidden
            
            #line 246 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters15 = new object[5];
            __PageInspector_TraceParameters15[0] = @__ctrl;
            __PageInspector_TraceParameters15[2] = 4239;
            __PageInspector_TraceParameters15[3] = 370;
            __PageInspector_TraceParameters15[4] = false;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters15);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Runs during the list's DataBinding event. ListControl raises that event before it reads
        /// DataSource and builds its items, so the source assigned here is used in the same
        /// DataBind call. As with the text boxes, BindingContainer must be a GridFormEditCell.
        /// </summary>
        public void @__DataBinding__control19(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.DropDownList Container;
            Container = ((global::System.Web.UI.WebControls.DropDownList)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell BindingContainer;
            BindingContainer = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(Container.BindingContainer))));
            
            #line 246 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            Container.DataSource = this.WebserviceBehaviours();
            // The selection is set while the list may still be empty. ListControl keeps the index
            // and applies it after the items are bound, so it must fall inside the list that
            // WebserviceBehaviours returns. For a three-item list, 0 to 2 select an entry, -1
            // clears the selection, and 3 makes binding throw ArgumentOutOfRangeException.
            Container.SelectedIndex = this.GetBehaviourIndex(BindingContainer);
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control20() {
            
            #line 246 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Closes the behaviour row and opens the "Content Type:" row for ContentTypeDropDown.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
                                    </td>
                                </tr>
                                <tr>
                                    <td>Content Type:
                                    </td>
                                    <td>
                                        ");
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
            #line default
            #line hidden
            
            #line 246 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 256 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters16 = new object[5];
            __PageInspector_TraceParameters16[0] = @__ctrl;
            __PageInspector_TraceParameters16[2] = 4609;
            __PageInspector_TraceParameters16[3] = 302;
            __PageInspector_TraceParameters16[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters16);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.DropDownList @__BuildControl__control21() {
            // Content type list, created the same way as the behaviour list.
            System.IServiceProvider @__serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(@__serviceProvider.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            
            #line 256 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 256 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 258 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Identifier of the content type list.
            @__ctrl.ID = "ContentTypeDropDown";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 259 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.CssClass = "textfield medium";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 260 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Same Key/Value item contract as WSBehavioursDD: each source item needs both
            // properties.
            @__ctrl.DataValueField = "Key";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 261 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.DataTextField = "Value";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 262 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Items and selection come from __DataBinding__control21.
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control21);
            
            #line default
            #line hidden
            
            #line 270 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters17 = new object[5];
            __PageInspector_TraceParameters17[0] = @__ctrl;
            __PageInspector_TraceParameters17[2] = 4911;
            __PageInspector_TraceParameters17[3] = 323;
            __PageInspector_TraceParameters17[4] = false;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters17);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Mirrors the behaviour handler, with ContentTypes as the items and GetContentTypeIndex as
        /// the selection. The two lists are independent, so each index must fit its own list. For
        /// example, index 1 against a one-item content list throws, whatever the behaviour list
        /// holds.
        /// </summary>
        public void @__DataBinding__control21(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.DropDownList Container;
            Container = ((global::System.Web.UI.WebControls.DropDownList)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell BindingContainer;
            BindingContainer = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(Container.BindingContainer))));
            
            #line 270 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            Container.DataSource = this.ContentTypes();
            Container.SelectedIndex = this.GetContentTypeIndex(BindingContainer);
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control22() {
            
            #line 270 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Closes the content type row and opens the "Query Url:" row for QueryUrlTB.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
                                    </td>
                                </tr>
                                <tr>
                                    <td>Query Url:
                                    </td>
                                    <td>
                                        ");
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
            #line default
            #line hidden
            
            #line 270 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 280 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters18 = new object[5];
            __PageInspector_TraceParameters18[0] = @__ctrl;
            __PageInspector_TraceParameters18[2] = 5234;
            __PageInspector_TraceParameters18[3] = 299;
            __PageInspector_TraceParameters18[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters18);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control23() {
            // Query URL box, created like the other text boxes.
            System.IServiceProvider @__serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(@__serviceProvider.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            
            #line 280 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 280 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 282 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Identifier of the URL box. No validator targets it, so an empty URL passes the
            // "RequiredFields" group.
            @__ctrl.ID = "QueryUrlTB";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 283 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Set explicitly, and no binding handler changes it, so the URL stays editable for
            // every record.
            @__ctrl.Enabled = true;
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 284 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // A browser limit only, like the other boxes. For example, a 2,600-character URL
            // pasted into the box is cut to its first 2,500 characters before it is posted.
            @__ctrl.MaxLength = 2500;
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 285 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.CssClass = "textfield large";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 286 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Text is filled from field "QueryUrl" when DataBind reaches the box.
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control23);
            
            #line default
            #line hidden
            
            #line 295 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters19 = new object[5];
            __PageInspector_TraceParameters19[0] = @__ctrl;
            __PageInspector_TraceParameters19[2] = 5533;
            __PageInspector_TraceParameters19[3] = 254;
            __PageInspector_TraceParameters19[4] = false;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters19);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Same pattern as the description handler: cast to GridFormEditCell, read "QueryUrl", and
        /// show null as an empty string formatted with the current culture.
        /// </summary>
        public void @__DataBinding__control23(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox Container;
            Container = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell BindingContainer;
            BindingContainer = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(Container.BindingContainer))));
            Container.Text = System.Convert.ToString(this.GetFieldValue("QueryUrl", BindingContainer), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control24() {
            
            #line 295 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Closes the Query Url row and opens the request headers row. Its caption is split
            // over two lines by a br tag, and its value cell receives HttpHeaderControl.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
                                    </td>
                                </tr>
                                <tr>
                                    <td>Http<br />
                                        Request Headers
                                    </td>
                                    <td>
                                        ");
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
            #line default
            #line hidden
            
            #line 295 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 307 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters20 = new object[5];
            __PageInspector_TraceParameters20[0] = @__ctrl;
            __PageInspector_TraceParameters20[2] = 5787;
            __PageInspector_TraceParameters20[3] = 356;
            __PageInspector_TraceParameters20[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters20);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl @__BuildControl__control25() {
            // Header editor of type HttpHeaderCtl, created through the activator like the built-in
            // controls. Only its template owner, skin, ID and binding hook are set here.
            System.IServiceProvider @__serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl)(@__serviceProvider.GetService(typeof(global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl))));
            }
            else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl();
            }
            
            #line 307 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 307 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 308 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Identifier of the header editor within the form template's naming container.
            @__ctrl.ID = "HttpHeaderControl";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 309 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // The editor's data source is supplied at bind time by __DataBinding__control25.
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control25);
            
            #line default
            #line hidden
            
            #line 316 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters21 = new object[5];
            __PageInspector_TraceParameters21[0] = @__ctrl;
            __PageInspector_TraceParameters21[2] = 6143;
            __PageInspector_TraceParameters21[3] = 96;
            __PageInspector_TraceParameters21[4] = false;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters21);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Casts to GridFormEditCell as the other handlers do, then hands the editor whatever Items
        /// returns for this cell. The handler sets only DataSource and makes no further calls on
        /// the editor.
        /// </summary>
        public void @__DataBinding__control25(object sender, System.EventArgs e) {
            global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl Container;
            Container = ((global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell BindingContainer;
            BindingContainer = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(Container.BindingContainer))));
            Container.DataSource = this.Items(BindingContainer);
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control26() {
            
            #line 316 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Closes the headers row and opens the "Return Path:" row for ReturnPathTB.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
                                    </td>
                                </tr>
                                <tr>
                                    <td>Return Path:
                                    </td>
                                    <td>
                                        ");
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
            #line default
            #line hidden
            
            #line 316 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 326 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters22 = new object[5];
            __PageInspector_TraceParameters22[0] = @__ctrl;
            __PageInspector_TraceParameters22[2] = 6239;
            __PageInspector_TraceParameters22[3] = 301;
            __PageInspector_TraceParameters22[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters22);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control27() {
            // Return path box, created like the other text boxes.
            System.IServiceProvider @__serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(@__serviceProvider.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            
            #line 326 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 326 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 328 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Identifier of the return path box. No validator targets it.
            @__ctrl.ID = "ReturnPathTB";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 329 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.Enabled = true;
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 330 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Same 2,500-character browser limit as the URL box, not enforced on the server.
            @__ctrl.MaxLength = 2500;
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 331 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.CssClass = "textfield large";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 332 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Filled from field "ReturnPath" at bind time.
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control27);
            
            #line default
            #line hidden
            
            #line 341 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters23 = new object[5];
            __PageInspector_TraceParameters23[0] = @__ctrl;
            __PageInspector_TraceParameters23[2] = 6540;
            __PageInspector_TraceParameters23[3] = 258;
            __PageInspector_TraceParameters23[4] = false;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters23);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Reads "ReturnPath" for the current cell. A null value becomes an empty string, and other
        /// values are formatted with the current culture.
        /// </summary>
        public void @__DataBinding__control27(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox Container;
            Container = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell BindingContainer;
            BindingContainer = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(Container.BindingContainer))));
            Container.Text = System.Convert.ToString(this.GetFieldValue("ReturnPath", BindingContainer), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control28() {
            
            #line 341 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Closes the Return Path row and opens the "Cache Results:" row for
            // CacheResultsChkBox.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
                                    </td>
                                </tr>
                                <tr>
                                    <td>Cache Results:
                                    </td>
                                    <td>
                                        ");
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
            #line default
            #line hidden
            
            #line 341 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 351 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters24 = new object[5];
            __PageInspector_TraceParameters24[0] = @__ctrl;
            __PageInspector_TraceParameters24[2] = 6798;
            __PageInspector_TraceParameters24[3] = 303;
            __PageInspector_TraceParameters24[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters24);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.CheckBox @__BuildControl__control29() {
            // Checkbox for result caching, created through the activator when one is set.
            System.IServiceProvider @__serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::System.Web.UI.WebControls.CheckBox @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(@__serviceProvider.GetService(typeof(global::System.Web.UI.WebControls.CheckBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.CheckBox();
            }
            
            #line 351 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 351 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 353 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Identifier of the checkbox. Its checked state is set only by
            // __DataBinding__control29.
            @__ctrl.ID = "CacheResultsChkBox";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 354 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Checked state is decided at bind time, depending on the kind of record shown.
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control29);
            
            #line default
            #line hidden
            
            #line 362 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters25 = new object[5];
            __PageInspector_TraceParameters25[0] = @__ctrl;
            __PageInspector_TraceParameters25[2] = 7101;
            __PageInspector_TraceParameters25[3] = 190;
            __PageInspector_TraceParameters25[4] = false;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters25);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Sets the checkbox from the cell's current record. The cast requires the checkbox to sit
        /// inside a GridFormEditCell, like every other editor in this form.
        /// </summary>
        public void @__DataBinding__control29(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.CheckBox Container;
            Container = ((global::System.Web.UI.WebControls.CheckBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell BindingContainer;
            BindingContainer = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(Container.BindingContainer))));
            // For an existing GridRecord, the stored CacheLookup value is converted: true or
            // "True" checks the box, while false, "false" or null clears it, and text such as
            // "yes" throws FormatException. When CurrentRecord is not a GridRecord, including
            // null, the box starts checked.
            Container.Checked = ((BindingContainer.CurrentRecord is global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) ? System.Convert.ToBoolean(this.GetFieldValue("CacheLookup", BindingContainer)) : true);
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control30() {
            
            #line 362 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Closes the last row and the table but leaves the form's div open. ExceptionPanel is
            // added next and so renders inside that div. The div is closed by the literal from
            // __BuildControl__control35.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
                                    </td>
                                </tr>
                            </table>
                            ");
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
            #line default
            #line hidden
            
            #line 362 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 427 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters26 = new object[5];
            __PageInspector_TraceParameters26[0] = @__ctrl;
            __PageInspector_TraceParameters26[2] = 7291;
            __PageInspector_TraceParameters26[3] = 150;
            __PageInspector_TraceParameters26[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters26);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control33() {
            
            #line 427 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Whitespace that opens ExceptionPanel's template, ahead of ExceptionLabel.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
                                    ");
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
            #line default
            #line hidden
            
            #line 427 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 430 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters27 = new object[5];
            __PageInspector_TraceParameters27[0] = @__ctrl;
            __PageInspector_TraceParameters27[2] = 7564;
            __PageInspector_TraceParameters27[3] = 38;
            __PageInspector_TraceParameters27[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters27);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Label @__BuildControlExceptionLabel() {
            // Label for messages shown inside the edit form. It is created through the activator
            // when one is set.
            System.IServiceProvider @__serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::System.Web.UI.WebControls.Label @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(@__serviceProvider.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            // Stores the label in the ExceptionLabel field. This builder runs from
            // ExceptionPanel's template, which itself sits inside the grid's form template. The
            // field therefore stays null until that form is created, and then refers to the most
            // recently created label.
            this.@ExceptionLabel = @__ctrl;
            
            #line 430 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 430 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Skin is applied before ID and Text, so the empty Text below overrides any text the
            // skin supplies.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 432 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.ID = "ExceptionLabel";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 433 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Starts empty, so no message shows until code assigns one. The label still renders as
            // an empty span.
            @__ctrl.Text = "";
            
            #line default
            #line hidden
            
            #line 435 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters28 = new object[5];
            __PageInspector_TraceParameters28[0] = @__ctrl;
            __PageInspector_TraceParameters28[2] = 7602;
            __PageInspector_TraceParameters28[3] = 56;
            __PageInspector_TraceParameters28[4] = false;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters28);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control34() {
            
            #line 435 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Whitespace after ExceptionLabel, closing the panel template's content.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
                                ");
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
            #line default
            #line hidden
            
            #line 435 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 437 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters29 = new object[5];
            __PageInspector_TraceParameters29[0] = @__ctrl;
            __PageInspector_TraceParameters29[2] = 7658;
            __PageInspector_TraceParameters29[3] = 34;
            __PageInspector_TraceParameters29[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters29);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control32(System.Web.UI.Control @__ctrl) {
            // Body of ExceptionPanel's ContentTemplate: whitespace, ExceptionLabel, whitespace,
            // added in that order. It runs each time the panel instantiates its template, not when
            // __BuildControl__control31 assigns it.
            System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control33();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Label @__ctrl2;
            @__ctrl2 = this.@__BuildControlExceptionLabel();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control34();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.UpdatePanel @__BuildControl__control31() {
            // Update panel that wraps ExceptionLabel inside the edit form, created through the
            // activator when one is set.
            System.IServiceProvider @__serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(@__serviceProvider.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            
            #line 437 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            // Wraps __BuildControl__control32 in a CompiledTemplateBuilder. Each InstantiateIn
            // call runs that method again against a fresh container, so every instantiation builds
            // a new ExceptionLabel and repoints the field to it.
            System.Web.UI.ITemplate @__template = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control32));
            @__ctrl.ContentTemplate = @__template;
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 437 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // The panel's ID, used in its client-side identifier and by any code that looks it up.
            @__ctrl.ID = "ExceptionPanel";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 438 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Always makes this panel re-render on every asynchronous postback of the page. A
            // message written to ExceptionLabel therefore shows even when the postback came from a
            // control outside the panel.
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Always;
            
            #line default
            #line hidden
            
            #line 440 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters30 = new object[5];
            __PageInspector_TraceParameters30[0] = @__ctrl;
            __PageInspector_TraceParameters30[2] = 7441;
            __PageInspector_TraceParameters30[3] = 317;
            __PageInspector_TraceParameters30[4] = false;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters30);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control35() {
            
            #line 440 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Closes the form's div, which was opened by the literal from
            // __BuildControl__control8, after ExceptionPanel.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
                        </div>
                        ");
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
            #line default
            #line hidden
            
            #line 440 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 448 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters31 = new object[5];
            __PageInspector_TraceParameters31[0] = @__ctrl;
            __PageInspector_TraceParameters31[2] = 7758;
            __PageInspector_TraceParameters31[3] = 58;
            __PageInspector_TraceParameters31[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters31);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control36() {
            
            #line 448 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Trailing whitespace, the last child of the edit-form template.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
                    ");
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
            #line default
            #line hidden
            
            #line 448 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 450 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters32 = new object[5];
            __PageInspector_TraceParameters32[0] = @__ctrl;
            __PageInspector_TraceParameters32[2] = 7836;
            __PageInspector_TraceParameters32[3] = 22;
            __PageInspector_TraceParameters32[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters32);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control6(System.Web.UI.Control @__ctrl) {
            // Builds the grid's edit form and is the method behind FormModeTemplate. Children are
            // appended strictly in this sequence because the literals carry unbalanced HTML
            // fragments. Each field's row is split across the literal before its input and the one
            // after it. The div and table opened by __BuildControl__control8 are closed only by
            // __BuildControl__control30 and __BuildControl__control35. Reordering or dropping a
            // call leaves rows, cells or the div unclosed.
            System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control7();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.LiteralControl @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control8();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.WebControls.TextBox @__ctrl3;
            // The ID box, the whitespace literal and the ID validator go into the same cell, so
            // the asterisk renders right after the input.
            @__ctrl3 = this.@__BuildControl__control9();
            @__parser.AddParsedSubObject(@__ctrl3);
            System.Web.UI.LiteralControl @__ctrl4;
            @__ctrl4 = this.@__BuildControl__control10();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control11();
            @__parser.AddParsedSubObject(@__ctrl5);
            System.Web.UI.LiteralControl @__ctrl6;
            @__ctrl6 = this.@__BuildControl__control13();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.WebControls.TextBox @__ctrl7;
            @__ctrl7 = this.@__BuildControl__control14();
            @__parser.AddParsedSubObject(@__ctrl7);
            System.Web.UI.LiteralControl @__ctrl8;
            @__ctrl8 = this.@__BuildControl__control15();
            @__parser.AddParsedSubObject(@__ctrl8);
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl9;
            @__ctrl9 = this.@__BuildControl__control16();
            @__parser.AddParsedSubObject(@__ctrl9);
            System.Web.UI.LiteralControl @__ctrl10;
            @__ctrl10 = this.@__BuildControl__control18();
            @__parser.AddParsedSubObject(@__ctrl10);
            global::System.Web.UI.WebControls.DropDownList @__ctrl11;
            // Behaviour list, placed between the literal that opens its row and the literal that
            // opens the Content Type row.
            @__ctrl11 = this.@__BuildControl__control19();
            @__parser.AddParsedSubObject(@__ctrl11);
            System.Web.UI.LiteralControl @__ctrl12;
            @__ctrl12 = this.@__BuildControl__control20();
            @__parser.AddParsedSubObject(@__ctrl12);
            global::System.Web.UI.WebControls.DropDownList @__ctrl13;
            @__ctrl13 = this.@__BuildControl__control21();
            @__parser.AddParsedSubObject(@__ctrl13);
            System.Web.UI.LiteralControl @__ctrl14;
            @__ctrl14 = this.@__BuildControl__control22();
            @__parser.AddParsedSubObject(@__ctrl14);
            global::System.Web.UI.WebControls.TextBox @__ctrl15;
            @__ctrl15 = this.@__BuildControl__control23();
            @__parser.AddParsedSubObject(@__ctrl15);
            System.Web.UI.LiteralControl @__ctrl16;
            @__ctrl16 = this.@__BuildControl__control24();
            @__parser.AddParsedSubObject(@__ctrl16);
            global::Pelrobex.IManWebUI.Controls.HttpHeaderCtl @__ctrl17;
            // The header editor goes into the two-line caption row opened just before it.
            @__ctrl17 = this.@__BuildControl__control25();
            @__parser.AddParsedSubObject(@__ctrl17);
            System.Web.UI.LiteralControl @__ctrl18;
            @__ctrl18 = this.@__BuildControl__control26();
            @__parser.AddParsedSubObject(@__ctrl18);
            global::System.Web.UI.WebControls.TextBox @__ctrl19;
            @__ctrl19 = this.@__BuildControl__control27();
            @__parser.AddParsedSubObject(@__ctrl19);
            System.Web.UI.LiteralControl @__ctrl20;
            @__ctrl20 = this.@__BuildControl__control28();
            @__parser.AddParsedSubObject(@__ctrl20);
            global::System.Web.UI.WebControls.CheckBox @__ctrl21;
            @__ctrl21 = this.@__BuildControl__control29();
            @__parser.AddParsedSubObject(@__ctrl21);
            System.Web.UI.LiteralControl @__ctrl22;
            @__ctrl22 = this.@__BuildControl__control30();
            @__parser.AddParsedSubObject(@__ctrl22);
            System.Web.UI.UpdatePanel @__ctrl23;
            // ExceptionPanel comes after the table's closing literal but before the div closes, so
            // messages appear under the fields within the form.
            @__ctrl23 = this.@__BuildControl__control31();
            @__parser.AddParsedSubObject(@__ctrl23);
            System.Web.UI.LiteralControl @__ctrl24;
            @__ctrl24 = this.@__BuildControl__control35();
            @__parser.AddParsedSubObject(@__ctrl24);
            System.Web.UI.LiteralControl @__ctrl25;
            @__ctrl25 = this.@__BuildControl__control36();
            @__parser.AddParsedSubObject(@__ctrl25);
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control38() {
            // Grid column for field LookupId. Name is the column's key, MappingName the property
            // read from each row, and HeaderText the caption "Lookup Id".
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "LookupId";
            @__ctrl.MappingName = "LookupId";
            @__ctrl.HeaderText = "Lookup Id";
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control39() {
            // Second grid column, for Description. Name, mapping and header are all the same word.
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "Description";
            @__ctrl.MappingName = "Description";
            @__ctrl.HeaderText = "Description";
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control37(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptorCollection @__ctrl) {
            // Adds exactly two columns to the descriptor, LookupId then Description, in that
            // order. The other fields appear only in the edit form.
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control38();
            @__ctrl.Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control39();
            @__ctrl.Add(@__ctrl2);
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings @__BuildControl__control40() {
            // Form settings with RecordOnly edit mode, matching the mode set directly on the
            // descriptor in __BuildControl__control5.
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings();
            @__ctrl.FormEditMode = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.TableEditMode.RecordOnly;
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control5(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableDescriptor @__ctrl) {
            // Points the table's form template at __BuildControl__control6. The form's controls
            // are built only when the grid instantiates this template, not here.
            System.Web.UI.ITemplate @__template = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control6));
            @__ctrl.FormModeTemplate = @__template;
            // Adding, editing and removing records are all enabled on the table, together with the
            // two lines that follow.
            @__ctrl.AllowNew = true;
            @__ctrl.AllowEdit = true;
            @__ctrl.AllowRemove = true;
            // Same edit mode as in EditFormSettings from __BuildControl__control40, so both
            // settings agree.
            @__ctrl.FormEditMode = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.TableEditMode.RecordOnly;
            // The top-level group caption is emptied and then hidden, so no caption row appears
            // above the records.
            @__ctrl.TopLevelGroupOptions.CaptionText = "";
            @__ctrl.TopLevelGroupOptions.ShowCaption = false;
            // Fills the descriptor's Columns collection with the two columns from
            // __BuildControl__control37.
            this.@__BuildControl__control37(@__ctrl.Columns);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control40();
            @__ctrl.EditFormSettings = @__ctrl1;
            // Removing the handler before adding it leaves exactly one subscription, even if this
            // method runs again on the same descriptor. Removing a delegate that was never added
            // is a no-op, so the first run simply adds it once.
            @__ctrl.CurrentRecordContextChange -= new Syncfusion.Grouping.CurrentRecordContextChangeEventHandler(base.Table_CurrentRecordContextChange);
            @__ctrl.CurrentRecordContextChange += new Syncfusion.Grouping.CurrentRecordContextChangeEventHandler(base.Table_CurrentRecordContextChange);
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control44() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            // Separator item. In __BuildControl__control43 it is added first, ahead of New.
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Sep;
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control45() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            // Button of type New on the navigator bar.
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.New;
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control46() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            // Button of type Save.
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Save;
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control47() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            // Button of type View.
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.View;
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control48() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            // Button of type Delete.
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Delete;
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control49() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            // Button of type Options.
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Options;
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control50() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            // Button of type NormalEdit, the last of the bar's items.
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.NormalEdit;
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control43(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItemCollection @__ctrl) {
            // Fills the navigator bar with seven items in display order: separator, New, Save,
            // View, Delete, Options, NormalEdit. The collection is cast to ArrayList in order to
            // call Add. That cast succeeds only because BarItemCollection is an ArrayList; any
            // other collection type would make it throw InvalidCastException.
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control44();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control45();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control46();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl3);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl4;
            @__ctrl4 = this.@__BuildControl__control47();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl4);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control48();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl5);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl6;
            @__ctrl6 = this.@__BuildControl__control49();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl6);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl7;
            @__ctrl7 = this.@__BuildControl__control50();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl7);
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar @__BuildControl__control42() {
            // A single navigator bar whose buttons use the system Control color as their
            // background. Its items are added on the line after next.
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar();
            @__ctrl.ButtonBackColor = System.Drawing.SystemColors.Control;
            this.@__BuildControl__control43(@__ctrl.BarItems);
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control41(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarCollection @__ctrl) {
            // Adds the one navigator bar to the grid's ButtonBars through the same ArrayList cast
            // used for the bar's items.
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control42();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl1);
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__BuildControlWebserviceLookupGrid() {
            // The Syncfusion grouping grid itself, created through the activator when one is set,
            // otherwise constructed directly.
            System.IServiceProvider @__serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl)(@__serviceProvider.GetService(typeof(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl))));
            }
            else {
                @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl();
            }
            // Stores the grid in the inherited WebserviceLookupGrid field as soon as it exists.
            // This builder runs inside GridPanel's template, so the field is set only once that
            // panel instantiates its content.
            this.@WebserviceLookupGrid = @__ctrl;
            
            #line 454 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 454 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Skin first, then the declared grid settings, so the settings below override the
            // theme.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 455 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Callbacks are off, so grid actions use ordinary postbacks. Inside GridPanel these
            // become asynchronous postbacks that GridPanel handles.
            @__ctrl.EnableCallbacks = false;
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 456 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.ID = "WebserviceLookupGrid";
            
            #line 456 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Fixed width of 490 pixels, set as a Unit in pixels.
            @__ctrl.Width = System.Web.UI.WebControls.Unit.Pixel(490);
            
            #line 457 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.DataSourceCachingMode = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode.Connection;
            
            #line 457 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.AutoFormat = "VS 2008";
            
            #line 457 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Hides the area where column headers can be dropped to group rows.
            @__ctrl.ShowGroupDropArea = false;
            
            #line 457 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Double-clicking a row posts the page back.
            @__ctrl.PostBackOnRowDblClick = true;
            
            #line default
            #line hidden
            
            #line 457 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // The table descriptor is configured after the grid's own properties and before the
            // button bars and event hooks.
            this.@__BuildControl__control5(@__ctrl.TableDescriptor);
            
            #line default
            #line hidden
            
            #line 457 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Adds the navigator bar described in __BuildControl__control41 to the grid.
            this.@__BuildControl__control41(@__ctrl.ButtonBars);
            // Each base-class handler below is removed and then added, so a single subscription
            // remains even if this builder runs again. The four hooks are BarButtonItemClicked for
            // bar button clicks, PreRender just before the grid renders, ExceptionRaised for
            // errors the grid reports, and RecordDeleting before a record is removed.
            @__ctrl.BarButtonItemClicked -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(base.WebserviceLookupGrid_BarButtonItemClicked);
            @__ctrl.BarButtonItemClicked += new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(base.WebserviceLookupGrid_BarButtonItemClicked);
            @__ctrl.PreRender -= new System.EventHandler(base.WebserviceLookupGrid_PreRender);
            @__ctrl.PreRender += new System.EventHandler(base.WebserviceLookupGrid_PreRender);
            @__ctrl.ExceptionRaised -= new Syncfusion.Grouping.ExceptionRaisedEventHandler(base.WebserviceLookupGrid_ExceptionRaised);
            @__ctrl.ExceptionRaised += new Syncfusion.Grouping.ExceptionRaisedEventHandler(base.WebserviceLookupGrid_ExceptionRaised);
            @__ctrl.RecordDeleting -= new Syncfusion.Grouping.RecordEventHandler(base.WebserviceLookupGrid_RecordDeleting);
            @__ctrl.RecordDeleting += new Syncfusion.Grouping.RecordEventHandler(base.WebserviceLookupGrid_RecordDeleting);
            
            #line default
            #line hidden
            // Grid trace call. Like every other trace call, it has no effect when the helper was
            // not loaded.
            object[] __PageInspector_TraceParameters43 = new object[5];
            __PageInspector_TraceParameters43[0] = @__ctrl;
            __PageInspector_TraceParameters43[2] = 881;
            __PageInspector_TraceParameters43[3] = 8334;
            __PageInspector_TraceParameters43[4] = false;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters43);
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control51() {
            
            #line 457 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Whitespace after the grid, the last child of GridPanel's template.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
        ");
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
            #line default
            #line hidden
            
            #line 457 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 586 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters33 = new object[5];
            __PageInspector_TraceParameters33[0] = @__ctrl;
            __PageInspector_TraceParameters33[2] = 9215;
            __PageInspector_TraceParameters33[3] = 10;
            __PageInspector_TraceParameters33[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters33);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control3(System.Web.UI.Control @__ctrl) {
            // Body of GridPanel's ContentTemplate: whitespace, the grid, whitespace. It runs each
            // time the panel instantiates its template, and each run creates a fresh grid and
            // reassigns WebserviceLookupGrid.
            System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control4();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl2;
            @__ctrl2 = this.@__BuildControlWebserviceLookupGrid();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control51();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.UpdatePanel @__BuildControlGridPanel() {
            // Update panel that holds the grid, created through the activator when one is set.
            System.IServiceProvider @__serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(@__serviceProvider.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            // Stores the panel in the inherited GridPanel field immediately. Unlike the grid, it
            // therefore exists as soon as __BuildControlTree has run.
            this.@GridPanel = @__ctrl;
            // The grid is built later, when the panel instantiates this template from
            // __BuildControl__control3, not by this assignment.
            System.Web.UI.ITemplate @__template = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control3));
            @__ctrl.ContentTemplate = @__template;
            
            #line 448 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.ID = "GridPanel";
            
            #line 448 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Conditional re-renders this panel only when a postback comes from a control inside
            // it, since child triggers are on by default, or when Update() is called. A postback
            // from elsewhere leaves the grid's previous markup on screen.
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            
            #line default
            #line hidden
            
            #line 596 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters34 = new object[5];
            __PageInspector_TraceParameters34[0] = @__ctrl;
            __PageInspector_TraceParameters34[2] = 768;
            __PageInspector_TraceParameters34[3] = 8499;
            __PageInspector_TraceParameters34[4] = false;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters34);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control52() {
            // Closes the outer div opened by the heading literal from __BuildControl__control2,
            // after GridPanel.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
</div>
");
            
            #line default
            #line hidden
            
            #line 596 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters35 = new object[5];
            __PageInspector_TraceParameters35[0] = @__ctrl;
            __PageInspector_TraceParameters35[2] = 9267;
            __PageInspector_TraceParameters35[3] = 10;
            __PageInspector_TraceParameters35[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters35);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control54() {
            
            #line 597 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Whitespace that opens OuterExceptionPanel's template, ahead of OuterExceptionLabel.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
        ");
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
            #line default
            #line hidden
            
            #line 597 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 626 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters36 = new object[5];
            __PageInspector_TraceParameters36[0] = @__ctrl;
            __PageInspector_TraceParameters36[2] = 9377;
            __PageInspector_TraceParameters36[3] = 10;
            __PageInspector_TraceParameters36[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters36);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Label @__BuildControlOuterExceptionLabel() {
            // Label for messages shown outside the grid, created through the activator when one is
            // set.
            System.IServiceProvider @__serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::System.Web.UI.WebControls.Label @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(@__serviceProvider.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            // Stored in the inherited OuterExceptionLabel field. It is built from
            // OuterExceptionPanel's template, which is not nested in the grid, so it exists on
            // every request, unlike ExceptionLabel.
            this.@OuterExceptionLabel = @__ctrl;
            
            #line 626 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 626 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 628 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.ID = "OuterExceptionLabel";
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 629 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Starts empty. The label renders as an empty span until code assigns a message.
            @__ctrl.Text = "";
            
            #line default
            #line hidden
            
            #line 631 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters37 = new object[5];
            __PageInspector_TraceParameters37[0] = @__ctrl;
            __PageInspector_TraceParameters37[2] = 9387;
            __PageInspector_TraceParameters37[3] = 61;
            __PageInspector_TraceParameters37[4] = false;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters37);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control55() {
            
            #line 631 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Whitespace after OuterExceptionLabel.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
    ");
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
            #line default
            #line hidden
            
            #line 631 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            
            #line 633 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters38 = new object[5];
            __PageInspector_TraceParameters38[0] = @__ctrl;
            __PageInspector_TraceParameters38[2] = 9448;
            __PageInspector_TraceParameters38[3] = 6;
            __PageInspector_TraceParameters38[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters38);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control53(System.Web.UI.Control @__ctrl) {
            // Body of OuterExceptionPanel's template: whitespace, OuterExceptionLabel, whitespace,
            // in that order.
            System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control54();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Label @__ctrl2;
            @__ctrl2 = this.@__BuildControlOuterExceptionLabel();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control55();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.UpdatePanel @__BuildControlOuterExceptionPanel() {
            // Update panel around the outer exception label, created through the activator when
            // one is set.
            System.IServiceProvider @__serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(@__serviceProvider.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            // Stored in the inherited OuterExceptionPanel field as soon as the panel is created.
            this.@OuterExceptionPanel = @__ctrl;
            // The label inside is built when this template is instantiated, through
            // __BuildControl__control53.
            System.Web.UI.ITemplate @__template = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control53));
            @__ctrl.ContentTemplate = @__template;
            
            #line 617 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl.ID = "OuterExceptionPanel";
            
            #line 617 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // Always re-renders on every asynchronous postback. An outer message set during a grid
            // postback therefore shows even though GridPanel and this panel are separate.
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Always;
            
            #line default
            #line hidden
            
            #line 618 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters39 = new object[5];
            __PageInspector_TraceParameters39[0] = @__ctrl;
            __PageInspector_TraceParameters39[2] = 9277;
            __PageInspector_TraceParameters39[3] = 215;
            __PageInspector_TraceParameters39[4] = false;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters39);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control56() {
            // Opens a div that wraps the nested ExceptionDisplayHandler control. It is closed by
            // the literal from __BuildControl__control57.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
<div>
    ");
            
            #line default
            #line hidden
            
            #line 636 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters40 = new object[5];
            __PageInspector_TraceParameters40[0] = @__ctrl;
            __PageInspector_TraceParameters40[2] = 9492;
            __PageInspector_TraceParameters40[3] = 13;
            __PageInspector_TraceParameters40[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters40);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private ASP.setup_exceptiondisplayhandler_ascx @__BuildControlExceptionDisplayHandler() {
            // Nested user control of type setup_exceptiondisplayhandler_ascx, created through the
            // activator when one is set.
            System.IServiceProvider @__serviceProvider = ((System.IServiceProvider)(global::System.Web.HttpRuntime.WebObjectActivator));
            ASP.setup_exceptiondisplayhandler_ascx @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((ASP.setup_exceptiondisplayhandler_ascx)(@__serviceProvider.GetService(typeof(ASP.setup_exceptiondisplayhandler_ascx))));
            }
            else {
                @__ctrl = new ASP.setup_exceptiondisplayhandler_ascx();
            }
            // Stored in the inherited ExceptionDisplayHandler field before it is initialised.
            this.@ExceptionDisplayHandler = @__ctrl;
            // InitializeAsUserControl ties the nested control to this page and runs its own tree
            // building. Its children therefore exist before it is added below.
            @__ctrl.InitializeAsUserControl(this.Page);
            
            #line 641 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // The ID is set after initialisation, because the nested control's tree does not
            // depend on it.
            @__ctrl.ID = "ExceptionDisplayHandler";
            
            #line default
            #line hidden
            
            #line 643 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters41 = new object[5];
            __PageInspector_TraceParameters41[0] = @__ctrl;
            __PageInspector_TraceParameters41[2] = 9505;
            __PageInspector_TraceParameters41[3] = 97;
            __PageInspector_TraceParameters41[4] = false;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters41);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Build Control Tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control57() {
            // Closes the div around ExceptionDisplayHandler. It is the last child of this control.
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl(@"
</div>
");
            
            #line default
            #line hidden
            
            #line 643 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            object[] __PageInspector_TraceParameters42 = new object[5];
            __PageInspector_TraceParameters42[0] = @__ctrl;
            __PageInspector_TraceParameters42[2] = 9602;
            __PageInspector_TraceParameters42[3] = 10;
            __PageInspector_TraceParameters42[4] = true;
            __PageInspector_SetTraceData(__PageInspector_TraceParameters42);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds the seven top-level children in render order: heading literal, GridPanel, closing
        /// div, OuterExceptionPanel, opening div, ExceptionDisplayHandler and closing div. The
        /// GridPanel, OuterExceptionPanel and ExceptionDisplayHandler fields are set while this
        /// runs. The grid and the two labels appear only once the panels instantiate their
        /// templates.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(setup_webservicelookup_ascx @__ctrl) {
            // The parameter is this same instance. The IParserAccessor cast reaches
            // AddParsedSubObject, which appends each child to Controls in the order of the calls
            // below.
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            System.Web.UI.LiteralControl @__ctrl1;
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 79 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl1 = this.@__BuildControl__control2();
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.UpdatePanel @__ctrl2;
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 446 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // GridPanel sits between the heading literal and the closing div, so the grid renders
            // inside the outer div.
            @__ctrl2 = this.@__BuildControlGridPanel();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3;
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 459 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl3 = this.@__BuildControl__control52();
            @__parser.AddParsedSubObject(@__ctrl3);
            System.Web.UI.UpdatePanel @__ctrl4;
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 609 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            // OuterExceptionPanel follows the closed outer div, so outer messages render below the
            // grid section.
            @__ctrl4 = this.@__BuildControlOuterExceptionPanel();
            @__parser.AddParsedSubObject(@__ctrl4);
            System.Web.UI.LiteralControl @__ctrl5;
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 634 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl5 = this.@__BuildControl__control56();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::ASP.setup_exceptiondisplayhandler_ascx @__ctrl6;
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 640 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl6 = this.@__BuildControlExceptionDisplayHandler();
            @__parser.AddParsedSubObject(@__ctrl6);
            System.Web.UI.LiteralControl @__ctrl7;
            
            #line 1 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            
#line default
#line hidden
            
#line 645 "/DedicatedResources/Company/Pelrobex/IMan/2024_2/Code/IMan-Web/Setup/WebserviceLookup.ascx"
            @__ctrl7 = this.@__BuildControl__control57();
            @__parser.AddParsedSubObject(@__ctrl7);
        }
        
        /// <summary>
        /// The tree is built in FrameworkInitialize, which the framework calls before Init. The
        /// panels, nested control and literals are therefore in place before any lifecycle handler
        /// of the base class runs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            // Base initialisation runs first, then __BuildControlTree adds the children to this
            // same instance.
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
        }
    }
}

#pragma warning restore 1591
