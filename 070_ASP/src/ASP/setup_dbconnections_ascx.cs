/*
 * Builds the control tree for a database-connections setup screen: a heading, a Syncfusion
 * grouping grid inside a partial-update panel, and a nested exception-display user control.
 * FrameworkInitialize runs the base initializer and then __BuildControlTree, which assembles the
 * top level directly. The grid panel's content and the grid's edit form are built only when those
 * templates are instantiated, through CompiledTemplateBuilder delegates that point back at builder
 * methods here. Every builder passes its control to __PageInspector_SetTraceData, which forwards
 * to an optional trace helper found by reflection and does nothing when that helper is absent.
 * Event handlers, GetFieldValue and GetEncryptedValue come from the inherited DBConnections type.
 */
namespace ASP
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Resources;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using Pelrobex.IManWebUI.Setup;
    using Pelrobex.JobDefinition;
    using Pelrobex.Utils;
    using Syncfusion.Grouping;
    
    
    /// <summary>
    /// Binds the markup of ~/Setup/DBConnections.ascx to the DBConnections base type. Apart from
    /// ExceptionLabel, the members this class assigns during the build (DBConnectionsGrid,
    /// GridPanel and ExceptionDisplayHandler) are inherited. They are filled as their controls are
    /// created, so they stay null until the matching builder or template has run.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class setup_dbconnections_ascx : DBConnections
    {
        
        /// <summary>
        /// Holds the red label inside the edit form's ExceptionPanel. It is null until that form
        /// template has been built at least once. Each later instantiation of the template
        /// overwrites it, so it always refers to the most recently built copy, not to one per form.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label ExceptionLabel;
        
        /// <summary>
        /// Static, so a single value is shared by every instance in the AppDomain. The first
        /// construction sets it to true; later constructions see true and skip the assignment.
        /// </summary>
        private static bool __initialized;
        
        /// <summary>
        /// Resolved once, during type initialization, by looking up SetTraceData on the trace
        /// helper type. It stays null when the type or the method cannot be found, and a null value
        /// turns every trace call in this class into a no-op.
        /// </summary>
        private static global::System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
        
        /// <summary>
        /// Sets the control's markup path and flips the shared first-construction flag. It does not
        /// build any child controls; that happens later in FrameworkInitialize.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public setup_dbconnections_ascx()
        {
            // Records which markup file this control represents, so relative paths used by the
            // control resolve against the ~/Setup/ folder.
            this.AppRelativeVirtualPath = "~/Setup/DBConnections.ascx";
            // There is no lock around this check. Two first constructions running at once may both
            // enter the block, but each only writes true, so the end state is the same either way.
            if ((global::ASP.setup_dbconnections_ascx.__initialized == false))
            {
                global::ASP.setup_dbconnections_ascx.__initialized = true;
            }
        }
        
        /// <summary>
        /// Exposes the request's profile typed as ProfileCommon. Context must be non-null, which
        /// holds only while a request is being processed. The cast throws InvalidCastException if
        /// Context.Profile holds any other type.
        /// </summary>
        protected global::ProfileCommon Profile
        {
            get
            {
                return ((global::ProfileCommon)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Exposes the running application object typed as global_asax. Like Profile, it depends on
        /// a live request Context, and the direct cast throws if the application instance has a
        /// different type.
        /// </summary>
        protected global::global_asax ApplicationInstance
        {
            get
            {
                return ((global::global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Builds the first piece of the page: it opens the outer div and writes the "Database
        /// Connections" heading. The div is closed by the literal from __BuildControl__control47,
        /// so these two pieces must keep their positions in the tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control2()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
<div>

    <h3>Database Connections
    </h3>
    ");
            // Packs the control for the trace helper. The first element is the built control
            // itself; the remaining values are passed through unchanged, and the same five-element
            // shape recurs in every builder.
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    485,
                    56,
                    true};
            // Becomes a no-op when the trace helper could not be loaded, so the control is
            // returned the same way with or without tracing.
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Finds a public method on the trace helper type by name. Type.GetType is called with
        /// throwOnError false, so a missing assembly or type gives null instead of an exception.
        /// GetMethod also returns null for an unknown name, so callers must accept a null result.
        /// </summary>
        private static global::System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName)
        {
            global::System.Type helper = global::System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTool" +
                    "s.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5" +
                    "f7f11d50a3a", false, false);
            // Without the helper type there is nothing to call, so the lookup ends with null
            // rather than failing the static initialization of this class.
            if ((helper != null))
            {
                return helper.GetMethod(helperName);
            }
            return null;
        }
        
        /// <summary>
        /// Calls the helper as a static method, so the target passed is null. When the lookup
        /// during type initialization failed, the call is skipped entirely, which lets every
        /// builder call this without checking anything first.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters)
        {
            if ((global::ASP.setup_dbconnections_ascx.__PageInspector_SetTraceDataMethod != null))
            {
                global::ASP.setup_dbconnections_ascx.__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        /// <summary>
        /// Leading whitespace at the start of GridPanel's content template, placed ahead of the
        /// grid. Created only when __BuildControl__control3 instantiates that template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control4()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
            ");
            // Names this user control as the owner of a control that is created while a template
            // is being instantiated. Every control built inside the grid panel and edit form
            // templates gets the same assignment.
            @__ctrl.TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    640,
                    14,
                    true};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// First child of the grid's edit-form template. It is only the whitespace that comes
        /// before the form's div and table.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control7()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                        ");
            @__ctrl.TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    1437,
                    26,
                    true};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Opens the edit form's div and its two-column setuptable: an empty header row, then the
        /// Connection Id row up to the cell where the Connection Id box is inserted. The row and
        /// cell it leaves open are closed by the literal from __BuildControl__control10.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control8()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                        <div>
                            <table class=""setuptable"">
                                <tr>
                                    <th scope=""col"" class=""fields""></th>
                                    <th scope=""row"" class=""values""></th>
                                </tr>
                                <tr>
                                    <td>Connection Id
                                    </td>
                                    <td>
                                        ");
            @__ctrl.TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    1496,
                    532,
                    true};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the ConnectionIdTB box, limited to 12 characters. Its text and enabled state are
        /// not fixed here; __DataBinding__control9 sets them for each record when the form is
        /// data-bound.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control9()
        {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            // If the application has registered a WebObjectActivator, the control is requested
            // from it, so a container can supply the instance. Otherwise it is constructed
            // directly. Every builder in this class that makes a server control follows the same
            // pattern.
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            @__ctrl.TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            // Applies the page theme's stylesheet skin before the explicit property assignments
            // below. As a result, any value written here (ID, MaxLength, CssClass) overrides the
            // skin's value for the same property.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ConnectionIdTB";
            @__ctrl.MaxLength = 12;
            @__ctrl.CssClass = "textfield small";
            // Registers the per-record fill handler. It runs when the edit form is data-bound, not
            // when the control is built, so the box is empty and enabled at build time.
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBinding__control9);
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    2028,
                    405,
                    false};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills the Connection Id box from the enclosing grid form cell and decides whether it can
        /// be typed in. When CurrentRecord is a GridRecord, meaning an existing row is being
        /// edited, the box shows that row's Id and is disabled. Otherwise it is enabled and empty.
        /// As a result, an Id can only be entered for a record that is not yet a GridRecord.
        /// </summary>
        public void __DataBinding__control9(object sender, System.EventArgs e)
        {
            global::System.Web.UI.WebControls.TextBox target;
            target = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            // The handler assumes the box sits inside a GridFormEditCell. For any other binding
            // container, this direct cast throws InvalidCastException.
            Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(((object)(target.BindingContainer))));
            // Enabled is the negation of the GridRecord test. Example: editing a row whose Id is
            // "SRC01" gives Enabled false and Text "SRC01". A form without a GridRecord gives
            // Enabled true and an empty Text.
            target.Enabled = ((((object)(Container.CurrentRecord)) is global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) 
                        == false);
            // Calls GetFieldValue only when a GridRecord exists, so the inherited lookup is never
            // asked for a value when there is no stored row to read from.
            target.Text = System.Convert.ToString(((((object)(Container.CurrentRecord)) is global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) 
                            ? this.GetFieldValue("Id", Container) : string.Empty), global::System.Globalization.CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// Closes the Connection Id cell and row, then opens the Description row up to its input
        /// cell. It pairs with the open tags left by __BuildControl__control8.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control10()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    </td>
                                </tr>
                                <tr>
                                    <td>Description
                                    </td>
                                    <td>
                                        ");
            @__ctrl.TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    2433,
                    300,
                    true};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the DescriptionTB box, which holds up to 60 characters. The validator from
        /// __BuildControl__control13 finds this box by its ID string, so renaming DescriptionTB
        /// means changing ControlToValidate as well.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control11()
        {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            @__ctrl.TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "DescriptionTB";
            @__ctrl.Enabled = true;
            @__ctrl.CssClass = "textfield small DescriptionTB";
            @__ctrl.MaxLength = 60;
            // Registers the fill for the Description box. Like the Connection Id hook, it runs at
            // data-binding time rather than at build time.
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBinding__control11);
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    2733,
                    327,
                    false};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Shows the current row's Description when editing a GridRecord, and an empty box
        /// otherwise. Unlike the Connection Id box, it is never disabled here: the builder sets
        /// Enabled to true, so existing descriptions can be changed.
        /// </summary>
        public void __DataBinding__control11(object sender, System.EventArgs e)
        {
            global::System.Web.UI.WebControls.TextBox target;
            target = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            // Same cast as in the Connection Id handler. A binding container other than a
            // GridFormEditCell throws InvalidCastException here.
            Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(((object)(target.BindingContainer))));
            target.Text = System.Convert.ToString(((((object)(Container.CurrentRecord)) is global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) 
                            ? this.GetFieldValue("Description", Container) : string.Empty), global::System.Globalization.CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// Whitespace between the Description box and its validator, so the "*" marker renders just
        /// after the box.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control12()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                        ");
            @__ctrl.TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    3060,
                    42,
                    true};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the required-field check for the Description box. An empty description fails
        /// validation, shows "*" beside the box and moves focus to it. Because EnableClientScript
        /// is on, the check also runs in the browser before postback. The Test button keeps the
        /// default CausesValidation and neither control sets a ValidationGroup, so an empty
        /// Description also stops a Test click there.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.RequiredFieldValidator @__BuildControl__control13()
        {
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.RequiredFieldValidator)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.RequiredFieldValidator))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.RequiredFieldValidator();
            }
            @__ctrl.TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "DescriptionTBValidator";
            @__ctrl.EnableClientScript = true;
            @__ctrl.SetFocusOnError = true;
            // Matched by ID against a control in the same naming container, which here is the
            // instantiated edit form, where DescriptionTB is created just before this validator.
            @__ctrl.ControlToValidate = "DescriptionTB";
            @__ctrl.Text = "*";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("MaxLength", "60");
            @__ctrl.CssClass = "DescriptionTBValidator";
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    3102,
                    304,
                    false};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the Description cell and row, then opens the Connection String row up to its
        /// input cell.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control14()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    </td>
                                </tr>
                                <tr>
                                    <td>Connection String
                                    </td>
                                    <td>
                                        ");
            @__ctrl.TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    3406,
                    306,
                    true};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the ConnectionStrTB box, which holds up to 300 characters. The connection string
        /// is defined as a grid column but is not among the visible columns, so this box is where
        /// its value is shown.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControl__control15()
        {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            @__ctrl.TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ConnectionStrTB";
            @__ctrl.MaxLength = 300;
            @__ctrl.CssClass = "textfield large";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBinding__control15);
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    3712,
                    311,
                    false};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills the Connection String box for an existing GridRecord, leaving it empty when there
        /// is none. It reads the value through GetEncryptedValue rather than the GetFieldValue used
        /// by the Id and Description boxes, so how the stored string is turned into text is decided
        /// by that inherited method.
        /// </summary>
        public void __DataBinding__control15(object sender, System.EventArgs e)
        {
            global::System.Web.UI.WebControls.TextBox target;
            target = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell Container;
            // Same cast rule as the other two fill handlers: the box must be bound inside a
            // GridFormEditCell.
            Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)(((object)(target.BindingContainer))));
            target.Text = System.Convert.ToString(((((object)(Container.CurrentRecord)) is global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) 
                            ? this.GetEncryptedValue("ConnectionString", Container) : string.Empty), global::System.Globalization.CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// Closes the Connection String row and opens a full-width cell (colspan 2) with 10 pixels
        /// of top and bottom padding. This cell holds the Test button, the result icon and the
        /// result text.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control16()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    </td>
                                </tr>
                                <tr>
                                    <td colspan=""2"" style=""padding-top: 10px; padding-bottom: 10px;"">
                                        ");
            @__ctrl.TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    4023,
                    265,
                    true};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the 90-pixel Test button. Its click runs the inherited TestBtn_Click handler.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControl__control17()
        {
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            @__ctrl.TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TestBtn";
            @__ctrl.Text = "Test";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Width = new System.Web.UI.WebControls.Unit(90d, System.Web.UI.WebControls.UnitType.Pixel);
            // The handler is removed before it is added, so a button that already carries it once
            // (for example one returned by the activator) does not end up running TestBtn_Click
            // twice per click.
            @__ctrl.Click -= new System.EventHandler(this.TestBtn_Click);
            @__ctrl.Click += new System.EventHandler(this.TestBtn_Click);
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    4288,
                    160,
                    false};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Whitespace between the Test button and the result icon.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control18()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                        ");
            @__ctrl.TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    4448,
                    42,
                    true};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the CheckOKImage result icon. The inline style written below hides it, so it
        /// takes no space on the page until its style is changed.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Image @__BuildControl__control19()
        {
            global::System.Web.UI.WebControls.Image @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Image)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Image))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Image();
            }
            @__ctrl.TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CheckOKImage";
            @__ctrl.ImageUrl = "";
            @__ctrl.CssClass = "setupitemresulticon";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("Style", "display: none");
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    4490,
                    111,
                    false};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Opens an inline span with the inputname class. The span wraps ResultsLabel and is closed
        /// at the start of __BuildControl__control22.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control20()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                        <span style=""display: inline"" class=""inputname"">
                                            ");
            @__ctrl.TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    4601,
                    136,
                    true};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds ResultsLabel inside the span, styled through the scriptEvalExceptionLabel class.
        /// This builder stores it in no field, so code can reach it only by looking it up by ID
        /// within the instantiated form.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Label @__BuildControl__control21()
        {
            global::System.Web.UI.WebControls.Label @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            @__ctrl.TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ResultsLabel";
            @__ctrl.Text = "";
            @__ctrl.CssClass = "scriptEvalExceptionLabel";
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    4737,
                    100,
                    false};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the span, the padded cell, its row and the setuptable. After this, the form
        /// continues with the ExceptionPanel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control22()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"</span>
                                    </td>
                                </tr>
                            </table>
                            ");
            @__ctrl.TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    4837,
                    157,
                    true};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Leading whitespace inside the ExceptionPanel content template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control25()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    ");
            @__ctrl.TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    5117,
                    38,
                    true};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the red ExceptionLabel and assigns the ExceptionLabel field before configuring
        /// it, so the field is set even if a later setting throws. Each instantiation of the
        /// enclosing template replaces the field's value.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Label @__BuildControlExceptionLabel()
        {
            global::System.Web.UI.WebControls.Label @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            this.ExceptionLabel = @__ctrl;
            @__ctrl.TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ExceptionLabel";
            @__ctrl.Text = "";
            @__ctrl.ForeColor = System.Drawing.Color.Red;
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    5155,
                    82,
                    false};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Trailing whitespace inside the ExceptionPanel content template, after ExceptionLabel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control26()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                ");
            @__ctrl.TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    5237,
                    34,
                    true};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Content of ExceptionPanel: whitespace, ExceptionLabel, then whitespace.
        /// AddParsedSubObject appends children in the order it is called, so these calls reproduce
        /// the markup's order and spacing.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control24(global::System.Web.UI.Control @__ctrl)
        {
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control25();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Label @__ctrl2;
            @__ctrl2 = this.@__BuildControlExceptionLabel();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control26();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// Builds ExceptionPanel, an UpdatePanel nested inside the edit form. Its children come
        /// from __BuildControl__control24, which runs only when the panel's content template is
        /// instantiated.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControl__control23()
        {
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            @__ctrl.TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control24));
            @__ctrl.ID = "ExceptionPanel";
            // In Always mode, the panel is re-rendered on every asynchronous postback, whatever
            // triggered it. Text placed in ExceptionLabel is therefore sent back without any
            // explicit Update call.
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Always;
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    4994,
                    343,
                    false};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the edit form's div that was opened in __BuildControl__control8.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control27()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                        </div>
                    ");
            @__ctrl.TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    5337,
                    54,
                    true};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the grid's edit-form template. Children are appended in markup order, and the
        /// literals' open and close tags pair up only in this exact sequence, so reordering the
        /// calls would produce broken table markup. The boxes, validator, button, icon and results
        /// label are not kept in fields; only ExceptionLabel is.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control6(global::System.Web.UI.Control @__ctrl)
        {
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control7();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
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
            global::System.Web.UI.WebControls.TextBox @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control11();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.LiteralControl @__ctrl6;
            @__ctrl6 = this.@__BuildControl__control12();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl7;
            @__ctrl7 = this.@__BuildControl__control13();
            @__parser.AddParsedSubObject(@__ctrl7);
            global::System.Web.UI.LiteralControl @__ctrl8;
            @__ctrl8 = this.@__BuildControl__control14();
            @__parser.AddParsedSubObject(@__ctrl8);
            global::System.Web.UI.WebControls.TextBox @__ctrl9;
            @__ctrl9 = this.@__BuildControl__control15();
            @__parser.AddParsedSubObject(@__ctrl9);
            global::System.Web.UI.LiteralControl @__ctrl10;
            @__ctrl10 = this.@__BuildControl__control16();
            @__parser.AddParsedSubObject(@__ctrl10);
            global::System.Web.UI.WebControls.Button @__ctrl11;
            @__ctrl11 = this.@__BuildControl__control17();
            @__parser.AddParsedSubObject(@__ctrl11);
            global::System.Web.UI.LiteralControl @__ctrl12;
            @__ctrl12 = this.@__BuildControl__control18();
            @__parser.AddParsedSubObject(@__ctrl12);
            global::System.Web.UI.WebControls.Image @__ctrl13;
            @__ctrl13 = this.@__BuildControl__control19();
            @__parser.AddParsedSubObject(@__ctrl13);
            global::System.Web.UI.LiteralControl @__ctrl14;
            @__ctrl14 = this.@__BuildControl__control20();
            @__parser.AddParsedSubObject(@__ctrl14);
            global::System.Web.UI.WebControls.Label @__ctrl15;
            @__ctrl15 = this.@__BuildControl__control21();
            @__parser.AddParsedSubObject(@__ctrl15);
            global::System.Web.UI.LiteralControl @__ctrl16;
            @__ctrl16 = this.@__BuildControl__control22();
            @__parser.AddParsedSubObject(@__ctrl16);
            global::System.Web.UI.UpdatePanel @__ctrl17;
            @__ctrl17 = this.@__BuildControl__control23();
            @__parser.AddParsedSubObject(@__ctrl17);
            global::System.Web.UI.LiteralControl @__ctrl18;
            @__ctrl18 = this.@__BuildControl__control27();
            @__parser.AddParsedSubObject(@__ctrl18);
        }
        
        /// <summary>
        /// Defines the Id column, 120 pixels wide. MappingName "Id" is the same field name the
        /// Connection Id box reads through GetFieldValue("Id").
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control29()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "Id";
            @__ctrl.MappingName = "Id";
            @__ctrl.HeaderText = "Id";
            @__ctrl.Width = 120;
            return @__ctrl;
        }
        
        /// <summary>
        /// Defines the Description column, 250 pixels wide. Together with Id, it takes 120 + 250 =
        /// 370 of the grid's 450 pixels.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control30()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "Description";
            @__ctrl.MappingName = "Description";
            @__ctrl.HeaderText = "Description";
            @__ctrl.Width = 250;
            return @__ctrl;
        }
        
        /// <summary>
        /// Defines the ConnectionString column with no width. It is not listed among the visible
        /// columns, so this width never affects the displayed rows.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control31()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "ConnectionString";
            @__ctrl.MappingName = "ConnectionString";
            @__ctrl.HeaderText = "Connection String";
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds the three column definitions in the order Id, Description, ConnectionString. The
        /// visible-column list built next refers to two of these by name.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control28(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptorCollection @__ctrl)
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control29();
            @__ctrl.Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control30();
            @__ctrl.Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control31();
            @__ctrl.Add(@__ctrl3);
        }
        
        /// <summary>
        /// Marks the Id column as visible. The name must match a column defined in
        /// __BuildControl__control28.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control33()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "Id";
            return @__ctrl;
        }
        
        /// <summary>
        /// Marks the Description column as visible, by the same name used when the column was
        /// defined.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control34()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "Description";
            return @__ctrl;
        }
        
        /// <summary>
        /// Lists only Id and Description as visible. ConnectionString stays defined but is not
        /// shown in the grid rows; its value appears only through the edit form's Connection String
        /// box.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control32(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptorCollection @__ctrl)
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control33();
            @__ctrl.Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control34();
            @__ctrl.Add(@__ctrl2);
        }
        
        /// <summary>
        /// Builds the table's edit-form settings with FormEditMode set to AddNewRecords.
        /// __BuildControl__control5 then attaches these settings next to the form template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings @__BuildControl__control35()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings();
            @__ctrl.FormEditMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.TableEditMode.AddNewRecords;
            return @__ctrl;
        }
        
        /// <summary>
        /// Configures the grid's table. It attaches the edit form whose fill handlers cast their
        /// binding container to GridFormEditCell, and it turns on adding, editing and removing. It
        /// also defines the columns before the visible-column list, so the visible names refer to
        /// columns that already exist.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control5(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableDescriptor @__ctrl)
        {
            // The form template is not built here. The delegate runs __BuildControl__control6 each
            // time the grid instantiates the form, which is also when the ExceptionLabel field is
            // refreshed.
            @__ctrl.FormModeTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control6));
            ((Syncfusion.Grouping.TableDescriptor)(@__ctrl)).AllowNew = true;
            ((Syncfusion.Grouping.TableDescriptor)(@__ctrl)).AllowEdit = true;
            ((Syncfusion.Grouping.TableDescriptor)(@__ctrl)).AllowRemove = true;
            // Clears and hides the top-level group caption. Together with ShowGroupDropArea false
            // on the grid, no grouping header is shown above the rows.
            @__ctrl.TopLevelGroupOptions.CaptionText = "";
            @__ctrl.TopLevelGroupOptions.ShowCaption = false;
            this.@__BuildControl__control28(@__ctrl.Columns);
            this.@__BuildControl__control32(@__ctrl.VisibleColumns);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control35();
            // After the form settings are attached, the inherited Table_CurrentRecordContextChange
            // handler is removed and then added. A descriptor that already carries it once
            // therefore does not get a second copy.
            @__ctrl.EditFormSettings = @__ctrl1;
            ((Syncfusion.Grouping.TableDescriptor)(@__ctrl)).CurrentRecordContextChange -= new Syncfusion.Grouping.CurrentRecordContextChangeEventHandler(this.Table_CurrentRecordContextChange);
            ((Syncfusion.Grouping.TableDescriptor)(@__ctrl)).CurrentRecordContextChange += new Syncfusion.Grouping.CurrentRecordContextChangeEventHandler(this.Table_CurrentRecordContextChange);
        }
        
        /// <summary>
        /// Previous-record button for the navigator bar. The other item builders below differ only
        /// in their ButtonBarItemType.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control39()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.PreviousButton;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control40()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.NextButton;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control41()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.RefreshButton;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control42()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.AddNewButton;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control43()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.RemoveButton;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control44()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.EditCurrentRecordButton;
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control45()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.SaveCurrentRecordButton;
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills the navigator bar with seven buttons in display order: previous, next, refresh,
        /// add new, remove, edit current, save current. The collection is used through its
        /// ArrayList form, so each Add appends and the call order is the order the buttons are
        /// shown.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control38(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItemCollection @__ctrl)
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control39();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control40();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control41();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl3);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl4;
            @__ctrl4 = this.@__BuildControl__control42();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl4);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control43();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl5);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl6;
            @__ctrl6 = this.@__BuildControl__control44();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl6);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl7;
            @__ctrl7 = this.@__BuildControl__control45();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl7);
        }
        
        /// <summary>
        /// Builds the single navigator bar with the system Control color as its button background,
        /// then fills its items through __BuildControl__control38.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar @__BuildControl__control37()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar();
            ((Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBar)(@__ctrl)).ButtonBackColor = System.Drawing.SystemColors.Control;
            this.@__BuildControl__control38(((Syncfusion.Web.UI.WebControls.Grid.Grouping.Bar)(@__ctrl)).BarItems);
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds the navigator bar as the grid's only button bar.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control36(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarCollection @__ctrl)
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control37();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl1);
        }
        
        /// <summary>
        /// Builds DBConnectionsGrid and stores it in the inherited DBConnectionsGrid member before
        /// any configuration, so the member is set even if a later step throws. This runs only when
        /// GridPanel's content template is instantiated, not when GridPanel itself is built.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__BuildControlDBConnectionsGrid()
        {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl))));
            }
            else
            {
                @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl();
            }
            this.DBConnectionsGrid = @__ctrl;
            ((System.Web.UI.Control)(@__ctrl)).TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            ((System.Web.UI.Control)(@__ctrl)).ApplyStyleSheetSkin(this.Page);
            // With callbacks off, grid actions go through ordinary postbacks. Because the grid
            // lives inside GridPanel, those postbacks can be handled as partial updates of that
            // panel. A row double-click also posts back.
            @__ctrl.EnableCallbacks = false;
            ((System.Web.UI.Control)(@__ctrl)).ID = "DBConnectionsGrid";
            @__ctrl.AutoFormat = "VS 2008";
            @__ctrl.ShowGroupDropArea = false;
            @__ctrl.DataSourceCachingMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode.Disable;
            ((System.Web.UI.WebControls.WebControl)(@__ctrl)).Width = new System.Web.UI.WebControls.Unit(450d, System.Web.UI.WebControls.UnitType.Pixel);
            @__ctrl.PostBackOnRowDblClick = true;
            // The table, columns and edit form are configured before the button bars and event
            // hookups that follow.
            this.@__BuildControl__control5(@__ctrl.TableDescriptor);
            this.@__BuildControl__control36(@__ctrl.ButtonBars);
            // Each inherited handler is removed before it is added: bar button clicks, pre-render,
            // raised exceptions and record deletion. A grid that already carries one of them does
            // not get it twice.
            @__ctrl.BarButtonItemClicked -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.DBConnectionsGrid_BarButtonItemClicked);
            @__ctrl.BarButtonItemClicked += new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.DBConnectionsGrid_BarButtonItemClicked);
            ((System.Web.UI.Control)(@__ctrl)).PreRender -= new System.EventHandler(this.DBConnectionsGrid_PreRender);
            ((System.Web.UI.Control)(@__ctrl)).PreRender += new System.EventHandler(this.DBConnectionsGrid_PreRender);
            @__ctrl.ExceptionRaised -= new Syncfusion.Grouping.ExceptionRaisedEventHandler(this.DBConnectionsGrid_ExceptionRaised);
            @__ctrl.ExceptionRaised += new Syncfusion.Grouping.ExceptionRaisedEventHandler(this.DBConnectionsGrid_ExceptionRaised);
            @__ctrl.RecordDeleting -= new Syncfusion.Grouping.RecordEventHandler(this.DBConnectionsGrid_RecordDeleting);
            @__ctrl.RecordDeleting += new Syncfusion.Grouping.RecordEventHandler(this.DBConnectionsGrid_RecordDeleting);
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    654,
                    6931,
                    false};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Trailing whitespace after the grid inside GridPanel's content template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control46()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
        ");
            @__ctrl.TemplateControl = ((global::System.Web.UI.TemplateControl)(this));
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    7585,
                    10,
                    true};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Content of GridPanel: whitespace, the grid, whitespace. Because the grid is created
        /// here, DBConnectionsGrid is filled only once this template has been instantiated.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control3(global::System.Web.UI.Control @__ctrl)
        {
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control4();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl2;
            @__ctrl2 = this.@__BuildControlDBConnectionsGrid();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control46();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// Builds GridPanel and stores it in the inherited GridPanel member. Its content is
        /// produced later from __BuildControl__control3.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlGridPanel()
        {
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.GridPanel = @__ctrl;
            // The template delegate builds the grid on demand instead of building it with the
            // panel.
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control3));
            @__ctrl.ID = "GridPanel";
            // In Conditional mode, the panel re-renders only when a postback comes from inside it
            // or code calls its Update method. Changes made to the grid during any other
            // asynchronous postback need an explicit GridPanel.Update() to reach the browser.
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    541,
                    7096,
                    false};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the div that holds the heading and the grid panel, then opens a second div for
        /// the exception display handler.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control47()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
</div>
<div>
    ");
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    7637,
                    21,
                    true};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the nested exception display user control and stores it in the inherited
        /// ExceptionDisplayHandler member.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.setup_exceptiondisplayhandler_ascx @__BuildControlExceptionDisplayHandler()
        {
            global::ASP.setup_exceptiondisplayhandler_ascx @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((global::ASP.setup_exceptiondisplayhandler_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.setup_exceptiondisplayhandler_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.setup_exceptiondisplayhandler_ascx();
            }
            // Right after this assignment, InitializeAsUserControl attaches the nested user
            // control to this page and runs its own initialization, so its child controls exist
            // before its ID is set and it is added to the tree.
            this.ExceptionDisplayHandler = @__ctrl;
            ((System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            @__ctrl.ID = "ExceptionDisplayHandler";
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    7658,
                    97,
                    false};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the second div, the one that wraps the exception display handler.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control48()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
</div>
");
            object[] @__context = new object[] {
                    ((object)(@__ctrl)),
                    null,
                    7755,
                    10,
                    true};
            this.__PageInspector_SetTraceData(@__context);
            return @__ctrl;
        }
        
        /// <summary>
        /// Assembles the top level in markup order: opening div and heading, GridPanel, divider,
        /// ExceptionDisplayHandler, closing div. Of these, only GridPanel and
        /// ExceptionDisplayHandler are server controls. The grid and its form are created later
        /// from templates.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.setup_dbconnections_ascx @__ctrl)
        {
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control2();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.UpdatePanel @__ctrl2;
            @__ctrl2 = this.@__BuildControlGridPanel();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control47();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::ASP.setup_exceptiondisplayhandler_ascx @__ctrl4;
            @__ctrl4 = this.@__BuildControlExceptionDisplayHandler();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control48();
            @__parser.AddParsedSubObject(@__ctrl5);
        }
        
        /// <summary>
        /// Runs the base initialization first, then builds the whole top-level tree into this
        /// control. This fills the GridPanel and ExceptionDisplayHandler members before later
        /// lifecycle stages run.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
        }
    }
}
