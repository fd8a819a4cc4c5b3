/*
 * Builds the server control tree of a user control whose fields and event handlers come from its
 * HttpRequestReader base class: a form with three tabs (setup, field mapping, audit), a preview
 * grid below them, and two save-callback dialogs. The tree is assembled in a fixed order when
 * FrameworkInitialize runs. Each builder gets a control from HttpRuntime.WebObjectActivator when
 * one is registered, or constructs it directly. It then stores the control in the matching
 * base-class field, sets its ID and properties, wires its events and reports it to an optional
 * tracing helper. Update panels get their contents through compiled templates that call further
 * builders when the panel instantiates them. DataBinding handlers push values from GetTransformDef
 * and other base methods into child controls when data binding reaches them.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
namespace ASP {
/// <summary>
/// Derives from HttpRequestReader. Every field assigned here (TransformIdControl, FieldMappingGrid,
/// the buttons, panels and dialogs) and every handler wired here (RefreshPreview_Click,
/// SaveChangesButton_Click and the grid and dialog handlers) is reached through this or the base
/// class. This class only constructs and connects controls. What happens on a click, a save or a
/// bind is decided by those inherited members.
/// </summary>
[System.Runtime.CompilerServices.CompilerGlobalScope()]
public class httprequestreader_ascx : Pelrobex.IManWebUI.HttpRequestReader {
    /// <summary>
    /// Static, so it is shared by every instance in the application domain. The constructor sets it
    /// on the first construction, and later constructions find it already true and skip the
    /// assignment.
    /// </summary>
    private static bool @__initialized;
    /// <summary>
    /// The constructor records the markup path ~/HttpRequestReader.ascx as AppRelativeVirtualPath.
    /// Relative URLs resolved through this control are then taken from that path rather than from
    /// the page that hosts it.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    public httprequestreader_ascx() {
        this.AppRelativeVirtualPath = "~/HttpRequestReader.ascx";
        // The check and the set are not locked. Two first constructions running at the same time
        // can both enter the block, and both write the same value.
        if ((ASP.httprequestreader_ascx.@__initialized == false)) {
            ASP.httprequestreader_ascx.@__initialized = true;
        }
    }
    /// <summary>
    /// Typed view of the current request's profile. Context.Profile is read and cast on every
    /// access instead of being cached. The cast throws InvalidCastException when the profile object
    /// is not a DefaultProfile.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    /// <summary>
    /// Same pattern for the application object. Context.ApplicationInstance is cast to global_asax
    /// on each access, so callers reach the application's own members without casting. A different
    /// application type makes the cast throw.
    /// </summary>
    protected global_asax ApplicationInstance {
        get {
            return ((global_asax)(this.Context.ApplicationInstance));
        }
    }
    /// <summary>
    /// Builds the signaler control that is placed first in the tree, ahead of all HTML. It gets no
    /// child content. Its TransformHash, UpdatePanelUniqueId and FieldMappingGridUniqueId are
    /// filled only by the DataBinding handler wired below, at the point where DataBind reaches this
    /// control.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__BuildControlTranformModelSignaler() {
        // Every builder that creates a server control starts this way. When the application has
        // registered a service provider in WebObjectActivator, the instance is requested from it
        // so the provider can supply dependencies. Otherwise the parameterless constructor is
        // used.
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl))));
        }
        else {
            @__ctrl = new Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl();
        }
        // The instance is stored in the inherited field before it is configured. Base-class code
        // that goes through TranformModelSignaler then reaches this exact object. The DataBinding
        // handler finds it through its sender argument, not through the field.
        this.TranformModelSignaler = @__ctrl;
        // The page theme's skin for this control type is applied before the explicit settings that
        // follow. Any property set below therefore overrides the skin's value for that property.
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        // Client IDs and UniqueIDs are derived from this ID. Code or script that looks the control
        // up by ID depends on the exact spelling TranformModelSignaler.
        @__ctrl.ID = "TranformModelSignaler";
        // Data binding runs only when DataBind is called on this control or one of its ancestors.
        // Until then the three signaler properties set by the handler are not assigned here.
        @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingTranformModelSignaler);
        // Hands the new control to the tracing helper if one was found when the type was loaded.
        // Without a helper this call does nothing. The same call follows every server control and
        // literal fragment built here.
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(1363)),
                    ((int)(250)),
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Copies three values into the signaler at bind time. GetTransformDef().HashCode becomes a
    /// string through Convert.ToString with the current culture. The UniqueIDs of
    /// FieldMappingGridUpdatePanel and FieldMappingGrid tell the signaler which panel and grid to
    /// address. FieldMappingGrid is assigned only when that update panel instantiates its template,
    /// so this handler must run after that step, or reading UniqueID on the unassigned field fails.
    /// </summary>
    public void @__DataBindingTranformModelSignaler(object sender, System.EventArgs e) {
        Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__ctrl = ((Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)(sender));
        System.Web.UI.Control Container = @__ctrl.BindingContainer;
        // This is one of four calls to GetTransformDef during a full bind. The transform ID,
        // description and priority handlers each make their own call as well.
        @__ctrl.TransformHash = System.Convert.ToString(this.GetTransformDef().HashCode, System.Globalization.CultureInfo.CurrentCulture);
        @__ctrl.UpdatePanelUniqueId = System.Convert.ToString(this.FieldMappingGridUpdatePanel.UniqueID, System.Globalization.CultureInfo.CurrentCulture);
        @__ctrl.FieldMappingGridUniqueId = System.Convert.ToString(this.FieldMappingGrid.UniqueID, System.Globalization.CultureInfo.CurrentCulture);
    }
    /// <summary>
    /// Looks up a public method by name on the tracing helper type. Type.GetType is told not to
    /// throw and not to ignore case, so it returns null when the assembly or type cannot be loaded.
    /// GetMethod returns null when no public method has that name. Either null leaves tracing
    /// switched off instead of failing page construction.
    /// </summary>
    private static System.Reflection.MethodInfo @__PageInspector_LoadHelper(string helperName) {
        System.Type helperType = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.Brow" +
                "serLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
        if ((helperType != null)) {
            return helperType.GetMethod(helperName);
        }
        return null;
    }
    /// <summary>
    /// Invoked with a null target, so the helper method is called as a static method. Checking the
    /// cached MethodInfo first makes every call here a no-op when the lookup at type load found
    /// nothing.
    /// </summary>
    private void @__PageInspector_SetTraceData(object[] parameters) {
        if ((ASP.httprequestreader_ascx.@__PageInspector_SetTraceDataMethod != null)) {
            ASP.httprequestreader_ascx.@__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
        }
    }
    /// <summary>
    /// First HTML fragment. It opens the formlayout and content wrappers, an empty tabElement
    /// container, and the setupTab div hidden with display: none, then that tab's contentOuter and
    /// inputarea divs. Those tags are closed by later fragments such as control8 and control14.
    /// Moving or removing a child between them breaks the nesting of the rendered HTML.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control2() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n\r\n<div id=\"formlayout\">\r\n    <div class=\"content\">\r\n        <div id=\"tabElement\" style=\"overflow: hidden;\"></div>\r\n        <div id=\"setupTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    ");
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(1613)),
                    ((int)(287)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Builds the nested transform ID user control. Nested .ascx controls here call
    /// InitializeAsUserControl with the hosting Page in place of ApplyStyleSheetSkin. That ties the
    /// child to the page and runs its own initialisation before it joins the tree. The description,
    /// priority, audit, preview and save-callback controls follow the same steps.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private ASP.transformidcontrol_ascx @__BuildControlTransformIdControl() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        ASP.transformidcontrol_ascx @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((ASP.transformidcontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(ASP.transformidcontrol_ascx))));
        }
        else {
            @__ctrl = new ASP.transformidcontrol_ascx();
        }
        this.TransformIdControl = @__ctrl;
        @__ctrl.InitializeAsUserControl(this.Page);
        @__ctrl.ID = "TransformIdControl";
        // Only its ID and this binding hook are set. Everything the child shows comes from the
        // transform definition it receives when data binding reaches it.
        @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingTransformIdControl);
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(1900)),
                    ((int)(111)),
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// The child receives whatever GetTransformDef returns at bind time. Nothing updates it again
    /// until the next DataBind that reaches it, so a change to the definition shows up only after
    /// rebinding.
    /// </summary>
    public void @__DataBindingTransformIdControl(object sender, System.EventArgs e) {
        ASP.transformidcontrol_ascx @__ctrl = ((ASP.transformidcontrol_ascx)(sender));
        System.Web.UI.Control Container = @__ctrl.BindingContainer;
        @__ctrl.TransformDefinition = this.GetTransformDef();
    }
    /// <summary>
    /// Whitespace-only fragment that separates the transform ID and description controls in the
    /// output. It carries no tags, so only the order of the surrounding controls matters for the
    /// HTML structure.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control3() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                    ");
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(2011)),
                    ((int)(22)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Description user control, built and bound the same way as TransformIdControl. It is the
    /// second of three children that each receive the transform definition.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private ASP.descriptioncontrol_ascx @__BuildControlDescriptionControl() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        ASP.descriptioncontrol_ascx @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((ASP.descriptioncontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(ASP.descriptioncontrol_ascx))));
        }
        else {
            @__ctrl = new ASP.descriptioncontrol_ascx();
        }
        this.DescriptionControl = @__ctrl;
        @__ctrl.InitializeAsUserControl(this.Page);
        @__ctrl.ID = "DescriptionControl";
        @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingDescriptionControl);
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(2033)),
                    ((int)(111)),
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Each handler calls GetTransformDef on its own. The three sub-controls therefore receive the
    /// values returned by separate calls within the same bind pass.
    /// </summary>
    public void @__DataBindingDescriptionControl(object sender, System.EventArgs e) {
        ASP.descriptioncontrol_ascx @__ctrl = ((ASP.descriptioncontrol_ascx)(sender));
        System.Web.UI.Control Container = @__ctrl.BindingContainer;
        @__ctrl.TransformDefinition = this.GetTransformDef();
    }
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control4() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                    ");
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(2144)),
                    ((int)(22)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Priority user control, the third of the transform sub-controls in the setup tab's input
    /// area.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private ASP.transformpriority_ascx @__BuildControlTransformPriorityControl() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        ASP.transformpriority_ascx @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((ASP.transformpriority_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(ASP.transformpriority_ascx))));
        }
        else {
            @__ctrl = new ASP.transformpriority_ascx();
        }
        this.TransformPriorityControl = @__ctrl;
        @__ctrl.InitializeAsUserControl(this.Page);
        @__ctrl.ID = "TransformPriorityControl";
        @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingTransformPriorityControl);
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(2166)),
                    ((int)(123)),
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// A DataBind that reaches the signaler and all three transform sub-controls calls
    /// GetTransformDef four times, once per handler.
    /// </summary>
    public void @__DataBindingTransformPriorityControl(object sender, System.EventArgs e) {
        ASP.transformpriority_ascx @__ctrl = ((ASP.transformpriority_ascx)(sender));
        System.Web.UI.Control Container = @__ctrl.BindingContainer;
        @__ctrl.TransformDefinition = this.GetTransformDef();
    }
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control5() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                    ");
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(2289)),
                    ((int)(22)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Opens the paragraph with the WebAPI Endpoints label that the drop-down follows. The fragment
    /// is a child of EndpointPanel, so hiding that panel removes the label, the list and the
    /// closing tag together.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control6() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                        <p>\r\n                            <span class=\"inputname\">WebAPI Endpoints</span>\r\n                            ");
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(2356)),
                    ((int)(136)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Endpoint drop-down. DataValueField "Key" and DataTextField "Value" suit a source of
    /// key/value entries such as a dictionary: each option's value is taken from Key and its
    /// visible text from Value. For example, an entry with Key "1" and Value "Primary" renders as
    /// an option with value 1 and text Primary. No DataBinding handler is attached here, so options
    /// appear only after a source is assigned and bound.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.WebControls.DropDownList @__BuildControlEndpointDD() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        System.Web.UI.WebControls.DropDownList @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((System.Web.UI.WebControls.DropDownList)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.DropDownList))));
        }
        else {
            @__ctrl = new System.Web.UI.WebControls.DropDownList();
        }
        this.EndpointDD = @__ctrl;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "EndpointDD";
        @__ctrl.CssClass = "textfield medium";
        @__ctrl.DataValueField = "Key";
        @__ctrl.DataTextField = "Value";
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(2492)),
                    ((int)(169)),
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Closes the endpoint paragraph inside EndpointPanel.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control7() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                        </p>\r\n                    ");
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(2661)),
                    ((int)(52)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Panel that groups the endpoint label, the drop-down and the closing tag. Its children are
    /// added through IParserAccessor.AddParsedSubObject in the order they render. Toggling the
    /// panel's visibility shows or hides the whole endpoint row as one unit.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.WebControls.Panel @__BuildControlEndpointPanel() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        System.Web.UI.WebControls.Panel @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((System.Web.UI.WebControls.Panel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Panel))));
        }
        else {
            @__ctrl = new System.Web.UI.WebControls.Panel();
        }
        this.EndpointPanel = @__ctrl;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "EndpointPanel";
        System.Web.UI.LiteralControl @__ctrl1;
        @__ctrl1 = this.@__BuildControl__control6();
        System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
        @__parser.AddParsedSubObject(@__ctrl1);
        System.Web.UI.WebControls.DropDownList @__ctrl2;
        @__ctrl2 = this.@__BuildControlEndpointDD();
        @__parser.AddParsedSubObject(@__ctrl2);
        System.Web.UI.LiteralControl @__ctrl3;
        @__ctrl3 = this.@__BuildControl__control7();
        @__parser.AddParsedSubObject(@__ctrl3);
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(2311)),
                    ((int)(414)),
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Closes the setup tab's inputarea and opens the groupbottombtn row. ButtonUpdatePanel, added
    /// next, supplies the buttons inside that row.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control8() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    ");
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(2725)),
                    ((int)(92)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Fragment built inside ButtonUpdatePanel's template. Setting TemplateControl to this makes it
    /// report this user control as its template, although the update panel instantiates it. Every
    /// control and literal created within the button and grid templates does the same.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control10() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                            <div class=\"leftbuttongrp\">\r\n                                ");
        @__ctrl.TemplateControl = this;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(2940)),
                    ((int)(91)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Setup tab Refresh button. Its ID is also the ControlID of the AsyncPostBackTriggers on
    /// TransactionUpdatePanel and FieldMappingGridUpdatePanel, so one click re-renders those panels
    /// as well as its own. Renaming it means changing both trigger entries. It has no
    /// ValidationGroup, so it validates only the default group, and the transaction ID validator
    /// (group AllControls) does not block a refresh.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.WebControls.Button @__BuildControlRefreshPreviewButton() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        System.Web.UI.WebControls.Button @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
        }
        else {
            @__ctrl = new System.Web.UI.WebControls.Button();
        }
        this.RefreshPreviewButton = @__ctrl;
        @__ctrl.TemplateControl = this;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "RefreshPreviewButton";
        @__ctrl.CssClass = "button refresh";
        @__ctrl.Text = "Refresh";
        // Removing the handler before adding it leaves exactly one subscription, even if the same
        // delegate was attached earlier. Every click, grid and dialog event here uses this
        // pairing. DataBinding handlers are added with += alone.
        @__ctrl.Click -= new System.EventHandler(this.RefreshPreview_Click);
        @__ctrl.Click += new System.EventHandler(this.RefreshPreview_Click);
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    3031,
                    175,
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Closes the leftbuttongrp div and opens middlerightgrp, which holds the Apply and Close
    /// buttons.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control11() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                ");
        @__ctrl.TemplateControl = this;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(3206)),
                    ((int)(128)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Setup tab Apply button, handled by SaveChangesButton_Click. Its ValidationGroup
    /// "AllControls" matches TranIdRegExValidator, so a transaction ID that fails the pattern stops
    /// the postback in the browser when client script runs. On the server the Click handler still
    /// runs with Page.IsValid false, so IsValid is what tells the handler the input was rejected.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.WebControls.Button @__BuildControlSaveChangesButton() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        System.Web.UI.WebControls.Button @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
        }
        else {
            @__ctrl = new System.Web.UI.WebControls.Button();
        }
        this.SaveChangesButton = @__ctrl;
        @__ctrl.TemplateControl = this;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "SaveChangesButton";
        @__ctrl.CssClass = "button save";
        @__ctrl.Text = "Apply";
        @__ctrl.ValidationGroup = "AllControls";
        @__ctrl.Click -= new System.EventHandler(this.SaveChangesButton_Click);
        @__ctrl.Click += new System.EventHandler(this.SaveChangesButton_Click);
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    3334,
                    200,
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Blank-line fragment between the Apply and Close buttons inside middlerightgrp.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control12() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n\r\n                                ");
        @__ctrl.TemplateControl = this;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(3534)),
                    ((int)(36)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Setup tab Close button. No server Click handler is attached here, so a click posts back
    /// within ButtonUpdatePanel and runs only the normal lifecycle of this control. With no
    /// ValidationGroup, the AllControls validator does not stop it.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.WebControls.Button @__BuildControlCloseButton() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        System.Web.UI.WebControls.Button @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
        }
        else {
            @__ctrl = new System.Web.UI.WebControls.Button();
        }
        this.CloseButton = @__ctrl;
        @__ctrl.TemplateControl = this;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "CloseButton";
        @__ctrl.CssClass = "button close";
        @__ctrl.Text = "Close";
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(3570)),
                    ((int)(132)),
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Closes middlerightgrp. The groupbottombtn div that holds this row is closed by the fragment
    /// after the update panel.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control13() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                            </div>\r\n                        ");
        @__ctrl.TemplateControl = this;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(3702)),
                    ((int)(62)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Template body of ButtonUpdatePanel. The panel calls it with its content container when it
    /// instantiates the template. It adds Refresh in the left group, then Apply and Close in the
    /// right group, and assigns RefreshPreviewButton, SaveChangesButton and CloseButton to the new
    /// instances.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private void @__BuildControl__control9(System.Web.UI.Control @__ctrl) {
        System.Web.UI.LiteralControl @__ctrl1;
        @__ctrl1 = this.@__BuildControl__control10();
        System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
        @__parser.AddParsedSubObject(@__ctrl1);
        System.Web.UI.WebControls.Button @__ctrl2;
        @__ctrl2 = this.@__BuildControlRefreshPreviewButton();
        @__parser.AddParsedSubObject(@__ctrl2);
        System.Web.UI.LiteralControl @__ctrl3;
        @__ctrl3 = this.@__BuildControl__control11();
        @__parser.AddParsedSubObject(@__ctrl3);
        System.Web.UI.WebControls.Button @__ctrl4;
        @__ctrl4 = this.@__BuildControlSaveChangesButton();
        @__parser.AddParsedSubObject(@__ctrl4);
        System.Web.UI.LiteralControl @__ctrl5;
        @__ctrl5 = this.@__BuildControl__control12();
        @__parser.AddParsedSubObject(@__ctrl5);
        System.Web.UI.WebControls.Button @__ctrl6;
        @__ctrl6 = this.@__BuildControlCloseButton();
        @__parser.AddParsedSubObject(@__ctrl6);
        System.Web.UI.LiteralControl @__ctrl7;
        @__ctrl7 = this.@__BuildControl__control13();
        @__parser.AddParsedSubObject(@__ctrl7);
    }
    /// <summary>
    /// Update panel around the setup tab's button row. Its contents are created only when the panel
    /// instantiates its template, so the three button fields are not assigned before that point. In
    /// conditional mode it re-renders during an async postback only when a control inside it posts
    /// back, a trigger fires, or its Update method is called.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.UpdatePanel @__BuildControlButtonUpdatePanel() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        System.Web.UI.UpdatePanel @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.UpdatePanel))));
        }
        else {
            @__ctrl = new System.Web.UI.UpdatePanel();
        }
        this.ButtonUpdatePanel = @__ctrl;
        // CompiledTemplateBuilder wraps @__BuildControl__control9, so the template's controls are
        // built by that method each time the panel instantiates the template, not here.
        @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control9));
        @__ctrl.ID = "ButtonUpdatePanel";
        @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    2817,
                    1005,
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Closes the setup tab's groupbottombtn, contentOuter and setupTab divs. It then opens the
    /// fieldMappingTab div, also hidden with display: none, and that tab's contentOuter and
    /// inputarea.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control14() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div id=\"fieldMappingTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    ");
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(3822)),
                    ((int)(239)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// First fragment of TransactionUpdatePanel's template, before the transaction panel.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control16() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                            ");
        @__ctrl.TemplateControl = this;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(4189)),
                    ((int)(30)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Opens the paragraph and the Transaction Id label that precede the text box. The paragraph is
    /// closed by control19 after the validator.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control17() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                                <p>\r\n                                    <span class=\"inputname\">Transaction Id</span>\r\n                                    ");
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(4275)),
                    ((int)(158)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Transaction ID input. TranIdRegExValidator locates it through the ID set below, so renaming
    /// this control requires updating the validator's ControlToValidate.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.WebControls.TextBox @__BuildControlTransactionIdTextBox() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        System.Web.UI.WebControls.TextBox @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((System.Web.UI.WebControls.TextBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.TextBox))));
        }
        else {
            @__ctrl = new System.Web.UI.WebControls.TextBox();
        }
        this.TransactionIdTextBox = @__ctrl;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "TransactionIdTextBox";
        @__ctrl.CssClass = "textfield medium";
        @__ctrl.CausesValidation = true;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(4433)),
                    ((int)(199)),
                    false});
        return @__ctrl;
    }
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control18() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                                    ");
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(4632)),
                    ((int)(38)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Validator for the transaction ID. The pattern ^[a-zA-Z0-9]+$ accepts one or more ASCII
    /// letters or digits and nothing else: "Tx2024" passes, while "Tx-2024" and "Tx 1" fail. A
    /// RegularExpressionValidator does not check an empty box, so empty input passes this
    /// validator.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.WebControls.RegularExpressionValidator @__BuildControlTranIdRegExValidator() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        System.Web.UI.WebControls.RegularExpressionValidator @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((System.Web.UI.WebControls.RegularExpressionValidator)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.RegularExpressionValidator))));
        }
        else {
            @__ctrl = new System.Web.UI.WebControls.RegularExpressionValidator();
        }
        this.TranIdRegExValidator = @__ctrl;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "TranIdRegExValidator";
        @__ctrl.ErrorMessage = "Transaction Ids can only contain alphanumeric characters.";
        // Anchored at both ends, so the whole entry must match. Accented letters and other
        // non-ASCII characters fail because the character class lists only A to Z, a to z and 0 to
        // 9.
        @__ctrl.ValidationExpression = "^[a-zA-Z0-9]+$";
        @__ctrl.SetFocusOnError = true;
        // Names the text box by its ID rather than holding a reference. The box must keep the ID
        // TransactionIdTextBox for validation to find it.
        @__ctrl.ControlToValidate = "TransactionIdTextBox";
        // Dynamic display takes up no space in the page until the message is shown.
        // SetFocusOnError, set above, moves focus to the text box when the check fails.
        @__ctrl.Display = System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
        // Group AllControls ties this validator to the three Apply buttons, which use the same
        // group. The Refresh and Close buttons have no group, so they are not blocked. Every tab
        // stays in the page and is only hidden by style, so a bad ID entered on the field-mapping
        // tab also blocks Apply on the setup and audit tabs.
        @__ctrl.ValidationGroup = "AllControls";
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(4670)),
                    ((int)(449)),
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Closes the Transaction Id paragraph inside TransactionControlsPanel.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control19() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                                </p>\r\n                            ");
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(5119)),
                    ((int)(68)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Panel grouping the transaction label, text box, validator and closing tag. It is built
    /// inside TransactionUpdatePanel's template, so TransactionControlsPanel is assigned only when
    /// that panel instantiates its template.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.WebControls.Panel @__BuildControlTransactionControlsPanel() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        System.Web.UI.WebControls.Panel @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((System.Web.UI.WebControls.Panel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Panel))));
        }
        else {
            @__ctrl = new System.Web.UI.WebControls.Panel();
        }
        this.TransactionControlsPanel = @__ctrl;
        @__ctrl.TemplateControl = this;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "TransactionControlsPanel";
        System.Web.UI.LiteralControl @__ctrl1;
        @__ctrl1 = this.@__BuildControl__control17();
        System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
        @__parser.AddParsedSubObject(@__ctrl1);
        System.Web.UI.WebControls.TextBox @__ctrl2;
        @__ctrl2 = this.@__BuildControlTransactionIdTextBox();
        @__parser.AddParsedSubObject(@__ctrl2);
        System.Web.UI.LiteralControl @__ctrl3;
        @__ctrl3 = this.@__BuildControl__control18();
        @__parser.AddParsedSubObject(@__ctrl3);
        System.Web.UI.WebControls.RegularExpressionValidator @__ctrl4;
        @__ctrl4 = this.@__BuildControlTranIdRegExValidator();
        @__parser.AddParsedSubObject(@__ctrl4);
        System.Web.UI.LiteralControl @__ctrl5;
        @__ctrl5 = this.@__BuildControl__control19();
        @__parser.AddParsedSubObject(@__ctrl5);
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(4219)),
                    ((int)(980)),
                    false});
        return @__ctrl;
    }
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control20() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                        ");
        @__ctrl.TemplateControl = this;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(5199)),
                    ((int)(26)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Template body of TransactionUpdatePanel: whitespace, the transaction panel, then whitespace.
    /// Each call reassigns TransactionControlsPanel, TransactionIdTextBox and TranIdRegExValidator
    /// to the newly built instances.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private void @__BuildControl__control15(System.Web.UI.Control @__ctrl) {
        System.Web.UI.LiteralControl @__ctrl1;
        @__ctrl1 = this.@__BuildControl__control16();
        System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
        @__parser.AddParsedSubObject(@__ctrl1);
        System.Web.UI.WebControls.Panel @__ctrl2;
        @__ctrl2 = this.@__BuildControlTransactionControlsPanel();
        @__parser.AddParsedSubObject(@__ctrl2);
        System.Web.UI.LiteralControl @__ctrl3;
        @__ctrl3 = this.@__BuildControl__control20();
        @__parser.AddParsedSubObject(@__ctrl3);
    }
    /// <summary>
    /// Trigger that names RefreshPreviewButton by ID. The button is built in ButtonUpdatePanel's
    /// template, not in this panel. Its click counts as an async trigger for this panel.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.AsyncPostBackTrigger @__BuildControl__control22() {
        System.Web.UI.AsyncPostBackTrigger @__ctrl;
        @__ctrl = new System.Web.UI.AsyncPostBackTrigger();
        @__ctrl.ControlID = "RefreshPreviewButton";
        return @__ctrl;
    }
    /// <summary>
    /// Adds the single trigger to the Triggers collection passed in by the panel builder.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private void @__BuildControl__control21(System.Web.UI.UpdatePanelTriggerCollection @__ctrl) {
        System.Web.UI.AsyncPostBackTrigger @__ctrl1;
        @__ctrl1 = this.@__BuildControl__control22();
        @__ctrl.Add(@__ctrl1);
    }
    /// <summary>
    /// Update panel around the transaction ID area. It is conditional and carries one trigger, so
    /// it re-renders on postbacks from its own contents, on a click of the setup tab's Refresh
    /// button, or when Update is called.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.UpdatePanel @__BuildControlTransactionUpdatePanel() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        System.Web.UI.UpdatePanel @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.UpdatePanel))));
        }
        else {
            @__ctrl = new System.Web.UI.UpdatePanel();
        }
        this.TransactionUpdatePanel = @__ctrl;
        @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control15));
        @__ctrl.ID = "TransactionUpdatePanel";
        @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
        // Triggers are filled after the content template is assigned. Only RefreshPreviewButton is
        // registered.
        this.@__BuildControl__control21(@__ctrl.Triggers);
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    4061,
                    1386,
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Opens the fieldMappingGrid wrapper div that encloses FieldMappingGridUpdatePanel. The
    /// fragment after that panel closes the div.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control23() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                    <div class=\"fieldMappingGrid\">\r\n                        ");
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(5447)),
                    ((int)(78)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// First fragment of the grid panel's template, before the grid itself.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control25() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                                ");
        @__ctrl.TemplateControl = this;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(5662)),
                    ((int)(34)),
                    true});
        return @__ctrl;
    }
    [System.Diagnostics.DebuggerNonUserCode()]
    private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control28() {
        Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
        @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
        @__ctrl.Name = "name";
        return @__ctrl;
    }
    [System.Diagnostics.DebuggerNonUserCode()]
    private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control29() {
        Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
        @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
        @__ctrl.Name = "import";
        return @__ctrl;
    }
    [System.Diagnostics.DebuggerNonUserCode()]
    private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control30() {
        Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
        @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
        @__ctrl.Name = "type";
        return @__ctrl;
    }
    /// <summary>
    /// Fills VisibleColumns in the order name, import, type, which is the order the grid lists its
    /// columns.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private void @__BuildControl__control27(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptorCollection @__ctrl) {
        Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl1;
        @__ctrl1 = this.@__BuildControl__control28();
        @__ctrl.Add(@__ctrl1);
        Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl2;
        @__ctrl2 = this.@__BuildControl__control29();
        @__ctrl.Add(@__ctrl2);
        Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl3;
        @__ctrl3 = this.@__BuildControl__control30();
        @__ctrl.Add(@__ctrl3);
    }
    /// <summary>
    /// Plain text column bound to the data column "name" through MappingName, headed Field Name and
    /// 80 wide. It has no ItemTemplate, so cells show the bound value as text.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control32() {
        Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
        @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
        @__ctrl.Name = "name";
        @__ctrl.MappingName = "name";
        @__ctrl.HeaderText = "Field Name";
        @__ctrl.Width = 80;
        return @__ctrl;
    }
    /// <summary>
    /// Whitespace fragment inside the Import column's cell template, before the checkbox.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control35() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                                                    ");
        @__ctrl.TemplateControl = this;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(7500)),
                    ((int)(54)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Per-row checkbox for the Import column. Every templated cell builds its own CheckBox with ID
    /// ImportCheckBox. No field holds these instances, so code reaches a row's box through its
    /// cell.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.WebControls.CheckBox @__BuildControl__control36() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        System.Web.UI.WebControls.CheckBox @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((System.Web.UI.WebControls.CheckBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.CheckBox))));
        }
        else {
            @__ctrl = new System.Web.UI.WebControls.CheckBox();
        }
        @__ctrl.TemplateControl = this;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "ImportCheckBox";
        @__ctrl.Width = new System.Web.UI.WebControls.Unit(100, System.Web.UI.WebControls.UnitType.Percentage);
        @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control36);
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(7554)),
                    ((int)(179)),
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// At bind time the checkbox's BindingContainer is cast to GridCellTemplated, which throws
    /// InvalidCastException for any other container. The cell is then passed as a GridCell to
    /// GetBoolFieldValue, whose result becomes Checked. Each bind of the grid therefore resets the
    /// box to the row's stored value and replaces a tick the user has not yet saved.
    /// </summary>
    public void @__DataBinding__control36(object sender, System.EventArgs e) {
        System.Web.UI.WebControls.CheckBox @__ctrl;
        @__ctrl = ((System.Web.UI.WebControls.CheckBox)(sender));
        Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated Container;
        Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated)(@__ctrl.BindingContainer));
        // The upcast to GridCell only selects the parameter type GetBoolFieldValue expects. The
        // object passed is the same cell.
        @__ctrl.Checked = this.GetBoolFieldValue(((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell)(Container)));
    }
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control37() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                                                ");
        @__ctrl.TemplateControl = this;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(7733)),
                    ((int)(50)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Template body for the Import column: whitespace, checkbox, whitespace. The grid calls it
    /// once for each cell it renders in that column.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private void @__BuildControl__control34(System.Web.UI.Control @__ctrl) {
        System.Web.UI.LiteralControl @__ctrl1;
        @__ctrl1 = this.@__BuildControl__control35();
        System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
        @__parser.AddParsedSubObject(@__ctrl1);
        System.Web.UI.WebControls.CheckBox @__ctrl2;
        @__ctrl2 = this.@__BuildControl__control36();
        @__parser.AddParsedSubObject(@__ctrl2);
        System.Web.UI.LiteralControl @__ctrl3;
        @__ctrl3 = this.@__BuildControl__control37();
        @__parser.AddParsedSubObject(@__ctrl3);
    }
    /// <summary>
    /// Import column bound to the data column "import", headed Import and 80 wide. The
    /// CompiledTemplateBuilder over control34 replaces the plain text cell with the checkbox
    /// template.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control33() {
        Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
        @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
        @__ctrl.ItemTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control34));
        @__ctrl.Name = "import";
        @__ctrl.MappingName = "import";
        @__ctrl.HeaderText = "Import";
        @__ctrl.Width = 80;
        return @__ctrl;
    }
    /// <summary>
    /// Whitespace fragment inside the Type column's cell template, before the drop-down.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control40() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                                                    ");
        @__ctrl.TemplateControl = this;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(8130)),
                    ((int)(54)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Per-row Type drop-down with ID FieldTypeDropDown and no field holding it. Its options come
    /// from GetFieldTypeList at bind time, and each option's value is read from the entry's Value.
    /// It is sized to the full cell width.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.WebControls.DropDownList @__BuildControl__control41() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        System.Web.UI.WebControls.DropDownList @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((System.Web.UI.WebControls.DropDownList)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.DropDownList))));
        }
        else {
            @__ctrl = new System.Web.UI.WebControls.DropDownList();
        }
        @__ctrl.TemplateControl = this;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "FieldTypeDropDown";
        @__ctrl.Width = new System.Web.UI.WebControls.Unit(100, System.Web.UI.WebControls.UnitType.Percentage);
        @__ctrl.DataValueField = "Value";
        @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control41);
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(8184)),
                    ((int)(314)),
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// The binding container is cast to GridCellTemplated, as in the Import checkbox handler.
    /// DataSource is assigned first, then SelectedIndex from GetTypeDropDownValue for the same
    /// cell.
    /// </summary>
    public void @__DataBinding__control41(object sender, System.EventArgs e) {
        System.Web.UI.WebControls.DropDownList @__ctrl;
        @__ctrl = ((System.Web.UI.WebControls.DropDownList)(sender));
        Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated Container;
        Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated)(@__ctrl.BindingContainer));
        // GetFieldTypeList is called once per row bind, so a grid page of 15 rows calls it 15
        // times.
        @__ctrl.DataSource = this.GetFieldTypeList();
        // SelectedIndex is a position, not a value. GetTypeDropDownValue must count positions in
        // the same order GetFieldTypeList returns: if that list is A, B, C and the row should show
        // B, the method has to return 1.
        @__ctrl.SelectedIndex = this.GetTypeDropDownValue(((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell)(Container)));
    }
    /// <summary>
    /// Trailing whitespace of the Type cell template.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control42() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                                                ");
        @__ctrl.TemplateControl = this;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(8498)),
                    ((int)(50)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Template body for the Type column: whitespace, drop-down, whitespace, instantiated once per
    /// cell.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private void @__BuildControl__control39(System.Web.UI.Control @__ctrl) {
        System.Web.UI.LiteralControl @__ctrl1;
        @__ctrl1 = this.@__BuildControl__control40();
        System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
        @__parser.AddParsedSubObject(@__ctrl1);
        System.Web.UI.WebControls.DropDownList @__ctrl2;
        @__ctrl2 = this.@__BuildControl__control41();
        @__parser.AddParsedSubObject(@__ctrl2);
        System.Web.UI.LiteralControl @__ctrl3;
        @__ctrl3 = this.@__BuildControl__control42();
        @__parser.AddParsedSubObject(@__ctrl3);
    }
    /// <summary>
    /// Type column bound to the data column "type", headed Type and 80 wide. Its cells use the
    /// drop-down template from control39.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control38() {
        Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
        @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
        @__ctrl.ItemTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control39));
        @__ctrl.Name = "type";
        @__ctrl.MappingName = "type";
        @__ctrl.HeaderText = "Type";
        @__ctrl.Width = 80;
        return @__ctrl;
    }
    /// <summary>
    /// Adds the three descriptors name, import and type. Each is 80 wide, so the three together
    /// span 240 in the grid's width unit.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private void @__BuildControl__control31(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptorCollection @__ctrl) {
        Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl1;
        @__ctrl1 = this.@__BuildControl__control32();
        @__ctrl.Add(@__ctrl1);
        Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl2;
        @__ctrl2 = this.@__BuildControl__control33();
        @__ctrl.Add(@__ctrl2);
        Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl3;
        @__ctrl3 = this.@__BuildControl__control38();
        @__ctrl.Add(@__ctrl3);
    }
    /// <summary>
    /// Configures the grid's table descriptor. AllowNew, AllowEdit and AllowRemove are all false,
    /// which turns off the grid's own row adding, editing and deleting. VisibleColumns is filled
    /// before Columns.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private void @__BuildControl__control26(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableDescriptor @__ctrl) {
        @__ctrl.AllowNew = false;
        @__ctrl.AllowEdit = false;
        @__ctrl.AllowRemove = false;
        this.@__BuildControl__control27(@__ctrl.VisibleColumns);
        this.@__BuildControl__control31(@__ctrl.Columns);
    }
    /// <summary>
    /// Start Edit item. Only its tooltip is set, so its item type and visibility keep the grid
    /// library's defaults.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control46() {
        Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
        @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
        @__ctrl.Tooltip = "Start Edit";
        return @__ctrl;
    }
    /// <summary>
    /// Save Changes item, hidden at start.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control47() {
        Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
        @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
        @__ctrl.Tooltip = "Save Changes";
        @__ctrl.Visible = false;
        return @__ctrl;
    }
    /// <summary>
    /// Cancel Changes item, hidden at start like Save Changes.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control48() {
        Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
        @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
        @__ctrl.Tooltip = "Cancel Changes";
        @__ctrl.Visible = false;
        return @__ctrl;
    }
    /// <summary>
    /// Clear-filter item, hidden. The clear-grouping and clear-sorting items below are hidden as
    /// well, and grouping has no drop area because ShowGroupDropArea is false on the grid.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control49() {
        Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
        @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
        @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.ButtonClearFilter;
        @__ctrl.Visible = false;
        return @__ctrl;
    }
    /// <summary>
    /// Clear-grouping item, hidden.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control50() {
        Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
        @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
        @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.ButtonClearGrouping;
        @__ctrl.Visible = false;
        return @__ctrl;
    }
    /// <summary>
    /// Clear-sorting item, hidden.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control51() {
        Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
        @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
        @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.ButtonClearSorting;
        @__ctrl.Visible = false;
        return @__ctrl;
    }
    /// <summary>
    /// Refresh item, the only bar item set visible explicitly. Clicks on bar items reach
    /// FieldMappingGrid_BarButtonItemClicked.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control52() {
        Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
        @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
        @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.ButtonRefresh;
        @__ctrl.Visible = true;
        return @__ctrl;
    }
    /// <summary>
    /// Adds seven items in order: Start Edit, Save Changes, Cancel Changes, clear filter, clear
    /// grouping, clear sorting, refresh. BarItems is cast to ArrayList to call Add. That cast
    /// throws InvalidCastException if the collection does not derive from ArrayList.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private void @__BuildControl__control45(Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItemCollection @__ctrl) {
        Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl1;
        @__ctrl1 = this.@__BuildControl__control46();
        ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl1);
        Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl2;
        @__ctrl2 = this.@__BuildControl__control47();
        ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl2);
        Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl3;
        @__ctrl3 = this.@__BuildControl__control48();
        ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl3);
        Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl4;
        @__ctrl4 = this.@__BuildControl__control49();
        ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl4);
        Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl5;
        @__ctrl5 = this.@__BuildControl__control50();
        ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl5);
        Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl6;
        @__ctrl6 = this.@__BuildControl__control51();
        ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl6);
        Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl7;
        @__ctrl7 = this.@__BuildControl__control52();
        ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl7);
    }
    /// <summary>
    /// The single pager bar holding the item list, with its buttons painted in the system Control
    /// colour.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__BuildControl__control44() {
        Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__ctrl;
        @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar();
        @__ctrl.ButtonBackColor = System.Drawing.SystemColors.Control;
        // The items are added in place to the bar's own BarItems collection before the bar is
        // returned.
        this.@__BuildControl__control45(@__ctrl.BarItems);
        return @__ctrl;
    }
    /// <summary>
    /// ButtonBars receives exactly one bar, added through the same ArrayList cast.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private void @__BuildControl__control43(Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarCollection @__ctrl) {
        Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__ctrl1;
        @__ctrl1 = this.@__BuildControl__control44();
        ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl1);
    }
    /// <summary>
    /// Field-mapping grid, built inside FieldMappingGridUpdatePanel's template.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__BuildControlFieldMappingGrid() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl))));
        }
        else {
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl();
        }
        // FieldMappingGrid is assigned only here, during template instantiation of
        // FieldMappingGridUpdatePanel. The signaler's bind handler reads the field, so it depends
        // on this step having run.
        this.FieldMappingGrid = @__ctrl;
        @__ctrl.TemplateControl = this;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "FieldMappingGrid";
        @__ctrl.BorderCollapse = Syncfusion.Web.UI.WebControls.Grid.Grouping.BorderCollapse.Collapse;
        @__ctrl.DragSelectionBackColor = System.Drawing.Color.Yellow;
        @__ctrl.AutoFormat = "VS 2008";
        @__ctrl.DataMember = "DefaultView";
        // The data source view cache mode is set next to DataMember "DefaultView", which names the
        // member of the bound source that the grid reads.
        @__ctrl.DataSourceCachingMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode.DataSourceViewCache;
        @__ctrl.ShowGroupDropArea = false;
        // With callbacks off, grid actions use ordinary postbacks, which the surrounding update
        // panel can carry as async postbacks.
        @__ctrl.EnableCallbacks = false;
        // Fifteen rows per page and at most seven page-number buttons. For example, 40 rows give
        // three pages of 15, 15 and 10 rows. Each page's rows bind their own Import and Type
        // controls.
        @__ctrl.PageSize = 15;
        @__ctrl.PageIndexButtonCount = 7;
        // Double-clicking a row does not post back. Row actions go through the bar items or the
        // templated controls instead.
        @__ctrl.PostBackOnRowDblClick = false;
        // The table descriptor and button bars are configured in place on the grid's own objects
        // before the grid is returned.
        this.@__BuildControl__control26(@__ctrl.TableDescriptor);
        this.@__BuildControl__control43(@__ctrl.ButtonBars);
        // Bar button clicks go to FieldMappingGrid_BarButtonItemClicked, and row updates from the
        // grid's data source control go to FieldMappingGrid_DataSourceControlRowUpdating. Each is
        // subscribed exactly once through the remove-then-add pairing.
        @__ctrl.BarButtonItemClicked -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.FieldMappingGrid_BarButtonItemClicked);
        @__ctrl.BarButtonItemClicked += new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.FieldMappingGrid_BarButtonItemClicked);
        @__ctrl.DataSourceControlRowUpdating -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(this.FieldMappingGrid_DataSourceControlRowUpdating);
        @__ctrl.DataSourceControlRowUpdating += new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(this.FieldMappingGrid_DataSourceControlRowUpdating);
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    5696,
                    4836,
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Trailing whitespace inside the grid panel's template.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control53() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                            ");
        @__ctrl.TemplateControl = this;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(10532)),
                    ((int)(30)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Template body of FieldMappingGridUpdatePanel: whitespace, the grid, whitespace. Calling it
    /// is what assigns FieldMappingGrid.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private void @__BuildControl__control24(System.Web.UI.Control @__ctrl) {
        System.Web.UI.LiteralControl @__ctrl1;
        @__ctrl1 = this.@__BuildControl__control25();
        System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
        @__parser.AddParsedSubObject(@__ctrl1);
        Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl2;
        @__ctrl2 = this.@__BuildControlFieldMappingGrid();
        @__parser.AddParsedSubObject(@__ctrl2);
        System.Web.UI.LiteralControl @__ctrl3;
        @__ctrl3 = this.@__BuildControl__control53();
        @__parser.AddParsedSubObject(@__ctrl3);
    }
    /// <summary>
    /// Trigger on the grid panel that also names RefreshPreviewButton, the setup tab's Refresh
    /// button.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.AsyncPostBackTrigger @__BuildControl__control55() {
        System.Web.UI.AsyncPostBackTrigger @__ctrl;
        @__ctrl = new System.Web.UI.AsyncPostBackTrigger();
        @__ctrl.ControlID = "RefreshPreviewButton";
        return @__ctrl;
    }
    /// <summary>
    /// Adds the single trigger to the grid panel's Triggers collection.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private void @__BuildControl__control54(System.Web.UI.UpdatePanelTriggerCollection @__ctrl) {
        System.Web.UI.AsyncPostBackTrigger @__ctrl1;
        @__ctrl1 = this.@__BuildControl__control55();
        @__ctrl.Add(@__ctrl1);
    }
    /// <summary>
    /// Update panel holding the grid. Its UniqueID is handed to the signaler at bind time. It is
    /// conditional and refreshes on postbacks from inside it, on a click of RefreshPreviewButton,
    /// or when Update is called.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.UpdatePanel @__BuildControlFieldMappingGridUpdatePanel() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        System.Web.UI.UpdatePanel @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.UpdatePanel))));
        }
        else {
            @__ctrl = new System.Web.UI.UpdatePanel();
        }
        this.FieldMappingGridUpdatePanel = @__ctrl;
        // The grid is created through this template, not directly, so it appears only when the
        // panel instantiates its contents.
        @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control24));
        @__ctrl.ID = "FieldMappingGridUpdatePanel";
        @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
        this.@__BuildControl__control54(@__ctrl.Triggers);
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    5525,
                    5275,
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Closes the fieldMappingGrid wrapper div. The destructive-changes dialog follows within the
    /// same inputarea.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control56() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                    </div>\r\n                    ");
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(10800)),
                    ((int)(50)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Confirmation dialog with the title Changes Detected, asking whether to delete the fields,
    /// built as a save dialog.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private ASP.savecallback_savecallbackcontrol_ascx @__BuildControlDestructiveChangesSaveCallBack() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        ASP.savecallback_savecallbackcontrol_ascx @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((ASP.savecallback_savecallbackcontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(ASP.savecallback_savecallbackcontrol_ascx))));
        }
        else {
            @__ctrl = new ASP.savecallback_savecallbackcontrol_ascx();
        }
        this.DestructiveChangesSaveCallBack = @__ctrl;
        @__ctrl.InitializeAsUserControl(this.Page);
        @__ctrl.ID = "DestructiveChangesSaveCallBack";
        @__ctrl.ConfirmationTitle = "Changes Detected";
        @__ctrl.ConfirmationText = "Are you sure you want to delete these fields?";
        @__ctrl.IsSaveDialog = true;
        // Save and Cancel both go to DestructiveChangesSaveCallBack_Confirm. That one handler sees
        // either choice and has to tell them apart from what it receives.
        @__ctrl.Save -= new Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
        @__ctrl.Save += new Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
        @__ctrl.Cancel -= new Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
        @__ctrl.Cancel += new Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    10850,
                    340,
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Closes the field-mapping tab's inputarea and opens its groupbottombtn row.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control57() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    ");
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(11190)),
                    ((int)(92)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Opens the left button group inside FldMapButtonUpdatePanel's template.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control59() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                            <div class=\"leftbuttongrp\">\r\n                                ");
        @__ctrl.TemplateControl = this;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(11411)),
                    ((int)(91)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Field-mapping tab Refresh button. It uses the same RefreshPreview_Click as the setup tab's
    /// Refresh, so the server does the same work for both. Its different ID keeps it out of the
    /// AsyncPostBackTrigger entries, which name only RefreshPreviewButton.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.WebControls.Button @__BuildControlFldMapRefreshBtn() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        System.Web.UI.WebControls.Button @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
        }
        else {
            @__ctrl = new System.Web.UI.WebControls.Button();
        }
        this.FldMapRefreshBtn = @__ctrl;
        @__ctrl.TemplateControl = this;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "FldMapRefreshBtn";
        @__ctrl.CssClass = "button refresh";
        @__ctrl.Text = "Refresh";
        @__ctrl.Click -= new System.EventHandler(this.RefreshPreview_Click);
        @__ctrl.Click += new System.EventHandler(this.RefreshPreview_Click);
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    11502,
                    171,
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Closes the left group and opens middlerightgrp for Apply and Close.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control60() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                ");
        @__ctrl.TemplateControl = this;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(11673)),
                    ((int)(128)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Field-mapping tab Apply button. It has the same SaveChangesButton_Click handler and
    /// AllControls group as the setup Apply, so the transaction ID validator on this tab applies to
    /// it too.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.WebControls.Button @__BuildControlFldMapSaveBtn() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        System.Web.UI.WebControls.Button @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
        }
        else {
            @__ctrl = new System.Web.UI.WebControls.Button();
        }
        this.FldMapSaveBtn = @__ctrl;
        @__ctrl.TemplateControl = this;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "FldMapSaveBtn";
        @__ctrl.CssClass = "button save";
        @__ctrl.Text = "Apply";
        @__ctrl.ValidationGroup = "AllControls";
        @__ctrl.Click -= new System.EventHandler(this.SaveChangesButton_Click);
        @__ctrl.Click += new System.EventHandler(this.SaveChangesButton_Click);
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    11801,
                    196,
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Blank-line fragment between Apply and Close.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control61() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n\r\n                                ");
        @__ctrl.TemplateControl = this;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(11997)),
                    ((int)(36)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Field-mapping tab Close button. No server Click handler is attached and it has no validation
    /// group.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.WebControls.Button @__BuildControlFldMapCloseBtn() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        System.Web.UI.WebControls.Button @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
        }
        else {
            @__ctrl = new System.Web.UI.WebControls.Button();
        }
        this.FldMapCloseBtn = @__ctrl;
        @__ctrl.TemplateControl = this;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "FldMapCloseBtn";
        @__ctrl.CssClass = "button close";
        @__ctrl.Text = "Close";
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    12033,
                    135,
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Closes middlerightgrp inside the field-mapping button template.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control62() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                            </div>\r\n                        ");
        @__ctrl.TemplateControl = this;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(12168)),
                    ((int)(62)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Template body of FldMapButtonUpdatePanel. It assigns FldMapRefreshBtn, FldMapSaveBtn and
    /// FldMapCloseBtn, in the same layout as the setup tab's button row.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private void @__BuildControl__control58(System.Web.UI.Control @__ctrl) {
        System.Web.UI.LiteralControl @__ctrl1;
        @__ctrl1 = this.@__BuildControl__control59();
        System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
        @__parser.AddParsedSubObject(@__ctrl1);
        System.Web.UI.WebControls.Button @__ctrl2;
        @__ctrl2 = this.@__BuildControlFldMapRefreshBtn();
        @__parser.AddParsedSubObject(@__ctrl2);
        System.Web.UI.LiteralControl @__ctrl3;
        @__ctrl3 = this.@__BuildControl__control60();
        @__parser.AddParsedSubObject(@__ctrl3);
        System.Web.UI.WebControls.Button @__ctrl4;
        @__ctrl4 = this.@__BuildControlFldMapSaveBtn();
        @__parser.AddParsedSubObject(@__ctrl4);
        System.Web.UI.LiteralControl @__ctrl5;
        @__ctrl5 = this.@__BuildControl__control61();
        @__parser.AddParsedSubObject(@__ctrl5);
        System.Web.UI.WebControls.Button @__ctrl6;
        @__ctrl6 = this.@__BuildControlFldMapCloseBtn();
        @__parser.AddParsedSubObject(@__ctrl6);
        System.Web.UI.LiteralControl @__ctrl7;
        @__ctrl7 = this.@__BuildControl__control62();
        @__parser.AddParsedSubObject(@__ctrl7);
    }
    /// <summary>
    /// Conditional update panel for the field-mapping buttons with no triggers. It re-renders only
    /// on postbacks from its own buttons or an explicit Update call.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.UpdatePanel @__BuildControlFldMapButtonUpdatePanel() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        System.Web.UI.UpdatePanel @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.UpdatePanel))));
        }
        else {
            @__ctrl = new System.Web.UI.UpdatePanel();
        }
        this.FldMapButtonUpdatePanel = @__ctrl;
        @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control58));
        @__ctrl.ID = "FldMapButtonUpdatePanel";
        @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    11282,
                    1006,
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Closes the field-mapping tab and opens the auditTab div, hidden with display: none like the
    /// others, plus its contentOuter and inputarea.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control63() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div id=\"auditTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    ");
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(12288)),
                    ((int)(232)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Audit user control. Only its ID is set and no binding handler is attached, so this control
    /// passes it nothing.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private ASP.auditcontrol_ascx @__BuildControlAuditControl() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        ASP.auditcontrol_ascx @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((ASP.auditcontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(ASP.auditcontrol_ascx))));
        }
        else {
            @__ctrl = new ASP.auditcontrol_ascx();
        }
        this.AuditControl = @__ctrl;
        @__ctrl.InitializeAsUserControl(this.Page);
        @__ctrl.ID = "AuditControl";
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(12520)),
                    ((int)(64)),
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Closes the audit inputarea and opens that tab's button row.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control64() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    ");
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(12584)),
                    ((int)(92)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Opens the left button group inside AuditUpdatePanel's template.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control66() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                            <div class=\"leftbuttongrp\">\r\n                                ");
        @__ctrl.TemplateControl = this;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(12798)),
                    ((int)(91)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Audit tab Refresh button, also wired to RefreshPreview_Click. It is not one of the async
    /// triggers.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.WebControls.Button @__BuildControlAuditRefreshBtn() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        System.Web.UI.WebControls.Button @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
        }
        else {
            @__ctrl = new System.Web.UI.WebControls.Button();
        }
        this.AuditRefreshBtn = @__ctrl;
        @__ctrl.TemplateControl = this;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "AuditRefreshBtn";
        @__ctrl.CssClass = "button refresh";
        @__ctrl.Text = "Refresh";
        @__ctrl.Click -= new System.EventHandler(this.RefreshPreview_Click);
        @__ctrl.Click += new System.EventHandler(this.RefreshPreview_Click);
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    12889,
                    170,
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Closes the left group and opens middlerightgrp.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control67() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                ");
        @__ctrl.TemplateControl = this;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(13059)),
                    ((int)(128)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Audit tab Apply button, wired to SaveChangesButton_Click in group AllControls. A transaction
    /// ID that fails the pattern on the hidden field-mapping tab blocks this button too, and focus
    /// moves to that box.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.WebControls.Button @__BuildControlAuditSaveBtn() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        System.Web.UI.WebControls.Button @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
        }
        else {
            @__ctrl = new System.Web.UI.WebControls.Button();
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
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    13187,
                    195,
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Blank-line fragment between Apply and Close.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control68() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n\r\n                                ");
        @__ctrl.TemplateControl = this;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(13382)),
                    ((int)(36)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Audit tab Close button, with no server Click handler attached.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.WebControls.Button @__BuildControlAuditCloseBtn() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        System.Web.UI.WebControls.Button @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
        }
        else {
            @__ctrl = new System.Web.UI.WebControls.Button();
        }
        this.AuditCloseBtn = @__ctrl;
        @__ctrl.TemplateControl = this;
        @__ctrl.ApplyStyleSheetSkin(this.Page);
        @__ctrl.ID = "AuditCloseBtn";
        @__ctrl.CssClass = "button close";
        @__ctrl.Text = "Close";
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    13418,
                    134,
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Closes middlerightgrp inside the audit button template.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control69() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                            </div>\r\n                        ");
        @__ctrl.TemplateControl = this;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(13552)),
                    ((int)(62)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Template body of AuditUpdatePanel. It assigns AuditRefreshBtn, AuditSaveBtn and
    /// AuditCloseBtn.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private void @__BuildControl__control65(System.Web.UI.Control @__ctrl) {
        System.Web.UI.LiteralControl @__ctrl1;
        @__ctrl1 = this.@__BuildControl__control66();
        System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
        @__parser.AddParsedSubObject(@__ctrl1);
        System.Web.UI.WebControls.Button @__ctrl2;
        @__ctrl2 = this.@__BuildControlAuditRefreshBtn();
        @__parser.AddParsedSubObject(@__ctrl2);
        System.Web.UI.LiteralControl @__ctrl3;
        @__ctrl3 = this.@__BuildControl__control67();
        @__parser.AddParsedSubObject(@__ctrl3);
        System.Web.UI.WebControls.Button @__ctrl4;
        @__ctrl4 = this.@__BuildControlAuditSaveBtn();
        @__parser.AddParsedSubObject(@__ctrl4);
        System.Web.UI.LiteralControl @__ctrl5;
        @__ctrl5 = this.@__BuildControl__control68();
        @__parser.AddParsedSubObject(@__ctrl5);
        System.Web.UI.WebControls.Button @__ctrl6;
        @__ctrl6 = this.@__BuildControlAuditCloseBtn();
        @__parser.AddParsedSubObject(@__ctrl6);
        System.Web.UI.LiteralControl @__ctrl7;
        @__ctrl7 = this.@__BuildControl__control69();
        @__parser.AddParsedSubObject(@__ctrl7);
    }
    /// <summary>
    /// Conditional update panel for the audit buttons with no triggers, updated by its own buttons'
    /// postbacks or an Update call.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.UpdatePanel @__BuildControlAuditUpdatePanel() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        System.Web.UI.UpdatePanel @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.UpdatePanel))));
        }
        else {
            @__ctrl = new System.Web.UI.UpdatePanel();
        }
        this.AuditUpdatePanel = @__ctrl;
        @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control65));
        @__ctrl.ID = "AuditUpdatePanel";
        @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    12676,
                    996,
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Closes the audit tab and the first content div. It then opens a second content div for the
    /// preview grid, which sits outside every display: none tab div.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control70() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n    </div>\r\n    <div class=\"content\">\r\n        ");
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(13672)),
                    ((int)(109)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Preview grid user control. It gets only its ID here and has no binding handler.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private ASP.previewgrid_previewgridcontrol_ascx @__BuildControlPreviewGridControl() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        ASP.previewgrid_previewgridcontrol_ascx @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((ASP.previewgrid_previewgridcontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(ASP.previewgrid_previewgridcontrol_ascx))));
        }
        else {
            @__ctrl = new ASP.previewgrid_previewgridcontrol_ascx();
        }
        this.PreviewGridControl = @__ctrl;
        @__ctrl.InitializeAsUserControl(this.Page);
        @__ctrl.ID = "PreviewGridControl";
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(13781)),
                    ((int)(64)),
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Closes the content and formlayout divs and opens the trailing div that holds the error
    /// report.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control71() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n    </div>\r\n</div>\r\n<div>\r\n    ");
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(13845)),
                    ((int)(33)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Second instance of the save-callback control type, used here under the ID ErrorReport.
    /// ClientObjectID "errorReport" gives client script a fixed name for it. No Save or Cancel
    /// handlers are attached, unlike DestructiveChangesSaveCallBack.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private ASP.savecallback_savecallbackcontrol_ascx @__BuildControlErrorReport() {
        System.IServiceProvider activator = System.Web.HttpRuntime.WebObjectActivator;
        ASP.savecallback_savecallbackcontrol_ascx @__ctrl;
        if ((activator != null)) {
            @__ctrl = ((ASP.savecallback_savecallbackcontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(ASP.savecallback_savecallbackcontrol_ascx))));
        }
        else {
            @__ctrl = new ASP.savecallback_savecallbackcontrol_ascx();
        }
        this.ErrorReport = @__ctrl;
        @__ctrl.InitializeAsUserControl(this.Page);
        @__ctrl.ID = "ErrorReport";
        @__ctrl.ClientObjectID = "errorReport";
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    13878,
                    80,
                    false});
        return @__ctrl;
    }
    /// <summary>
    /// Closes the trailing div. This is the last child added to the tree.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private System.Web.UI.LiteralControl @__BuildControl__control72() {
        System.Web.UI.LiteralControl @__ctrl;
        @__ctrl = new System.Web.UI.LiteralControl("\r\n</div>\r\n");
        this.@__PageInspector_SetTraceData(new object[] {
                    @__ctrl,
                    null,
                    ((int)(13958)),
                    ((int)(10)),
                    true});
        return @__ctrl;
    }
    /// <summary>
    /// Adds every top-level child to this control in render order. The order must stay as it is:
    /// literal fragments open tags that later fragments close, and each control's position decides
    /// where its markup lands. Only direct children and update panel shells are created here.
    /// Buttons, the grid and the transaction controls are built when each panel instantiates its
    /// template.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    private void @__BuildControlTree(ASP.httprequestreader_ascx @__ctrl) {
        Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__ctrl1;
        @__ctrl1 = this.@__BuildControlTranformModelSignaler();
        // Children are added through IParserAccessor.AddParsedSubObject, so each one joins this
        // control's Controls collection in the order listed.
        System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
        @__parser.AddParsedSubObject(@__ctrl1);
        System.Web.UI.LiteralControl @__ctrl2;
        @__ctrl2 = this.@__BuildControl__control2();
        @__parser.AddParsedSubObject(@__ctrl2);
        ASP.transformidcontrol_ascx @__ctrl3;
        @__ctrl3 = this.@__BuildControlTransformIdControl();
        @__parser.AddParsedSubObject(@__ctrl3);
        System.Web.UI.LiteralControl @__ctrl4;
        @__ctrl4 = this.@__BuildControl__control3();
        @__parser.AddParsedSubObject(@__ctrl4);
        ASP.descriptioncontrol_ascx @__ctrl5;
        @__ctrl5 = this.@__BuildControlDescriptionControl();
        @__parser.AddParsedSubObject(@__ctrl5);
        System.Web.UI.LiteralControl @__ctrl6;
        @__ctrl6 = this.@__BuildControl__control4();
        @__parser.AddParsedSubObject(@__ctrl6);
        ASP.transformpriority_ascx @__ctrl7;
        @__ctrl7 = this.@__BuildControlTransformPriorityControl();
        @__parser.AddParsedSubObject(@__ctrl7);
        System.Web.UI.LiteralControl @__ctrl8;
        @__ctrl8 = this.@__BuildControl__control5();
        @__parser.AddParsedSubObject(@__ctrl8);
        System.Web.UI.WebControls.Panel @__ctrl9;
        @__ctrl9 = this.@__BuildControlEndpointPanel();
        @__parser.AddParsedSubObject(@__ctrl9);
        System.Web.UI.LiteralControl @__ctrl10;
        @__ctrl10 = this.@__BuildControl__control8();
        @__parser.AddParsedSubObject(@__ctrl10);
        System.Web.UI.UpdatePanel @__ctrl11;
        @__ctrl11 = this.@__BuildControlButtonUpdatePanel();
        @__parser.AddParsedSubObject(@__ctrl11);
        System.Web.UI.LiteralControl @__ctrl12;
        @__ctrl12 = this.@__BuildControl__control14();
        @__parser.AddParsedSubObject(@__ctrl12);
        System.Web.UI.UpdatePanel @__ctrl13;
        @__ctrl13 = this.@__BuildControlTransactionUpdatePanel();
        @__parser.AddParsedSubObject(@__ctrl13);
        System.Web.UI.LiteralControl @__ctrl14;
        @__ctrl14 = this.@__BuildControl__control23();
        @__parser.AddParsedSubObject(@__ctrl14);
        System.Web.UI.UpdatePanel @__ctrl15;
        @__ctrl15 = this.@__BuildControlFieldMappingGridUpdatePanel();
        @__parser.AddParsedSubObject(@__ctrl15);
        System.Web.UI.LiteralControl @__ctrl16;
        @__ctrl16 = this.@__BuildControl__control56();
        @__parser.AddParsedSubObject(@__ctrl16);
        ASP.savecallback_savecallbackcontrol_ascx @__ctrl17;
        @__ctrl17 = this.@__BuildControlDestructiveChangesSaveCallBack();
        @__parser.AddParsedSubObject(@__ctrl17);
        System.Web.UI.LiteralControl @__ctrl18;
        @__ctrl18 = this.@__BuildControl__control57();
        @__parser.AddParsedSubObject(@__ctrl18);
        System.Web.UI.UpdatePanel @__ctrl19;
        @__ctrl19 = this.@__BuildControlFldMapButtonUpdatePanel();
        @__parser.AddParsedSubObject(@__ctrl19);
        System.Web.UI.LiteralControl @__ctrl20;
        @__ctrl20 = this.@__BuildControl__control63();
        @__parser.AddParsedSubObject(@__ctrl20);
        ASP.auditcontrol_ascx @__ctrl21;
        @__ctrl21 = this.@__BuildControlAuditControl();
        @__parser.AddParsedSubObject(@__ctrl21);
        System.Web.UI.LiteralControl @__ctrl22;
        @__ctrl22 = this.@__BuildControl__control64();
        @__parser.AddParsedSubObject(@__ctrl22);
        System.Web.UI.UpdatePanel @__ctrl23;
        @__ctrl23 = this.@__BuildControlAuditUpdatePanel();
        @__parser.AddParsedSubObject(@__ctrl23);
        System.Web.UI.LiteralControl @__ctrl24;
        @__ctrl24 = this.@__BuildControl__control70();
        @__parser.AddParsedSubObject(@__ctrl24);
        ASP.previewgrid_previewgridcontrol_ascx @__ctrl25;
        @__ctrl25 = this.@__BuildControlPreviewGridControl();
        @__parser.AddParsedSubObject(@__ctrl25);
        System.Web.UI.LiteralControl @__ctrl26;
        @__ctrl26 = this.@__BuildControl__control71();
        @__parser.AddParsedSubObject(@__ctrl26);
        ASP.savecallback_savecallbackcontrol_ascx @__ctrl27;
        @__ctrl27 = this.@__BuildControlErrorReport();
        @__parser.AddParsedSubObject(@__ctrl27);
        System.Web.UI.LiteralControl @__ctrl28;
        @__ctrl28 = this.@__BuildControl__control72();
        @__parser.AddParsedSubObject(@__ctrl28);
    }
    [System.Diagnostics.DebuggerNonUserCode()]
    protected override void FrameworkInitialize() {
        // The base class initialises first, then the children are built onto this instance.
        base.FrameworkInitialize();
        this.@__BuildControlTree(this);
    }
    /// <summary>
    /// Static field initialiser that runs once when the type is initialised. Every instance shares
    /// the looked-up method, or null when the tracing helper is unavailable. That null turns all
    /// SetTraceData calls into no-ops.
    /// </summary>
    private static System.Reflection.MethodInfo @__PageInspector_SetTraceDataMethod = ASP.httprequestreader_ascx.@__PageInspector_LoadHelper("SetTraceData");
}
}
