/*
 * Builds the server control tree of the user control at ~/CustomReader.ascx on top of the
 * inherited CustomReader class: a setup tab, a field-mapping tab with a templated grid, an audit
 * tab, a preview grid and an error report, interleaved with literal HTML and client script.
 * FrameworkInitialize runs __BuildControlTree, which calls one builder per child in document order
 * and adds each result with AddParsedSubObject, so call order is render order. Children of the
 * UpdatePanels are made later by template delegates, when each panel instantiates its content, so
 * fields such as FieldMappingGrid or ImportTypeDD are assigned only then. Builders store controls
 * in inherited fields, attach inherited event handlers, and subscribe DataBinding handlers that
 * read inherited members such as GetTransformDef() only when DataBind reaches them. Each builder
 * also hands its new control to a trace helper located by reflection once per type; when that
 * helper cannot be found, the hand-off does nothing.
 */
#pragma warning disable 1591

namespace ASP {

/// <summary>
/// Derives from CustomReader, which must declare every field this class assigns
/// (TranformModelSignaler, FieldMappingGrid, ImportTypeDD and the rest) and every handler it wires,
/// such as SaveChangesButton_Click or ImportTypeDD_SelectedIndexChanged. Renaming one of those
/// inherited members means renaming its use here as well, or this class no longer builds.
/// </summary>
[System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
public class customreader_ascx : global::Pelrobex.IManWebUI.CustomReader {
    
    /// <summary>
    /// Shared by every instance in the application domain: false until the first constructor call
    /// sets it, then true for the rest of the domain's life.
    /// </summary>
    private static bool __initialized;
    
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public customreader_ascx() {
        // Gives each instance its own app-relative path, which the framework uses as the base when
        // resolving relative URLs inside this control; it is set on every construction because it
        // is per-instance state, unlike the static flag below.
        this.AppRelativeVirtualPath = "~/CustomReader.ascx";
        // The test and the set are not locked, so two first constructions racing each other may
        // both take this branch; both only write true, so the end state is the same either way.
        if ((global::ASP.customreader_ascx.__initialized == false)) {
            global::ASP.customreader_ascx.__initialized = true;
        }
    }

    /// <summary>
    /// Typed view of the current request's profile; the direct cast throws InvalidCastException if
    /// Context.Profile holds any type that is not DefaultProfile or derived from it.
    /// </summary>
    protected global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    /// Typed view of the running application object; the direct cast throws InvalidCastException
    /// unless Context.ApplicationInstance is a global_asax instance.
    /// </summary>
    protected global_asax ApplicationInstance {
        get {
            return ((global_asax)(this.Context.ApplicationInstance));
        }
    }
    
    /// <summary>
    /// Builds the opening literal, the first child of this control, so its client script is emitted
    /// before any other markup of this control and is in place before the multi-select that calls
    /// into it.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control2() {
        System.Web.UI.LiteralControl @__ctrl;
        // Rendered verbatim. OnItemCheckChanged copies Value, Text and Checked of the changed item
        // into the page-wide _realItemSelected, replacing the previous record each time;
        // TransactionIdentifierDropDown calls it through its client-side hook. On document ready
        // the script registers customReaderService.hookControlEvents as an endRequest handler, so
        // it runs again after every completed async postback; customReaderService must already
        // exist on the page when ready fires, or the registration throws in the browser.
        @__ctrl = new System.Web.UI.LiteralControl(@"

<script type=""text/javascript"">
    var _realItemSelected;
    function OnItemCheckChanged(Odata) {
        _realItemSelected = {
            Value: Odata.CheckChangedItem.Value,
            Text: Odata.CheckChangedItem.Text,
            Checked: Odata.CheckChangedItem.Checked
        };
    }
    jQuery(document).ready(function () {
        Sys.WebForms.PageRequestManager.getInstance().add_endRequest(customReaderService.hookControlEvents);
    });

</script>

");
        // Trace record shared by every builder: the control in slot 0, slot 1 left null, two
        // integers in slots 2 and 3 that this class only passes along, and a flag in slot 4, which
        // is true in every plain LiteralControl builder here and false in all the others,
        // including the data-bound literal.
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 1454;
        @__parameterArray[3] = 484;
        @__parameterArray[4] = true;
        // Hands the record to the optional trace helper after the control is fully configured;
        // when no helper was found this is a no-op, so the returned control is the same whether
        // tracing is on or off.
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Looks up a public method by name on a trace type that may or may not be loadable; it runs
    /// once per type, from the static field initializer at the bottom of the class, and its result
    /// decides whether any tracing happens.
    /// </summary>
    private static global::System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
        // throwOnError is false, so a missing assembly or type yields null instead of an
        // exception; ignoreCase is false, so the type name must match exactly.
        global::System.Type tracerType = global::System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
        if ((tracerType != null)) {
            // Returns null when the type has no public method of this name; if the name were
            // overloaded, GetMethod would throw AmbiguousMatchException during type
            // initialization, which would surface as TypeInitializationException on first use of
            // this class.
            return tracerType.GetMethod(helperName);
        }
        // No loadable helper type means no method, which turns every later trace call into a
        // no-op.
        return null;
    }
    
    /// <summary>
    /// Forwards one builder's trace record to the helper method when one was found at type
    /// initialization.
    /// </summary>
    private void __PageInspector_SetTraceData(object[] parameters) {
        // Reads the static MethodInfo resolved once per type; null means tracing stays off for the
        // life of the application domain.
        if ((global::ASP.customreader_ascx.__PageInspector_SetTraceDataMethod != null)) {
            // Invoked as a static method (null target) with the five-slot array spread as its
            // arguments, so the helper must take exactly five parameters compatible with the slot
            // values; any exception it throws arrives wrapped in TargetInvocationException and
            // interrupts the builder that called it.
            global::ASP.customreader_ascx.__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
        }
    }
    
    /// <summary>
    /// Builds the signaler control that carries the transform hash and the UniqueIDs of the
    /// field-mapping panel and grid; none of those values are known at build time, so all three are
    /// filled in only when data binding reaches it.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__BuildControlTranformModelSignaler() {
        // When the application has registered a WebObjectActivator, creation goes through it,
        // which lets a dependency-injection container supply the instance; otherwise the control
        // is created with new. The provider must return an instance of the requested type: a null
        // result makes the next assignment throw NullReferenceException, and any other type fails
        // the cast. Every builder below repeats this pattern.
        global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
        global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__ctrl;
        if ((serviceProvider != null)) {
            @__ctrl = ((global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl))));
        }
        else {
            @__ctrl = new global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl();
        }
        // Publishes the instance through the inherited field before configuring it, so handlers
        // that read TranformModelSignaler later see this exact object.
        this.TranformModelSignaler = @__ctrl;
        // Applies the page's style-sheet theme skin first; the explicit property assignments that
        // follow then override any value the skin set for the same property.
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "TranformModelSignaler";
        // The handler runs each time DataBind reaches this control, not at build time, so the
        // values it copies reflect the inherited members as they are at that moment.
        @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingTranformModelSignaler);
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 1938;
        @__parameterArray[3] = 250;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Fills the signaler from the inherited transform definition and from the UniqueIDs of the
    /// field-mapping panel and grid, so client code can find those server controls.
    /// </summary>
    public void __DataBindingTranformModelSignaler(object sender, global::System.EventArgs e) {
        global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl Target = ((global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)(sender));
        System.Web.UI.Control Container = ((global::System.Web.UI.Control)(Target)).BindingContainer;
        // Formats HashCode with the current culture; GetTransformDef() must return an object here,
        // or reading HashCode throws NullReferenceException and the binding fails.
        Target.TransformHash = global::System.Convert.ToString(this.GetTransformDef().HashCode, global::System.Globalization.CultureInfo.CurrentCulture);
        // UniqueID is the full naming-container path of the panel, joined with $, for example
        // Reader$FieldMappingGridUpdatePanel when this control sits in a container named Reader;
        // Convert.ToString returns that string unchanged.
        Target.UpdatePanelUniqueId = global::System.Convert.ToString(this.FieldMappingGridUpdatePanel.UniqueID, global::System.Globalization.CultureInfo.CurrentCulture);
        // FieldMappingGrid is created inside the panel's content template, so that template must
        // already be instantiated when this binding runs; before that the field is not yet
        // assigned and reading UniqueID fails.
        Target.FieldMappingGridUniqueId = global::System.Convert.ToString(this.FieldMappingGrid.UniqueID, global::System.Globalization.CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// Opens the outer layout, the empty tabElement host and the setup tab, which starts hidden
    /// through display: none, then leaves the input area open for the three child controls that
    /// follow.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control3() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"

<div id=""formlayout"">
    <div class=""content"">
        <div id=""tabElement"" style=""overflow: hidden;""></div>
        <div id=""setupTab"" style=""display: none"" class=""designTab"">
            <div class=""contentOuter"">
                <div class=""inputarea"">
                    ");
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 2188;
        @__parameterArray[3] = 287;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Builds the child user control that shows the transform identity; its only input from this
    /// class is the transform definition supplied during data binding.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private transformidcontrol_ascx @__BuildControlTransformIdControl() {
        global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
        transformidcontrol_ascx @__ctrl;
        if ((serviceProvider != null)) {
            @__ctrl = ((transformidcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(transformidcontrol_ascx))));
        }
        else {
            @__ctrl = new transformidcontrol_ascx();
        }
        this.TransformIdControl = @__ctrl;
        // Child user controls get InitializeAsUserControl against the host page instead of a skin
        // call, which lets each one set itself up and build its own control tree before being
        // added here.
        @__ctrl.InitializeAsUserControl(this.Page);
        @__ctrl.ID = "TransformIdControl";
        @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingTransformIdControl);
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 2475;
        @__parameterArray[3] = 111;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Passes the transform definition down; GetTransformDef() is called separately for each of the
    /// three child controls that bind it, so each gets whatever that call returns at its own
    /// binding time.
    /// </summary>
    public void __DataBindingTransformIdControl(object sender, global::System.EventArgs e) {
        transformidcontrol_ascx Target = ((transformidcontrol_ascx)(sender));
        System.Web.UI.Control Container = ((global::System.Web.UI.Control)(Target)).BindingContainer;
        Target.TransformDefinition = this.GetTransformDef();
    }

    /// <summary>
    /// Whitespace-only literal between the identity and description controls; it affects only
    /// spacing in the rendered HTML.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control4() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                    ");
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 2586;
        @__parameterArray[3] = 22;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Builds the description child control, set up like the identity control but with its own
    /// field, ID and binding handler.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private descriptioncontrol_ascx @__BuildControlDescriptionControl() {
        global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
        descriptioncontrol_ascx @__ctrl;
        if ((serviceProvider != null)) {
            @__ctrl = ((descriptioncontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(descriptioncontrol_ascx))));
        }
        else {
            @__ctrl = new descriptioncontrol_ascx();
        }
        this.DescriptionControl = @__ctrl;
        @__ctrl.InitializeAsUserControl(this.Page);
        @__ctrl.ID = "DescriptionControl";
        @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingDescriptionControl);
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 2608;
        @__parameterArray[3] = 111;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Same source as the identity control: the inherited transform definition at binding time.
    /// </summary>
    public void __DataBindingDescriptionControl(object sender, global::System.EventArgs e) {
        descriptioncontrol_ascx Target = ((descriptioncontrol_ascx)(sender));
        System.Web.UI.Control Container = ((global::System.Web.UI.Control)(Target)).BindingContainer;
        Target.TransformDefinition = this.GetTransformDef();
    }

    /// <summary>
    /// Whitespace between the description and priority controls.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control5() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                    ");
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 2719;
        @__parameterArray[3] = 22;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Builds the priority child control; like the two before it, it receives the transform
    /// definition only during data binding.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private transformpriority_ascx @__BuildControlTransformPriorityControl() {
        global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
        transformpriority_ascx @__ctrl;
        if ((serviceProvider != null)) {
            @__ctrl = ((transformpriority_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(transformpriority_ascx))));
        }
        else {
            @__ctrl = new transformpriority_ascx();
        }
        this.TransformPriorityControl = @__ctrl;
        @__ctrl.InitializeAsUserControl(this.Page);
        @__ctrl.ID = "TransformPriorityControl";
        @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingTransformPriorityControl);
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 2741;
        @__parameterArray[3] = 123;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Hands the priority control the same transform definition source as the identity and
    /// description controls.
    /// </summary>
    public void __DataBindingTransformPriorityControl(object sender, global::System.EventArgs e) {
        transformpriority_ascx Target = ((transformpriority_ascx)(sender));
        System.Web.UI.Control Container = ((global::System.Web.UI.Control)(Target)).BindingContainer;
        Target.TransformDefinition = this.GetTransformDef();
    }

    /// <summary>
    /// Whitespace before the system-selection update panel, which is the next child of this
    /// control.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control6() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                    ");
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 2864;
        @__parameterArray[3] = 22;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Builds the label around the system-type name as one DataBoundLiteralControl, so static text
    /// and the bound name render as a single piece of HTML inside the system panel's template.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.DataBoundLiteralControl @__BuildControl__control8() {
        System.Web.UI.DataBoundLiteralControl @__ctrl;
        // Two static slots and one data-bound slot; rendering interleaves them as static 0, bound
        // 0, static 1.
        @__ctrl = new System.Web.UI.DataBoundLiteralControl(2, 1);
        @__ctrl.TemplateControl = this;
        // Static slot 0 ends with the word Select and a space, so the bound name follows directly
        // after it.
        @__ctrl.SetStaticString(0, "\r\n                            <p>\r\n                                <span class=\"inputname\">Select ");
        // Static slot 1 starts with a space and System, then opens the row for the multi-select
        // and refresh button. Example: if SystemTypeName() returns X, the label renders as Select
        // X System.
        @__ctrl.SetStaticString(1, " System</span>\r\n                                <div class=\"erp-system-row\">\r\n                                    ");
        // Without this subscription the bound slot is never filled and only the static text
        // renders around an empty name.
        @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBind__control8);
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 3009;
        @__parameterArray[3] = 121;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Runs when DataBind reaches the literal and fills its only bound slot.
    /// </summary>
    public void __DataBind__control8(object sender, global::System.EventArgs e) {
        System.Web.UI.DataBoundLiteralControl Target = ((System.Web.UI.DataBoundLiteralControl)(sender));
        System.Web.UI.Control Container = ((System.Web.UI.Control)(Target.BindingContainer));
        // Index 0 is the only valid bound index, since the control was created with one bound
        // string; the name from the inherited SystemTypeName() is formatted with the current
        // culture.
        Target.SetDataBoundString(0, global::System.Convert.ToString( this.SystemTypeName() , global::System.Globalization.CultureInfo.CurrentCulture));
    }

    /// <summary>
    /// Builds the system multi-select inside the system update panel; its items come from data
    /// binding elsewhere, with Key as each item's value and Value as its shown text.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::Syncfusion.Web.UI.WebControls.Tools.MultiSelectionDropDown @__BuildControlERPSystemMultiSelect() {
        global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
        global::Syncfusion.Web.UI.WebControls.Tools.MultiSelectionDropDown @__ctrl;
        if ((serviceProvider != null)) {
            @__ctrl = ((global::Syncfusion.Web.UI.WebControls.Tools.MultiSelectionDropDown)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Syncfusion.Web.UI.WebControls.Tools.MultiSelectionDropDown))));
        }
        else {
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Tools.MultiSelectionDropDown();
        }
        this.ERPSystemMultiSelect = @__ctrl;
        // Names this user control as the owning template control, since this instance is created
        // when the update panel instantiates its content template rather than directly in this
        // control's tree.
        @__ctrl.TemplateControl = this;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "ERPSystemMultiSelect";
        // Names one of the library's built-in visual presets; the two button CSS classes below are
        // applied alongside it for normal and hover states.
        @__ctrl.AutoFormat = "WhiteBrick";
        @__ctrl.ButtonCssClass = "multiSelectBtn";
        @__ctrl.ButtonHoverCssClass = "multiSelectBtnHover";
        // Suits key/value pairs: for a pair with Key 3 and Value Alpha, the list shows Alpha and
        // the selection carries 3.
        @__ctrl.DataTextField = "Value";
        @__ctrl.DataValueField = "Key";
        // Fixed width of 454 pixels, the same as the transaction multi-select on the field-mapping
        // tab.
        @__ctrl.Width = new global::System.Web.UI.WebControls.Unit(454, global::System.Web.UI.WebControls.UnitType.Pixel);
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 3244;
        @__parameterArray[3] = 387;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Spacing between the multi-select and the refresh button in the same row.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control9() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                                    ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 3631;
        @__parameterArray[3] = 38;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Builds the inline refresh button beside the system multi-select; three update panels name it
    /// as an async trigger by its ID, so the ID RefreshConnectorButton must stay in step with those
    /// triggers.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::System.Web.UI.WebControls.Button @__BuildControlRefreshConnectorButton() {
        global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
        global::System.Web.UI.WebControls.Button @__ctrl;
        if ((serviceProvider != null)) {
            @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
        }
        else {
            @__ctrl = new global::System.Web.UI.WebControls.Button();
        }
        this.RefreshConnectorButton = @__ctrl;
        @__ctrl.TemplateControl = this;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "RefreshConnectorButton";
        @__ctrl.CssClass = "button refresh refresh-connector-inline";
        // No caption: the CSS classes supply the look and the ToolTip gives the hover text.
        @__ctrl.Text = "";
        // Clicking skips page validation, so a metadata refresh is not held up by invalid values
        // elsewhere in the form.
        @__ctrl.CausesValidation = false;
        @__ctrl.ToolTip = "Refresh MetaData";
        // Removing before adding keeps at most one subscription of the handler even if this ran
        // twice on the same instance; on a freshly created button the removal finds nothing.
        @__ctrl.Click -= new global::System.EventHandler(this.RefreshConnectorButton_Click);
        @__ctrl.Click += new global::System.EventHandler(this.RefreshConnectorButton_Click);
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 3669;
        @__parameterArray[3] = 289;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Closes the system row and its paragraph, ending the system panel's content.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control10() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                                </div>
                            </p>
                        ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 3958;
        @__parameterArray[3] = 100;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Content template of SystemUpdatePanel: called with the panel's content container, it adds
    /// the label, multi-select, spacing, refresh button and closing markup in that order, which is
    /// their render order.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private void @__BuildControl__control7(System.Web.UI.Control @__ctrl) {
        System.Web.UI.DataBoundLiteralControl @__ctrl0 = this.@__BuildControl__control8();
        // IParserAccessor.AddParsedSubObject adds each child to the container as if it had been
        // declared inside it.
        System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
        @__parser.AddParsedSubObject(@__ctrl0);
        global::Syncfusion.Web.UI.WebControls.Tools.MultiSelectionDropDown @__ctrl1 = this.@__BuildControlERPSystemMultiSelect();
        @__parser.AddParsedSubObject(@__ctrl1);
        System.Web.UI.LiteralControl @__ctrl2 = this.@__BuildControl__control9();
        @__parser.AddParsedSubObject(@__ctrl2);
        global::System.Web.UI.WebControls.Button @__ctrl3 = this.@__BuildControlRefreshConnectorButton();
        @__parser.AddParsedSubObject(@__ctrl3);
        System.Web.UI.LiteralControl @__ctrl4 = this.@__BuildControl__control10();
        @__parser.AddParsedSubObject(@__ctrl4);
    }

    /// <summary>
    /// Builds the update panel that wraps system selection; its children exist only after the panel
    /// instantiates the template below.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::System.Web.UI.UpdatePanel @__BuildControlSystemUpdatePanel() {
        global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
        global::System.Web.UI.UpdatePanel @__ctrl;
        if ((serviceProvider != null)) {
            @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
        }
        else {
            @__ctrl = new global::System.Web.UI.UpdatePanel();
        }
        this.SystemUpdatePanel = @__ctrl;
        // The delegate is stored, not called; the panel calls it when it creates its content, and
        // only then are ERPSystemMultiSelect and RefreshConnectorButton assigned.
        @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(this.@__BuildControl__control7);
        // Conditional mode refreshes this panel during an async postback only when one of its own
        // child controls causes it or Update() is called; this panel declares no triggers.
        @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
        @__ctrl.ID = "SystemUpdatePanel";
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 2886;
        @__parameterArray[3] = 1230;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Whitespace between the system panel and the import-type panel.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control11() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                    ");
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 4116;
        @__parameterArray[3] = 22;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Opens the paragraph with the Export Entity caption for the import-type list.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control13() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                            <p>
                                <span class=""inputname"">Export Entity</span>
                                ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 4265;
        @__parameterArray[3] = 145;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// A list item with empty text and value; it is the list's only item until the list is
    /// data-bound.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::System.Web.UI.WebControls.ListItem @__BuildControl__control15() {
        global::System.Web.UI.WebControls.ListItem @__ctrl;
        @__ctrl = new global::System.Web.UI.WebControls.ListItem();
        @__ctrl.Value = "";
        @__ctrl.Text = "";
        return @__ctrl;
    }

    /// <summary>
    /// Fills the list's Items at build time with that single item.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private void @__BuildControl__control14(global::System.Web.UI.WebControls.ListItemCollection @__ctrl) {
        global::System.Web.UI.WebControls.ListItem @__ctrl0 = this.@__BuildControl__control15();
        @__ctrl.Add(@__ctrl0);
    }

    /// <summary>
    /// Builds the import-type list; a selection change posts back at once and raises
    /// ImportTypeDD_SelectedIndexChanged, and the confirmation dialog ImportTypeSaveCallBack is
    /// bound to this list.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::System.Web.UI.WebControls.DropDownList @__BuildControlImportTypeDD() {
        global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
        global::System.Web.UI.WebControls.DropDownList @__ctrl;
        if ((serviceProvider != null)) {
            @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
        }
        else {
            @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
        }
        this.ImportTypeDD = @__ctrl;
        @__ctrl.TemplateControl = this;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "ImportTypeDD";
        // With AppendDataBoundItems false, binding clears Items first, so the item added at build
        // time is gone once the list is data-bound.
        @__ctrl.AppendDataBoundItems = false;
        // Bound items take their value from an Id member and their text from a Name member; for an
        // item with Id 12 and Name Orders, the list shows Orders and posts 12.
        @__ctrl.DataValueField = "Id";
        @__ctrl.DataTextField = "Name";
        // Each selection change submits the form right away; from inside ImportTypeUpdatePanel
        // that submission is an async postback.
        @__ctrl.AutoPostBack = true;
        this.@__BuildControl__control14(@__ctrl.Items);
        // Removal before addition keeps a single subscription; the event fires on the postback
        // after the selection changed.
        @__ctrl.SelectedIndexChanged -= new global::System.EventHandler(this.ImportTypeDD_SelectedIndexChanged);
        @__ctrl.SelectedIndexChanged += new global::System.EventHandler(this.ImportTypeDD_SelectedIndexChanged);
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 4410;
        @__parameterArray[3] = 361;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control16() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                            </p>
                            ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 4771;
        @__parameterArray[3] = 64;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Builds the reader-options child control, which gets the inherited MetaDataClient during data
    /// binding.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private customreaderoptions_ascx @__BuildControlCustomReaderOptions() {
        global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
        customreaderoptions_ascx @__ctrl;
        if ((serviceProvider != null)) {
            @__ctrl = ((customreaderoptions_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(customreaderoptions_ascx))));
        }
        else {
            @__ctrl = new customreaderoptions_ascx();
        }
        this.CustomReaderOptions = @__ctrl;
        @__ctrl.InitializeAsUserControl(this.Page);
        @__ctrl.ID = "CustomReaderOptions";
        @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingCustomReaderOptions);
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 4835;
        @__parameterArray[3] = 105;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Copies the inherited MetaDataClient reference to the options control at binding time;
    /// reassigning the inherited member afterwards does not reach the options control until the
    /// next DataBind.
    /// </summary>
    public void __DataBindingCustomReaderOptions(object sender, global::System.EventArgs e) {
        customreaderoptions_ascx Target = ((customreaderoptions_ascx)(sender));
        System.Web.UI.Control Container = ((global::System.Web.UI.Control)(Target)).BindingContainer;
        Target.MetaDataClient = this.MetaDataClient;
    }

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control17() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                            ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 4940;
        @__parameterArray[3] = 30;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Builds the confirmation dialog tied to the import-type list; its Save and Cancel events go
    /// to separate inherited handlers, and the control it watches is assigned at binding time.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private savecallback_savecallbackcontrol_ascx @__BuildControlImportTypeSaveCallBack() {
        global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
        savecallback_savecallbackcontrol_ascx @__ctrl;
        if ((serviceProvider != null)) {
            @__ctrl = ((savecallback_savecallbackcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(savecallback_savecallbackcontrol_ascx))));
        }
        else {
            @__ctrl = new savecallback_savecallbackcontrol_ascx();
        }
        this.ImportTypeSaveCallBack = @__ctrl;
        @__ctrl.InitializeAsUserControl(this.Page);
        @__ctrl.ID = "ImportTypeSaveCallBack";
        // The text warns that changing the top entity deletes the existing transaction and field
        // configuration; Save and Cancel, wired below, are the two answers the user can give.
        @__ctrl.ConfirmationText = "Changing the top entity will delete the existing transaction and field configuration. Do you wish to continue?";
        @__ctrl.ConfirmationTitle = "Confirmation";
        // Marks the dialog as a save dialog, as the destructive-changes dialog is too; the
        // error-report dialog does not set it.
        @__ctrl.IsSaveDialog = true;
        @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingImportTypeSaveCallBack);
        @__ctrl.Save -= new global::Pelrobex.IManWebUI.SaveEvalDelegate(this.ImportTypeSaveCallBack_Save);
        @__ctrl.Save += new global::Pelrobex.IManWebUI.SaveEvalDelegate(this.ImportTypeSaveCallBack_Save);
        @__ctrl.Cancel -= new global::Pelrobex.IManWebUI.SaveEvalDelegate(this.ImportTypeSaveCallBack_Cancel);
        @__ctrl.Cancel += new global::Pelrobex.IManWebUI.SaveEvalDelegate(this.ImportTypeSaveCallBack_Cancel);
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 4970;
        @__parameterArray[3] = 419;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Links the dialog to ImportTypeDD; the list is built earlier in the same template, and
    /// binding only happens after the whole template is built, so the field is already set.
    /// </summary>
    public void __DataBindingImportTypeSaveCallBack(object sender, global::System.EventArgs e) {
        savecallback_savecallbackcontrol_ascx Target = ((savecallback_savecallbackcontrol_ascx)(sender));
        System.Web.UI.Control Container = ((global::System.Web.UI.Control)(Target)).BindingContainer;
        Target.Control = this.ImportTypeDD;
    }

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control18() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                        ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 5389;
        @__parameterArray[3] = 26;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Content template of ImportTypeUpdatePanel: caption, import-type list, closing paragraph,
    /// options control, spacing, confirmation dialog and trailing whitespace, in render order.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private void @__BuildControl__control12(System.Web.UI.Control @__ctrl) {
        System.Web.UI.LiteralControl @__ctrl0 = this.@__BuildControl__control13();
        System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
        @__parser.AddParsedSubObject(@__ctrl0);
        global::System.Web.UI.WebControls.DropDownList @__ctrl1 = this.@__BuildControlImportTypeDD();
        @__parser.AddParsedSubObject(@__ctrl1);
        System.Web.UI.LiteralControl @__ctrl2 = this.@__BuildControl__control16();
        @__parser.AddParsedSubObject(@__ctrl2);
        customreaderoptions_ascx @__ctrl3 = this.@__BuildControlCustomReaderOptions();
        @__parser.AddParsedSubObject(@__ctrl3);
        System.Web.UI.LiteralControl @__ctrl4 = this.@__BuildControl__control17();
        @__parser.AddParsedSubObject(@__ctrl4);
        savecallback_savecallbackcontrol_ascx @__ctrl5 = this.@__BuildControlImportTypeSaveCallBack();
        @__parser.AddParsedSubObject(@__ctrl5);
        System.Web.UI.LiteralControl @__ctrl6 = this.@__BuildControl__control18();
        @__parser.AddParsedSubObject(@__ctrl6);
    }

    /// <summary>
    /// Async trigger naming RefreshPreviewButton by ID; the ID is resolved when the panel
    /// initializes its triggers, so renaming the button without updating this string makes the
    /// panel fail to find its trigger control.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.AsyncPostBackTrigger @__BuildControl__control20() {
        System.Web.UI.AsyncPostBackTrigger @__ctrl;
        @__ctrl = new System.Web.UI.AsyncPostBackTrigger();
        @__ctrl.ControlID = "RefreshPreviewButton";
        return @__ctrl;
    }
    
    /// <summary>
    /// Second trigger of the import panel: the inline refresh button inside the system panel.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.AsyncPostBackTrigger @__BuildControl__control21() {
        System.Web.UI.AsyncPostBackTrigger @__ctrl;
        @__ctrl = new System.Web.UI.AsyncPostBackTrigger();
        @__ctrl.ControlID = "RefreshConnectorButton";
        return @__ctrl;
    }
    
    /// <summary>
    /// Adds both triggers, so clicking either refresh button also refreshes the import panel even
    /// though neither lives inside it.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private void @__BuildControl__control19(System.Web.UI.UpdatePanelTriggerCollection @__ctrl) {
        System.Web.UI.AsyncPostBackTrigger @__ctrl0 = this.@__BuildControl__control20();
        @__ctrl.Add(@__ctrl0);
        System.Web.UI.AsyncPostBackTrigger @__ctrl1 = this.@__BuildControl__control21();
        @__ctrl.Add(@__ctrl1);
    }
    
    /// <summary>
    /// Builds the import-type update panel; unlike the system panel, it also refreshes when either
    /// refresh button is clicked.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::System.Web.UI.UpdatePanel @__BuildControlImportTypeUpdatePanel() {
        global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
        global::System.Web.UI.UpdatePanel @__ctrl;
        if ((serviceProvider != null)) {
            @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
        }
        else {
            @__ctrl = new global::System.Web.UI.UpdatePanel();
        }
        this.ImportTypeUpdatePanel = @__ctrl;
        @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(this.@__BuildControl__control12);
        @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
        @__ctrl.ID = "ImportTypeUpdatePanel";
        // Triggers are added after the template is set; they hold only IDs, so the target buttons
        // may be created later in other panels.
        this.@__BuildControl__control19(@__ctrl.Triggers);
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 4138;
        @__parameterArray[3] = 1592;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Closes the setup tab's input area and opens its bottom button group.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control22() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                </div>
                <div class=""groupbottombtn"">
                    ");
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 5730;
        @__parameterArray[3] = 92;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Opens the left button group that holds the main refresh button.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control24() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                            <div class=""leftbuttongrp"">
                                ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 5947;
        @__parameterArray[3] = 91;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Builds the main refresh button; three update panels list RefreshPreviewButton as a trigger,
    /// so this ID must stay in step with them.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::System.Web.UI.WebControls.Button @__BuildControlRefreshPreviewButton() {
        global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
        global::System.Web.UI.WebControls.Button @__ctrl;
        if ((serviceProvider != null)) {
            @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
        }
        else {
            @__ctrl = new global::System.Web.UI.WebControls.Button();
        }
        this.RefreshPreviewButton = @__ctrl;
        @__ctrl.TemplateControl = this;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "RefreshPreviewButton";
        @__ctrl.CssClass = "button refresh";
        @__ctrl.Text = "Refresh";
        // Same handler as FldMapRefreshBtn and AuditRefreshBtn; only this button is named as a
        // trigger of other panels.
        @__ctrl.Click -= new global::System.EventHandler(this.RefreshPreview_Click);
        @__ctrl.Click += new global::System.EventHandler(this.RefreshPreview_Click);
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 6038;
        @__parameterArray[3] = 175;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Closes the left group and opens the right group for Apply and Close.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control25() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                            </div>
                            <div class=""middlerightgrp"">
                                ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 6213;
        @__parameterArray[3] = 128;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Builds the setup tab's Apply button; the field-mapping and audit tabs each have their own
    /// Apply button wired to the same SaveChangesButton_Click.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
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
        // Clicking runs the validators of the AllControls group before SaveChangesButton_Click;
        // FldMapSaveBtn and AuditSaveBtn use the same group, so all three check the same
        // validators.
        @__ctrl.ValidationGroup = "AllControls";
        @__ctrl.Click -= new global::System.EventHandler(this.SaveChangesButton_Click);
        @__ctrl.Click += new global::System.EventHandler(this.SaveChangesButton_Click);
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 6341;
        @__parameterArray[3] = 200;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Spacing between Apply and Close.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control26() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"

                                ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 6541;
        @__parameterArray[3] = 36;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Builds the setup tab's Close button; no server-side Click handler is attached to it here.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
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
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 6577;
        @__parameterArray[3] = 132;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Closes the right button group.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control27() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                            </div>
                        ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 6709;
        @__parameterArray[3] = 62;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Content template of ButtonP1UpdatePanel: refresh, Apply and Close buttons with their
    /// surrounding groups, in render order.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private void @__BuildControl__control23(System.Web.UI.Control @__ctrl) {
        System.Web.UI.LiteralControl @__ctrl0 = this.@__BuildControl__control24();
        System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
        @__parser.AddParsedSubObject(@__ctrl0);
        global::System.Web.UI.WebControls.Button @__ctrl1 = this.@__BuildControlRefreshPreviewButton();
        @__parser.AddParsedSubObject(@__ctrl1);
        System.Web.UI.LiteralControl @__ctrl2 = this.@__BuildControl__control25();
        @__parser.AddParsedSubObject(@__ctrl2);
        global::System.Web.UI.WebControls.Button @__ctrl3 = this.@__BuildControlSaveChangesButton();
        @__parser.AddParsedSubObject(@__ctrl3);
        System.Web.UI.LiteralControl @__ctrl4 = this.@__BuildControl__control26();
        @__parser.AddParsedSubObject(@__ctrl4);
        global::System.Web.UI.WebControls.Button @__ctrl5 = this.@__BuildControlCloseButton();
        @__parser.AddParsedSubObject(@__ctrl5);
        System.Web.UI.LiteralControl @__ctrl6 = this.@__BuildControl__control27();
        @__parser.AddParsedSubObject(@__ctrl6);
    }
    
    /// <summary>
    /// Builds the setup tab's button panel; it has no triggers, so in conditional mode it refreshes
    /// only for postbacks from its own buttons or an explicit Update().
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::System.Web.UI.UpdatePanel @__BuildControlButtonP1UpdatePanel() {
        global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
        global::System.Web.UI.UpdatePanel @__ctrl;
        if ((serviceProvider != null)) {
            @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
        }
        else {
            @__ctrl = new global::System.Web.UI.UpdatePanel();
        }
        this.ButtonP1UpdatePanel = @__ctrl;
        @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(this.@__BuildControl__control23);
        @__ctrl.ID = "ButtonP1UpdatePanel";
        @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 5822;
        @__parameterArray[3] = 1007;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Ends the setup tab and opens the field-mapping tab, which also starts hidden through
    /// display: none.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control28() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                </div>
            </div>
            <div id=""fieldMappingTab"" style=""display: none"" class=""designTab"">
                <div class=""contentOuter"">
                    <div class=""inputarea"">
                        ");
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 6829;
        @__parameterArray[3] = 239;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Whitespace at the start of the transaction panel's content.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control30() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                                ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 7200;
        @__parameterArray[3] = 34;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Whitespace at the start of TransactionControlsPanel.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control31() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                                    ");
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 7290;
        @__parameterArray[3] = 38;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Entity caption opening the paragraph around the transaction multi-select.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control32() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                                        <p>
                                            <span class=""inputname"">Entity</span>
                                            ");
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 7386;
        @__parameterArray[3] = 174;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Builds the transaction-identifier multi-select; its client-side check hook feeds
    /// _realItemSelected, and FieldMappingGridUpdatePanel refreshes whenever this control causes an
    /// async postback.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::Syncfusion.Web.UI.WebControls.Tools.MultiSelectionDropDown @__BuildControlTransactionIdentifierDropDown() {
        global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
        global::Syncfusion.Web.UI.WebControls.Tools.MultiSelectionDropDown @__ctrl;
        if ((serviceProvider != null)) {
            @__ctrl = ((global::Syncfusion.Web.UI.WebControls.Tools.MultiSelectionDropDown)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Syncfusion.Web.UI.WebControls.Tools.MultiSelectionDropDown))));
        }
        else {
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Tools.MultiSelectionDropDown();
        }
        this.TransactionIdentifierDropDown = @__ctrl;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "TransactionIdentifierDropDown";
        @__ctrl.AutoFormat = "WhiteBrick";
        @__ctrl.ButtonCssClass = "multiSelectBtn";
        @__ctrl.ButtonHoverCssClass = "multiSelectBtnHover";
        // Client-side object name, the same string as the server ID; the field-mapping panel's
        // trigger refers to the server ID.
        @__ctrl.ClientObjectId = "TransactionIdentifierDropDown";
        // Id supplies each item's value and Description its text.
        @__ctrl.DataValueField = "Id";
        @__ctrl.DataTextField = "Description";
        @__ctrl.Width = new global::System.Web.UI.WebControls.Unit(454, global::System.Web.UI.WebControls.UnitType.Pixel);
        // Script run in the browser when an item's check state changes; it calls
        // OnItemCheckChanged from the opening literal with this, which must expose
        // CheckChangedItem for the function to read.
        @__ctrl.ClientSideOnItemCheckChanged = "OnItemCheckChanged(this)";
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 7560;
        @__parameterArray[3] = 577;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Help text closing the Entity paragraph.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control33() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                                            <span class=""formhelp"">Select the transaction id to edit.</span>
                                        </p>
                                    ");
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 8137;
        @__parameterArray[3] = 194;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Builds a plain panel whose children are added directly at build time, not through a
    /// template, so its multi-select exists as soon as the enclosing template runs.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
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
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "HeirarchicalSelectionPanel";
        // Children go in render order: caption, multi-select, help text.
        System.Web.UI.LiteralControl @__ctrl0 = this.@__BuildControl__control32();
        System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
        @__parser.AddParsedSubObject(@__ctrl0);
        global::Syncfusion.Web.UI.WebControls.Tools.MultiSelectionDropDown @__ctrl1 = this.@__BuildControlTransactionIdentifierDropDown();
        @__parser.AddParsedSubObject(@__ctrl1);
        System.Web.UI.LiteralControl @__ctrl2 = this.@__BuildControl__control33();
        @__parser.AddParsedSubObject(@__ctrl2);
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 7328;
        @__parameterArray[3] = 1015;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Opens the Parent Entity paragraph for the parent textbox.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control34() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                                    <p>
                                        <span class=""inputname"">Parent Entity</span>
                                        ");
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 8343;
        @__parameterArray[3] = 169;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Builds the parent-ID textbox, shown to the user but not editable by them.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::System.Web.UI.WebControls.TextBox @__BuildControlParentIdTextBox() {
        global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
        global::System.Web.UI.WebControls.TextBox @__ctrl;
        if ((serviceProvider != null)) {
            @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
        }
        else {
            @__ctrl = new global::System.Web.UI.WebControls.TextBox();
        }
        this.ParentIdTextBox = @__ctrl;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "ParentIdTextBox";
        @__ctrl.CssClass = "textfield small";
        // Rendered disabled; browsers leave disabled fields out of form posts, so the user cannot
        // change the value from the page.
        @__ctrl.Enabled = false;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 8512;
        @__parameterArray[3] = 106;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Closes the Parent Entity paragraph.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control35() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                                    </p>
                                ");
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 8618;
        @__parameterArray[3] = 76;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Builds the panel grouping the hierarchical selection and the parent field; building it also
    /// builds HeirarchicalSelectionPanel and ParentIdTextBox, since both are direct children.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::System.Web.UI.WebControls.Panel @__BuildControlTransactionControlsPanel() {
        global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
        global::System.Web.UI.WebControls.Panel @__ctrl;
        if ((serviceProvider != null)) {
            @__ctrl = ((global::System.Web.UI.WebControls.Panel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
        }
        else {
            @__ctrl = new global::System.Web.UI.WebControls.Panel();
        }
        this.TransactionControlsPanel = @__ctrl;
        // Names this user control as owner, since the panel is made inside
        // TransactionUpdatePanel's template.
        @__ctrl.TemplateControl = this;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "TransactionControlsPanel";
        System.Web.UI.LiteralControl @__ctrl0 = this.@__BuildControl__control31();
        System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
        @__parser.AddParsedSubObject(@__ctrl0);
        global::System.Web.UI.WebControls.Panel @__ctrl1 = this.@__BuildControlHeirarchicalSelectionPanel();
        @__parser.AddParsedSubObject(@__ctrl1);
        System.Web.UI.LiteralControl @__ctrl2 = this.@__BuildControl__control34();
        @__parser.AddParsedSubObject(@__ctrl2);
        global::System.Web.UI.WebControls.TextBox @__ctrl3 = this.@__BuildControlParentIdTextBox();
        @__parser.AddParsedSubObject(@__ctrl3);
        System.Web.UI.LiteralControl @__ctrl4 = this.@__BuildControl__control35();
        @__parser.AddParsedSubObject(@__ctrl4);
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 7234;
        @__parameterArray[3] = 1472;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Emits script that calls customReaderService.hookControlEvents once on document ready; the
    /// endRequest registration in the opening literal covers the async postbacks that follow.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control36() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"

                                <script type=""text/javascript"">
                                    jQuery(document).ready(function () {
                                        customReaderService.hookControlEvents();
                                    });

                                </script>

                            ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 8706;
        @__parameterArray[3] = 341;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Content template of TransactionUpdatePanel: leading whitespace, the transaction controls
    /// panel and the hook script, in render order.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private void @__BuildControl__control29(System.Web.UI.Control @__ctrl) {
        System.Web.UI.LiteralControl @__ctrl0 = this.@__BuildControl__control30();
        System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
        @__parser.AddParsedSubObject(@__ctrl0);
        global::System.Web.UI.WebControls.Panel @__ctrl1 = this.@__BuildControlTransactionControlsPanel();
        @__parser.AddParsedSubObject(@__ctrl1);
        System.Web.UI.LiteralControl @__ctrl2 = this.@__BuildControl__control36();
        @__parser.AddParsedSubObject(@__ctrl2);
    }

    /// <summary>
    /// Repeats a trigger ID used by the import panel; each panel gets its own trigger objects,
    /// built again rather than shared.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::System.Web.UI.AsyncPostBackTrigger @__BuildControl__control38() {
        global::System.Web.UI.AsyncPostBackTrigger @__ctrl;
        @__ctrl = new global::System.Web.UI.AsyncPostBackTrigger();
        @__ctrl.ControlID = "RefreshPreviewButton";
        return @__ctrl;
    }
    
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::System.Web.UI.AsyncPostBackTrigger @__BuildControl__control39() {
        global::System.Web.UI.AsyncPostBackTrigger @__ctrl;
        @__ctrl = new global::System.Web.UI.AsyncPostBackTrigger();
        @__ctrl.ControlID = "RefreshConnectorButton";
        return @__ctrl;
    }
    
    /// <summary>
    /// Adds the two refresh-button triggers to the transaction panel.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private void @__BuildControl__control37(global::System.Web.UI.UpdatePanelTriggerCollection @__ctrl) {
        global::System.Web.UI.AsyncPostBackTrigger @__ctrl0 = this.@__BuildControl__control38();
        @__ctrl.Add(@__ctrl0);
        global::System.Web.UI.AsyncPostBackTrigger @__ctrl1 = this.@__BuildControl__control39();
        @__ctrl.Add(@__ctrl1);
    }
    
    /// <summary>
    /// Builds the transaction update panel; it refreshes for either refresh button as well as for
    /// postbacks from its own children.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::System.Web.UI.UpdatePanel @__BuildControlTransactionUpdatePanel() {
        global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
        global::System.Web.UI.UpdatePanel @__ctrl;
        if ((serviceProvider != null)) {
            @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
        }
        else {
            @__ctrl = new global::System.Web.UI.UpdatePanel();
        }
        this.TransactionUpdatePanel = @__ctrl;
        @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(this.@__BuildControl__control29);
        @__ctrl.ID = "TransactionUpdatePanel";
        @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
        this.@__BuildControl__control37(@__ctrl.Triggers);
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 7068;
        @__parameterArray[3] = 2314;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Whitespace before the grid's update panel.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control40() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                        ");
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 9382;
        @__parameterArray[3] = 26;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Opens the wrapper div around the field-mapping grid.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control42() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                                <div class=""fieldMappingGrid"">
                                    ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 9545;
        @__parameterArray[3] = 102;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Visible-column entry for the column named name; visible entries refer to column definitions
    /// by Name.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control45() {
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
        @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
        @__ctrl.Name = "name";
        return @__ctrl;
    }

    /// <summary>
    /// Visible-column entry for the import column.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control46() {
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
        @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
        @__ctrl.Name = "import";
        return @__ctrl;
    }

    /// <summary>
    /// Visible-column entry for the type column.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control47() {
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
        @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
        @__ctrl.Name = "type";
        return @__ctrl;
    }

    /// <summary>
    /// Lists the columns to show: name, import, type. The hashcode column is defined below but left
    /// out of this list, so it is not displayed.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private void @__BuildControl__control44(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptorCollection @__ctrl) {
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl0 = this.@__BuildControl__control45();
        @__ctrl.Add(@__ctrl0);
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl1 = this.@__BuildControl__control46();
        @__ctrl.Add(@__ctrl1);
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl2 = this.@__BuildControl__control47();
        @__ctrl.Add(@__ctrl2);
    }

    /// <summary>
    /// Column for the hashcode field, 80 wide; Name and MappingName are both hashcode, so it binds
    /// to that field of each row.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control49() {
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
        @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
        @__ctrl.Name = "hashcode";
        @__ctrl.MappingName = "hashcode";
        @__ctrl.HeaderText = "HashCode";
        @__ctrl.Width = 80;
        return @__ctrl;
    }

    /// <summary>
    /// Column bound to the name field, header Field Name, 80 wide.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control50() {
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
        @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
        @__ctrl.Name = "name";
        @__ctrl.MappingName = "name";
        @__ctrl.HeaderText = "Field Name";
        @__ctrl.Width = 80;
        return @__ctrl;
    }

    /// <summary>
    /// Whitespace before the import checkbox in its cell.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control53() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                                                        ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 11892;
        @__parameterArray[3] = 58;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Builds the import checkbox for one grid cell; a new checkbox is made for every row's cell,
    /// so none is stored in a field.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::System.Web.UI.WebControls.CheckBox @__BuildControl__control54() {
        global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
        global::System.Web.UI.WebControls.CheckBox @__ctrl;
        if ((serviceProvider != null)) {
            @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.CheckBox))));
        }
        else {
            @__ctrl = new global::System.Web.UI.WebControls.CheckBox();
        }
        @__ctrl.TemplateControl = this;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "ImportCheckBox";
        // Fills the full cell width.
        @__ctrl.Width = new global::System.Web.UI.WebControls.Unit(100, global::System.Web.UI.WebControls.UnitType.Percentage);
        @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control54);
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 11950;
        @__parameterArray[3] = 183;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Sets the checkbox from the row's data each time the cell binds.
    /// </summary>
    public void __DataBinding__control54(object sender, global::System.EventArgs e) {
        global::System.Web.UI.WebControls.CheckBox Target = ((global::System.Web.UI.WebControls.CheckBox)(sender));
        // The binding container must be a GridCellTemplated, the grid's templated cell; any other
        // container makes this cast throw InvalidCastException.
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated)(Target.BindingContainer));
        // The result of the inherited GetBoolFieldValue for this cell becomes the checked state.
        Target.Checked = this.GetBoolFieldValue(Container);
    }

    /// <summary>
    /// Whitespace after the checkbox.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control55() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                                                    ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 12133;
        @__parameterArray[3] = 54;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Item template content for the import column: whitespace, checkbox, whitespace; it runs once
    /// per templated cell.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private void @__BuildControl__control52(System.Web.UI.Control @__ctrl) {
        System.Web.UI.LiteralControl @__ctrl0 = this.@__BuildControl__control53();
        System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
        @__parser.AddParsedSubObject(@__ctrl0);
        global::System.Web.UI.WebControls.CheckBox @__ctrl1 = this.@__BuildControl__control54();
        @__parser.AddParsedSubObject(@__ctrl1);
        System.Web.UI.LiteralControl @__ctrl2 = this.@__BuildControl__control55();
        @__parser.AddParsedSubObject(@__ctrl2);
    }
    
    /// <summary>
    /// Column bound to import with header Import, rendering each cell through the checkbox template
    /// instead of plain text.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control51() {
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
        @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
        @__ctrl.ItemTemplate = new global::System.Web.UI.CompiledTemplateBuilder(this.@__BuildControl__control52);
        @__ctrl.Name = "import";
        @__ctrl.MappingName = "import";
        @__ctrl.HeaderText = "Import";
        @__ctrl.Width = 80;
        return @__ctrl;
    }
    
    /// <summary>
    /// Whitespace before the type drop-down in its cell.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control58() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                                                        ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 12550;
        @__parameterArray[3] = 58;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Builds the type drop-down for one grid cell; like the checkbox, one instance per cell and
    /// none kept in a field.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::System.Web.UI.WebControls.DropDownList @__BuildControl__control59() {
        global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
        global::System.Web.UI.WebControls.DropDownList @__ctrl;
        if ((serviceProvider != null)) {
            @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
        }
        else {
            @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
        }
        @__ctrl.TemplateControl = this;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "FieldTypeDropDown";
        @__ctrl.Width = new global::System.Web.UI.WebControls.Unit(100, global::System.Web.UI.WebControls.UnitType.Percentage);
        // No DataTextField is set, so each item's text falls back to its value.
        @__ctrl.DataValueField = "Value";
        @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control59);
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 12608;
        @__parameterArray[3] = 322;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Sets the cell's list source and selection each time the cell binds.
    /// </summary>
    public void __DataBinding__control59(object sender, global::System.EventArgs e) {
        global::System.Web.UI.WebControls.DropDownList Target = ((global::System.Web.UI.WebControls.DropDownList)(sender));
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated Container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated)(Target.BindingContainer));
        // A fresh DataSource from the inherited GetFieldTypeList() for every cell.
        Target.DataSource = this.GetFieldTypeList();
        // The index from the inherited GetTypeDropDownValue for this cell must fit the list built
        // from GetFieldTypeList(); for a three-entry list, valid values are 0 to 2, or -1 for no
        // selection.
        Target.SelectedIndex = this.GetTypeDropDownValue(Container);
    }

    /// <summary>
    /// Whitespace after the drop-down.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control60() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                                                    ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 12930;
        @__parameterArray[3] = 54;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Item template content for the type column: whitespace, drop-down, whitespace.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private void @__BuildControl__control57(System.Web.UI.Control @__ctrl) {
        System.Web.UI.LiteralControl @__ctrl0 = this.@__BuildControl__control58();
        System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
        @__parser.AddParsedSubObject(@__ctrl0);
        global::System.Web.UI.WebControls.DropDownList @__ctrl1 = this.@__BuildControl__control59();
        @__parser.AddParsedSubObject(@__ctrl1);
        System.Web.UI.LiteralControl @__ctrl2 = this.@__BuildControl__control60();
        @__parser.AddParsedSubObject(@__ctrl2);
    }
    
    /// <summary>
    /// Column bound to type, header Type, rendering each cell through the drop-down template.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control56() {
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
        @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
        @__ctrl.ItemTemplate = new global::System.Web.UI.CompiledTemplateBuilder(this.@__BuildControl__control57);
        @__ctrl.Name = "type";
        @__ctrl.MappingName = "type";
        @__ctrl.HeaderText = "Type";
        @__ctrl.Width = 80;
        return @__ctrl;
    }
    
    /// <summary>
    /// Adds all four column definitions: hashcode, name, import, type; which of them show is set by
    /// the visible-column list.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private void @__BuildControl__control48(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptorCollection @__ctrl) {
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl0 = this.@__BuildControl__control49();
        @__ctrl.Add(@__ctrl0);
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl1 = this.@__BuildControl__control50();
        @__ctrl.Add(@__ctrl1);
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl2 = this.@__BuildControl__control51();
        @__ctrl.Add(@__ctrl2);
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl3 = this.@__BuildControl__control56();
        @__ctrl.Add(@__ctrl3);
    }

    /// <summary>
    /// Table rules: rows cannot be added, edited or removed through the grid's own row operations;
    /// the import and type cells still render input controls through their templates.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private void @__BuildControl__control43(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableDescriptor @__ctrl) {
        @__ctrl.AllowNew = false;
        @__ctrl.AllowEdit = false;
        @__ctrl.AllowRemove = false;
        // Visible columns are set before the column definitions; both refer to columns by name, so
        // the names must match.
        this.@__BuildControl__control44(@__ctrl.VisibleColumns);
        this.@__BuildControl__control48(@__ctrl.Columns);
    }

    /// <summary>
    /// Start Edit bar button, visible by default.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control64() {
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
        @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
        @__ctrl.Tooltip = "Start Edit";
        return @__ctrl;
    }

    /// <summary>
    /// Save Changes bar button, hidden.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control65() {
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
        @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
        @__ctrl.Tooltip = "Save Changes";
        @__ctrl.Visible = false;
        return @__ctrl;
    }

    /// <summary>
    /// Cancel Changes bar button, hidden.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control66() {
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
        @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
        @__ctrl.Tooltip = "Cancel Changes";
        @__ctrl.Visible = false;
        return @__ctrl;
    }

    /// <summary>
    /// First-button item, hidden.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control67() {
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
        @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
        @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.FirstButton;
        @__ctrl.Visible = false;
        return @__ctrl;
    }

    /// <summary>
    /// First-page button, hidden.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control68() {
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
        @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
        @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.FirstPageButton;
        @__ctrl.Visible = false;
        return @__ctrl;
    }

    /// <summary>
    /// Last-page button, hidden.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control69() {
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
        @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
        @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.LastPageButton;
        @__ctrl.Visible = false;
        return @__ctrl;
    }

    /// <summary>
    /// Find-and-replace dialog button, explicitly visible.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control70() {
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
        @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
        @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.FindAndReplaceDialogButton;
        @__ctrl.Visible = true;
        return @__ctrl;
    }
    
    /// <summary>
    /// Adds the seven bar items in order; only Start Edit and the find-and-replace button are
    /// visible. Items are added through an ArrayList cast, so BarItemCollection must derive from
    /// ArrayList or the cast throws.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private void @__BuildControl__control63(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItemCollection @__ctrl) {
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl0 = this.@__BuildControl__control64();
        ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl0);
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl1 = this.@__BuildControl__control65();
        ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl1);
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl2 = this.@__BuildControl__control66();
        ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl2);
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl3 = this.@__BuildControl__control67();
        ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl3);
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl4 = this.@__BuildControl__control68();
        ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl4);
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl5 = this.@__BuildControl__control69();
        ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl5);
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl6 = this.@__BuildControl__control70();
        ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl6);
    }

    /// <summary>
    /// Pager bar using the system control colour for its buttons and holding the items above.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__BuildControl__control62() {
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__ctrl;
        @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar();
        @__ctrl.ButtonBackColor = System.Drawing.SystemColors.Control;
        this.@__BuildControl__control63(@__ctrl.BarItems);
        return @__ctrl;
    }

    /// <summary>
    /// Places the pager bar as the grid's only button bar, again through an ArrayList cast.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private void @__BuildControl__control61(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarCollection @__ctrl) {
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__ctrl0 = this.@__BuildControl__control62();
        ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl0);
    }

    /// <summary>
    /// Builds the field-mapping grid; it lives in the grid panel's template, so it exists only once
    /// that template runs, and the signaler reads its UniqueID during binding.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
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
        // Collapsed borders and a yellow drag-selection colour; AutoFormat picks a library preset.
        @__ctrl.BorderCollapse = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.BorderCollapse.Collapse;
        @__ctrl.DragSelectionBackColor = System.Drawing.Color.Yellow;
        @__ctrl.AutoFormat = "VS 2008";
        // DataMember names the DefaultView member of whatever data source is assigned to the grid.
        @__ctrl.DataMember = "DefaultView";
        // Uses the enumeration's default value for data-source caching.
        @__ctrl.DataSourceCachingMode = default(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode);
        @__ctrl.ShowGroupDropArea = false;
        // Callbacks are off, so grid actions use postbacks, which from inside
        // FieldMappingGridUpdatePanel become async postbacks.
        @__ctrl.EnableCallbacks = false;
        // 15 rows a page: 40 rows give three pages of 15, 15 and 10.
        @__ctrl.PageSize = 15;
        // At most seven page-number buttons are shown at once.
        @__ctrl.PageIndexButtonCount = 7;
        // A double-click on a row posts back.
        @__ctrl.PostBackOnRowDblClick = true;
        // Applies the table rules and columns before the button bars and event handlers.
        this.@__BuildControl__control43(@__ctrl.TableDescriptor);
        this.@__BuildControl__control61(@__ctrl.ButtonBars);
        // Bar button clicks, such as Start Edit, go to FieldMappingGrid_BarButtonItemClicked.
        @__ctrl.BarButtonItemClicked -= new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.FieldMappingGrid_BarButtonItemClicked);
        @__ctrl.BarButtonItemClicked += new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.FieldMappingGrid_BarButtonItemClicked);
        // Row updates arriving through a data source control go to
        // FieldMappingGrid_DataSourceControlRowUpdating.
        @__ctrl.DataSourceControlRowUpdating -= new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(this.FieldMappingGrid_DataSourceControlRowUpdating);
        @__ctrl.DataSourceControlRowUpdating += new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(this.FieldMappingGrid_DataSourceControlRowUpdating);
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 9647;
        @__parameterArray[3] = 4864;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Closes the grid's wrapper div.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control71() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                                </div>
                            ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 14511;
        @__parameterArray[3] = 70;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Content template of FieldMappingGridUpdatePanel: opening div, grid, closing div.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private void @__BuildControl__control41(System.Web.UI.Control @__ctrl) {
        System.Web.UI.LiteralControl @__ctrl0 = this.@__BuildControl__control42();
        System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
        @__parser.AddParsedSubObject(@__ctrl0);
        global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl1 = this.@__BuildControlFieldMappingGrid();
        @__parser.AddParsedSubObject(@__ctrl1);
        System.Web.UI.LiteralControl @__ctrl2 = this.@__BuildControl__control71();
        @__parser.AddParsedSubObject(@__ctrl2);
    }

    /// <summary>
    /// First of three triggers for the grid panel: the main refresh button.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::System.Web.UI.AsyncPostBackTrigger @__BuildControl__control73() {
        global::System.Web.UI.AsyncPostBackTrigger @__ctrl;
        @__ctrl = new global::System.Web.UI.AsyncPostBackTrigger();
        @__ctrl.ControlID = "RefreshPreviewButton";
        return @__ctrl;
    }
    
    /// <summary>
    /// Second trigger: the transaction multi-select, so changing the selected transaction can
    /// refresh the grid.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::System.Web.UI.AsyncPostBackTrigger @__BuildControl__control74() {
        global::System.Web.UI.AsyncPostBackTrigger @__ctrl;
        @__ctrl = new global::System.Web.UI.AsyncPostBackTrigger();
        @__ctrl.ControlID = "TransactionIdentifierDropDown";
        return @__ctrl;
    }
    
    /// <summary>
    /// Third trigger: the inline system refresh button.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private global::System.Web.UI.AsyncPostBackTrigger @__BuildControl__control75() {
        global::System.Web.UI.AsyncPostBackTrigger @__ctrl;
        @__ctrl = new global::System.Web.UI.AsyncPostBackTrigger();
        @__ctrl.ControlID = "RefreshConnectorButton";
        return @__ctrl;
    }
    
    /// <summary>
    /// Adds the three triggers in order.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private void @__BuildControl__control72(global::System.Web.UI.UpdatePanelTriggerCollection @__ctrl) {
        global::System.Web.UI.AsyncPostBackTrigger @__ctrl0 = this.@__BuildControl__control73();
        @__ctrl.Add(@__ctrl0);
        global::System.Web.UI.AsyncPostBackTrigger @__ctrl1 = this.@__BuildControl__control74();
        @__ctrl.Add(@__ctrl1);
        global::System.Web.UI.AsyncPostBackTrigger @__ctrl2 = this.@__BuildControl__control75();
        @__ctrl.Add(@__ctrl2);
    }
    
    /// <summary>
    /// Builds the grid's update panel; besides its own children it refreshes on the three triggers,
    /// and its UniqueID goes to the signaler during binding.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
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
        @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(this.@__BuildControl__control41);
        @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
        @__ctrl.ID = "FieldMappingGridUpdatePanel";
        this.@__BuildControl__control72(@__ctrl.Triggers);
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 9408;
        @__parameterArray[3] = 5612;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Whitespace before the destructive-changes dialog.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control76() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                        ");
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 15020;
        @__parameterArray[3] = 26;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Builds the confirmation dialog for destructive field changes; it has no binding handler, so
    /// no watched control is set on it from this class.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private savecallback_savecallbackcontrol_ascx @__BuildControlDestructiveChangesSaveCallBack() {
        global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
        savecallback_savecallbackcontrol_ascx @__ctrl;
        if ((serviceProvider != null)) {
            @__ctrl = ((savecallback_savecallbackcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(savecallback_savecallbackcontrol_ascx))));
        }
        else {
            @__ctrl = new savecallback_savecallbackcontrol_ascx();
        }
        this.DestructiveChangesSaveCallBack = @__ctrl;
        @__ctrl.InitializeAsUserControl(this.Page);
        @__ctrl.ID = "DestructiveChangesSaveCallBack";
        @__ctrl.ConfirmationTitle = "Changes Detected";
        @__ctrl.ConfirmationText = "Are you sure you want to delete these fields?";
        @__ctrl.IsSaveDialog = true;
        // Save and Cancel both go to DestructiveChangesSaveCallBack_Confirm, so that one handler
        // receives both outcomes.
        @__ctrl.Save -= new global::Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
        @__ctrl.Save += new global::Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
        @__ctrl.Cancel -= new global::Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
        @__ctrl.Cancel += new global::Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 15046;
        @__parameterArray[3] = 348;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Closes the input area and opens the field-mapping tab's button group.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control77() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                    </div>
                    <div class=""groupbottombtn"">
                        ");
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 15394;
        @__parameterArray[3] = 104;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Opens the left button group.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control79() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                                <div class=""leftbuttongrp"">
                                    ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 15631;
        @__parameterArray[3] = 99;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Field-mapping refresh button, sharing RefreshPreview_Click with the setup and audit refresh
    /// buttons.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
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
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 15730;
        @__parameterArray[3] = 175;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Closes the left group and opens the right one.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control80() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                                </div>
                                <div class=""middlerightgrp"">
                                    ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 15905;
        @__parameterArray[3] = 140;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Field-mapping Apply button, with the same handler and validation group as the setup tab's.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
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
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 16045;
        @__parameterArray[3] = 200;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Spacing between Apply and Close.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control81() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"

                                    ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 16245;
        @__parameterArray[3] = 40;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Field-mapping Close button; like the other Close buttons, it gets no server-side Click
    /// handler here.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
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
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 16285;
        @__parameterArray[3] = 139;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Closes the right group.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control82() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                                </div>
                            ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 16424;
        @__parameterArray[3] = 70;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Content template of FldMapButtonUpdatePanel: refresh, Apply and Close with their groups, in
    /// render order.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private void @__BuildControl__control78(System.Web.UI.Control @__ctrl) {
        System.Web.UI.LiteralControl @__ctrl0 = this.@__BuildControl__control79();
        System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
        @__parser.AddParsedSubObject(@__ctrl0);
        global::System.Web.UI.WebControls.Button @__ctrl1 = this.@__BuildControlFldMapRefreshBtn();
        @__parser.AddParsedSubObject(@__ctrl1);
        System.Web.UI.LiteralControl @__ctrl2 = this.@__BuildControl__control80();
        @__parser.AddParsedSubObject(@__ctrl2);
        global::System.Web.UI.WebControls.Button @__ctrl3 = this.@__BuildControlFldMapSaveBtn();
        @__parser.AddParsedSubObject(@__ctrl3);
        System.Web.UI.LiteralControl @__ctrl4 = this.@__BuildControl__control81();
        @__parser.AddParsedSubObject(@__ctrl4);
        global::System.Web.UI.WebControls.Button @__ctrl5 = this.@__BuildControlFldMapCloseBtn();
        @__parser.AddParsedSubObject(@__ctrl5);
        System.Web.UI.LiteralControl @__ctrl6 = this.@__BuildControl__control82();
        @__parser.AddParsedSubObject(@__ctrl6);
    }
    
    /// <summary>
    /// Builds the field-mapping button panel; no triggers, so it refreshes only for its own buttons
    /// or an explicit Update().
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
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
        @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(this.@__BuildControl__control78);
        @__ctrl.ID = "FldMapButtonUpdatePanel";
        @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 15498;
        @__parameterArray[3] = 1058;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Ends the field-mapping tab and opens the audit tab, hidden at first like the others.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control83() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                    </div>
                </div>
            </div>
        </div>
        <div id=""auditTab"" style=""display: none"" class=""designTab"">
            <div class=""contentOuter"">
                <div class=""inputarea"">
                    ");
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 16556;
        @__parameterArray[3] = 260;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Builds the audit child control; beyond its ID it gets no settings or binding handler from
    /// this class.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private auditcontrol_ascx @__BuildControlAuditControl() {
        global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
        auditcontrol_ascx @__ctrl;
        if ((serviceProvider != null)) {
            @__ctrl = ((auditcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(auditcontrol_ascx))));
        }
        else {
            @__ctrl = new auditcontrol_ascx();
        }
        this.AuditControl = @__ctrl;
        @__ctrl.InitializeAsUserControl(this.Page);
        @__ctrl.ID = "AuditControl";
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 16816;
        @__parameterArray[3] = 64;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Closes the audit input area and opens its button group.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control84() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                </div>
                <div class=""groupbottombtn"">
                    ");
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 16880;
        @__parameterArray[3] = 92;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Opens the audit tab's left button group.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control86() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                            <div class=""leftbuttongrp"">
                                ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 17094;
        @__parameterArray[3] = 91;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Audit refresh button, sharing RefreshPreview_Click with the other two refresh buttons.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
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
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 17185;
        @__parameterArray[3] = 170;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Closes the left group and opens the right one.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control87() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                            </div>
                            <div class=""middlerightgrp"">
                                ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 17355;
        @__parameterArray[3] = 128;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Audit Apply button, same handler and validation group as the other Apply buttons.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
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
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 17483;
        @__parameterArray[3] = 195;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Spacing between Apply and Close.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control88() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"

                                ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 17678;
        @__parameterArray[3] = 36;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Audit Close button, with no server-side Click handler here.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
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
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 17714;
        @__parameterArray[3] = 134;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }

    /// <summary>
    /// Closes the right group.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control89() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                            </div>
                        ");
        @__ctrl.TemplateControl = this;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 17848;
        @__parameterArray[3] = 62;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Content template of AuditUpdatePanel: refresh, Apply and Close with their groups, in render
    /// order.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private void @__BuildControl__control85(System.Web.UI.Control @__ctrl) {
        System.Web.UI.LiteralControl @__ctrl0 = this.@__BuildControl__control86();
        System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
        @__parser.AddParsedSubObject(@__ctrl0);
        global::System.Web.UI.WebControls.Button @__ctrl1 = this.@__BuildControlAuditRefreshBtn();
        @__parser.AddParsedSubObject(@__ctrl1);
        System.Web.UI.LiteralControl @__ctrl2 = this.@__BuildControl__control87();
        @__parser.AddParsedSubObject(@__ctrl2);
        global::System.Web.UI.WebControls.Button @__ctrl3 = this.@__BuildControlAuditSaveBtn();
        @__parser.AddParsedSubObject(@__ctrl3);
        System.Web.UI.LiteralControl @__ctrl4 = this.@__BuildControl__control88();
        @__parser.AddParsedSubObject(@__ctrl4);
        global::System.Web.UI.WebControls.Button @__ctrl5 = this.@__BuildControlAuditCloseBtn();
        @__parser.AddParsedSubObject(@__ctrl5);
        System.Web.UI.LiteralControl @__ctrl6 = this.@__BuildControl__control89();
        @__parser.AddParsedSubObject(@__ctrl6);
    }

    /// <summary>
    /// Builds the audit button panel; no triggers, conditional refresh only.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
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
        @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(this.@__BuildControl__control85);
        @__ctrl.ID = "AuditUpdatePanel";
        @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 16972;
        @__parameterArray[3] = 996;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Closes the three tabs and the first content block, then opens the second content block that
    /// holds the preview grid.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control90() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
                </div>
            </div>
        </div>
    </div>
    <div class=""content"">
        ");
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 17968;
        @__parameterArray[3] = 109;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Builds the preview grid child control directly in this control, outside any update panel
    /// here, so it is created with the rest of this tree.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private previewgrid_previewgridcontrol_ascx @__BuildControlPreviewGridControl() {
        global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
        previewgrid_previewgridcontrol_ascx @__ctrl;
        if ((serviceProvider != null)) {
            @__ctrl = ((previewgrid_previewgridcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(previewgrid_previewgridcontrol_ascx))));
        }
        else {
            @__ctrl = new previewgrid_previewgridcontrol_ascx();
        }
        this.PreviewGridControl = @__ctrl;
        @__ctrl.InitializeAsUserControl(this.Page);
        @__ctrl.ID = "PreviewGridControl";
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 18077;
        @__parameterArray[3] = 64;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Closes the layout and opens a div for the error report.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control91() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
    </div>
</div>
<div>
    ");
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 18141;
        @__parameterArray[3] = 33;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Builds the error-report dialog, reachable from client script as errorReport; no server
    /// events are wired to it here.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private savecallback_savecallbackcontrol_ascx @__BuildControlErrorReport() {
        global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
        savecallback_savecallbackcontrol_ascx @__ctrl;
        if ((serviceProvider != null)) {
            @__ctrl = ((savecallback_savecallbackcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(savecallback_savecallbackcontrol_ascx))));
        }
        else {
            @__ctrl = new savecallback_savecallbackcontrol_ascx();
        }
        this.ErrorReport = @__ctrl;
        @__ctrl.InitializeAsUserControl(this.Page);
        @__ctrl.ID = "ErrorReport";
        @__ctrl.ClientObjectID = "errorReport";
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 18174;
        @__parameterArray[3] = 80;
        @__parameterArray[4] = false;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Closes the error report's div, ending this control's markup.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private System.Web.UI.LiteralControl @__BuildControl__control92() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl(@"
</div>
");
        object[] @__parameterArray = new object[5];
        @__parameterArray[0] = @__ctrl;
        @__parameterArray[2] = 18254;
        @__parameterArray[3] = 10;
        @__parameterArray[4] = true;
        this.__PageInspector_SetTraceData(@__parameterArray);
        return @__ctrl;
    }
    
    /// <summary>
    /// Builds this control's 31 direct children in document order and adds them with
    /// AddParsedSubObject, so call order is render order; the update panels among them build their
    /// own children later from templates.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private void @__BuildControlTree(customreader_ascx @__ctrl) {
        System.Web.UI.LiteralControl @__ctrl0 = this.@__BuildControl__control2();
        System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
        @__parser.AddParsedSubObject(@__ctrl0);
        global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__ctrl1 = this.@__BuildControlTranformModelSignaler();
        @__parser.AddParsedSubObject(@__ctrl1);
        System.Web.UI.LiteralControl @__ctrl2 = this.@__BuildControl__control3();
        @__parser.AddParsedSubObject(@__ctrl2);
        transformidcontrol_ascx @__ctrl3 = this.@__BuildControlTransformIdControl();
        @__parser.AddParsedSubObject(@__ctrl3);
        System.Web.UI.LiteralControl @__ctrl4 = this.@__BuildControl__control4();
        @__parser.AddParsedSubObject(@__ctrl4);
        descriptioncontrol_ascx @__ctrl5 = this.@__BuildControlDescriptionControl();
        @__parser.AddParsedSubObject(@__ctrl5);
        System.Web.UI.LiteralControl @__ctrl6 = this.@__BuildControl__control5();
        @__parser.AddParsedSubObject(@__ctrl6);
        transformpriority_ascx @__ctrl7 = this.@__BuildControlTransformPriorityControl();
        @__parser.AddParsedSubObject(@__ctrl7);
        System.Web.UI.LiteralControl @__ctrl8 = this.@__BuildControl__control6();
        @__parser.AddParsedSubObject(@__ctrl8);
        // From here on, update panels alternate with literals; each panel's content appears only
        // when it instantiates its template.
        System.Web.UI.UpdatePanel @__ctrl9 = this.@__BuildControlSystemUpdatePanel();
        @__parser.AddParsedSubObject(@__ctrl9);
        System.Web.UI.LiteralControl @__ctrl10 = this.@__BuildControl__control11();
        @__parser.AddParsedSubObject(@__ctrl10);
        System.Web.UI.UpdatePanel @__ctrl11 = this.@__BuildControlImportTypeUpdatePanel();
        @__parser.AddParsedSubObject(@__ctrl11);
        System.Web.UI.LiteralControl @__ctrl12 = this.@__BuildControl__control22();
        @__parser.AddParsedSubObject(@__ctrl12);
        System.Web.UI.UpdatePanel @__ctrl13 = this.@__BuildControlButtonP1UpdatePanel();
        @__parser.AddParsedSubObject(@__ctrl13);
        System.Web.UI.LiteralControl @__ctrl14 = this.@__BuildControl__control28();
        @__parser.AddParsedSubObject(@__ctrl14);
        System.Web.UI.UpdatePanel @__ctrl15 = this.@__BuildControlTransactionUpdatePanel();
        @__parser.AddParsedSubObject(@__ctrl15);
        System.Web.UI.LiteralControl @__ctrl16 = this.@__BuildControl__control40();
        @__parser.AddParsedSubObject(@__ctrl16);
        System.Web.UI.UpdatePanel @__ctrl17 = this.@__BuildControlFieldMappingGridUpdatePanel();
        @__parser.AddParsedSubObject(@__ctrl17);
        System.Web.UI.LiteralControl @__ctrl18 = this.@__BuildControl__control76();
        @__parser.AddParsedSubObject(@__ctrl18);
        // The destructive-changes dialog sits directly in this control, between the grid panel and
        // the field-mapping buttons.
        savecallback_savecallbackcontrol_ascx @__ctrl19 = this.@__BuildControlDestructiveChangesSaveCallBack();
        @__parser.AddParsedSubObject(@__ctrl19);
        System.Web.UI.LiteralControl @__ctrl20 = this.@__BuildControl__control77();
        @__parser.AddParsedSubObject(@__ctrl20);
        System.Web.UI.UpdatePanel @__ctrl21 = this.@__BuildControlFldMapButtonUpdatePanel();
        @__parser.AddParsedSubObject(@__ctrl21);
        System.Web.UI.LiteralControl @__ctrl22 = this.@__BuildControl__control83();
        @__parser.AddParsedSubObject(@__ctrl22);
        auditcontrol_ascx @__ctrl23 = this.@__BuildControlAuditControl();
        @__parser.AddParsedSubObject(@__ctrl23);
        System.Web.UI.LiteralControl @__ctrl24 = this.@__BuildControl__control84();
        @__parser.AddParsedSubObject(@__ctrl24);
        System.Web.UI.UpdatePanel @__ctrl25 = this.@__BuildControlAuditUpdatePanel();
        @__parser.AddParsedSubObject(@__ctrl25);
        System.Web.UI.LiteralControl @__ctrl26 = this.@__BuildControl__control90();
        @__parser.AddParsedSubObject(@__ctrl26);
        previewgrid_previewgridcontrol_ascx @__ctrl27 = this.@__BuildControlPreviewGridControl();
        @__parser.AddParsedSubObject(@__ctrl27);
        System.Web.UI.LiteralControl @__ctrl28 = this.@__BuildControl__control91();
        @__parser.AddParsedSubObject(@__ctrl28);
        savecallback_savecallbackcontrol_ascx @__ctrl29 = this.@__BuildControlErrorReport();
        @__parser.AddParsedSubObject(@__ctrl29);
        System.Web.UI.LiteralControl @__ctrl30 = this.@__BuildControl__control92();
        @__parser.AddParsedSubObject(@__ctrl30);
    }

    /// <summary>
    /// Entry point the framework calls while setting up this control; it builds the whole child
    /// tree.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    protected override void FrameworkInitialize() {
        // Base setup runs first so the control's own framework state exists before any child is
        // added.
        base.FrameworkInitialize();
        // Passes this instance as the parent for every top-level child.
        this.@__BuildControlTree(this);
    }
    
    /// <summary>
    /// Resolved once when the type initializes, before the first constructor runs; stays null if
    /// the trace helper cannot be loaded, which turns off tracing for the life of the application
    /// domain.
    /// </summary>
    private static global::System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = global::ASP.customreader_ascx.__PageInspector_LoadHelper("SetTraceData");
}
}
#pragma warning restore 1591
