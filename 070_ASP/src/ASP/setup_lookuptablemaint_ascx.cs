/*
 * Builds the child-control tree of a lookup-table maintenance user control: a heading, an
 * UpdatePanel holding a drop-down and a paged grid, two SqlDataSource controls and a nested
 * error-display control. FrameworkInitialize calls __BuildControlTree, which adds the built
 * children one after another in render order. Builders for UpdatePanel contents and for the grid's
 * form only register template callbacks, so the controls inside them are created later, whenever a
 * template is instantiated. The grid edits the LOOKUP table through LookupDS, which finds a row by
 * LOOKUPID and LKUPKEY. Each built control is also handed to __PageInspector_SetTraceData, which
 * passes it on only when an optional tracing helper loads.
 */
namespace ASP {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Web;
    using System.Web.DynamicData;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    
    
    /// <summary>
    /// Root class of the user control. It declares only ExceptionLabel itself.
    /// LookupTablesDropDown, LookupGrid, GridPanel, LookupTableDS, LookupDS and
    /// ExceptionDisplayHandler, along with AllowedJobs, GetFieldValue, GetLookupResultLabel and the
    /// two event handlers it subscribes, must therefore come from its base class, because this
    /// class is not partial and does not declare them. The builders here only create, configure and
    /// attach controls. What data appears, and what happens on selection or load, depends on those
    /// inherited members.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class setup_lookuptablemaint_ascx : Pelrobex.IManWebUI.Setup.LookupTableMaint {
        
        /// <summary>
        /// Declared here rather than inherited. It stays null until ExceptionPanel instantiates its
        /// content template, because only __BuildControlExceptionLabel assigns it and that method
        /// runs only from the template callback __BuildControl__control63. Each later instantiation
        /// replaces the reference with the newly built label. Code that writes an error message
        /// into it before the grid has built its form would dereference null.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label ExceptionLabel;
        
        private static bool @__initialized;
        
        /// <summary>
        /// Setting AppRelativeVirtualPath ties the control to the virtual path
        /// ~/Setup/LookupTableMaint.ascx. Relative URLs and theme resources inside the control then
        /// resolve against the Setup folder instead of against whichever page hosts the control.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public setup_lookuptablemaint_ascx() {
            this.AppRelativeVirtualPath = "~/Setup/LookupTableMaint.ascx";
            if ((global::ASP.setup_lookuptablemaint_ascx.@__initialized == false)) {
                global::ASP.setup_lookuptablemaint_ascx.@__initialized = true;
            }
        }
        
        /// <summary>
        /// Gives typed access to the request's profile by casting Context.Profile to ProfileCommon.
        /// A null profile passes through the cast as null. A profile object of any other type makes
        /// the cast throw InvalidCastException. Context is only available while the control runs
        /// inside a request.
        /// </summary>
        protected ProfileCommon Profile {
            get {
                return ((ProfileCommon)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Typed access to the application object, cast to global_asax. The cast throws
        /// InvalidCastException if the running application instance is of a different class, and it
        /// works only while a request context exists.
        /// </summary>
        protected global_asax ApplicationInstance {
            get {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Opening markup of the whole control: it starts the outer div and writes the heading. The
        /// div is closed by the literal from __BuildControl__control139, which also opens a second
        /// div that __BuildControl__control140 closes. An edit to any one of these three literals
        /// must keep the tags balanced across all of them.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control2() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n<div>\r\n    <h3>\r\n        Lookup Table Maintenance\r\n    </h3>\r\n    ");
            #line 8 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            // Hands the new control and four fixed values to the tracing helper unchanged. When
            // the helper could not be loaded, this call does nothing, so building and rendering do
            // not depend on it.
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        491,
                        68,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Looks up the helper type by its assembly-qualified name with throwOnError set to false,
        /// so a missing assembly gives null instead of an exception, and the ?. operator then
        /// returns null for the method as well. A type that has no public method with this name
        /// also yields null. GetMethod throws AmbiguousMatchException if the type has more than one
        /// overload with that name.
        /// </summary>
        private static MethodInfo __PageInspector_LoadHelper(string helperName) {
            Type helpers = Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", throwOnError: false);
            return helpers?.GetMethod(helperName);
        }
        
        /// <summary>
        /// Invokes the cached static helper, using the array as its argument list. A null target is
        /// what a static method needs. When the cached method is null the call is skipped. An
        /// exception thrown inside the helper comes out of Invoke as TargetInvocationException, and
        /// this method does not catch it.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters) {
            if(__PageInspector_SetTraceDataMethod != null) {
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        /// <summary>
        /// Resolved once, by the static field initializer, when the type is first used. The
        /// reflection lookup is therefore not repeated for every control or request. A null result
        /// turns tracing off for the rest of the application domain's life.
        /// </summary>
        private static MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
        
        /// <summary>
        /// Leading whitespace in GridPanel's content template, added before the drop-down by
        /// __BuildControl__control3. It renders only as source indentation.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control4() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n            ");
            // Setting TemplateControl makes this user control the owning template of the literal,
            // even though its parent will be the UpdatePanel's content container. That is what
            // relative URL resolution inside the template uses.
            @__ctrl.TemplateControl = this;
            #line 16 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        658,
                        14,
                        true});
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList __BuildControlLookupTablesDropDown() {
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            // When the application has registered an object activator, each control built this way
            // is obtained from it, so a dependency-injection container can supply or wrap the
            // instance. Otherwise a plain constructor call is used. The cast requires the
            // activator to return the requested type or a subclass, and throws
            // InvalidCastException otherwise. The same two-way creation appears in every control
            // builder below that does not construct a literal or a grid item directly.
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            // The inherited drop-down field is assigned only when GridPanel instantiates its
            // content template. Before that point, including during construction, the field is
            // null.
            this.LookupTablesDropDown = @__ctrl;
            @__ctrl.TemplateControl = this;
            // Applies the page theme's stylesheet skin for DropDownList before the ID and binding
            // fields are set. Property values set explicitly afterwards take precedence over skin
            // values for the same properties.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            // The ID is unique within this user control's naming container. UpdatePanel is not a
            // naming container, so FindControl on the user control can reach the drop-down by this
            // ID once it exists.
            @__ctrl.ID = "LookupTablesDropDown";
            // Each item that AllowedJobs supplies must expose members named text and value. If
            // either is missing, DataBind throws an HttpException naming the missing property. For
            // a row whose text is Jobs and whose value is 7, the list shows Jobs and posts back 7
            // as SelectedValue.
            @__ctrl.DataTextField = "text";
            @__ctrl.DataValueField = "value";
            // A change of selection submits the form at once. The drop-down sits inside GridPanel,
            // whose children act as triggers by default, so that submission goes out as an
            // asynchronous postback and refreshes only GridPanel's region.
            @__ctrl.AutoPostBack = true;
            // Subscribes the handler that assigns the data source. The assignment therefore
            // happens only when DataBind runs on the drop-down or on one of its ancestors, not
            // merely because the control was created. Without a DataBind call the list stays
            // empty, or keeps the items restored from view state.
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingLookupTablesDropDown);
            #line 17 "..\..\LookupTableMaint.ascx"
            // Removing the delegate before adding it leaves exactly one subscription of
            // LookupTablesDropDown_SelectedIndexChanged on this instance. Because the control is
            // new, the removal has nothing to remove, and the net effect is a single handler per
            // selection change.
            @__ctrl.SelectedIndexChanged -= new System.EventHandler(this.LookupTablesDropDown_SelectedIndexChanged);
            @__ctrl.SelectedIndexChanged += new System.EventHandler(this.LookupTablesDropDown_SelectedIndexChanged);
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        672,
                        243,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// Handles the drop-down's own DataBinding event, so sender is the drop-down and the cast
        /// cannot fail for this subscription. ListControl raises DataBinding before it reads its
        /// data source, so setting DataSource here is in time for the same binding pass. The items
        /// are rebuilt from AllowedJobs on each DataBind, which means the list always reflects the
        /// most recent call, not the first request.
        /// </summary>
        public void __DataBindingLookupTablesDropDown(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.DropDownList target;
            target = ((global::System.Web.UI.WebControls.DropDownList)(sender));
            System.Web.UI.Control Container;
            Container = ((System.Web.UI.Control)(target.BindingContainer));
            #line 17 "..\..\LookupTableMaint.ascx"
            target.DataSource = this.AllowedJobs();
            
            #line default
            #line hidden
        }
        
        /// <summary>
        /// Whitespace between the drop-down and the grid in GridPanel's template. It affects only
        /// the spacing in the rendered HTML.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control5() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n            ");
            @__ctrl.TemplateControl = this;
            #line 18 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        915,
                        14,
                        true});
            return @__ctrl;
        }
        /// <summary>
        /// First child of the grid's form-mode template: indentation before the form's markup.
        /// __BuildControl__control7 creates a fresh instance of this and of every other form child
        /// each time the grid instantiates that template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control8() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        ");
            @__ctrl.TemplateControl = this;
            #line 29 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        1497,
                        26,
                        true});
            return @__ctrl;
        }
        /// <summary>
        /// Opens the form's layout table. It writes an empty header row with a fields column and a
        /// values column, then the first data row, whose label cell reads ID and whose value cell
        /// is left open. The ID text box and its validator, built next, render inside that open
        /// cell, and __BuildControl__control14 closes it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control9() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        <div>\r\n                            <table class=\"setuptable\">\r\n  " +
                    "                              <tr>\r\n                                    <th scope=\"col\"" +
                    " class=\"fields\">\r\n                                    </th>\r\n                         " +
                    "           <th scope=\"row\" class=\"values\">\r\n                                    </th>" +
                    "\r\n                                </tr>\r\n                                <tr>\r\n           " +
                    "                         <td>\r\n                                        ID:\r\n            " +
                    "                        </td>\r\n                                    <td>\r\n                 " +
                    "                       ");
            @__ctrl.TemplateControl = this;
            #line 34 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        1556,
                        640,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the ID text box of the edit form. It is not stored in any field, so code that
        /// needs it must find it by the ID LookupKeyTextBox inside the instantiated form. A
        /// separate copy exists for each instantiation.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox __BuildControl__control10() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            // The validator built in __BuildControl__control12 refers to this control by the
            // string LookupKeyTextBox. Renaming one without the other makes that validator throw
            // an HttpException when it looks up its target.
            @__ctrl.ID = "LookupKeyTextBox";
            @__ctrl.CssClass = "textfield small";
            // Subscribes the handler that fills the box and decides whether it is editable. Both
            // happen only when the form container is data-bound.
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBinding__control10);
            #line 39 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        2196,
                        242,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// Runs when the form template's controls are data-bound. The binding container is cast to
        /// the grid's form edit cell, so this handler works only while the text box lives inside
        /// such a cell. Bound inside any other container, the cast throws InvalidCastException.
        /// </summary>
        public void __DataBinding__control10(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox target;
            target = ((global::System.Web.UI.WebControls.TextBox)(sender));
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            #line 39 "..\..\LookupTableMaint.ascx"
            // GetFieldValue reads LKUPKEY for the record in the cell. Convert.ToString turns a
            // null or DBNull result into an empty string, so the box then shows empty text instead
            // of throwing.
            target.Text = System.Convert.ToString(this.GetFieldValue("LKUPKEY", Container), System.Globalization.CultureInfo.CurrentCulture);;
            #line 39 "..\..\LookupTableMaint.ascx"
            // The key box is enabled only when the cell's current record is not a GridRecord, and
            // that includes a null record. When an existing row is edited and CurrentRecord is a
            // GridRecord, the box is disabled and LKUPKEY stays fixed. This matters because the
            // update and delete statements of LookupDS find the row by LOOKUPID and LKUPKEY
            // together. For any other kind of record the key can be typed in.
            target.Enabled = (Container.CurrentRecord is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) != true;
            #line default
            #line hidden
        }
        
        /// <summary>
        /// Whitespace between the ID text box and its validator in the same table cell.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control11() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                        ");
            @__ctrl.TemplateControl = this;
            #line 40 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        2438,
                        42,
                        true});
            return @__ctrl;
        }
        /// <summary>
        /// Star text for the ID validator. When a literal is added to a validator as a parsed
        /// child, it sets the validator's Text property, so this star is what appears next to the
        /// box when the check fails. ErrorMessage is used elsewhere, for example by a validation
        /// summary.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control13() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("*");
            #line 41 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        2788,
                        1,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the required-field check for the ID box. It sits inside the form template, so
        /// each template instance gets its own validator, and the lookup of its target happens
        /// within that instance's naming container.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.RequiredFieldValidator __BuildControl__control12() {
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.RequiredFieldValidator)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.RequiredFieldValidator))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.RequiredFieldValidator();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "MailIdFldValidator";
            @__ctrl.ControlToValidate = "LookupKeyTextBox";
            // Dynamic display reserves no space in the layout while the value is valid and inserts
            // the star only when the check fails, so the cell keeps no empty gap.
            @__ctrl.Display = System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            // ErrorMessage and ToolTip carry the same wording. The tooltip shows when the pointer
            // rests on the star, and the error message feeds any ValidationSummary set to the same
            // group.
            @__ctrl.ErrorMessage = "An ID is required.";
            @__ctrl.ToolTip = "An ID is required.";
            // The check is selected by group. A postback from a control whose ValidationGroup is
            // RequiredFields, or a call to Page.Validate("RequiredFields"), runs it. A control
            // that validates a different group skips it. Page.IsValid then reports the result.
            @__ctrl.ValidationGroup = "RequiredFields";
            #line 40 "..\..\LookupTableMaint.ascx"
            System.Web.UI.LiteralControl __parsedTemplateControl;
            __parsedTemplateControl = this.__BuildControl__control13();
            
            #line default
            #line hidden
            ((System.Web.UI.IParserAccessor)(@__ctrl)).AddParsedSubObject(__parsedTemplateControl);
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        2480,
                        338,
                        false});
            return @__ctrl;
        }
        /// <summary>
        /// Closes the ID value cell and its row, then opens the Description row and leaves its
        /// value cell open for the description text box. No validator follows the description, so
        /// that cell holds only the box.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control14() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </" +
                    "tr>\r\n                                <tr>\r\n                                " +
                    "    <td>\r\n                                        Description:\r\n           " +
                    "                         </td>\r\n                                    <td>\r\n " +
                    "                                       ");
            @__ctrl.TemplateControl = this;
            #line 47 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        2818,
                        343,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the description text box. No validator checks it, so it may be left empty. The
        /// LKUPDESC insert and update parameters keep an empty string as an empty string instead of
        /// turning it into NULL.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox __BuildControl__control15() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LookupDescTextBox";
            @__ctrl.CssClass = "textfield large";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBinding__control15);
            #line 49 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        3161,
                        130,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills the description box from the LKUPDESC field of the cell's record, with null or
        /// DBNull shown as empty text. Unlike the key box, it has no Enabled rule, so the
        /// description stays editable for every kind of record.
        /// </summary>
        public void __DataBinding__control15(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox target;
            target = ((global::System.Web.UI.WebControls.TextBox)(sender));
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            #line 49 "..\..\LookupTableMaint.ascx"
            target.Text = System.Convert.ToString(this.GetFieldValue("LKUPDESC", Container), System.Globalization.CultureInfo.CurrentCulture);;
            #line default
            #line hidden
        }
        
        /// <summary>
        /// Builds the label of the Lookup Result row. A DataBoundLiteralControl renders static
        /// string 0, then bound string 0, then static string 1, as one piece of text without a
        /// server tag of its own.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.DataBoundLiteralControl __BuildControl__control16() {
            global::System.Web.UI.DataBoundLiteralControl @__ctrl;
            // The arguments set the counts: two static strings and one data-bound string. The
            // indexes passed to SetStaticString and SetDataBoundString must stay below these
            // counts, or an IndexOutOfRangeException follows.
            @__ctrl = new global::System.Web.UI.DataBoundLiteralControl(2, 1);
            @__ctrl.TemplateControl = this;
            // Static string 0 closes the Description row and opens the label cell of the next row.
            // The bound label text is written right after it.
            @__ctrl.SetStaticString(0, "\r\n                                    </td>\r\n                                </" +
                    "tr>\r\n                                <tr>\r\n                                " +
                    "    <td>\r\n                                        ");
            // Static string 1 puts a colon after the label and opens the value cell. If the label
            // text were Result, the row would read Result: followed by the result box.
            @__ctrl.SetStaticString(1, ":\r\n                                    </td>\r\n                                    <td" +
                    ">\r\n                                        ");
            // The bound slot is filled only during data binding. Before that it renders nothing,
            // so the row shows just the colon.
            @__ctrl.DataBinding += new  EventHandler(this.__DataBind__control16);
            #line 55 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        3291,
                        231,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills the single bound slot with GetLookupResultLabel converted to a string, and a null
        /// result gives an empty label. The call receives no argument from the cell, so the label
        /// does not vary with the record being edited.
        /// </summary>
        public void __DataBind__control16(object sender, System.EventArgs e) {
            System.Web.UI.DataBoundLiteralControl target;
            target = ((System.Web.UI.DataBoundLiteralControl)(sender));
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            #line 55 "..\..\LookupTableMaint.ascx"
            target.SetDataBoundString(0, System.Convert.ToString(this.GetLookupResultLabel(), System.Globalization.CultureInfo.CurrentCulture));
            #line default
            #line hidden
        }
        
        /// <summary>
        /// Creates the Lookup Result text box in the row opened by the label above. A whitespace
        /// literal and a required-field validator follow it in the same cell. Like the other form
        /// boxes, it has no field of its own and must be found by ID.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox __BuildControl__control17() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LookupResultTextBox";
            @__ctrl.CssClass = "textfield large";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBinding__control17);
            #line 55 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        3650,
                        134,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// Shows the record's LKUPRESULT value, with null or DBNull turned into empty text. If that
        /// empty text were submitted unchanged, a validation of the RequiredFields group would
        /// fail, since its validator rejects empty input.
        /// </summary>
        public void __DataBinding__control17(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox target;
            target = ((global::System.Web.UI.WebControls.TextBox)(sender));
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(target.BindingContainer));
            #line 55 "..\..\LookupTableMaint.ascx"
            target.Text = System.Convert.ToString(this.GetFieldValue("LKUPRESULT", Container), System.Globalization.CultureInfo.CurrentCulture);;
            #line default
            #line hidden
        }
        
        /// <summary>
        /// Whitespace between the result box and its validator.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control18() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                        ");
            @__ctrl.TemplateControl = this;
            #line 56 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        3784,
                        42,
                        true});
            return @__ctrl;
        }
        /// <summary>
        /// Star for the result validator. Like the ID validator's star, it becomes the validator's
        /// Text once added as a parsed child.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control20() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("*");
            #line 58 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        4143,
                        1,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the required-field check for the Lookup Result box, with the same group and
        /// display mode as the ID check. A single validation of RequiredFields covers both boxes,
        /// and either one left empty makes Page.IsValid false.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.RequiredFieldValidator __BuildControl__control19() {
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.RequiredFieldValidator)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.RequiredFieldValidator))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.RequiredFieldValidator();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "RequiredFieldValidator1";
            // This validator targets LookupResultTextBox, in the same "RequiredFields" group.
            @__ctrl.ControlToValidate = "LookupResultTextBox";
            @__ctrl.Display = System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            // The wording differs from the ID check, so a summary shows which of the two fields is
            // empty.
            @__ctrl.ErrorMessage = "A value is required.";
            @__ctrl.ToolTip = "A value is required.";
            @__ctrl.ValidationGroup = "RequiredFields";
            global::System.Web.UI.LiteralControl __parsedTemplateControl;
            __parsedTemplateControl = this.__BuildControl__control20();
            #line default
            #line hidden
            ((System.Web.UI.IParserAccessor)(@__ctrl)).AddParsedSubObject(__parsedTemplateControl);
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        3826,
                        347,
                        false});
            return @__ctrl;
        }
        /// <summary>
        /// Closes the Lookup Result row. Next come twenty placeholders placed directly inside the
        /// table between rows. The table itself is closed by __BuildControl__control61.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control21() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </" +
                    "tr>\r\n                                ");
            @__ctrl.TemplateControl = this;
            #line 60 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        4173,
                        116,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates DynamicFld01Placeholder, the first of twenty empty slots. A PlaceHolder renders
        /// only its children, and none are added here, so it produces no HTML unless other code
        /// adds controls to it. The slot sits inside the table between rows, so anything added to
        /// it has to render complete tr elements to keep the table valid.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControl__control22() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.PlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            }
            @__ctrl.TemplateControl = this;
            // The slot IDs share their numbering, 01 to 20, with the FLD01 to FLD20 columns that
            // LookupDS reads and writes. Nothing in this class connects a slot to a column.
            @__ctrl.ID = "DynamicFld01Placeholder";
            #line 80 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        4289,
                        79,
                        false});
            return @__ctrl;
        }
        /// <summary>
        /// Indentation between the first and second slots. This and the other whitespace literals
        /// between slots only shape the rendered source, and each one sits between table rows.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control23() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            #line 86 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        4368,
                        34,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Second slot, DynamicFld02Placeholder. Unlike the text boxes, the placeholder builders
        /// apply no stylesheet skin and attach no data binding, so the slot stays empty until
        /// something is added from outside.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControl__control24() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.PlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "DynamicFld02Placeholder";
            #line 88 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        4402,
                        79,
                        false});
            return @__ctrl;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control25() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            #line 94 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        4481,
                        34,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Third slot. The order in which __BuildControl__control7 adds the slots fixes their order
        /// in the table, so anything placed in DynamicFld03Placeholder renders after slot 02 and
        /// before slot 04.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControl__control26() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.PlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "DynamicFld03Placeholder";
            #line 96 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        4515,
                        79,
                        false});
            return @__ctrl;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control27() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            #line 102 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        4594,
                        34,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Fourth slot, DynamicFld04Placeholder. Each instantiation of the form template creates a
        /// new instance, so controls added to an earlier instance are not carried over to the
        /// current form's instance.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControl__control28() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.PlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "DynamicFld04Placeholder";
            #line 104 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        4628,
                        79,
                        false});
            return @__ctrl;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control29() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            #line 110 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        4707,
                        34,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Fifth slot. It is not assigned to a field, so reaching it takes a FindControl call for
        /// DynamicFld05Placeholder on the container that holds the instantiated form.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControl__control30() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.PlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "DynamicFld05Placeholder";
            #line 112 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        4741,
                        79,
                        false});
            return @__ctrl;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control31() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            #line 118 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        4820,
                        34,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Sixth slot. Setting Visible to false on a PlaceHolder hides every control added to it,
        /// so one slot can be switched off as a unit.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControl__control32() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.PlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "DynamicFld06Placeholder";
            #line 120 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        4854,
                        79,
                        false});
            return @__ctrl;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control33() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            #line 126 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        4933,
                        34,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Seventh slot, DynamicFld07Placeholder. Its TemplateControl is this user control, as for
        /// the other form children, so relative URLs in controls added beneath it resolve against
        /// the Setup folder.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControl__control34() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.PlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "DynamicFld07Placeholder";
            #line 128 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        4967,
                        79,
                        false});
            return @__ctrl;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control35() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            #line 134 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        5046,
                        34,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Eighth slot. Controls added to it need IDs that are unique within their naming
        /// container; duplicates make FindControl in that container throw an HttpException.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControl__control36() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.PlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "DynamicFld08Placeholder";
            #line 136 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        5080,
                        79,
                        false});
            return @__ctrl;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control37() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            #line 142 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        5159,
                        34,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Ninth slot, DynamicFld09Placeholder, between slots 08 and 10. It has the same empty,
        /// tagless behaviour as the others.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControl__control38() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.PlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "DynamicFld09Placeholder";
            #line 144 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        5193,
                        79,
                        false});
            return @__ctrl;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control39() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            #line 150 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        5272,
                        34,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Tenth slot, the middle of the twenty. Like every slot, it may come from the registered
        /// object activator instead of a plain constructor.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControl__control40() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.PlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "DynamicFld10Placeholder";
            #line 152 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        5306,
                        79,
                        false});
            return @__ctrl;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control41() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            #line 158 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        5385,
                        34,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Eleventh slot, DynamicFld11Placeholder. A PlaceHolder emits no wrapper tag, so any id or
        /// CSS hook must belong to the controls added into it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControl__control42() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.PlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "DynamicFld11Placeholder";
            #line 160 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        5419,
                        79,
                        false});
            return @__ctrl;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control43() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            #line 166 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        5498,
                        34,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Twelfth slot. It is built and added in the same pass as the text boxes, so controls put
        /// into it later join a form whose other children already exist.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControl__control44() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.PlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "DynamicFld12Placeholder";
            #line 168 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        5532,
                        79,
                        false});
            return @__ctrl;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control45() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            #line 174 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        5611,
                        34,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Thirteenth slot, DynamicFld13Placeholder, placed after slot 12 in the table.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControl__control46() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.PlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "DynamicFld13Placeholder";
            #line 176 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        5645,
                        79,
                        false});
            return @__ctrl;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control47() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            #line 182 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        5724,
                        34,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Fourteenth slot. Like the others, it is a direct child of the form container, not nested
        /// in a table row, so rows added to it become siblings of the static rows.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControl__control48() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.PlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "DynamicFld14Placeholder";
            #line 184 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        5758,
                        79,
                        false});
            return @__ctrl;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control49() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            #line 190 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        5837,
                        34,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Fifteenth slot, DynamicFld15Placeholder. It renders nothing while it is empty.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControl__control50() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.PlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "DynamicFld15Placeholder";
            #line 192 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        5871,
                        79,
                        false});
            return @__ctrl;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control51() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            #line 198 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        5950,
                        34,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Sixteenth slot. As with every slot, its ID matches only the FLD16 naming of LookupDS's
        /// columns; no binding between them is set up here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControl__control52() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.PlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "DynamicFld16Placeholder";
            #line 200 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        5984,
                        79,
                        false});
            return @__ctrl;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control53() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            #line 206 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        6063,
                        34,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Seventeenth slot, DynamicFld17Placeholder, built the same way as the rest.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControl__control54() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.PlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "DynamicFld17Placeholder";
            #line 208 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        6097,
                        79,
                        false});
            return @__ctrl;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control55() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            #line 214 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        6176,
                        34,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Eighteenth slot. A fresh instance exists per form instantiation, so per-record content
        /// has to be added to the instance of the form currently shown.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControl__control56() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.PlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "DynamicFld18Placeholder";
            #line 216 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        6210,
                        79,
                        false});
            return @__ctrl;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control57() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            #line 222 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        6289,
                        34,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Nineteenth slot, DynamicFld19Placeholder, the second to last before the table closes.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControl__control58() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.PlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "DynamicFld19Placeholder";
            #line 224 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        6323,
                        79,
                        false});
            return @__ctrl;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control59() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            #line 230 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        6402,
                        34,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Twentieth and last slot. Only the table's closing tag and ExceptionPanel follow it in
        /// the form.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControl__control60() {
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.PlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "DynamicFld20Placeholder";
            #line 232 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        6436,
                        79,
                        false});
            return @__ctrl;
        }
        /// <summary>
        /// Closes the layout table after the last slot and indents ExceptionPanel, which follows
        /// inside the same div. The panel therefore renders below the table but still within the
        /// grid's form.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control61() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </table>\r\n                            ");
            @__ctrl.TemplateControl = this;
            #line 236 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        6515,
                        68,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Content template of ExceptionPanel: indentation, the error label, then more indentation.
        /// The UpdatePanel calls this through its CompiledTemplateBuilder when it creates its
        /// contents, passing its content container as __ctrl. That is the moment ExceptionLabel is
        /// created and assigned, and it happens again for each new instance of the edit form.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control63(global::System.Web.UI.Control __ctrl) {
            global::System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = this.__BuildControl__control64();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl1);
            global::System.Web.UI.WebControls.Label __ctrl2;
            __ctrl2 = this.__BuildControlExceptionLabel();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl2);
            global::System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = this.__BuildControl__control65();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl3);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control64() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    ");
            @__ctrl.TemplateControl = this;
            #line 243 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        6706,
                        38,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the label that shows error text in the edit form and stores it in the
        /// ExceptionLabel field. Each new form instance overwrites the field, so the field always
        /// points at the label of the most recently built form.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Label __BuildControlExceptionLabel() {
            global::System.Web.UI.WebControls.Label @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            this.ExceptionLabel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ExceptionLabel";
            // Starts empty, so the panel renders an empty span until code puts error text into the
            // label.
            @__ctrl.Text = "";
            #line 244 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        6744,
                        66,
                        false});
            return @__ctrl;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control65() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            #line 245 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        6810,
                        34,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds ExceptionPanel, the partial-update region around the error label. It lives inside
        /// the grid's form, which is itself inside GridPanel's content.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel __BuildControl__control62() {
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            @__ctrl.TemplateControl = this;
            // The content is not built here. The CompiledTemplateBuilder wraps
            // __BuildControl__control63, and the panel instantiates it later, which is why
            // ExceptionLabel is still null right after this method returns.
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.__BuildControl__control63));
            @__ctrl.ID = "ExceptionPanel";
            // Always mode makes the panel re-render on every asynchronous postback, whatever
            // caused it. A message written into ExceptionLabel during any partial postback
            // therefore reaches the browser, even one that does not refresh GridPanel's
            // Conditional region.
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Always;
            #line 242 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        6583,
                        327,
                        false});
            return @__ctrl;
        }
        /// <summary>
        /// Closes the div that wraps the form's table and ExceptionPanel, ending the markup of the
        /// form template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control66() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        </div>\r\n                    ");
            @__ctrl.TemplateControl = this;
            #line 250 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        6910,
                        54,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Form-mode template of the grid. It adds, in render order, the opening literals, the ID
        /// box and its validator, the description box, the bound result label, the result box and
        /// its validator, the row closing, twenty slots each preceded by indentation, the table's
        /// closing tag, ExceptionPanel and the closing div. The grid calls it through the
        /// CompiledTemplateBuilder whenever it instantiates this template, passing the container as
        /// __ctrl. Each call produces a fresh, unbound set of controls, whose DataBinding handlers
        /// run once the container is bound.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control7(global::System.Web.UI.Control __ctrl) {
            global::System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = this.__BuildControl__control8();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl1);
            global::System.Web.UI.LiteralControl __ctrl2;
            __ctrl2 = this.__BuildControl__control9();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl2);
            global::System.Web.UI.WebControls.TextBox __ctrl3;
            __ctrl3 = this.__BuildControl__control10();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl3);
            global::System.Web.UI.LiteralControl __ctrl4;
            __ctrl4 = this.__BuildControl__control11();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl4);
            global::System.Web.UI.WebControls.RequiredFieldValidator __ctrl5;
            __ctrl5 = this.__BuildControl__control12();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl5);
            global::System.Web.UI.LiteralControl __ctrl6;
            __ctrl6 = this.__BuildControl__control14();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl6);
            global::System.Web.UI.WebControls.TextBox __ctrl7;
            __ctrl7 = this.__BuildControl__control15();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl7);
            global::System.Web.UI.DataBoundLiteralControl __ctrl8;
            __ctrl8 = this.__BuildControl__control16();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl8);
            global::System.Web.UI.WebControls.TextBox __ctrl9;
            __ctrl9 = this.__BuildControl__control17();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl9);
            global::System.Web.UI.LiteralControl __ctrl10;
            __ctrl10 = this.__BuildControl__control18();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl10);
            global::System.Web.UI.WebControls.RequiredFieldValidator __ctrl11;
            __ctrl11 = this.__BuildControl__control19();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl11);
            global::System.Web.UI.LiteralControl __ctrl12;
            __ctrl12 = this.__BuildControl__control21();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl12);
            global::System.Web.UI.WebControls.PlaceHolder __ctrl13;
            __ctrl13 = this.__BuildControl__control22();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl13);
            global::System.Web.UI.LiteralControl __ctrl14;
            __ctrl14 = this.__BuildControl__control23();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl14);
            global::System.Web.UI.WebControls.PlaceHolder __ctrl15;
            __ctrl15 = this.__BuildControl__control24();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl15);
            global::System.Web.UI.LiteralControl __ctrl16;
            __ctrl16 = this.__BuildControl__control25();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl16);
            global::System.Web.UI.WebControls.PlaceHolder __ctrl17;
            __ctrl17 = this.__BuildControl__control26();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl17);
            global::System.Web.UI.LiteralControl __ctrl18;
            __ctrl18 = this.__BuildControl__control27();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl18);
            global::System.Web.UI.WebControls.PlaceHolder __ctrl19;
            __ctrl19 = this.__BuildControl__control28();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl19);
            global::System.Web.UI.LiteralControl __ctrl20;
            __ctrl20 = this.__BuildControl__control29();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl20);
            global::System.Web.UI.WebControls.PlaceHolder __ctrl21;
            __ctrl21 = this.__BuildControl__control30();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl21);
            global::System.Web.UI.LiteralControl __ctrl22;
            __ctrl22 = this.__BuildControl__control31();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl22);
            global::System.Web.UI.WebControls.PlaceHolder __ctrl23;
            __ctrl23 = this.__BuildControl__control32();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl23);
            global::System.Web.UI.LiteralControl __ctrl24;
            __ctrl24 = this.__BuildControl__control33();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl24);
            global::System.Web.UI.WebControls.PlaceHolder __ctrl25;
            __ctrl25 = this.__BuildControl__control34();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl25);
            global::System.Web.UI.LiteralControl __ctrl26;
            __ctrl26 = this.__BuildControl__control35();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl26);
            global::System.Web.UI.WebControls.PlaceHolder __ctrl27;
            __ctrl27 = this.__BuildControl__control36();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl27);
            global::System.Web.UI.LiteralControl __ctrl28;
            __ctrl28 = this.__BuildControl__control37();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl28);
            global::System.Web.UI.WebControls.PlaceHolder __ctrl29;
            __ctrl29 = this.__BuildControl__control38();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl29);
            global::System.Web.UI.LiteralControl __ctrl30;
            __ctrl30 = this.__BuildControl__control39();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl30);
            global::System.Web.UI.WebControls.PlaceHolder __ctrl31;
            __ctrl31 = this.__BuildControl__control40();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl31);
            global::System.Web.UI.LiteralControl __ctrl32;
            __ctrl32 = this.__BuildControl__control41();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl32);
            global::System.Web.UI.WebControls.PlaceHolder __ctrl33;
            __ctrl33 = this.__BuildControl__control42();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl33);
            global::System.Web.UI.LiteralControl __ctrl34;
            __ctrl34 = this.__BuildControl__control43();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl34);
            global::System.Web.UI.WebControls.PlaceHolder __ctrl35;
            __ctrl35 = this.__BuildControl__control44();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl35);
            global::System.Web.UI.LiteralControl __ctrl36;
            __ctrl36 = this.__BuildControl__control45();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl36);
            global::System.Web.UI.WebControls.PlaceHolder __ctrl37;
            __ctrl37 = this.__BuildControl__control46();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl37);
            global::System.Web.UI.LiteralControl __ctrl38;
            __ctrl38 = this.__BuildControl__control47();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl38);
            global::System.Web.UI.WebControls.PlaceHolder __ctrl39;
            __ctrl39 = this.__BuildControl__control48();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl39);
            global::System.Web.UI.LiteralControl __ctrl40;
            __ctrl40 = this.__BuildControl__control49();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl40);
            global::System.Web.UI.WebControls.PlaceHolder __ctrl41;
            __ctrl41 = this.__BuildControl__control50();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl41);
            global::System.Web.UI.LiteralControl __ctrl42;
            __ctrl42 = this.__BuildControl__control51();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl42);
            global::System.Web.UI.WebControls.PlaceHolder __ctrl43;
            __ctrl43 = this.__BuildControl__control52();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl43);
            global::System.Web.UI.LiteralControl __ctrl44;
            __ctrl44 = this.__BuildControl__control53();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl44);
            global::System.Web.UI.WebControls.PlaceHolder __ctrl45;
            __ctrl45 = this.__BuildControl__control54();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl45);
            global::System.Web.UI.LiteralControl __ctrl46;
            __ctrl46 = this.__BuildControl__control55();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl46);
            global::System.Web.UI.WebControls.PlaceHolder __ctrl47;
            __ctrl47 = this.__BuildControl__control56();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl47);
            global::System.Web.UI.LiteralControl __ctrl48;
            __ctrl48 = this.__BuildControl__control57();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl48);
            global::System.Web.UI.WebControls.PlaceHolder __ctrl49;
            __ctrl49 = this.__BuildControl__control58();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl49);
            global::System.Web.UI.LiteralControl __ctrl50;
            __ctrl50 = this.__BuildControl__control59();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl50);
            global::System.Web.UI.WebControls.PlaceHolder __ctrl51;
            __ctrl51 = this.__BuildControl__control60();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl51);
            global::System.Web.UI.LiteralControl __ctrl52;
            __ctrl52 = this.__BuildControl__control61();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl52);
            global::System.Web.UI.UpdatePanel __ctrl53;
            __ctrl53 = this.__BuildControl__control62();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl53);
            global::System.Web.UI.LiteralControl __ctrl54;
            __ctrl54 = this.__BuildControl__control66();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl54);
        }
        
        /// <summary>
        /// Defines the grid's first column. MappingName must equal a column name in the rows
        /// LookupDS selects, here LKUPKEY. HeaderText, ID, is what users see. Name identifies the
        /// descriptor within the column collection.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control68() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "LKUPKEY";
            @__ctrl.MappingName = "LKUPKEY";
            @__ctrl.HeaderText = "ID";
            #line 266 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Second column, mapped to LKUPDESC with the heading Description. LookupDS selects
        /// twenty-four columns, but only the three defined here get descriptors, so FLD01 to FLD20
        /// are read without a column of their own in this list.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control69() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "LKUPDESC";
            @__ctrl.MappingName = "LKUPDESC";
            @__ctrl.HeaderText = "Description";
            #line 271 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Third column, LKUPRESULT, headed Lookup Result. It is the same field the form's result
        /// box edits and its validator requires.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control70() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "LKUPRESULT";
            @__ctrl.MappingName = "LKUPRESULT";
            @__ctrl.HeaderText = "Lookup Result";
            #line 276 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds the three column descriptors to the table descriptor's existing collection in the
        /// order ID, Description, Lookup Result, through the non-generic IList.Add.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control67(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptorCollection __ctrl) {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl1;
            __ctrl1 = this.__BuildControl__control68();
            ((System.Collections.IList)(__ctrl)).Add(__ctrl1);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl2;
            __ctrl2 = this.__BuildControl__control69();
            ((System.Collections.IList)(__ctrl)).Add(__ctrl2);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl3;
            __ctrl3 = this.__BuildControl__control70();
            ((System.Collections.IList)(__ctrl)).Add(__ctrl3);
        }
        
        /// <summary>
        /// Creates the edit-form settings with inline editing. The table descriptor also sets the
        /// same mode directly, so both places carry the same value; a change to one should be
        /// matched in the other.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings __BuildControl__control71() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings();
            #line 265 "..\..\LookupTableMaint.ascx"
            @__ctrl.FormEditMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.TableEditMode.InlineEditing;
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Configures the grid's table descriptor: the form template, permission to add rows,
        /// inline edit mode, a hidden top-level caption, the three columns and the edit-form
        /// settings. __BuildControlLookupGrid calls it with the grid's own TableDescriptor before
        /// the button bars and the Load handler are wired.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control6(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableDescriptor __ctrl) {
            #line 30 "..\..\LookupTableMaint.ascx"
            // FormModeTemplate wraps __BuildControl__control7. Nothing inside the form exists
            // until the grid instantiates this template.
            __ctrl.FormModeTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.__BuildControl__control7));
            #line default
            #line hidden
            #line 247 "..\..\LookupTableMaint.ascx"
            // Permits adding records. A grid bound through DataSourceID inserts through its data
            // source, which here is LookupDS with its InsertCommand and twenty-four insert
            // parameters.
            __ctrl.AllowNew = true;
            #line default
            #line hidden
            #line 264 "..\..\LookupTableMaint.ascx"
            __ctrl.FormEditMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.TableEditMode.InlineEditing;
            #line default
            #line hidden
            #line 267 "..\..\LookupTableMaint.ascx"
            // The top-level caption is both emptied and hidden, so no caption row appears above
            // the records.
            __ctrl.TopLevelGroupOptions.CaptionText = "";
            #line default
            #line hidden
            #line 268 "..\..\LookupTableMaint.ascx"
            __ctrl.TopLevelGroupOptions.ShowCaption = false;
            #line default
            #line hidden
            // Fills the descriptor's existing Columns collection in place instead of assigning a
            // new one.
            this.__BuildControl__control67(__ctrl.Columns);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings __ctrl1;
            __ctrl1 = this.__BuildControl__control71();
            #line 265 "..\..\LookupTableMaint.ascx"
            // Replaces the descriptor's edit-form settings with the object built by
            // __BuildControl__control71.
            __ctrl.EditFormSettings = __ctrl1;
            #line default
            #line hidden
        }
        
        /// <summary>
        /// First of eight pager items, a jump-to-first-page button. __BuildControl__control74 adds
        /// the items to the bar's collection in a fixed sequence, and this one comes first.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control75() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            #line 282 "..\..\LookupTableMaint.ascx"
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.First;
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Previous-page button, second in the sequence.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control76() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            #line 283 "..\..\LookupTableMaint.ascx"
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Prev;
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Next-page button, third in the sequence.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control77() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            #line 284 "..\..\LookupTableMaint.ascx"
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Next;
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Last-page button. With 40 records and the grid's page size of 18, it leads to page 3,
        /// which holds the final 4 records.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control78() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            #line 285 "..\..\LookupTableMaint.ascx"
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Last;
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Separator item between the four navigation buttons and the three page-number items.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control79() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            #line 287 "..\..\LookupTableMaint.ascx"
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Separator;
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Box in which a page number can be typed.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control80() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            #line 288 "..\..\LookupTableMaint.ascx"
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.PageTextBox;
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Shows the current page against the total; at 18 records per page, 40 records give a
        /// total of 3 pages.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control81() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            #line 289 "..\..\LookupTableMaint.ascx"
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.PageOfPages;
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Numbered page links. The grid's PageIndexButtonCount, set to 5, is the setting for how
        /// many of these links are offered.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control82() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            #line 290 "..\..\LookupTableMaint.ascx"
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.PageLinks;
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds the eight pager items in the order first, previous, next, last, separator, page
        /// box, page-of-pages, page links.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control74(Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItemCollection __ctrl) {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl1;
            __ctrl1 = this.__BuildControl__control75();
            ((System.Collections.IList)(__ctrl)).Add(__ctrl1);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl2;
            __ctrl2 = this.__BuildControl__control76();
            ((System.Collections.IList)(__ctrl)).Add(__ctrl2);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl3;
            __ctrl3 = this.__BuildControl__control77();
            ((System.Collections.IList)(__ctrl)).Add(__ctrl3);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl4;
            __ctrl4 = this.__BuildControl__control78();
            ((System.Collections.IList)(__ctrl)).Add(__ctrl4);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl5;
            __ctrl5 = this.__BuildControl__control79();
            ((System.Collections.IList)(__ctrl)).Add(__ctrl5);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl6;
            __ctrl6 = this.__BuildControl__control80();
            ((System.Collections.IList)(__ctrl)).Add(__ctrl6);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl7;
            __ctrl7 = this.__BuildControl__control81();
            ((System.Collections.IList)(__ctrl)).Add(__ctrl7);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl8;
            __ctrl8 = this.__BuildControl__control82();
            ((System.Collections.IList)(__ctrl)).Add(__ctrl8);
        }
        
        /// <summary>
        /// Builds the single pager bar. It sets the button background to the system Control color
        /// from System.Drawing and fills the bar's item collection. __BuildControl__control72 then
        /// adds the bar to the grid.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar __BuildControl__control73() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar();
            #line 281 "..\..\LookupTableMaint.ascx"
            @__ctrl.ButtonBackColor = System.Drawing.SystemColors.Control;
            #line default
            #line hidden
            #line 293 "..\..\LookupTableMaint.ascx"
            this.__BuildControl__control74(@__ctrl.BarItems);
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds the pager bar as the grid's only button bar.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control72(Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarCollection __ctrl) {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar __ctrl1;
            __ctrl1 = this.__BuildControl__control73();
            ((System.Collections.IList)(__ctrl)).Add(__ctrl1);
        }
        
        /// <summary>
        /// Creates the grid that lists and edits the rows of the LOOKUP table and stores it in the
        /// inherited LookupGrid field. Like the drop-down, it exists only once GridPanel has
        /// instantiated its content.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl __BuildControlLookupGrid() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl))));
            }
            else {
                @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl();
            }
            this.LookupGrid = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LookupGrid";
            #line 257 "..\..\LookupTableMaint.ascx"
            // Callbacks are off, so grid actions such as paging and editing go through ordinary
            // postbacks, which GridPanel turns into partial page updates.
            @__ctrl.EnableCallbacks = false;
            #line default
            #line hidden
            #line 259 "..\..\LookupTableMaint.ascx"
            // Binds the grid to the SqlDataSource with the ID LookupDS. The lookup is by ID and
            // walks up the naming containers to this user control. LookupDS is created later in
            // __BuildControlTree, which is fine as long as it exists before the grid first asks
            // for data.
            @__ctrl.DataSourceID = "LookupDS";
            #line default
            #line hidden
            #line 261 "..\..\LookupTableMaint.ascx"
            // Fixed width of 450 pixels.
            @__ctrl.Width = new System.Web.UI.WebControls.Unit(450, System.Web.UI.WebControls.UnitType.Pixel);
            #line default
            #line hidden
            #line 262 "..\..\LookupTableMaint.ascx"
            @__ctrl.DataSourceCachingMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode.None;
            #line default
            #line hidden
            #line 263 "..\..\LookupTableMaint.ascx"
            @__ctrl.AutoFormat = "VS 2008";
            #line default
            #line hidden
            #line 269 "..\..\LookupTableMaint.ascx"
            // Hides the area for dragging columns to group rows, so the records stay in a flat
            // list.
            @__ctrl.ShowGroupDropArea = false;
            #line default
            #line hidden
            #line 273 "..\..\LookupTableMaint.ascx"
            // Eighteen rows per page: a lookup table of 40 rows spans 3 pages of 18, 18 and 4
            // rows.
            @__ctrl.PageSize = 18;
            #line default
            #line hidden
            #line 274 "..\..\LookupTableMaint.ascx"
            // Count setting for the numbered page links on the pager bar; 5 here.
            @__ctrl.PageIndexButtonCount = 5;
            #line default
            #line hidden
            #line 275 "..\..\LookupTableMaint.ascx"
            // A double-click on a row posts the page back to the server.
            @__ctrl.PostBackOnRowDblClick = true;
            #line default
            #line hidden
            // Configures the table descriptor first, then the button bars. Both calls fill objects
            // the grid already owns rather than replacing them.
            this.__BuildControl__control6(@__ctrl.TableDescriptor);
            this.__BuildControl__control72(@__ctrl.ButtonBars);
            #line 294 "..\..\LookupTableMaint.ascx"
            // LookupGrid_Load runs in the grid's Load event, which follows the user control's own
            // Load because a parent loads before its children. Removing the delegate before adding
            // it keeps a single subscription.
            @__ctrl.Load -= new System.EventHandler(this.LookupGrid_Load);
            @__ctrl.Load += new System.EventHandler(this.LookupGrid_Load);
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        929,
                        8030,
                        false});
            return @__ctrl;
        }
        /// <summary>
        /// Trailing whitespace after the grid in GridPanel's content.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control83() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n        ");
            @__ctrl.TemplateControl = this;
            #line 300 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        8959,
                        10,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Content template of GridPanel: whitespace, the drop-down, whitespace, the grid,
        /// whitespace. Running it assigns LookupTablesDropDown and LookupGrid, so both fields
        /// become usable only after GridPanel has created its content.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control3(global::System.Web.UI.Control __ctrl) {
            global::System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = this.__BuildControl__control4();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl1);
            global::System.Web.UI.WebControls.DropDownList __ctrl2;
            __ctrl2 = this.__BuildControlLookupTablesDropDown();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl2);
            global::System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = this.__BuildControl__control5();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl3);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl __ctrl4;
            __ctrl4 = this.__BuildControlLookupGrid();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl4);
            global::System.Web.UI.LiteralControl __ctrl5;
            __ctrl5 = this.__BuildControl__control83();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl5);
        }
        
        /// <summary>
        /// Creates GridPanel and stores it in the inherited field before its template runs. The
        /// panel reference is therefore available earlier than the drop-down and grid inside it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel __BuildControlGridPanel() {
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.GridPanel = @__ctrl;
            // Registers __BuildControl__control3 as the content template. The panel instantiates
            // it later, not during this call.
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.__BuildControl__control3));
            @__ctrl.ID = "GridPanel";
            // Conditional mode: the panel re-renders on an asynchronous postback only when one of
            // its own child controls caused it, when one of its triggers fired, or when code calls
            // Update on it. A partial postback started elsewhere leaves its region as last
            // rendered.
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            #line 256 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        559,
                        8452,
                        false});
            return @__ctrl;
        }
        /// <summary>
        /// Whitespace between GridPanel and the first data source.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control84() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    ");
            #line 303 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        9011,
                        6,
                        true});
            return @__ctrl;
        }
        /// <summary>
        /// Creates a SqlDataSource over the LOOKUPTABLES table and stores it in the inherited
        /// LookupTableDS field. A SqlDataSource renders no HTML.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.SqlDataSource __BuildControlLookupTableDS() {
            global::System.Web.UI.WebControls.SqlDataSource @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.SqlDataSource)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.SqlDataSource))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.SqlDataSource();
            }
            this.LookupTableDS = @__ctrl;
            @__ctrl.ID = "LookupTableDS";
            #line 305 "..\..\LookupTableMaint.ascx"
            // Only a select statement is defined, so this source supports no insert, update or
            // delete. It returns LOOKUPID and LOOKUPDESC for every row, with no filter and no
            // ORDER BY, so row order is whatever the database returns.
            @__ctrl.SelectCommand = "SELECT [LOOKUPID], [LOOKUPDESC] FROM [LOOKUPTABLES]";
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        9017,
                        123,
                        false});
            return @__ctrl;
        }
        /// <summary>
        /// Whitespace between the two data sources.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control85() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    ");
            #line 306 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        9140,
                        6,
                        true});
            return @__ctrl;
        }
        /// <summary>
        /// Delete parameter for LOOKUPID, typed as a string. A plain Parameter has no value source
        /// of its own. Its value comes from the values supplied to the delete operation, matched by
        /// name; without one, it falls back to DefaultValue, which is unset, and so gives null.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control87() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LOOKUPID";
            @__ctrl.Type = System.TypeCode.String;
            #line 308 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Delete parameter for LKUPKEY. Together with LOOKUPID it forms the WHERE clause, so a
        /// delete removes every row that has both values, which is exactly one row when that pair
        /// is unique in LOOKUP.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control88() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LKUPKEY";
            @__ctrl.Type = System.TypeCode.String;
            #line 309 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control86(global::System.Web.UI.WebControls.ParameterCollection __ctrl) {
            global::System.Web.UI.WebControls.Parameter __ctrl1;
            __ctrl1 = this.__BuildControl__control87();
            __ctrl.Add(__ctrl1);
            global::System.Web.UI.WebControls.Parameter __ctrl2;
            __ctrl2 = this.__BuildControl__control88();
            __ctrl.Add(__ctrl2);
        }
        
        /// <summary>
        /// First of twenty-four update parameters, for LKUPRESULT. It keeps the default
        /// ConvertEmptyStringToNull of true, so an empty result is sent as NULL, unlike the
        /// description and the FLD values.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control90() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LKUPRESULT";
            @__ctrl.Type = System.TypeCode.String;
            #line 310 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// LKUPDESC with ConvertEmptyStringToNull turned off: an empty description is written as an
        /// empty string, not NULL.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control91() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LKUPDESC";
            @__ctrl.Type = System.TypeCode.String;
            // Without this setting, a blank description would be stored as NULL, the way
            // LKUPRESULT is.
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 311 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// LOOKUPID and the parameter after it appear in the UPDATE statement only in its WHERE
        /// clause, so they select the row rather than change it. With the default SqlClient
        /// provider, parameters bind by name, so their position in this list need not follow the
        /// order in the statement.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control92() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LOOKUPID";
            @__ctrl.Type = System.TypeCode.String;
            #line 312 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Because LKUPKEY appears only in the WHERE clause, an update cannot change a row's key. A
        /// new key value would instead match no row, or a different row that already has that key
        /// under the same LOOKUPID.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control93() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LKUPKEY";
            @__ctrl.Type = System.TypeCode.String;
            #line 313 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// FLD01 through FLD20 all turn ConvertEmptyStringToNull off, so each blank extra field is
        /// stored as an empty string. For example, an update with FLD01 empty writes an empty
        /// string into FLD01, while an empty LKUPRESULT in the same update writes NULL.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control94() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD01";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 314 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Update value for FLD02. TypeCode.String maps to DbType.String, so with SqlClient the
        /// value goes to the server as nvarchar.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control95() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD02";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 315 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control96() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD03";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 316 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Update value for FLD04. Values of other types are converted to a string before they are
        /// sent, because the parameter is typed String.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control97() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD04";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 317 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control98() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD05";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 318 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control99() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD06";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 319 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control100() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD07";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 320 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Update value for FLD08, handled like the other FLD parameters.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control101() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD08";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 321 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control102() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD09";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 322 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control103() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD10";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 323 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control104() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD11";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 324 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control105() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD12";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 325 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control106() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD13";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 326 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control107() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD14";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 327 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control108() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD15";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 328 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Update value for FLD16. Without a matching value and with no DefaultValue, it is sent as
        /// null.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control109() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD16";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 329 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control110() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD17";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 330 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control111() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD18";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 331 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control112() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD19";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 332 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Last update parameter, FLD20, completing the twenty-four.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control113() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD20";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 333 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills UpdateParameters with twenty-four parameters: LKUPRESULT, LKUPDESC, the two keys,
        /// then FLD01 to FLD20. Each name must match an @-placeholder in UpdateCommand. A
        /// placeholder without a parameter makes SQL Server reject the command because the variable
        /// is undeclared.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control89(global::System.Web.UI.WebControls.ParameterCollection __ctrl) {
            global::System.Web.UI.WebControls.Parameter __ctrl1;
            __ctrl1 = this.__BuildControl__control90();
            __ctrl.Add(__ctrl1);
            global::System.Web.UI.WebControls.Parameter __ctrl2;
            __ctrl2 = this.__BuildControl__control91();
            __ctrl.Add(__ctrl2);
            global::System.Web.UI.WebControls.Parameter __ctrl3;
            __ctrl3 = this.__BuildControl__control92();
            __ctrl.Add(__ctrl3);
            global::System.Web.UI.WebControls.Parameter __ctrl4;
            __ctrl4 = this.__BuildControl__control93();
            __ctrl.Add(__ctrl4);
            global::System.Web.UI.WebControls.Parameter __ctrl5;
            __ctrl5 = this.__BuildControl__control94();
            __ctrl.Add(__ctrl5);
            global::System.Web.UI.WebControls.Parameter __ctrl6;
            __ctrl6 = this.__BuildControl__control95();
            __ctrl.Add(__ctrl6);
            global::System.Web.UI.WebControls.Parameter __ctrl7;
            __ctrl7 = this.__BuildControl__control96();
            __ctrl.Add(__ctrl7);
            global::System.Web.UI.WebControls.Parameter __ctrl8;
            __ctrl8 = this.__BuildControl__control97();
            __ctrl.Add(__ctrl8);
            global::System.Web.UI.WebControls.Parameter __ctrl9;
            __ctrl9 = this.__BuildControl__control98();
            __ctrl.Add(__ctrl9);
            global::System.Web.UI.WebControls.Parameter __ctrl10;
            __ctrl10 = this.__BuildControl__control99();
            __ctrl.Add(__ctrl10);
            global::System.Web.UI.WebControls.Parameter __ctrl11;
            __ctrl11 = this.__BuildControl__control100();
            __ctrl.Add(__ctrl11);
            global::System.Web.UI.WebControls.Parameter __ctrl12;
            __ctrl12 = this.__BuildControl__control101();
            __ctrl.Add(__ctrl12);
            global::System.Web.UI.WebControls.Parameter __ctrl13;
            __ctrl13 = this.__BuildControl__control102();
            __ctrl.Add(__ctrl13);
            global::System.Web.UI.WebControls.Parameter __ctrl14;
            __ctrl14 = this.__BuildControl__control103();
            __ctrl.Add(__ctrl14);
            global::System.Web.UI.WebControls.Parameter __ctrl15;
            __ctrl15 = this.__BuildControl__control104();
            __ctrl.Add(__ctrl15);
            global::System.Web.UI.WebControls.Parameter __ctrl16;
            __ctrl16 = this.__BuildControl__control105();
            __ctrl.Add(__ctrl16);
            global::System.Web.UI.WebControls.Parameter __ctrl17;
            __ctrl17 = this.__BuildControl__control106();
            __ctrl.Add(__ctrl17);
            global::System.Web.UI.WebControls.Parameter __ctrl18;
            __ctrl18 = this.__BuildControl__control107();
            __ctrl.Add(__ctrl18);
            global::System.Web.UI.WebControls.Parameter __ctrl19;
            __ctrl19 = this.__BuildControl__control108();
            __ctrl.Add(__ctrl19);
            global::System.Web.UI.WebControls.Parameter __ctrl20;
            __ctrl20 = this.__BuildControl__control109();
            __ctrl.Add(__ctrl20);
            global::System.Web.UI.WebControls.Parameter __ctrl21;
            __ctrl21 = this.__BuildControl__control110();
            __ctrl.Add(__ctrl21);
            global::System.Web.UI.WebControls.Parameter __ctrl22;
            __ctrl22 = this.__BuildControl__control111();
            __ctrl.Add(__ctrl22);
            global::System.Web.UI.WebControls.Parameter __ctrl23;
            __ctrl23 = this.__BuildControl__control112();
            __ctrl.Add(__ctrl23);
            global::System.Web.UI.WebControls.Parameter __ctrl24;
            __ctrl24 = this.__BuildControl__control113();
            __ctrl.Add(__ctrl24);
        }
        
        /// <summary>
        /// Insert parameters begin with the two keys, which here are written as new values rather
        /// than used for matching. An insert that supplies no LOOKUPID sends NULL for it, because
        /// the parameter has no DefaultValue and converts empty strings to null.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control115() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LOOKUPID";
            @__ctrl.Type = System.TypeCode.String;
            #line 336 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Insert value for LKUPKEY. An empty key would be sent as NULL, since this parameter keeps
        /// ConvertEmptyStringToNull. The form's required-field check on the ID box blocks an empty
        /// key only when the RequiredFields group is validated.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control116() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LKUPKEY";
            @__ctrl.Type = System.TypeCode.String;
            #line 337 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Insert value for LKUPRESULT. Blank input becomes NULL, as in the update list.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control117() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LKUPRESULT";
            @__ctrl.Type = System.TypeCode.String;
            #line 338 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Insert value for LKUPDESC. Blank input stays an empty string.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control118() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LKUPDESC";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 339 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Insert value for FLD01. Like FLD02 to FLD20 that follow, it stores blank input as an
        /// empty string.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control119() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD01";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 340 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control120() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD02";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 341 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control121() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD03";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 342 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control122() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD04";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 343 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Insert value for FLD05. Its position in this list follows InsertCommand, though binding
        /// is still by name.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control123() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD05";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 344 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control124() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD06";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 345 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control125() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD07";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 346 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control126() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD08";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 347 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control127() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD09";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 348 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Insert value for FLD10, the midpoint of the extra fields.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control128() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD10";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 349 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control129() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD11";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 350 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control130() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD12";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 351 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control131() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD13";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 352 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control132() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD14";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 353 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control133() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD15";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 354 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control134() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD16";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 355 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control135() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD17";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 356 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control136() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD18";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 357 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control137() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD19";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 358 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Last insert parameter, FLD20.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control138() {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "FLD20";
            @__ctrl.Type = System.TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            #line 359 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills InsertParameters in the same order as the columns of InsertCommand: LOOKUPID,
        /// LKUPKEY, LKUPRESULT, LKUPDESC, then FLD01 to FLD20, twenty-four in all. This differs
        /// from the update list, which starts with LKUPRESULT.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control114(global::System.Web.UI.WebControls.ParameterCollection __ctrl) {
            global::System.Web.UI.WebControls.Parameter __ctrl1;
            __ctrl1 = this.__BuildControl__control115();
            __ctrl.Add(__ctrl1);
            global::System.Web.UI.WebControls.Parameter __ctrl2;
            __ctrl2 = this.__BuildControl__control116();
            __ctrl.Add(__ctrl2);
            global::System.Web.UI.WebControls.Parameter __ctrl3;
            __ctrl3 = this.__BuildControl__control117();
            __ctrl.Add(__ctrl3);
            global::System.Web.UI.WebControls.Parameter __ctrl4;
            __ctrl4 = this.__BuildControl__control118();
            __ctrl.Add(__ctrl4);
            global::System.Web.UI.WebControls.Parameter __ctrl5;
            __ctrl5 = this.__BuildControl__control119();
            __ctrl.Add(__ctrl5);
            global::System.Web.UI.WebControls.Parameter __ctrl6;
            __ctrl6 = this.__BuildControl__control120();
            __ctrl.Add(__ctrl6);
            global::System.Web.UI.WebControls.Parameter __ctrl7;
            __ctrl7 = this.__BuildControl__control121();
            __ctrl.Add(__ctrl7);
            global::System.Web.UI.WebControls.Parameter __ctrl8;
            __ctrl8 = this.__BuildControl__control122();
            __ctrl.Add(__ctrl8);
            global::System.Web.UI.WebControls.Parameter __ctrl9;
            __ctrl9 = this.__BuildControl__control123();
            __ctrl.Add(__ctrl9);
            global::System.Web.UI.WebControls.Parameter __ctrl10;
            __ctrl10 = this.__BuildControl__control124();
            __ctrl.Add(__ctrl10);
            global::System.Web.UI.WebControls.Parameter __ctrl11;
            __ctrl11 = this.__BuildControl__control125();
            __ctrl.Add(__ctrl11);
            global::System.Web.UI.WebControls.Parameter __ctrl12;
            __ctrl12 = this.__BuildControl__control126();
            __ctrl.Add(__ctrl12);
            global::System.Web.UI.WebControls.Parameter __ctrl13;
            __ctrl13 = this.__BuildControl__control127();
            __ctrl.Add(__ctrl13);
            global::System.Web.UI.WebControls.Parameter __ctrl14;
            __ctrl14 = this.__BuildControl__control128();
            __ctrl.Add(__ctrl14);
            global::System.Web.UI.WebControls.Parameter __ctrl15;
            __ctrl15 = this.__BuildControl__control129();
            __ctrl.Add(__ctrl15);
            global::System.Web.UI.WebControls.Parameter __ctrl16;
            __ctrl16 = this.__BuildControl__control130();
            __ctrl.Add(__ctrl16);
            global::System.Web.UI.WebControls.Parameter __ctrl17;
            __ctrl17 = this.__BuildControl__control131();
            __ctrl.Add(__ctrl17);
            global::System.Web.UI.WebControls.Parameter __ctrl18;
            __ctrl18 = this.__BuildControl__control132();
            __ctrl.Add(__ctrl18);
            global::System.Web.UI.WebControls.Parameter __ctrl19;
            __ctrl19 = this.__BuildControl__control133();
            __ctrl.Add(__ctrl19);
            global::System.Web.UI.WebControls.Parameter __ctrl20;
            __ctrl20 = this.__BuildControl__control134();
            __ctrl.Add(__ctrl20);
            global::System.Web.UI.WebControls.Parameter __ctrl21;
            __ctrl21 = this.__BuildControl__control135();
            __ctrl.Add(__ctrl21);
            global::System.Web.UI.WebControls.Parameter __ctrl22;
            __ctrl22 = this.__BuildControl__control136();
            __ctrl.Add(__ctrl22);
            global::System.Web.UI.WebControls.Parameter __ctrl23;
            __ctrl23 = this.__BuildControl__control137();
            __ctrl.Add(__ctrl23);
            global::System.Web.UI.WebControls.Parameter __ctrl24;
            __ctrl24 = this.__BuildControl__control138();
            __ctrl.Add(__ctrl24);
        }
        
        /// <summary>
        /// Creates the SqlDataSource the grid is bound to and stores it in the inherited LookupDS
        /// field. It holds four statements on the LOOKUP table and the parameter lists for delete,
        /// update and insert.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.SqlDataSource __BuildControlLookupDS() {
            global::System.Web.UI.WebControls.SqlDataSource @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.SqlDataSource)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.SqlDataSource))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.SqlDataSource();
            }
            this.LookupDS = @__ctrl;
            @__ctrl.ID = "LookupDS";
            #line 362 "..\..\LookupTableMaint.ascx"
            // Removes the rows that match both LOOKUPID and LKUPKEY, supplied by the two delete
            // parameters.
            @__ctrl.DeleteCommand = "DELETE FROM [LOOKUP] WHERE [LOOKUPID] = @LOOKUPID AND [LKUPKEY] = @LKUPKEY";
            #line default
            #line hidden
            #line 364 "..\..\LookupTableMaint.ascx"
            // Inserts all twenty-four columns of one row. SQL pairs the column list with the
            // VALUES list by position, so both lists must keep the same order, while the @-names
            // pair with the insert parameters by name.
            @__ctrl.InsertCommand = "INSERT INTO [LOOKUP] ([LOOKUPID], [LKUPKEY], [LKUPRESULT], [LKUPDESC], [FLD01], " +
                "[FLD02], [FLD03], [FLD04], [FLD05], [FLD06], [FLD07], [FLD08], [FLD09], [FLD10]" +
                ", [FLD11], [FLD12], [FLD13], [FLD14], [FLD15], [FLD16], [FLD17], [FLD18], [FLD1" +
                "9], [FLD20]) VALUES (@LOOKUPID, @LKUPKEY, @LKUPRESULT, @LKUPDESC, @FLD01, @FLD0" +
                "2, @FLD03, @FLD04, @FLD05, @FLD06, @FLD07, @FLD08, @FLD09, @FLD10, @FLD11, @FL" +
                "D12, @FLD13, @FLD14, @FLD15, @FLD16, @FLD17, @FLD18, @FLD19, @FLD20)";
            #line default
            #line hidden
            #line 366 "..\..\LookupTableMaint.ascx"
            // Selects every row of one lookup table, chosen by @LOOKUPID. This method adds no
            // select parameter, so a value for @LOOKUPID must be supplied by other code before the
            // select runs. There is no ORDER BY, so the grid receives rows in database order.
            @__ctrl.SelectCommand = "SELECT [LOOKUPID], [LKUPKEY], [LKUPRESULT], [LKUPDESC], [FLD01], [FLD02], [FLD03], " +
                "[FLD04], [FLD05], [FLD06], [FLD07], [FLD08], [FLD09], [FLD10], [FLD11], [FLD12]" +
                ", [FLD13], [FLD14], [FLD15], [FLD16], [FLD17], [FLD18], [FLD19], [FLD20] FROM [L" +
                "OOKUP] WHERE [LOOKUPID] = @LOOKUPID";
            #line default
            #line hidden
            #line 368 "..\..\LookupTableMaint.ascx"
            // Updates LKUPRESULT, LKUPDESC and FLD01 to FLD20 of the row found by LOOKUPID and
            // LKUPKEY, leaving both key columns unchanged.
            @__ctrl.UpdateCommand = "UPDATE [LOOKUP] SET [LKUPRESULT] = @LKUPRESULT, [LKUPDESC] = @LKUPDESC, [FLD01] = " +
                "@FLD01, [FLD02] = @FLD02, [FLD03] = @FLD03, [FLD04] = @FLD04, [FLD05] = @FLD05," +
                " [FLD06] = @FLD06, [FLD07] = @FLD07, [FLD08] = @FLD08, [FLD09] = @FLD09, [FLD10" +
                "] = @FLD10, [FLD11] = @FLD11, [FLD12] = @FLD12, [FLD13] = @FLD13, [FLD14] = @FL" +
                "D14, [FLD15] = @FLD15, [FLD16] = @FLD16, [FLD17] = @FLD17, [FLD18] = @FLD18, [F" +
                "LD19] = @FLD19, [FLD20] = @FLD20 WHERE [LOOKUPID] = @LOOKUPID AND [LKUPKEY] = @L" +
                "KUPKEY";
            #line default
            #line hidden
            // Fills the delete, update and insert collections in place. The select parameter
            // collection is left unchanged.
            this.__BuildControl__control86(@__ctrl.DeleteParameters);
            this.__BuildControl__control89(@__ctrl.UpdateParameters);
            this.__BuildControl__control114(@__ctrl.InsertParameters);
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        9146,
                        5955,
                        false});
            return @__ctrl;
        }
        /// <summary>
        /// Closes the first div, which holds the heading, GridPanel and both data sources, and
        /// opens the second div for the error display control.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control139() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n</div>\r\n<div>\r\n    ");
            #line 380 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        15101,
                        21,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the nested error-display user control and stores it in the inherited
        /// ExceptionDisplayHandler field.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.setup_exceptiondisplayhandler_ascx __BuildControlExceptionDisplayHandler() {
            global::ASP.setup_exceptiondisplayhandler_ascx @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::ASP.setup_exceptiondisplayhandler_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.setup_exceptiondisplayhandler_ascx))));
            }
            else {
                @__ctrl = new global::ASP.setup_exceptiondisplayhandler_ascx();
            }
            this.ExceptionDisplayHandler = @__ctrl;
            // A user control built with a constructor, rather than loaded, has no children yet.
            // InitializeAsUserControl attaches it to the page and runs its own framework
            // initialization, so its child tree exists before it joins this tree.
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "ExceptionDisplayHandler";
            #line 381 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        15122,
                        97,
                        false});
            return @__ctrl;
        }
        /// <summary>
        /// Closes the second div, ending the control's markup.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control140() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n</div>\r\n");
            #line 382 "..\..\LookupTableMaint.ascx"
            
            #line default
            #line hidden
            this.__PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        15219,
                        10,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds the top-level children in render order: heading, GridPanel, LookupTableDS,
        /// LookupDS, the divider between divs, ExceptionDisplayHandler and the final closing tag,
        /// with literals in between. The two data sources render nothing, so their place in this
        /// order does not change the page's HTML.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(setup_lookuptablemaint_ascx __ctrl) {
            global::System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = this.__BuildControl__control2();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl1);
            global::System.Web.UI.UpdatePanel __ctrl2;
            __ctrl2 = this.__BuildControlGridPanel();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl2);
            global::System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = this.__BuildControl__control84();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl3);
            global::System.Web.UI.WebControls.SqlDataSource __ctrl4;
            __ctrl4 = this.__BuildControlLookupTableDS();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl4);
            global::System.Web.UI.LiteralControl __ctrl5;
            __ctrl5 = this.__BuildControl__control85();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl5);
            global::System.Web.UI.WebControls.SqlDataSource __ctrl6;
            __ctrl6 = this.__BuildControlLookupDS();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl6);
            global::System.Web.UI.LiteralControl __ctrl7;
            __ctrl7 = this.__BuildControl__control139();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl7);
            global::ASP.setup_exceptiondisplayhandler_ascx __ctrl8;
            __ctrl8 = this.__BuildControlExceptionDisplayHandler();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl8);
            global::System.Web.UI.LiteralControl __ctrl9;
            __ctrl9 = this.__BuildControl__control140();
            ((global::System.Web.UI.IParserAccessor)(__ctrl)).AddParsedSubObject(__ctrl9);
        }
        
        /// <summary>
        /// Runs before the control's Init phase. The base implementation runs first, and then the
        /// child tree is built, so every top-level child exists by the time Init and view-state
        /// loading reach it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.__BuildControlTree(this);
        }
    }
}
