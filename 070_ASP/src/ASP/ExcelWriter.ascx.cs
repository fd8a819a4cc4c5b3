/*
 * Builds the control tree of a settings user control: a setup tab, a field-mapping tab and an
 * audit tab, each hidden by inline style at first, then a preview area and an error report.
 * FrameworkInitialize calls __BuildControlTree, which creates each child through its own builder
 * method and appends it in order, alternating HTML fragments that open and close the surrounding
 * divs with server controls. Controls inside the update panels are created only when each panel
 * instantiates its content template. Data-binding handlers pull values from GetTransformDef(),
 * ExcelVersion(), HeaderRowTypes() and TransactionIdentifiers(), and button, dropdown and grid
 * events route to RefreshPreview_Click, SaveChangesButton_Click and the other named handler
 * methods.
 */
namespace ASP {
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Pelrobex.IManWebUI;
    using Pelrobex.IManWebUI.Controls;
    using Syncfusion.Web.UI.WebControls.Grid.Grouping;
    using Pelrobex.Resources;
    
    
    /// <summary>
    /// User control class whose constructor fixes its app-relative path and whose
    /// FrameworkInitialize assembles every child control. All layout, control settings and event
    /// wiring live in the private builder methods below, while the data sources and event handlers
    /// those builders call are reached through this object and are not declared in this class.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class excelwriter_ascx : Pelrobex.IManWebUI.ExcelWriter {
        
        /// <summary>
        /// Static flag shared by every instance in the app domain; the constructor sets it on first
        /// construction and nothing in this class clears it again.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// Constructor: records the control's app-relative path and sets the shared flag. It
        /// creates no children; that work is left to FrameworkInitialize, which the framework calls
        /// later.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public excelwriter_ascx() {
            // Relative paths resolved through this control start from the directory of this path,
            // the application root here, so a ResolveUrl call on it for images/UpArrow.png yields
            // a path under the root images folder.
            this.AppRelativeVirtualPath = "~/ExcelWriter.ascx";
            // The check and the assignment are not locked, so two first constructions running at
            // once can both see false; the guarded block only stores true, so both end with the
            // same value.
            if ((global::ASP.excelwriter_ascx.@__initialized == false)) {
                global::ASP.excelwriter_ascx.@__initialized = true;
            }
        }
        
        /// <summary>
        /// Exposes the request's profile typed as DefaultProfile. The explicit cast throws
        /// InvalidCastException if the configured profile is of another type, a null
        /// Context.Profile passes through as null, and the value is read from Context on every
        /// access.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Exposes the running application object typed as global_asax. As with Profile, the cast
        /// throws InvalidCastException for any other type, and the property reads Context each
        /// time, so it is usable only while a request context exists.
        /// </summary>
        protected global::global_asax ApplicationInstance {
            get {
                return ((global::global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Creates the signaler control that heads the tree, before any HTML is emitted, stores it
        /// in the TranformModelSignaler field and arranges for it to receive the transform hash and
        /// two client IDs when data binding runs.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__BuildControlTranformModelSignaler() {
            // The activator is read into a local first; when the application has registered a
            // service provider the instance comes from it, otherwise the plain constructor is
            // used. Every server-control builder in this class repeats this choice.
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__ctrl;
            if ((@serviceProvider != null)) {
                // The provider has to return an instance of this type or a subclass, since the
                // cast rejects anything else, and the lines that follow dereference the result
                // without a null check.
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl))));
            }
            else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl();
            }
            // The field is assigned before ID and skin are set, so other members can reach the
            // control through the field as soon as this builder has returned.
            this.@TranformModelSignaler = @__ctrl;
            // Applying the page's stylesheet-theme skin before setting properties lets the
            // explicit values that follow, such as ID, override skin values instead of being
            // overwritten by them.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TranformModelSignaler";
            // The handler runs when DataBind reaches this control, not now; at build time nothing
            // is bound, so the values it copies are only as current as the last DataBind call.
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBindingTranformModelSignaler);
            // Trace payload of five items: the control, a null, two integer constants and a flag.
            // Across this class the flag is false for server controls and true for the literal
            // HTML fragments.
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    1258,
                    250,
                    false};
            // Handing over the payload does nothing unless the trace helper type was found when
            // the class was loaded; see __PageInspector_SetTraceData.
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Data-binding callback for the signaler. The sender is the control whose DataBinding
        /// event was raised; the cast succeeds for the signaler wired above and would throw
        /// InvalidCastException for any other sender type.
        /// </summary>
        public void @__DataBindingTranformModelSignaler(object sender, System.EventArgs e) {
            global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__ctrl;
            @__ctrl = ((global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)(sender));
            object container = @__ctrl.BindingContainer;
            // GetTransformDef() is called afresh on every bind and its HashCode is converted to a
            // string using the current culture, so the signaler keeps a text copy taken at bind
            // time; a later change to the definition shows up only after the next DataBind.
            @__ctrl.TransformHash = System.Convert.ToString(this.GetTransformDef().HashCode, System.Globalization.CultureInfo.CurrentCulture);
            // UniqueID is the naming-container-qualified name the framework uses to identify a
            // control on postback; Convert.ToString with a string argument returns that string
            // unchanged.
            @__ctrl.UpdatePanelUniqueId = System.Convert.ToString(this.FieldMappingGridUpdatePanel.UniqueID, System.Globalization.CultureInfo.CurrentCulture);
            // FieldMappingGrid is assigned only when FieldMappingGridUpdatePanel instantiates its
            // content template, because the grid's builder runs inside that template. Binding the
            // signaler before then would leave the field null, and reading UniqueID would throw
            // NullReferenceException.
            @__ctrl.FieldMappingGridUniqueId = System.Convert.ToString(this.FieldMappingGrid.UniqueID, System.Globalization.CultureInfo.CurrentCulture);
        }
        

        /// <summary>
        /// Looked up once, when the type's static fields are initialized. It stays null when the
        /// helper assembly cannot be loaded, which turns every trace call in the class into a
        /// no-op; an exception thrown during the lookup would surface as
        /// TypeInitializationException on first use of the class.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
        

        /// <summary>
        /// Resolves a public method on the trace helper type by name, returning null when the type
        /// itself cannot be found.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName)
        {
            // The first false stops Type.GetType from throwing when the assembly-qualified name
            // cannot be resolved, so an absent or mismatched assembly yields null; the second
            // false makes the name match case-sensitive.
            Type traceHelpersType = Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((traceHelpersType != null))
            {
                // GetMethod returns null when no public method has that name and throws
                // AmbiguousMatchException if several overloads share it; the null case is absorbed
                // by the check in __PageInspector_SetTraceData.
                return traceHelpersType.GetMethod(helperName);
            }
            return null;
        }
        /// <summary>
        /// Forwards one trace payload to the helper. Invoke with a null target calls the method as
        /// static, and the array is used as its argument list, so the five items must match the
        /// helper's parameters in count and type.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters)
        {
            // When the lookup failed the call is skipped entirely, so without the helper each
            // builder pays only for building the array and this null check.
            if ((__PageInspector_SetTraceDataMethod != null))
            {
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }

        /// <summary>
        /// First HTML fragment after the signaler: opens the formlayout and content divs, emits an
        /// empty tabElement div, and opens the hidden setupTab with its contentOuter and inputarea
        /// divs.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control2() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // Five divs stay open after this string: formlayout, content, setupTab, contentOuter
            // and inputarea. control15 closes inputarea, control21 closes contentOuter and
            // setupTab, control73 closes content and control74 closes formlayout, so editing this
            // markup means editing those closers too.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n\r\n<div id=\"formlayout\">\r\n    <div class=\"content\">\r\n        <div id=\"tabEl" +
                    "ement\" style=\"overflow: hidden;\"></div>\r\n        <div id=\"setupTab\" style=\"display:" +
                    " none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n               " +
                    " <div class=\"inputarea\">\r\n                    ");
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    1508,
                    287,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the TransformIdControl user control, the first setting in the setup tab, and
        /// wires it to receive the current transform definition during data binding.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.transformidcontrol_ascx @__BuildControlTransformIdControl() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.transformidcontrol_ascx @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::ASP.transformidcontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.transformidcontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.transformidcontrol_ascx();
            }
            this.@TransformIdControl = @__ctrl;
            // User controls created in code are prepared with InitializeAsUserControl and the
            // hosting page, which initializes them as a declared user control would be; plain
            // server controls get ApplyStyleSheetSkin instead.
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "TransformIdControl";
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBindingTransformIdControl);
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    1795,
                    111,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Gives TransformIdControl the object that GetTransformDef() returns at bind time. The
        /// description, priority and commit-transaction handlers make their own separate calls, so
        /// no value is cached and shared between them in this class.
        /// </summary>
        public void @__DataBindingTransformIdControl(object sender, System.EventArgs e) {
            global::ASP.transformidcontrol_ascx @__ctrl;
            @__ctrl = ((global::ASP.transformidcontrol_ascx)(sender));
            object container = @__ctrl.BindingContainer;
            // Whatever GetTransformDef() returns is assigned as is; nothing here checks for null.
            @__ctrl.TransformDefinition = this.GetTransformDef();
        }
        
        /// <summary>
        /// Whitespace-only fragment between the transform-id and description controls; it leaves
        /// layout unchanged and only keeps the emitted markup indented.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control3() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    ");
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    1906,
                    22,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the DescriptionControl user control, placed after the transform id inside the
        /// setup tab's inputarea, bound to the transform definition like its siblings.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.descriptioncontrol_ascx @__BuildControlDescriptionControl() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.descriptioncontrol_ascx @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::ASP.descriptioncontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.descriptioncontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.descriptioncontrol_ascx();
            }
            this.@DescriptionControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "DescriptionControl";
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBindingDescriptionControl);
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    1928,
                    111,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Binding callback for DescriptionControl: reads GetTransformDef() once more at bind time
        /// and assigns the result to the control.
        /// </summary>
        public void @__DataBindingDescriptionControl(object sender, System.EventArgs e) {
            global::ASP.descriptioncontrol_ascx @__ctrl;
            @__ctrl = ((global::ASP.descriptioncontrol_ascx)(sender));
            object container = @__ctrl.BindingContainer;
            @__ctrl.TransformDefinition = this.GetTransformDef();
        }
        
        /// <summary>
        /// Newline and indentation between the description and priority controls.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control4() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    ");
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    2039,
                    22,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the TransformPriorityControl user control, third in the setup tab, also fed from
        /// GetTransformDef() during data binding.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.transformpriority_ascx @__BuildControlTransformPriorityControl() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.transformpriority_ascx @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::ASP.transformpriority_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.transformpriority_ascx))));
            }
            else {
                @__ctrl = new global::ASP.transformpriority_ascx();
            }
            this.@TransformPriorityControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "TransformPriorityControl";
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBindingTransformPriorityControl);
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    2061,
                    123,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Binding callback for the priority control; its value comes from a fresh
        /// GetTransformDef() call made when this control binds, after the id and description
        /// controls have made theirs.
        /// </summary>
        public void @__DataBindingTransformPriorityControl(object sender, System.EventArgs e) {
            global::ASP.transformpriority_ascx @__ctrl;
            @__ctrl = ((global::ASP.transformpriority_ascx)(sender));
            object container = @__ctrl.BindingContainer;
            @__ctrl.TransformDefinition = this.GetTransformDef();
        }
        
        /// <summary>
        /// Whitespace fragment ahead of the input/output coordinator.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control5() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    ");
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    2184,
                    22,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the IOControllerCoordinator user control with fixed settings instead of bound
        /// ones; no data-binding handler is attached, so nothing from GetTransformDef() reaches it
        /// through this class.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.iocontrollercoordinator_ascx @__BuildControlIOControllerCoordinator() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.iocontrollercoordinator_ascx @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::ASP.iocontrollercoordinator_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.iocontrollercoordinator_ascx))));
            }
            else {
                @__ctrl = new global::ASP.iocontrollercoordinator_ascx();
            }
            this.@IOControllerCoordinator = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "IOControllerCoordinator";
            // Both flags are set once here and not touched again anywhere in this class; the
            // coordinator's own code decides what they change.
            @__ctrl.DisplayEncodingMethod = false;
            @__ctrl.IsBinary = true;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    2206,
                    145,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Opens the Template Workbook paragraph with its label; the paragraph is closed by the
        /// next fragment, after the text box.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control6() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    <p>\r\n                        <span class=\"inputname\">Template Workbo" +
                    "ok</span>\r\n                        ");
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    2351,
                    125,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the free-text box for the template workbook. No validator or length limit is
        /// attached in this builder, so the text is taken as the user typed it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControlTemplateWorkbookTextBox() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            this.@TemplateWorkbookTextBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TemplateWorkbookTextBox";
            // Two CSS classes; this field uses the large variant, while the start-row,
            // whitespace-rows and worksheet-id fields use the small one.
            @__ctrl.CssClass = "textfield large";
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    2476,
                    98,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the workbook paragraph with its help text, then opens the Excel Version paragraph
        /// and label; the dropdown that follows sits inside that paragraph, and control8 closes it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control7() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        <span class=\"formhelp\">Use a template to write" +
                    " the data to a pre-formatted spreadsheet.</span>\r\n                    </p>\r\n     " +
                    "               <p>\r\n                        <span class=\"inputname\">Excel V" +
                    "ersion</span>\r\n                        ");
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    2574,
                    267,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the version dropdown, whose items come from ExcelVersion() when data binding
        /// runs; until DataBind reaches it the list has no bound items.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList @__BuildControlExcelVersionDropDown() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            this.@ExcelVersionDropDown = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ExcelVersionDropDown";
            // Each item in the data source must expose members named text and value; binding reads
            // them by name and fails with an exception if either is missing.
            @__ctrl.DataTextField = "text";
            @__ctrl.DataValueField = "value";
            // Subscribing to DataBinding instead of assigning DataSource now defers the
            // ExcelVersion() call to DataBind, so the list is fetched again on each bind rather
            // than once at construction.
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBindingExcelVersionDropDown);
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    2841,
                    212,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Supplies ExcelVersion() as the data source; the dropdown raises DataBinding before
        /// reading its source, so the value set here is the one it then turns into items.
        /// </summary>
        public void @__DataBindingExcelVersionDropDown(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(sender));
            object container = @__ctrl.BindingContainer;
            @__ctrl.DataSource = this.ExcelVersion();
        }
        
        /// <summary>
        /// Closes the version paragraph and opens the Start Writing at Row paragraph and label.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control8() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    </p>\r\n                    <p>\r\n           " +
                    "             <span class=\"inputname\">Start Writing at Row</span>\r\n               " +
                    "         ");
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    3053,
                    154,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the numeric box for the first row to write, configured for whole numbers from 0
        /// through 99.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Pelrobex.IManWebUI.Controls.NumericTextbox @__BuildControlStartWritingRowTextBox() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.NumericTextbox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.NumericTextbox))));
            }
            else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.NumericTextbox();
            }
            this.@StartWritingRowTextBox = @__ctrl;
            // No ApplyStyleSheetSkin call is made for this control, so stylesheet-theme skins are
            // not applied to it; its look comes from CssClass alone.
            @__ctrl.ID = "StartWritingRowTextBox";
            @__ctrl.CssClass = "textfield small";
            // Zero decimal places configures the box for whole numbers only.
            @__ctrl.Decimals = 0;
            global::System.Int32[] tmp_0;
            // decimal(int[]) takes four ints: the low, middle and high 32 bits of the integer
            // part, then a flags word holding sign and scale. {0,0,0,0} is positive zero with
            // scale 0, so Minimum is 0; an array of any other length throws ArgumentException.
            tmp_0 = new int[] {
                    0,
                    0,
                    0,
                    0};
            @__ctrl.Minimum = new decimal(tmp_0);
            global::System.Int32[] tmp_1;
            // Same layout: low word 99, middle and high words 0, flags 0 for positive with scale
            // 0, giving exactly 99. A row value of 100 therefore lies outside the configured
            // range.
            tmp_1 = new int[] {
                    99,
                    0,
                    0,
                    0};
            @__ctrl.Maximum = new decimal(tmp_1);
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    3207,
                    130,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the start-row paragraph and opens the Write Header Rows paragraph; its dropdown
        /// lives inside an update panel rather than directly in the paragraph.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control9() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    </p>\r\n                " +
                    "    <p>\r\n                        <span class=\"inputname\">Write Header Rows</s" +
                    "pan>\r\n                        ");
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    3337,
                    151,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Leading whitespace inside the header-rows update panel. It is added to the template
        /// container, so TemplateControl is pointed back at this control.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control11() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            // Children of a compiled template are added to the template's container rather than to
            // this control; setting TemplateControl records this user control as their owning
            // template. Across this class every item added directly to a template container gets
            // this line, while children of Panels inside a template do not.
            @__ctrl.TemplateControl = this;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    3624,
                    34,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the header-row dropdown inside WriteHeaderRowsUpdatePanel. A selection change
        /// posts back and raises WriteHeaderRowsDropDown_SelectedIndexChanged, and because the
        /// dropdown is a child of that conditional panel, the postback refreshes the panel.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList @__BuildControlWriteHeaderRowsDropDown() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            this.@WriteHeaderRowsDropDown = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "WriteHeaderRowsDropDown";
            // AutoPostBack makes the browser post as soon as the selection changes; without it the
            // SelectedIndexChanged handler would run only when some other control posted the form.
            @__ctrl.AutoPostBack = true;
            @__ctrl.DataTextField = "text";
            @__ctrl.DataValueField = "value";
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBindingWriteHeaderRowsDropDown);
            // Removing the handler before adding it keeps exactly one subscription even if this
            // control already carried it, since removing a delegate that is not attached does
            // nothing.
            @__ctrl.SelectedIndexChanged -= new global::System.EventHandler(this.@WriteHeaderRowsDropDown_SelectedIndexChanged);
            @__ctrl.SelectedIndexChanged += new global::System.EventHandler(this.@WriteHeaderRowsDropDown_SelectedIndexChanged);
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    3658,
                    235,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Binds the header-row dropdown to HeaderRowTypes(); like the version list, its items need
        /// text and value members.
        /// </summary>
        public void @__DataBindingWriteHeaderRowsDropDown(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(sender));
            object container = @__ctrl.BindingContainer;
            // The data source is set only here, so a postback that skips DataBind keeps the items
            // restored from view state instead of calling HeaderRowTypes() again.
            @__ctrl.DataSource = this.HeaderRowTypes();
        }
        
        /// <summary>
        /// Trailing whitespace inside the header-rows update panel's template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control12() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            ");
            @__ctrl.TemplateControl = this;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    3893,
                    30,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Template method for WriteHeaderRowsUpdatePanel: builds three children and appends them
        /// to the container passed in, whitespace, dropdown, whitespace, in that order. It runs
        /// when the panel instantiates its template, not during this control's FrameworkInitialize.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control10(System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control11();
            // The container is reached through IParserAccessor so children are added the way
            // parsed markup adds them, which for a plain control appends them to its Controls in
            // call order.
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.DropDownList @__ctrl2 = this.@__BuildControlWriteHeaderRowsDropDown();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control12();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// Creates the update panel that wraps the header-row dropdown, so a change of selection
        /// redraws this region instead of the whole page.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlWriteHeaderRowsUpdatePanel() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.@WriteHeaderRowsUpdatePanel = @__ctrl;
            // The content template wraps __BuildControl__control10, so the WriteHeaderRowsDropDown
            // field stays unset until the panel instantiates this template.
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control10));
            @__ctrl.ID = "WriteHeaderRowsUpdatePanel";
            // Conditional mode refreshes the panel only when a control inside it posts back, one
            // of its triggers fires or its Update method is called, not on every asynchronous
            // postback on the page. All six update panels in this class use this mode.
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    3488,
                    497,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the header-rows paragraph and opens the Worksheet Id paragraph and label.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control13() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    </p>\r\n                " +
                    "    <p>\r\n                        <span class=\"inputname\">Worksheet Id</span>" +
                    "\r\n             " +
                    "           ");
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    3985,
                    146,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the worksheet-id text box; it accepts any text, unlike the numeric start-row
        /// box.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControlWorksheetIdTextBox() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            this.@WorksheetIdTextBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "WorksheetIdTextBox";
            @__ctrl.CssClass = "textfield small";
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    4131,
                    93,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the worksheet-id paragraph ahead of the commit-transaction control.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control14() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    </p>\r\n                " +
                    "    ");
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    4224,
                    48,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the commit-transaction user control, the last input in the setup tab, bound to
        /// the transform definition like the other nested controls.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.writecommittransaction_ascx @__BuildControlCommitTransaction() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.writecommittransaction_ascx @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::ASP.writecommittransaction_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.writecommittransaction_ascx))));
            }
            else {
                @__ctrl = new global::ASP.writecommittransaction_ascx();
            }
            this.@CommitTransaction = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "CommitTransaction";
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBindingCommitTransaction);
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    4272,
                    114,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Passes the bound transform definition to the commit-transaction control. When DataBind
        /// runs over the whole tree, children bind in order, so this is the fifth separate
        /// GetTransformDef() call after those for the signaler, id, description and priority
        /// controls.
        /// </summary>
        public void @__DataBindingCommitTransaction(object sender, System.EventArgs e) {
            global::ASP.writecommittransaction_ascx @__ctrl;
            @__ctrl = ((global::ASP.writecommittransaction_ascx)(sender));
            object container = @__ctrl.BindingContainer;
            @__ctrl.TransformDefinition = this.GetTransformDef();
        }
        
        /// <summary>
        /// Closes the setup tab's inputarea and opens its groupbottombtn button bar, which the next
        /// update panel fills.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control15() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                </div>\r\n              " +
                    "  <div class=\"groupbottombtn\">\r\n                    ");
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    4386,
                    92,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Opens the left button group inside the setup tab's button template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control17() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            <div class=\"" +
                    "leftbuttongrp\">\r\n                                ");
            @__ctrl.TemplateControl = this;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    4601,
                    91,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the setup tab's Refresh button; its click runs RefreshPreview_Click, the same
        /// handler used by the field-mapping and audit Refresh buttons.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlButton1() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.@Button1 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "Button1";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Text = "Refresh";
            // Detaching before attaching leaves a single RefreshPreview_Click subscription on this
            // button.
            @__ctrl.Click -= new global::System.EventHandler(this.@RefreshPreview_Click);
            @__ctrl.Click += new global::System.EventHandler(this.@RefreshPreview_Click);
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    4692,
                    162,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the left group and opens the middle-right group that holds Apply and Close.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control18() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </div>\r\n    " +
                    "                        <div class=\"middlerightgrp\">\r\n                      " +
                    "          ");
            @__ctrl.TemplateControl = this;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    4854,
                    128,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the setup tab's Apply button. It shares SaveChangesButton_Click with the Apply
        /// buttons of the other two tabs, so all three tabs save through one handler.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlSaveChangesButton() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.@SaveChangesButton = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "SaveChangesButton";
            @__ctrl.CssClass = "button save";
            @__ctrl.Text = "Apply";
            // A click validates only the validators in the AllControls group; the Refresh and
            // Close buttons leave the group unset and so run only validators of the default group.
            @__ctrl.ValidationGroup = "AllControls";
            @__ctrl.Click -= new global::System.EventHandler(this.@SaveChangesButton_Click);
            @__ctrl.Click += new global::System.EventHandler(this.@SaveChangesButton_Click);
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    4982,
                    200,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Blank line and indentation between Apply and Close.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control19() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n\r\n                                ");
            @__ctrl.TemplateControl = this;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    5182,
                    36,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the setup tab's Close button. No Click handler is attached in this builder, so a
        /// click posts the form back without running any handler wired in this class.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlCloseButton() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.@CloseButton = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CloseButton";
            @__ctrl.CssClass = "button close";
            @__ctrl.Text = "Close";
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    5218,
                    132,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the middle-right group, the last fragment of the setup button template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control20() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </div>\r\n " +
                    "                       ");
            @__ctrl.TemplateControl = this;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    5350,
                    62,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Template method for ButtonUpdatePanel: appends the left group with Refresh, then the
        /// middle-right group with Apply and Close. Each literal opens or closes a div around the
        /// buttons, so the seven appends must stay in this order for the tags to balance.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control16(System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control17();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Button @__ctrl2 = this.@__BuildControlButton1();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control18();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.WebControls.Button @__ctrl4 = this.@__BuildControlSaveChangesButton();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5 = this.@__BuildControl__control19();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.WebControls.Button @__ctrl6 = this.@__BuildControlCloseButton();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.LiteralControl @__ctrl7 = this.@__BuildControl__control20();
            @__parser.AddParsedSubObject(@__ctrl7);
        }
        
        /// <summary>
        /// Creates the update panel around the setup tab's buttons; Refresh, Apply and Close are
        /// its children, so each of their postbacks refreshes it, and unrelated asynchronous
        /// postbacks do not.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlButtonUpdatePanel() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.@ButtonUpdatePanel = @__ctrl;
            // The panel's children, including the SaveChangesButton field, are created from
            // __BuildControl__control16 only when the template is instantiated.
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control16));
            @__ctrl.ID = "ButtonUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    4478,
                    992,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes groupbottombtn, contentOuter and the setupTab div, then opens the hidden
        /// fieldMappingTab; the field-mapping update panel follows inside it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control21() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                </div>\r\n            </div" +
                    ">\r\n        </div>\r\n        <div id=\"fieldMappingTab\" style=\"display: none\" cl" +
                    "ass=\"designTab\">\r\n            ");
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    5470,
                    150,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// First child of the field-mapping template: opens contentOuter and inputarea, which
        /// control59 and control65 close later.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control23() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    <div class=\"conten" +
                    "tOuter\">\r\n                        <div class=\"inputarea\">\r\n                  " +
                    "          ");
            @__ctrl.TemplateControl = this;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    5745,
                    127,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Opens the Current Transaction Id paragraph and label inside HeirarchicalSelectionPanel;
        /// it does not set TemplateControl because its parent is that panel, not a template
        /// container.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control24() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                <p>\r" +
                    "\n                                    <span class=\"inputname\">Current Transaction" +
                    " Id</span>\r\n                                    ");
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    5930,
                    166,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the transaction-id dropdown. A change posts back and runs
        /// TransactionIdentifierDropDown_SelectedIndexChanged, and because the dropdown sits inside
        /// FieldMappingGridUpdatePanel's template, that postback refreshes the whole panel, grid
        /// included.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList @__BuildControlTransactionIdentifierDropDown() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            this.@TransactionIdentifierDropDown = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TransactionIdentifierDropDown";
            // Each new selection produces one postback; reselecting the item already chosen raises
            // no change and posts nothing.
            @__ctrl.AutoPostBack = true;
            @__ctrl.DataTextField = "text";
            @__ctrl.DataValueField = "value";
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBindingTransactionIdentifierDropDown);
            @__ctrl.SelectedIndexChanged -= new global::System.EventHandler(this.@TransactionIdentifierDropDown_SelectedIndexChanged);
            @__ctrl.SelectedIndexChanged += new global::System.EventHandler(this.@TransactionIdentifierDropDown_SelectedIndexChanged);
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    6096,
                    391,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Supplies TransactionIdentifiers() as the data source; each DataBind on this dropdown
        /// calls it again, so the list reflects the identifiers at that moment.
        /// </summary>
        public void @__DataBindingTransactionIdentifierDropDown(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(sender));
            object container = @__ctrl.BindingContainer;
            @__ctrl.DataSource = this.TransactionIdentifiers();
        }
        
        /// <summary>
        /// Closes the transaction-id paragraph with its help text.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control25() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    <spa" +
                    "n class=\"formhelp\">Select the transaction id to edit.</span>\r\n                  " +
                    "              </p>\r\n                                ");
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    6487,
                    174,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Leading whitespace of the WriteHeaderRecordUpdatePanel template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control27() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                       " +
                    " ");
            @__ctrl.TemplateControl = this;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    6807,
                    42,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Opens the Header Row At Each Group paragraph inside WriteHeadersPanel; control29 closes
        /// it after the checkbox.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control28() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                        " +
                    "    <p>\r\n                                                <span class=\"inp" +
                    "utname\">Header Row At Each Group</span>\r\n                                    " +
                    "            ");
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    6898,
                    204,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the checkbox for writing a header row at each group start. It has no
        /// AutoPostBack, so its state reaches the server only with the next postback from another
        /// control, such as an Apply button.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.CheckBox @__BuildControlWriteHeaderAtGroupStartChkBox() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.CheckBox @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.CheckBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.CheckBox();
            }
            this.@WriteHeaderAtGroupStartChkBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "WriteHeaderAtGroupStartChkBox";
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    7102,
                    79,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the header-at-group paragraph.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control29() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                            </p>\r\n                                        ");
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    7181,
                    92,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates WriteHeadersPanel, a Panel that renders as a div around the header-at-group
        /// option; setting the panel's Visible to false would drop the label, checkbox and
        /// paragraph together.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Panel @__BuildControlWriteHeadersPanel() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            this.@WriteHeadersPanel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "WriteHeadersPanel";
            // Unlike template contents, a Panel's children are added right here in its own
            // builder, so they exist as soon as the panel does. The order label, checkbox, closer
            // keeps the paragraph wrapped around the checkbox.
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control28();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.CheckBox @__ctrl2 = this.@__BuildControlWriteHeaderAtGroupStartChkBox();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control29();
            @__parser.AddParsedSubObject(@__ctrl3);
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    6849,
                    436,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Trailing whitespace of the header-record template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control30() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    ");
            @__ctrl.TemplateControl = this;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    7285,
                    38,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Template method for WriteHeaderRecordUpdatePanel: whitespace, WriteHeadersPanel,
        /// whitespace. The WriteHeadersPanel and WriteHeaderAtGroupStartChkBox fields are assigned
        /// only once this runs.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control26(System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control27();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Panel @__ctrl2 = this.@__BuildControlWriteHeadersPanel();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control30();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// Creates the nested update panel around WriteHeadersPanel. It sits inside
        /// HeirarchicalSelectionPanel and therefore inside FieldMappingGridUpdatePanel, so it is
        /// redrawn whenever its parent panel is, as well as on its own triggers.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlWriteHeaderRecordUpdatePanel() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.@WriteHeaderRecordUpdatePanel = @__ctrl;
            // The template delegate points at __BuildControl__control26; until it is instantiated
            // the panel has no children.
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control26));
            @__ctrl.ID = "WriteHeaderRecordUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    6661,
                    732,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Trailing whitespace of HeirarchicalSelectionPanel.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control31() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            ");
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    7393,
                    30,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates HeirarchicalSelectionPanel, a div holding the transaction picker and the nested
        /// header-record panel. Its children are built inline in the order label, dropdown, help
        /// text, nested panel, whitespace.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Panel @__BuildControlHeirarchicalSelectionPanel() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            this.@HeirarchicalSelectionPanel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "HeirarchicalSelectionPanel";
            // The label fragment opens a paragraph that control25, added two steps later, closes;
            // reordering these adds would move the dropdown out of its paragraph.
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control24();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.DropDownList @__ctrl2 = this.@__BuildControlTransactionIdentifierDropDown();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control25();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.UpdatePanel @__ctrl4 = this.@__BuildControlWriteHeaderRecordUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5 = this.@__BuildControl__control31();
            @__parser.AddParsedSubObject(@__ctrl5);
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    5872,
                    1563,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Opens the Rows of Whitespace paragraph, outside HeirarchicalSelectionPanel but still
        /// inside the field-mapping template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control32() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            <p>\r" +
                    "\n                                <span class=\"inputname\">Rows of Whitespace" +
                    "</span>\r\n                                ");
            @__ctrl.TemplateControl = this;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    7435,
                    150,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the whitespace-rows box with the same limits as the start-row box: whole
        /// numbers, Minimum 0 and Maximum 99, built from the same decimal bit layouts.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Pelrobex.IManWebUI.Controls.NumericTextbox @__BuildControlRowsWhitespaceNumTextBox() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.NumericTextbox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.NumericTextbox))));
            }
            else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.NumericTextbox();
            }
            this.@RowsWhitespaceNumTextBox = @__ctrl;
            // Set because this box is a direct child of the field-mapping template container; the
            // start-row box is added straight to this control and carries no such line.
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "RowsWhitespaceNumTextBox";
            @__ctrl.CssClass = "textfield small";
            @__ctrl.Decimals = 0;
            global::System.Int32[] tmp_0;
            tmp_0 = new int[] {
                    0,
                    0,
                    0,
                    0};
            @__ctrl.Minimum = new decimal(tmp_0);
            global::System.Int32[] tmp_1;
            tmp_1 = new int[] {
                    99,
                    0,
                    0,
                    0};
            @__ctrl.Maximum = new decimal(tmp_1);
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    7585,
                    132,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the whitespace paragraph with help text calling the value the number of empty
        /// rows between this group and the preceding one, then opens the fieldMappingGrid div that
        /// wraps the grid.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control33() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                <span" +
                    " class=\"formhelp\">The number of empty rows between the start of this group and" +
                    "\r\n                                the preceding one.</span>\r\n                  " +
                    "          </p>\r\n                            <div class=\"fieldMappingGrid\">\r\n   " +
                    "                             ");
            @__ctrl.TemplateControl = this;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    7717,
                    304,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// First visible column, bound by the name name; column descriptors in this class are plain
        /// objects, so they get no trace call.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control36() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "name";
            return @__ctrl;
        }
        
        /// <summary>
        /// Second visible column, type. No entry in the Columns collection built below has this
        /// name, so this class sets no header text or width for it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control37() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "type";
            return @__ctrl;
        }
        
        /// <summary>
        /// Third visible column, export, matching the templated checkbox column described below.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control38() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "export";
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills VisibleColumns in display order name, type, export. The hashcode column, though
        /// described in Columns, is not added to this list.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control35(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptorCollection @__ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl1 = this.@__BuildControl__control36();
            @__ctrl.Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl2 = this.@__BuildControl__control37();
            @__ctrl.Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl3 = this.@__BuildControl__control38();
            @__ctrl.Add(@__ctrl3);
        }
        
        /// <summary>
        /// Column descriptor for hashcode, 80 wide with header HashCode; MappingName ties it to the
        /// data field of the same name.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control40() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "hashcode";
            @__ctrl.MappingName = "hashcode";
            @__ctrl.HeaderText = "HashCode";
            @__ctrl.Width = 80;
            return @__ctrl;
        }
        
        /// <summary>
        /// Column descriptor for name with header Field Name, 80 wide, mapped to the name field.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control41() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "name";
            @__ctrl.MappingName = "name";
            @__ctrl.HeaderText = "Field Name";
            @__ctrl.Width = 80;
            return @__ctrl;
        }
        
        /// <summary>
        /// Leading whitespace in each export cell's template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control44() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                      " +
                    "              ");
            @__ctrl.TemplateControl = this;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    10066,
                    54,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates one export checkbox per templated cell. It is not stored in a field because a
        /// new instance is made for every row, each under its own cell's naming container, so the
        /// repeated ExportFldChkBox ID does not collide.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.CheckBox @__BuildControl__control45() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.CheckBox @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.CheckBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.CheckBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ExportFldChkBox";
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBinding__control45);
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    10120,
                    98,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Sets Checked from the cell the checkbox is bound in: the binding container is the
        /// templated grid cell, which is handed to GetBoolFieldValue, and the result becomes the
        /// checked state.
        /// </summary>
        public void @__DataBinding__control45(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.CheckBox @__ctrl;
            @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(sender));
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated container;
            // The explicit cast throws InvalidCastException if the template is instantiated inside
            // anything other than a GridCellTemplated; the result is then passed on as its
            // GridCell base type.
            container = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated)(@__ctrl.BindingContainer));
            @__ctrl.Checked = this.GetBoolFieldValue(((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell)(container)));
        }
        
        /// <summary>
        /// Trailing whitespace in the export cell template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control46() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                         " +
                    "       ");
            @__ctrl.TemplateControl = this;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    10218,
                    50,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Template method for the export column: whitespace, checkbox, whitespace, appended to the
        /// cell container in that order.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control43(System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control44();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.CheckBox @__ctrl2 = this.@__BuildControl__control45();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control46();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// Describes the export column, 40 wide and mapped to the export field, whose cells render
        /// through the checkbox template instead of plain text.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control42() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            // The template is instantiated per cell, so __BuildControl__control43 and the
            // checkbox's data-binding handler run once for each export cell the grid renders; with
            // 15 rows on a page that is 15 checkboxes.
            @__ctrl.ItemTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control43));
            @__ctrl.Name = "export";
            @__ctrl.MappingName = "export";
            @__ctrl.HeaderText = "Export";
            @__ctrl.Width = 40;
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills the Columns collection with the hashcode, name and export descriptors, in that
        /// order.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control39(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptorCollection @__ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl1 = this.@__BuildControl__control40();
            @__ctrl.Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl2 = this.@__BuildControl__control41();
            @__ctrl.Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl3 = this.@__BuildControl__control42();
            @__ctrl.Add(@__ctrl3);
        }
        
        /// <summary>
        /// Configures the grid's table: row permissions first, then the visible-column list, then
        /// the column descriptors.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control34(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableDescriptor @__ctrl) {
            // All three built-in row operations, adding, editing and removing, are turned off at
            // the table level.
            @__ctrl.AllowNew = false;
            @__ctrl.AllowEdit = false;
            @__ctrl.AllowRemove = false;
            // VisibleColumns and Columns are separate collections; both are filled into the
            // collections the descriptor already owns rather than replaced.
            this.@__BuildControl__control35(@__ctrl.VisibleColumns);
            this.@__BuildControl__control39(@__ctrl.Columns);
        }
        
        /// <summary>
        /// Start Edit item; Visible is left at its default and no item type is set.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control50() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.Tooltip = "Start Edit";
            return @__ctrl;
        }
        
        /// <summary>
        /// Save Changes item, created with Visible false.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control51() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.Tooltip = "Save Changes";
            @__ctrl.Visible = false;
            return @__ctrl;
        }
        
        /// <summary>
        /// Cancel Changes item, created with Visible false like Save Changes.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control52() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.Tooltip = "Cancel Changes";
            @__ctrl.Visible = false;
            return @__ctrl;
        }
        
        /// <summary>
        /// Built-in AddNew button, created hidden; the table descriptor also has AllowNew off.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control53() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.AddNew;
            @__ctrl.Visible = false;
            return @__ctrl;
        }
        
        /// <summary>
        /// Built-in Delete button, created hidden; the table descriptor also has AllowRemove off.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control54() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Delete;
            @__ctrl.Visible = false;
            return @__ctrl;
        }
        
        /// <summary>
        /// Built-in Refresh button, created hidden.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control55() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Refresh;
            @__ctrl.Visible = false;
            return @__ctrl;
        }
        
        /// <summary>
        /// Separator with Visible set to true explicitly, placed between the hidden built-ins and
        /// the two arrow buttons.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control56() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Separator;
            @__ctrl.Visible = true;
            return @__ctrl;
        }
        
        /// <summary>
        /// Custom image-only button, with empty text, for moving a record up. Clicks of both arrows
        /// reach FieldMappingGrid_BarButtonItemClicked, and neither arrow sets a type beyond
        /// Custom, so tooltip, image and position are what tell them apart in this builder.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control57() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Custom;
            @__ctrl.Text = "";
            @__ctrl.ImageUrl = "images/UpArrow.png";
            @__ctrl.Tooltip = "Move Record Up";
            return @__ctrl;
        }
        
        /// <summary>
        /// Counterpart button for moving a record down, differing from the up arrow only in image
        /// and tooltip.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control58() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Custom;
            @__ctrl.Text = "";
            @__ctrl.ImageUrl = "images/DownArrow.png";
            @__ctrl.Tooltip = "Move Record Down";
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills the pager bar's items in display order: Start Edit, five hidden items, the
        /// separator, the up arrow and the down arrow.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control49(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItemCollection @__ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl1 = this.@__BuildControl__control50();
            @__ctrl.Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl2 = this.@__BuildControl__control51();
            @__ctrl.Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl3 = this.@__BuildControl__control52();
            @__ctrl.Add(@__ctrl3);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl4 = this.@__BuildControl__control53();
            @__ctrl.Add(@__ctrl4);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl5 = this.@__BuildControl__control54();
            @__ctrl.Add(@__ctrl5);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl6 = this.@__BuildControl__control55();
            @__ctrl.Add(@__ctrl6);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl7 = this.@__BuildControl__control56();
            @__ctrl.Add(@__ctrl7);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl8 = this.@__BuildControl__control57();
            @__ctrl.Add(@__ctrl8);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl9 = this.@__BuildControl__control58();
            @__ctrl.Add(@__ctrl9);
        }
        
        /// <summary>
        /// Builds the single pager bar, using the system control color for its buttons and the item
        /// list above.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__BuildControl__control48() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar();
            @__ctrl.ButtonBackColor = System.Drawing.SystemColors.Control;
            this.@__BuildControl__control49(@__ctrl.BarItems);
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds that pager bar as the grid's only button bar.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control47(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarCollection @__ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__ctrl1 = this.@__BuildControl__control48();
            @__ctrl.Add(@__ctrl1);
        }
        
        /// <summary>
        /// Creates the field-mapping grid inside the field-mapping template; the FieldMappingGrid
        /// field set here is the one the signaler's binding handler reads.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__BuildControlFieldMappingGrid() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl))));
            }
            else {
                @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl();
            }
            this.@FieldMappingGrid = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FieldMappingGrid";
            // Collapsed borders and a yellow drag-selection color are appearance settings only.
            @__ctrl.BorderCollapse = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.BorderCollapse.Collapse;
            @__ctrl.DragSelectionBackColor = System.Drawing.Color.Yellow;
            @__ctrl.AutoFormat = "VS 2008";
            // DataMember DefaultView picks the member of that name from the data source, for
            // example a DataTable's DefaultView, as the rows to show.
            @__ctrl.DataMember = "DefaultView";
            @__ctrl.DataSourceCachingMode = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode.NoCache;
            // The group drop area is hidden, so the grid shows no area for grouping rows by
            // dragging column headers.
            @__ctrl.ShowGroupDropArea = false;
            // With callbacks off, grid actions such as paging and bar-button clicks travel as
            // ordinary postbacks, which the surrounding update panel turns into partial ones.
            @__ctrl.EnableCallbacks = false;
            // Fifteen rows per page: 32 mapping rows, for instance, show as pages of 15, 15 and 2.
            @__ctrl.PageSize = 15;
            @__ctrl.PageIndexButtonCount = 7;
            // A double-click on a row does not post back.
            @__ctrl.PostBackOnRowDblClick = false;
            // Fills the table descriptor before the button bars are added and before any handler
            // is attached.
            this.@__BuildControl__control34(@__ctrl.TableDescriptor);
            this.@__BuildControl__control47(@__ctrl.ButtonBars);
            // Bar-button clicks, including both custom arrows, go to
            // FieldMappingGrid_BarButtonItemClicked; detaching first keeps one subscription.
            @__ctrl.BarButtonItemClicked -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.@FieldMappingGrid_BarButtonItemClicked);
            @__ctrl.BarButtonItemClicked += new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.@FieldMappingGrid_BarButtonItemClicked);
            // Row updates routed through a data source control raise
            // FieldMappingGrid_DataSourceControlRowUpdating, again attached exactly once.
            @__ctrl.DataSourceControlRowUpdating -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(this.@FieldMappingGrid_DataSourceControlRowUpdating);
            @__ctrl.DataSourceControlRowUpdating += new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(this.@FieldMappingGrid_DataSourceControlRowUpdating);
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    8021,
                    4152,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the fieldMappingGrid div and the inputarea, then opens the field-mapping button
        /// bar.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control59() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </div>\r" +
                    "\n                        </div>\r\n                        <div class=\"groupbot" +
                    "tombtn\">\r\n                            ");
            @__ctrl.TemplateControl = this;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    12173,
                    152,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Opens the left group inside the field-mapping button template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control61() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    <div" +
                    " class=\"leftbuttongrp\">\r\n                                        ");
            @__ctrl.TemplateControl = this;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    12462,
                    107,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Field-mapping Refresh button, wired to the shared RefreshPreview_Click.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlFldMapRefreshBtn() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.@FldMapRefreshBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FldMapRefreshBtn";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Text = "Refresh";
            @__ctrl.Click -= new global::System.EventHandler(this.@RefreshPreview_Click);
            @__ctrl.Click += new global::System.EventHandler(this.@RefreshPreview_Click);
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    12569,
                    179,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the left group and opens the middle-right group for Apply and Close.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control62() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </" +
                    "div>\r\n                                    <div class=\"middlerightgrp\">\r\n     " +
                    "                                   ");
            @__ctrl.TemplateControl = this;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    12748,
                    152,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Field-mapping Apply button, with the same AllControls validation group and
        /// SaveChangesButton_Click handler as the setup tab's Apply.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlFldMapSaveBtn() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.@FldMapSaveBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FldMapSaveBtn";
            @__ctrl.CssClass = "button save";
            @__ctrl.Text = "Apply";
            @__ctrl.ValidationGroup = "AllControls";
            @__ctrl.Click -= new global::System.EventHandler(this.@SaveChangesButton_Click);
            @__ctrl.Click += new global::System.EventHandler(this.@SaveChangesButton_Click);
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    12900,
                    204,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Blank line and indentation between Apply and Close.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control63() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n\r\n                                     " +
                    "   ");
            @__ctrl.TemplateControl = this;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    13104,
                    44,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Field-mapping Close button; as in the setup tab, no Click handler is attached in this
        /// builder.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlFldMapCloseBtn() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.@FldMapCloseBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FldMapCloseBtn";
            @__ctrl.CssClass = "button close";
            @__ctrl.Text = "Close";
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    13148,
                    143,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the middle-right group.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control64() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </" +
                    "div>\r\n                                ");
            @__ctrl.TemplateControl = this;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    13291,
                    78,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Template method for FldMapButtonUpdatePanel, following the same sequence as the setup
        /// tab's button template: left group with Refresh, then middle-right group with Apply and
        /// Close.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control60(System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control61();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Button @__ctrl2 = this.@__BuildControlFldMapRefreshBtn();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control62();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.WebControls.Button @__ctrl4 = this.@__BuildControlFldMapSaveBtn();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5 = this.@__BuildControl__control63();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.WebControls.Button @__ctrl6 = this.@__BuildControlFldMapCloseBtn();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.LiteralControl @__ctrl7 = this.@__BuildControl__control64();
            @__parser.AddParsedSubObject(@__ctrl7);
        }
        
        /// <summary>
        /// Creates the nested update panel for the field-mapping buttons. It sits inside
        /// FieldMappingGridUpdatePanel's template, so the panel itself is created only when that
        /// template is instantiated.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlFldMapButtonUpdatePanel() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.@FldMapButtonUpdatePanel = @__ctrl;
            // Set because this panel is a direct child of the field-mapping template container.
            @__ctrl.TemplateControl = this;
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control60));
            @__ctrl.ID = "FldMapButtonUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    12325,
                    1110,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes groupbottombtn and contentOuter, the last fragment of the field-mapping template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control65() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        </div>\r\n   " +
                    "                 </div>\r\n                ");
            @__ctrl.TemplateControl = this;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    13435,
                    78,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Template method for FieldMappingGridUpdatePanel, the largest subtree: selection panel,
        /// whitespace-rows input, grid and button panel, with literals opening and closing
        /// inputarea, the grid wrapper and the button bar around them in nine appends.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control22(System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control23();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Panel @__ctrl2 = this.@__BuildControlHeirarchicalSelectionPanel();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control32();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl4 = this.@__BuildControlRowsWhitespaceNumTextBox();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5 = this.@__BuildControl__control33();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl6 = this.@__BuildControlFieldMappingGrid();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.LiteralControl @__ctrl7 = this.@__BuildControl__control59();
            @__parser.AddParsedSubObject(@__ctrl7);
            global::System.Web.UI.UpdatePanel @__ctrl8 = this.@__BuildControlFldMapButtonUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl8);
            global::System.Web.UI.LiteralControl @__ctrl9 = this.@__BuildControl__control65();
            @__parser.AddParsedSubObject(@__ctrl9);
        }
        
        /// <summary>
        /// Creates the update panel wrapping the whole field-mapping tab content; its UniqueID is
        /// one of the two IDs the signaler receives.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlFieldMappingGridUpdatePanel() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.@FieldMappingGridUpdatePanel = @__ctrl;
            // Because the grid, its buttons and the selection panel all come from this template,
            // none of their fields is set while FrameworkInitialize runs; they appear once the
            // panel instantiates the template.
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control22));
            @__ctrl.ID = "FieldMappingGridUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    5620,
                    7943,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes fieldMappingTab and opens the hidden auditTab with its contentOuter and
        /// inputarea.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control66() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n        </div>\r\n        <div id=\"a" +
                    "uditTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"c" +
                    "ontentOuter\">\r\n                <div class=\"inputarea\">\r\n                    ");
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    13563,
                    188,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the AuditControl user control, the audit tab's only input; this class passes it
        /// no bound values.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.auditcontrol_ascx @__BuildControlAuditControl() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.auditcontrol_ascx @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::ASP.auditcontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.auditcontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.auditcontrol_ascx();
            }
            this.@AuditControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "AuditControl";
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    13751,
                    64,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the audit inputarea and opens its button bar.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control67() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                </div>\r\n         " +
                    "       <div class=\"groupbottombtn\">\r\n                    ");
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    13815,
                    92,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Opens the left group in the audit button template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control69() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            <div class=\"" +
                    "leftbuttongrp\">\r\n                                ");
            @__ctrl.TemplateControl = this;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    14029,
                    91,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Audit Refresh button, wired to RefreshPreview_Click like the Refresh buttons of the
        /// other two tabs.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlAuditRefreshBtn() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.@AuditRefreshBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AuditRefreshBtn";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Text = "Refresh";
            @__ctrl.Click -= new global::System.EventHandler(this.@RefreshPreview_Click);
            @__ctrl.Click += new global::System.EventHandler(this.@RefreshPreview_Click);
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    14120,
                    170,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the left group and opens the middle-right group.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control70() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </div>\r" +
                    "\n                            <div class=\"middlerightgrp\">\r\n                   " +
                    "             ");
            @__ctrl.TemplateControl = this;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    14290,
                    128,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Audit Apply button, the third button routed to SaveChangesButton_Click under the
        /// AllControls validation group.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlAuditSaveBtn() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.@AuditSaveBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AuditSaveBtn";
            @__ctrl.CssClass = "button save";
            @__ctrl.Text = "Apply";
            @__ctrl.ValidationGroup = "AllControls";
            @__ctrl.Click -= new global::System.EventHandler(this.@SaveChangesButton_Click);
            @__ctrl.Click += new global::System.EventHandler(this.@SaveChangesButton_Click);
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    14418,
                    195,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Blank line and indentation between Apply and Close.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control71() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n\r\n                                ");
            @__ctrl.TemplateControl = this;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    14613,
                    36,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Audit Close button, with no Click handler attached in this builder.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlAuditCloseBtn() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.@AuditCloseBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AuditCloseBtn";
            @__ctrl.CssClass = "button close";
            @__ctrl.Text = "Close";
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    14649,
                    134,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the middle-right group.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control72() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </div>\r" +
                    "\n                        ");
            @__ctrl.TemplateControl = this;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    14783,
                    62,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Template method for AuditUpdatePanel, using the same seven-step button layout as the
        /// other two tabs.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control68(System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control69();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Button @__ctrl2 = this.@__BuildControlAuditRefreshBtn();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control70();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.WebControls.Button @__ctrl4 = this.@__BuildControlAuditSaveBtn();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5 = this.@__BuildControl__control71();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.WebControls.Button @__ctrl6 = this.@__BuildControlAuditCloseBtn();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.LiteralControl @__ctrl7 = this.@__BuildControl__control72();
            @__parser.AddParsedSubObject(@__ctrl7);
        }
        
        /// <summary>
        /// Creates the conditional update panel around the audit buttons.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlAuditUpdatePanel() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.@AuditUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control68));
            @__ctrl.ID = "AuditUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    13907,
                    996,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes groupbottombtn, contentOuter, auditTab and the first content div, then opens a
        /// second content div for the preview. These four closers balance tags opened in control2,
        /// control66 and control67.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control73() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                </div>\r\n            " +
                    "</div>\r\n        </div>\r\n    </div>\r\n    <div class=\"content\">\r\n        ");
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    14903,
                    109,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the preview grid user control in the second content div, outside the three tab
        /// divs, so the display:none styling on those tabs does not hide it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.previewgrid_previewgridcontrol_ascx @__BuildControlPreviewGridControl() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.previewgrid_previewgridcontrol_ascx @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::ASP.previewgrid_previewgridcontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.previewgrid_previewgridcontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.previewgrid_previewgridcontrol_ascx();
            }
            this.@PreviewGridControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "PreviewGridControl";
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    15012,
                    64,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the preview's content div and the outer formlayout div, then opens a plain div
        /// for the error report.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control74() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    </div>\r\n</div>\r\n<div>\r\n    ");
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    15076,
                    33,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the save-callback control used for error reporting, the last control in the
        /// tree.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.savecallback_savecallbackcontrol_ascx @__BuildControlErrorReport() {
            global::System.IServiceProvider @serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl;
            if ((@serviceProvider != null)) {
                @__ctrl = ((global::ASP.savecallback_savecallbackcontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.savecallback_savecallbackcontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.savecallback_savecallbackcontrol_ascx();
            }
            this.@ErrorReport = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "ErrorReport";
            // A fixed string, not derived from this control's ID, so every instance of this
            // control gets the same client object name.
            @__ctrl.ClientObjectID = "errorReport";
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    15109,
                    80,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the error-report div; after this last fragment every div opened in the tree is
        /// closed.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control75() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n</div>\r\n");
            System.Object[] @__parameters = new System.Object[5] {
                @__ctrl,
                    null,
                    15189,
                    10,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Appends the top-level children to this control in render order. The 34 appends alternate
        /// between controls and HTML fragments, so moving or removing one shifts where the
        /// fragments' open and close tags land.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.excelwriter_ascx @__ctrl) {
            // The signaler is built and added first, ahead of all markup.
            global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__ctrl1 = this.@__BuildControlTranformModelSignaler();
            // AddParsedSubObject adds each child the way parsed markup would, appending it to this
            // control's Controls.
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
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
            global::System.Web.UI.WebControls.TextBox @__ctrl11 = this.@__BuildControlTemplateWorkbookTextBox();
            @__parser.AddParsedSubObject(@__ctrl11);
            global::System.Web.UI.LiteralControl @__ctrl12 = this.@__BuildControl__control7();
            @__parser.AddParsedSubObject(@__ctrl12);
            global::System.Web.UI.WebControls.DropDownList @__ctrl13 = this.@__BuildControlExcelVersionDropDown();
            @__parser.AddParsedSubObject(@__ctrl13);
            global::System.Web.UI.LiteralControl @__ctrl14 = this.@__BuildControl__control8();
            @__parser.AddParsedSubObject(@__ctrl14);
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl15 = this.@__BuildControlStartWritingRowTextBox();
            @__parser.AddParsedSubObject(@__ctrl15);
            global::System.Web.UI.LiteralControl @__ctrl16 = this.@__BuildControl__control9();
            @__parser.AddParsedSubObject(@__ctrl16);
            global::System.Web.UI.UpdatePanel @__ctrl17 = this.@__BuildControlWriteHeaderRowsUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl17);
            global::System.Web.UI.LiteralControl @__ctrl18 = this.@__BuildControl__control13();
            @__parser.AddParsedSubObject(@__ctrl18);
            global::System.Web.UI.WebControls.TextBox @__ctrl19 = this.@__BuildControlWorksheetIdTextBox();
            @__parser.AddParsedSubObject(@__ctrl19);
            global::System.Web.UI.LiteralControl @__ctrl20 = this.@__BuildControl__control14();
            @__parser.AddParsedSubObject(@__ctrl20);
            global::ASP.writecommittransaction_ascx @__ctrl21 = this.@__BuildControlCommitTransaction();
            @__parser.AddParsedSubObject(@__ctrl21);
            global::System.Web.UI.LiteralControl @__ctrl22 = this.@__BuildControl__control15();
            @__parser.AddParsedSubObject(@__ctrl22);
            global::System.Web.UI.UpdatePanel @__ctrl23 = this.@__BuildControlButtonUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl23);
            global::System.Web.UI.LiteralControl @__ctrl24 = this.@__BuildControl__control21();
            @__parser.AddParsedSubObject(@__ctrl24);
            global::System.Web.UI.UpdatePanel @__ctrl25 = this.@__BuildControlFieldMappingGridUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl25);
            global::System.Web.UI.LiteralControl @__ctrl26 = this.@__BuildControl__control66();
            @__parser.AddParsedSubObject(@__ctrl26);
            global::ASP.auditcontrol_ascx @__ctrl27 = this.@__BuildControlAuditControl();
            @__parser.AddParsedSubObject(@__ctrl27);
            global::System.Web.UI.LiteralControl @__ctrl28 = this.@__BuildControl__control67();
            @__parser.AddParsedSubObject(@__ctrl28);
            global::System.Web.UI.UpdatePanel @__ctrl29 = this.@__BuildControlAuditUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl29);
            global::System.Web.UI.LiteralControl @__ctrl30 = this.@__BuildControl__control73();
            @__parser.AddParsedSubObject(@__ctrl30);
            global::ASP.previewgrid_previewgridcontrol_ascx @__ctrl31 = this.@__BuildControlPreviewGridControl();
            @__parser.AddParsedSubObject(@__ctrl31);
            global::System.Web.UI.LiteralControl @__ctrl32 = this.@__BuildControl__control74();
            @__parser.AddParsedSubObject(@__ctrl32);
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl33 = this.@__BuildControlErrorReport();
            @__parser.AddParsedSubObject(@__ctrl33);
            global::System.Web.UI.LiteralControl @__ctrl34 = this.@__BuildControl__control75();
            @__parser.AddParsedSubObject(@__ctrl34);
        }
        
        /// <summary>
        /// Framework hook that runs before the control's Init phase; it is where the whole child
        /// tree gets created.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            // The base setup runs first, then the tree is built on top of it.
            base.FrameworkInitialize();
            // Passes this control as the tree's root. Only top-level children are created now;
            // update-panel contents wait until their templates are instantiated.
            this.@__BuildControlTree(this);
        }
    }
}
