/*
 * Builds the server control tree for a CSV reader editing control, with three tabs and some shared
 * parts. The setup tab holds the delimiter, header and footer counts, ragged-right, mapping style
 * and hierarchy options. The field mapping tab holds the transaction controls and a templated
 * mapping grid, and there is an audit tab, a preview grid and an error report. FrameworkInitialize
 * calls __BuildControlTree, which builds each top-level control through its own builder and
 * appends it between literal markup blocks, so call order is render order. Builders store controls
 * in inherited members and wire events to inherited handlers. Data-binding handlers pull values
 * from inherited methods when DataBind runs, and controls inside UpdatePanel and grid templates
 * exist only once those templates are instantiated.
 */
#pragma warning disable 1591

namespace ASP {
    using Microsoft.Win32;
    using Pelrobex.AdminModel;
    using Pelrobex.ApplicationServer.URIModel.V1;
    using Syncfusion;
    using Syncfusion.Grouping;
    using Syncfusion.Windows.Forms;
    using Syncfusion.Windows.Forms.Grid;
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Reflection;
    using System.Web;
    using System.Web.Caching;
    using System.Web.HtmlControls;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using Syncfusion.Web.UI.WebControls.Grid.Grouping;
    
    
    /// <summary>
    /// Derives from the CSV reader code-behind class. Every member this class assigns
    /// (TextFieldDelimiter, FieldMappingGrid and the rest) and every handler it wires
    /// (RefreshPreview_Click, SaveChangesButton_Click and others) is inherited, so renaming one of
    /// them in the base class stops this class from compiling. Apart from two static fields and the
    /// control references it writes into inherited members, it holds no state of its own.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class csvreader_ascx : Pelrobex.IManWebUI.CSVReader {
        
        #line 1 "csvreader.ascx"
        /// <summary>
        /// Static, so one flag is shared by every instance in the application domain. Once the
        /// first constructor has read the string resource, later instances skip the read.
        /// </summary>
        private static bool __initialized;
        
        /// <summary>
        /// Holds the result of ReadStringResource, shared by all instances. FrameworkInitialize
        /// hands it to SetStringResourcePointer, and it stays null until the first instance has
        /// been constructed.
        /// </summary>
        private static object __stringResource;
        
        /// <summary>
        /// Sets AppRelativeVirtualPath, which gives the control its template source directory for
        /// app-relative paths. The resource read runs only while __initialized is false, and the
        /// flag is set after the read. If ReadStringResource throws, the flag stays false and the
        /// next instance tries again.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public csvreader_ascx() {
            this.AppRelativeVirtualPath = "~/CSVReader.ascx";
            if ((csvreader_ascx.__initialized == false)) {
                csvreader_ascx.__stringResource = this.ReadStringResource();
                csvreader_ascx.__initialized = true;
            }
        }
        
        /// <summary>
        /// Casts the request's profile to DefaultProfile. A profile of another class makes the cast
        /// throw InvalidCastException, and a null profile simply yields null.
        /// </summary>
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Exposes the running HttpApplication as the global_asax class. The direct cast throws
        /// InvalidCastException if the application object is of a different type.
        /// </summary>
        protected global_asax ApplicationInstance {
            get {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Creates the control that is told the transform hash and the unique names of the field
        /// mapping panel and grid. When HttpRuntime.WebObjectActivator is registered, the instance
        /// comes from it and is cast at once, so the activator must hand back an object of this
        /// type. Otherwise the control is made with new. Every builder below that makes a server
        /// control follows the same activator-or-new pattern.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl __BuildControlTranformModelSignaler() {
            Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl))));
            }
            else {
                @__ctrl = new Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl();
            }
            // Storing the instance in the inherited member lets code-behind and the binding
            // handler reach it without FindControl.
            this.TranformModelSignaler = @__ctrl;
            // The page theme's skin is applied before the ID and other settings. Any property set
            // afterwards in this builder therefore overrides the skin's value.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TranformModelSignaler";
            // The handler runs only when DataBind reaches this control. Until then TransformHash
            // and the two unique names keep the control's own defaults.
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingTranformModelSignaler);
            // Passes the control to the page inspector trace helper. When the helper type could
            // not be loaded, the call does nothing.
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 1143, 250, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills the signaler from live state at binding time. It reads FieldMappingGridUpdatePanel
        /// and FieldMappingGrid. The grid member is assigned only when that panel instantiates its
        /// content template (__BuildControl__control42), so binding this control before then would
        /// find FieldMappingGrid null and throw NullReferenceException.
        /// </summary>
        public void __DataBindingTranformModelSignaler(object sender, System.EventArgs e) {
            Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__ctrl;
            @__ctrl = ((Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)(sender));
            System.Web.UI.Control BindingContainer;
            BindingContainer = @__ctrl.BindingContainer;

            #line 1 "csvreader.ascx"
            // Formats the definition's HashCode with the current culture, and a null definition
            // throws NullReferenceException here. The TransformIdControl, DescriptionControl and
            // TransformPriorityControl handlers each call GetTransformDef again, so one DataBind
            // over the whole control calls it four times.
            @__ctrl.TransformHash = System.Convert.ToString(this.GetTransformDef().HashCode, System.Globalization.CultureInfo.CurrentCulture);
            
            #line default
            #line hidden
            
            #line 1 "csvreader.ascx"
            // UniqueID is the full server-side name, including the prefixes of enclosing naming
            // containers. The signaler therefore gets the name the panel goes by in postbacks, not
            // its short ID.
            @__ctrl.UpdatePanelUniqueId = System.Convert.ToString(this.FieldMappingGridUpdatePanel.UniqueID, System.Globalization.CultureInfo.CurrentCulture);
            
            #line default
            #line hidden
            
            #line 1 "csvreader.ascx"
            // Passes the grid's full UniqueID the same way. If the grid is moved under another
            // naming container, its prefix changes and this binding follows without edits.
            @__ctrl.FieldMappingGridUniqueId = System.Convert.ToString(this.FieldMappingGrid.UniqueID, System.Globalization.CultureInfo.CurrentCulture);

            #line default
            #line hidden
        }
        
        /// <summary>
        /// Resolved once, when the class is first used. It is null when the tracing helper type
        /// cannot be loaded, and then every __PageInspector_SetTraceData call becomes a no-op.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod =
            __PageInspector_LoadHelper("SetTraceData");
        
        /// <summary>
        /// Looks the helper type up by its assembly-qualified name with throwOnError false, so a
        /// missing assembly gives null rather than an exception. The named method is then taken
        /// from the type's public methods.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            System.Type helperType = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((helperType != null)) {
                return helperType.GetMethod(helperName);
            }
            return null;
        }
        
        /// <summary>
        /// Invokes the helper with a null target, as a static method, passing the caller's array
        /// through. Each caller still allocates that array, even when the helper is absent.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((__PageInspector_SetTraceDataMethod != null)) {
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        /// <summary>
        /// Opens the formlayout wrapper, the first content div and the hidden setupTab with its
        /// contentOuter and inputarea divs. These stay open across the following controls, so
        /// everything added until __BuildControl__control26 renders inside the setup tab. The empty
        /// tabElement div is opened and closed here, ahead of the tabs.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control2() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n\r\n<div id=\"formlayout\">\r\n    <div class=\"content\">\r\n        <div id=\"tabElement\" style=\"overflow: hidden;\"></div>\r\n        <div id=\"setupTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 1393, 287, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Builds the TransformIdControl child user control. InitializeAsUserControl ties a user
        /// control created in code to this page, so that its own initialisation runs.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private transformidcontrol_ascx __BuildControlTransformIdControl() {
            transformidcontrol_ascx @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((transformidcontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(transformidcontrol_ascx))));
            }
            else {
                @__ctrl = new transformidcontrol_ascx();
            }
            this.TransformIdControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            // After the ID, a custom attribute is added through IAttributeAccessor, since the user
            // control has no property by that name. The value is passed through as written.
            @__ctrl.ID = "TransformIdControl";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("madcaphelpid", "A62627692");
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingTransformIdControl);
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 1680, 161, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Gives the child the current transform definition each time it is bound. The definition
        /// comes from its own GetTransformDef call, not from a value shared with the other
        /// handlers.
        /// </summary>
        public void __DataBindingTransformIdControl(object sender, System.EventArgs e) {
            transformidcontrol_ascx @__ctrl;
            @__ctrl = ((transformidcontrol_ascx)(sender));
            System.Web.UI.Control BindingContainer;
            BindingContainer = @__ctrl.BindingContainer;

            #line 1 "csvreader.ascx"
            @__ctrl.TransformDefinition = this.GetTransformDef();

            #line default
            #line hidden
        }
        
        /// <summary>
        /// Whitespace between TransformIdControl and DescriptionControl. It keeps the rendered
        /// layout and holds no state.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control3() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                    ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 1841, 22, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Builds DescriptionControl the same way as TransformIdControl, with its own DataBinding
        /// handler for the transform definition.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private descriptioncontrol_ascx __BuildControlDescriptionControl() {
            descriptioncontrol_ascx @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((descriptioncontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(descriptioncontrol_ascx))));
            }
            else {
                @__ctrl = new descriptioncontrol_ascx();
            }
            this.DescriptionControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "DescriptionControl";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingDescriptionControl);
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 1863, 111, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Assigns the definition on every DataBind. A rebind after the transform changes therefore
        /// pushes the new definition into the description control.
        /// </summary>
        public void __DataBindingDescriptionControl(object sender, System.EventArgs e) {
            descriptioncontrol_ascx @__ctrl;
            @__ctrl = ((descriptioncontrol_ascx)(sender));
            System.Web.UI.Control BindingContainer;
            BindingContainer = @__ctrl.BindingContainer;

            #line 1 "csvreader.ascx"
            @__ctrl.TransformDefinition = this.GetTransformDef();

            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control4() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                    ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 1974, 22, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Builds the priority child like the other two transform children. The tree adds it after
        /// DescriptionControl, so it renders below it in the setup tab.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private transformpriority_ascx __BuildControlTransformPriorityControl() {
            transformpriority_ascx @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((transformpriority_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(transformpriority_ascx))));
            }
            else {
                @__ctrl = new transformpriority_ascx();
            }
            this.TransformPriorityControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "TransformPriorityControl";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingTransformPriorityControl);
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 1996, 123, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Third of the GetTransformDef calls in a full bind. Each handler calls it on its own, so
        /// whatever work that method does is repeated once per child.
        /// </summary>
        public void __DataBindingTransformPriorityControl(object sender, System.EventArgs e) {
            transformpriority_ascx @__ctrl;
            @__ctrl = ((transformpriority_ascx)(sender));
            System.Web.UI.Control BindingContainer;
            BindingContainer = @__ctrl.BindingContainer;

            #line 1 "csvreader.ascx"
            @__ctrl.TransformDefinition = this.GetTransformDef();

            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control5() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                    ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 2119, 22, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Builds the coordinator child with page initialisation and an ID only. No DataBinding
        /// handler is attached, so nothing in this class pushes the transform definition into it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private iocontrollercoordinator_ascx __BuildControlIOControllerCoordinator() {
            iocontrollercoordinator_ascx @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((iocontrollercoordinator_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(iocontrollercoordinator_ascx))));
            }
            else {
                @__ctrl = new iocontrollercoordinator_ascx();
            }
            this.IOControllerCoordinator = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "IOControllerCoordinator";
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 2141, 74, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Opens the paragraph and label for the field delimiter. The paragraph stays open around
        /// the textbox and its validator and is closed in __BuildControl__control8.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control6() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                    <p>\r\n                        <span class=\"inputname\">Field Delimiter</span>\r\n                        ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 2215, 123, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Creates the delimiter textbox. Its ID must stay TextFieldDelimiter, because the
        /// required-field validator finds it by that exact string.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.TextBox __BuildControlTextFieldDelimiter() {
            System.Web.UI.WebControls.TextBox @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.TextBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.TextBox();
            }
            this.TextFieldDelimiter = @__ctrl;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "TextFieldDelimiter";
            @__ctrl.CssClass = "textfield small";
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 2338, 93, false });
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control7() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                        ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 2431, 26, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Requires a non-blank delimiter. With Display set to Dynamic, the asterisk takes no space
        /// until the check fails. SetFocusOnError moves focus back to the textbox when the check
        /// fails.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.RequiredFieldValidator __BuildControlTextFieldDelimiterFldValidator() {
            System.Web.UI.WebControls.RequiredFieldValidator @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.RequiredFieldValidator)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.RequiredFieldValidator))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.RequiredFieldValidator();
            }
            this.TextFieldDelimiterFldValidator = @__ctrl;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "TextFieldDelimiterFldValidator";
            @__ctrl.ErrorMessage = "*";
            @__ctrl.Display = System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            @__ctrl.SetFocusOnError = true;
            // ControlToValidate is resolved by ID within this control's naming container. Renaming
            // the textbox without updating this string makes the validator fail to find its
            // target.
            @__ctrl.ControlToValidate = "TextFieldDelimiter";
            // A validator runs only when its own group is validated. The Apply buttons here name
            // AllControls and the Refresh buttons name no group, so clicking any of them does not
            // run this check. It runs only where code validates RequiredReadCtls.
            @__ctrl.ValidationGroup = "RequiredReadCtls";
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 2457, 298, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the delimiter paragraph with help text telling users to type the two characters
        /// backslash and t for a tab. It then opens the Header Records paragraph.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control8() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                        <span class=\"formhelp\">Field delimiters are usually commas, pipes (|), for tab use \\t</span>\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">Header Records</span>\r\n                        ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 2755, 266, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Header record count input. Unlike the plain web controls, this builder does not call
        /// ApplyStyleSheetSkin, so theme skins never reach it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Pelrobex.IManWebUI.Controls.NumericTextbox __BuildControlFieldHeaderTextBox() {
            Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((Pelrobex.IManWebUI.Controls.NumericTextbox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(Pelrobex.IManWebUI.Controls.NumericTextbox))));
            }
            else {
                @__ctrl = new Pelrobex.IManWebUI.Controls.NumericTextbox();
            }
            this.FieldHeaderTextBox = @__ctrl;
            @__ctrl.ID = "FieldHeaderTextBox";

        #line 1 "csvreader.ascx"
            @__ctrl.CssClass = "textfield small";

        #line default
        #line hidden
            // Zero decimal places, so the box works in whole counts.
            @__ctrl.Decimals = 0;

        #line 1 "csvreader.ascx"
            // The decimal(int[]) constructor takes the low, middle and high 32-bit words, then a
            // flags word for sign and scale. {0,0,0,0} is 0, and the {99,0,0,0} below is 99, so
            // the range given is 0 to 99 header lines.
            @__ctrl.Minimum = new decimal(new int[] {
                        0,
                        0,
                        0,
                        0});

        #line default
        #line hidden

        #line 1 "csvreader.ascx"
            @__ctrl.Maximum = new decimal(new int[] {
                        99,
                        0,
                        0,
                        0});

        #line default
        #line hidden
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 3021, 126, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the header paragraph with its help text and opens the Footer Records paragraph.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control9() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                        <span class=\"formhelp\">The number of header records or lines.</span>\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">Footer Records</span>\r\n                        ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 3147, 242, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Footer record count input, with the same whole-number 0 to 99 settings and no skin. For
        /// example, a file that ends with one total line would be entered as 1.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Pelrobex.IManWebUI.Controls.NumericTextbox __BuildControlFooterTextBox() {
            Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((Pelrobex.IManWebUI.Controls.NumericTextbox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(Pelrobex.IManWebUI.Controls.NumericTextbox))));
            }
            else {
                @__ctrl = new Pelrobex.IManWebUI.Controls.NumericTextbox();
            }
            this.FooterTextBox = @__ctrl;
            @__ctrl.ID = "FooterTextBox";

        #line 1 "csvreader.ascx"
            @__ctrl.CssClass = "textfield small";

        #line default
        #line hidden
            @__ctrl.Decimals = 0;

        #line 1 "csvreader.ascx"
            @__ctrl.Minimum = new decimal(new int[] {
                        0,
                        0,
                        0,
                        0});

        #line default
        #line hidden

        #line 1 "csvreader.ascx"
            @__ctrl.Maximum = new decimal(new int[] {
                        99,
                        0,
                        0,
                        0});

        #line default
        #line hidden
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 3389, 121, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the footer paragraph and opens the Ragged Right paragraph.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control10() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                        <span class=\"formhelp\">The number of footer records or lines.</span>\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">Ragged Right</span>\r\n                        ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 3510, 240, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Ragged-right checkbox, whose help text reads that right-most columns may be absent.
        /// There is no AutoPostBack, so its state reaches the server only with the next postback.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.CheckBox __BuildControlRaggedRightChkBox() {
            System.Web.UI.WebControls.CheckBox @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.CheckBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.CheckBox))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.CheckBox();
            }
            this.RaggedRightChkBox = @__ctrl;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "RaggedRightChkBox";
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 3750, 54, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the ragged-right paragraph and opens the Mapping Style paragraph.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control11() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                        <span class=\"formhelp\">Allow right-most columns to not exist.</span>\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">Mapping Style</span>\r\n                        ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 3804, 241, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Items are read through properties named Value for the shown text and Key for the option
        /// value. For example, an item with Key 2 and Value "B" renders an option whose value is 2
        /// and whose text is B.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.DropDownList __BuildControlMappingStyleDropDown() {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.DropDownList)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.DropDownList();
            }
            this.MappingStyleDropDown = @__ctrl;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "MappingStyleDropDown";
            @__ctrl.CssClass = "small";
            @__ctrl.DataTextField = "Value";
            @__ctrl.DataValueField = "Key";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingMappingStyleDropDown);
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 4045, 229, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Sets MappingStyles() as the data source. A list control raises DataBinding before it
        /// fetches its data and creates items, so a source set here is the one used for this bind.
        /// </summary>
        public void __DataBindingMappingStyleDropDown(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = ((System.Web.UI.WebControls.DropDownList)(sender));
            System.Web.UI.Control BindingContainer;
            BindingContainer = @__ctrl.BindingContainer;

            #line 1 "csvreader.ascx"
            @__ctrl.DataSource = this.MappingStyles();

            #line default
            #line hidden
        }
        
        /// <summary>
        /// Closes the mapping-style paragraph, adds the ExpandableHeader with its image, and opens
        /// ExpandableBody. That div stays open until __BuildControl__control20, so the hierarchy
        /// drop-down and UpdatePanel2 render inside the expandable section.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control12() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                        <span class=\"formhelp\">How field mapping is processed when the file schema changes.</span>\r\n                    </p>\r\n                    <div class=\"ExpandableHeader\">\r\n                        <img alt=\"plus\" src=\"images/plus.svg\" />\r\n                        Heirarchical Dataset Options\r\n                    </div>\r\n                    <div class=\"ExpandableBody\">\r\n                        <p>\r\n                            <span class=\"inputname\">Hierarchical Dataset</span>\r\n                            ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 4274, 532, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Hierarchy type selector with lowercase key and value field names. Data binding matches
        /// property names without regard to case, so these still resolve against Key and Value
        /// properties.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.DropDownList __BuildControlHeirarchicalTypeDropDown() {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.DropDownList)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.DropDownList();
            }
            this.HeirarchicalTypeDropDown = @__ctrl;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "HeirarchicalTypeDropDown";
            @__ctrl.DataValueField = "key";
            @__ctrl.DataTextField = "value";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingHeirarchicalTypeDropDown);
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 4806, 180, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// HierarchicalStyles is read as a property, not called as a method, each time the list is
        /// bound.
        /// </summary>
        public void __DataBindingHeirarchicalTypeDropDown(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = ((System.Web.UI.WebControls.DropDownList)(sender));
            System.Web.UI.Control BindingContainer;
            BindingContainer = @__ctrl.BindingContainer;

            #line 1 "csvreader.ascx"
            @__ctrl.DataSource = this.HierarchicalStyles;

            #line default
            #line hidden
        }
        
        /// <summary>
        /// Closes the Hierarchical Dataset paragraph just before UpdatePanel2 begins.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control13() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                            <span class=\"formhelp\">Enable hierarchical CSV file read.</span>\r\n                        </p>\r\n                        ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 4986, 150, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// First block of UpdatePanel2's template. Template literals set TemplateControl to this
        /// control, which ties the template's contents to this user control rather than to whatever
        /// container instantiates them.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control15() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                                <div>\r\n                                    <p>\r\n                                        <span class=\"inputname\">Record Type Field Id</span>\r\n                                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 5233, 215, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Record type field selector inside UpdatePanel2's template. The HeirarchyFldDropDown
        /// member stays null until the panel instantiates that template. This builder adds no items
        /// or data source, so the list starts empty.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.DropDownList __BuildControlHeirarchyFldDropDown() {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.DropDownList)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.DropDownList();
            }
            this.HeirarchyFldDropDown = @__ctrl;
            @__ctrl.TemplateControl = this;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "HeirarchyFldDropDown";
            // View state stays on, so items put into the list by code are restored on postback
            // without being added again.
            @__ctrl.EnableViewState = true;
            @__ctrl.CssClass = "textfield small";
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 5448, 215, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the Record Type Field Id paragraph and its div, then opens the hierarchy-preview
        /// box that holds the status label.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control16() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                                    </p>\r\n                                </div>\r\n                                <div class=\"hierarchy-preview\" title=\"Hierarchy Detection Results\">\r\n                                    ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 5663, 221, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Status label filling the hierarchy-preview box at full width. Like the drop-down, it
        /// exists only after UpdatePanel2's template has run.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label __BuildControlHeirarchyStatus() {
            System.Web.UI.WebControls.Label @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.Label)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.Label();
            }
            this.HeirarchyStatus = @__ctrl;
            @__ctrl.TemplateControl = this;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "HeirarchyStatus";
            @__ctrl.Width = System.Web.UI.WebControls.Unit.Percentage(100);
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 5884, 62, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the hierarchy-preview box, ending UpdatePanel2's content.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control17() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                                </div>\r\n                            ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 5946, 70, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Content template of UpdatePanel2, called with the panel's content container. It adds the
        /// record-type row, the drop-down, the preview box and its label in this order. The
        /// literals open and close their divs around those controls, so the order is what keeps the
        /// markup well formed.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control14(System.Web.UI.Control @__ctrl) {
            System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control15();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.WebControls.DropDownList @__ctrl2;
            @__ctrl2 = this.__BuildControlHeirarchyFldDropDown();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control16();
            @__parser.AddParsedSubObject(@__ctrl3);
            System.Web.UI.WebControls.Label @__ctrl4;
            @__ctrl4 = this.__BuildControlHeirarchyStatus();
            @__parser.AddParsedSubObject(@__ctrl4);
            System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.__BuildControl__control17();
            @__parser.AddParsedSubObject(@__ctrl5);
        }
        
        /// <summary>
        /// Names the trigger button by ID string only. The same string appears in the triggers of
        /// TransactionUpdatePanel and FieldMappingGridUpdatePanel, so renaming RefreshPreviewButton
        /// means editing all three.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.AsyncPostBackTrigger __BuildControl__control19() {
            @System.Web.UI.AsyncPostBackTrigger @__ctrl;
            @__ctrl = new System.Web.UI.AsyncPostBackTrigger();
            @__ctrl.ControlID = "RefreshPreviewButton";
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds the single async trigger to UpdatePanel2's trigger collection.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control18(System.Web.UI.UpdatePanelTriggerCollection @__ctrl) {
            System.Web.UI.AsyncPostBackTrigger @__ctrl1;
            @__ctrl1 = this.__BuildControl__control19();
            @__ctrl.Add(@__ctrl1);
        }
        
        /// <summary>
        /// Wraps the hierarchy record-type selector and status. UpdateMode is left at its default,
        /// Always, so this panel redraws on every asynchronous postback of the page, not only those
        /// from RefreshPreviewButton.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.UpdatePanel __BuildControlUpdatePanel2() {
            System.Web.UI.UpdatePanel @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new System.Web.UI.UpdatePanel();
            }
            this.UpdatePanel2 = @__ctrl;
            // The template is wrapped in a builder delegate. __BuildControl__control14 therefore
            // runs when the panel instantiates its content, not during this call.
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.__BuildControl__control14));
            @__ctrl.ID = "UpdatePanel2";
            this.__BuildControl__control18(@__ctrl.Triggers);
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 5136, 1118, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes ExpandableBody and the setup tab's inputarea, then opens the setup tab's bottom
        /// button group.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control20() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                    </div>\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 6254, 120, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Opens the left button group inside ButtonUpdatePanel's template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control22() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                            <div class=\"leftbuttongrp\">\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 6497, 91, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Refresh button for the setup tab. RefreshPreview_Click is also wired to FldMapRefreshBtn
        /// and AuditRefreshBtn, so the handler serves all three tabs and cannot assume which button
        /// raised it. With no ValidationGroup, a click validates only validators in the empty
        /// group, and no validator built here is in that group.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Button __BuildControlRefreshPreviewButton() {
            System.Web.UI.WebControls.Button @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.Button();
            }
            this.RefreshPreviewButton = @__ctrl;
            @__ctrl.TemplateControl = this;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "RefreshPreviewButton";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Text = "Refresh";

        #line 1 "csvreader.ascx"
            // Removing the handler before adding it is a no-op on a newly made button. It keeps
            // the handler from being attached twice.
            @__ctrl.Click -= new System.EventHandler(this.RefreshPreview_Click);

        #line default
        #line hidden
            @__ctrl.Click += new System.EventHandler(this.RefreshPreview_Click);
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 6588, 175, false });
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control23() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 6763, 128, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Apply button for the setup tab, which shares SaveChangesButton_Click with FldMapSaveBtn
        /// and AuditSaveBtn. It validates group AllControls, which contains TranIdRegExValidator
        /// from the field mapping tab. A bad transaction id therefore blocks Apply here too, since
        /// validators in a tab hidden by CSS still run.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Button __BuildControlSaveChangesButton() {
            System.Web.UI.WebControls.Button @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.Button();
            }
            this.SaveChangesButton = @__ctrl;
            @__ctrl.TemplateControl = this;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "SaveChangesButton";
            @__ctrl.CssClass = "button save";
            @__ctrl.Text = "Apply";
            @__ctrl.ValidationGroup = "AllControls";

        #line 1 "csvreader.ascx"
            // Same remove-then-add step as the Refresh button, so SaveChangesButton_Click is
            // subscribed exactly once.
            @__ctrl.Click -= new System.EventHandler(this.SaveChangesButton_Click);

        #line default
        #line hidden
            @__ctrl.Click += new System.EventHandler(this.SaveChangesButton_Click);
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 6891, 200, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Whitespace between Apply and Close in the middle-right group.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control24() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 7091, 36, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Close button for the setup tab. No server Click handler is attached in this builder, so
        /// a click posts back without running a handler wired here.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Button __BuildControlCloseButton() {
            System.Web.UI.WebControls.Button @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.Button();
            }
            this.CloseButton = @__ctrl;
            @__ctrl.TemplateControl = this;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "CloseButton";
            @__ctrl.CssClass = "button close";
            @__ctrl.Text = "Close";
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 7127, 132, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the middle-right group, ending ButtonUpdatePanel's content.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control25() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                            </div>\r\n                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 7259, 62, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// ButtonUpdatePanel's template, with Refresh in a left group and Apply and Close in a
        /// middle-right group. The literals open and close each group's div, so a new button
        /// belongs between the matching pair.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control21(System.Web.UI.Control @__ctrl) {
            System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control22();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.WebControls.Button @__ctrl2;
            @__ctrl2 = this.__BuildControlRefreshPreviewButton();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control23();
            @__parser.AddParsedSubObject(@__ctrl3);
            System.Web.UI.WebControls.Button @__ctrl4;
            @__ctrl4 = this.__BuildControlSaveChangesButton();
            @__parser.AddParsedSubObject(@__ctrl4);
            System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.__BuildControl__control24();
            @__parser.AddParsedSubObject(@__ctrl5);
            System.Web.UI.WebControls.Button @__ctrl6;
            @__ctrl6 = this.__BuildControlCloseButton();
            @__parser.AddParsedSubObject(@__ctrl6);
            System.Web.UI.LiteralControl @__ctrl7;
            @__ctrl7 = this.__BuildControl__control25();
            @__parser.AddParsedSubObject(@__ctrl7);
        }
        
        /// <summary>
        /// Conditional mode with no declared triggers. It redraws only for postbacks from controls
        /// inside it, since children act as triggers by default, or when code calls its Update
        /// method.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.UpdatePanel __BuildControlButtonUpdatePanel() {
            System.Web.UI.UpdatePanel @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new System.Web.UI.UpdatePanel();
            }
            this.ButtonUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.__BuildControl__control21));
            @__ctrl.ID = "ButtonUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 6374, 1005, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the setup tab's button group, contentOuter and setupTab. It then opens
        /// fieldMappingTab with its own contentOuter and inputarea, which hold the transaction
        /// panel, the mapping grid and the confirmation dialog.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control26() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div id=\"fieldMappingTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 7379, 239, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Leading whitespace of TransactionUpdatePanel's template, before
        /// TransactionControlsPanel.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control28() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                            ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 7746, 30, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Whitespace inside TransactionControlsPanel ahead of the selection panel. Controls added
        /// directly to a panel, not through a template, leave TemplateControl unset.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control29() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                                ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 7832, 34, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Opens the Transaction Identifier paragraph inside HeirarchicalSelectionPanel.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control30() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                                    <p>\r\n                                        <span class=\"inputname\">Transaction Identifier</span>\r\n                                        ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 7924, 178, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Choosing another transaction posts back at once (AutoPostBack) and raises
        /// TransactionIdentifierDropDown_OnSelectedIndexChanged. The drop-down sits inside
        /// TransactionUpdatePanel, so the postback is asynchronous. FieldMappingGridUpdatePanel
        /// also lists it as a trigger, so the grid panel redraws with whatever that handler
        /// prepares.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.DropDownList __BuildControlTransactionIdentifierDropDown() {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.DropDownList)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.DropDownList();
            }
            this.TransactionIdentifierDropDown = @__ctrl;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "TransactionIdentifierDropDown";
            @__ctrl.AutoPostBack = true;

        #line 1 "csvreader.ascx"
            // Remove-then-add keeps a single SelectedIndexChanged subscription on this drop-down.
            @__ctrl.SelectedIndexChanged -= new System.EventHandler(this.TransactionIdentifierDropDown_OnSelectedIndexChanged);

        #line default
        #line hidden
            @__ctrl.SelectedIndexChanged += new System.EventHandler(this.TransactionIdentifierDropDown_OnSelectedIndexChanged);
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 8102, 272, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the Transaction Identifier paragraph with its help text.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control31() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                                        <span class=\"formhelp\">Select the transaction id to edit.</span>\r\n                                    </p>\r\n                                ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 8374, 182, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Panel wrapping the transaction selector. Hiding it hides the label, the drop-down and
        /// the help text together. Its children are added directly rather than through a template,
        /// so they exist as soon as the panel itself is built.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Panel __BuildControlHeirarchicalSelectionPanel() {
            System.Web.UI.WebControls.Panel @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.Panel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Panel))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.Panel();
            }
            this.HeirarchicalSelectionPanel = @__ctrl;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "HeirarchicalSelectionPanel";
            System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control30();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.WebControls.DropDownList @__ctrl2;
            @__ctrl2 = this.__BuildControlTransactionIdentifierDropDown();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control31();
            @__parser.AddParsedSubObject(@__ctrl3);
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 7866, 702, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Opens the Transaction Id paragraph for the editable id.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control32() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                                <p>\r\n                                    <span class=\"inputname\">Transaction Id</span>\r\n                                    ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 8568, 158, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Editable transaction id. TranIdRegExValidator finds it through the ID string
        /// TransactionIdTextBox, so the ID and that string must change together.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.TextBox __BuildControlTransactionIdTextBox() {
            System.Web.UI.WebControls.TextBox @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.TextBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.TextBox();
            }
            this.TransactionIdTextBox = @__ctrl;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "TransactionIdTextBox";
            @__ctrl.CssClass = "textfield medium";
            @__ctrl.CausesValidation = true;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 8726, 161, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Whitespace between the id textbox and its validator.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control33() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                                    ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 8887, 38, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Accepts one or more ASCII letters or digits: "AB12" passes, while "AB-12" and "Ä1" fail.
        /// A regular expression validator does not check empty input, so a blank id passes this
        /// validator. It is in group AllControls, which all three Apply buttons validate.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.RegularExpressionValidator __BuildControlTranIdRegExValidator() {
            System.Web.UI.WebControls.RegularExpressionValidator @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.RegularExpressionValidator)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.RegularExpressionValidator))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.RegularExpressionValidator();
            }
            this.TranIdRegExValidator = @__ctrl;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "TranIdRegExValidator";
            @__ctrl.ErrorMessage = "Transaction Ids can only contain alphanumeric characters.";

        #line 1 "csvreader.ascx"
            @__ctrl.ValidationExpression = "^[a-zA-Z0-9]+$";

        #line default
        #line hidden
            @__ctrl.SetFocusOnError = true;
            @__ctrl.ControlToValidate = "TransactionIdTextBox";
            @__ctrl.Display = System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            @__ctrl.ValidationGroup = "AllControls";
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 8925, 411, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the Transaction Id paragraph.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control34() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                                </p>\r\n                                ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 9336, 72, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Opens the Parent Id paragraph inside ParentIdentifierPanel.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control35() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                                    <p>\r\n                                        <span class=\"inputname\">Parent Id</span>\r\n                                        ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 9461, 165, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Parent transaction selector without AutoPostBack, so its choice is sent with the next
        /// postback. The help text asks for a blank choice for the topmost transaction and says
        /// only one transaction may be topmost.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.DropDownList __BuildControlParentIdentifierDropDown() {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.DropDownList)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.DropDownList();
            }
            this.ParentIdentifierDropDown = @__ctrl;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "ParentIdentifierDropDown";
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 9626, 124, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Help text closing the Parent Id paragraph. It uses two formhelp spans, and the break
        /// between them falls inside the sentence.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control36() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                                        <span class=\"formhelp\">If this is a child transaction select the parent transaction\r\n                                        identifier, otherwise</span> <span class=\"formhelp\">select blank if transaction is topmost\r\n                                            in heirarchy. NB Only one transaction may be designated topmost.</span>\r\n                                    </p>\r\n                                ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 9750, 450, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Wraps the parent selector and its help text as one unit, separate from
        /// HeirarchicalSelectionPanel, so either can be hidden on its own.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Panel __BuildControlParentIdentifierPanel() {
            System.Web.UI.WebControls.Panel @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.Panel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Panel))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.Panel();
            }
            this.ParentIdentifierPanel = @__ctrl;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "ParentIdentifierPanel";
            System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control35();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.WebControls.DropDownList @__ctrl2;
            @__ctrl2 = this.__BuildControlParentIdentifierDropDown();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control36();
            @__parser.AddParsedSubObject(@__ctrl3);
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 9408, 804, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Trailing whitespace inside TransactionControlsPanel.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control37() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                            ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 10212, 30, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Outer panel of TransactionUpdatePanel's template. Because it is built from that
        /// template, this panel and every control inside it, such as TransactionIdTextBox and
        /// TransactionIdentifierDropDown, stay null in their members until TransactionUpdatePanel
        /// instantiates its content.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Panel __BuildControlTransactionControlsPanel() {
            System.Web.UI.WebControls.Panel @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.Panel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Panel))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.Panel();
            }
            this.TransactionControlsPanel = @__ctrl;
            @__ctrl.TemplateControl = this;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "TransactionControlsPanel";
            System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control29();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.WebControls.Panel @__ctrl2;
            @__ctrl2 = this.__BuildControlHeirarchicalSelectionPanel();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control32();
            @__parser.AddParsedSubObject(@__ctrl3);
            System.Web.UI.WebControls.TextBox @__ctrl4;
            @__ctrl4 = this.__BuildControlTransactionIdTextBox();
            @__parser.AddParsedSubObject(@__ctrl4);
            System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.__BuildControl__control33();
            @__parser.AddParsedSubObject(@__ctrl5);
            System.Web.UI.WebControls.RegularExpressionValidator @__ctrl6;
            @__ctrl6 = this.__BuildControlTranIdRegExValidator();
            @__parser.AddParsedSubObject(@__ctrl6);
            System.Web.UI.LiteralControl @__ctrl7;
            @__ctrl7 = this.__BuildControl__control34();
            @__parser.AddParsedSubObject(@__ctrl7);
            System.Web.UI.WebControls.Panel @__ctrl8;
            @__ctrl8 = this.__BuildControlParentIdentifierPanel();
            @__parser.AddParsedSubObject(@__ctrl8);
            System.Web.UI.LiteralControl @__ctrl9;
            @__ctrl9 = this.__BuildControl__control37();
            @__parser.AddParsedSubObject(@__ctrl9);
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 7776, 2478, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closing whitespace of TransactionUpdatePanel's template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control38() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 10254, 26, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// TransactionUpdatePanel's template: TransactionControlsPanel between two whitespace
        /// literals.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control27(System.Web.UI.Control @__ctrl) {
            System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control28();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.WebControls.Panel @__ctrl2;
            @__ctrl2 = this.__BuildControlTransactionControlsPanel();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control38();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// Second trigger naming RefreshPreviewButton. The ID is looked up when the panel sets up
        /// its triggers, and if no control has that ID, the panel raises an error at that point.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.AsyncPostBackTrigger __BuildControl__control40() {
            @System.Web.UI.AsyncPostBackTrigger @__ctrl;
            @__ctrl = new System.Web.UI.AsyncPostBackTrigger();
            @__ctrl.ControlID = "RefreshPreviewButton";
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds that single trigger to TransactionUpdatePanel.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control39(System.Web.UI.UpdatePanelTriggerCollection @__ctrl) {
            System.Web.UI.AsyncPostBackTrigger @__ctrl1;
            @__ctrl1 = this.__BuildControl__control40();
            @__ctrl.Add(@__ctrl1);
        }
        
        /// <summary>
        /// Conditional panel around the transaction controls. It redraws for postbacks from
        /// controls inside it, such as the AutoPostBack transaction drop-down, for
        /// RefreshPreviewButton, or when code calls Update.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.UpdatePanel __BuildControlTransactionUpdatePanel() {
            System.Web.UI.UpdatePanel @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new System.Web.UI.UpdatePanel();
            }
            this.TransactionUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.__BuildControl__control27));
            @__ctrl.ID = "TransactionUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            this.__BuildControl__control39(@__ctrl.Triggers);
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 7618, 2884, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Whitespace between the transaction panel and the grid panel.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control41() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                    ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 10502, 22, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Opens the fieldMappingGrid wrapper div inside FieldMappingGridUpdatePanel's template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control43() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                            <div class=\"fieldMappingGrid\">\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 10657, 94, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// First of seven visible-column entries: position, datafield, impname, name, import, type
        /// and key. They are added in that order, which is the order the grid lists its visible
        /// columns.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control46() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "position";
            return @__ctrl;
        }
        
        /// <summary>
        /// datafield is the column shown under the header Name in Data.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control47() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "datafield";
            return @__ctrl;
        }
        
        /// <summary>
        /// impname is listed as visible but has no entry among the column descriptors in
        /// __BuildControl__control53, so no header text, width or template is set for it in this
        /// class.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control48() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "impname";
            return @__ctrl;
        }
        
        /// <summary>
        /// name is shown through the textbox template built by __BuildControl__control58.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control49() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "name";
            return @__ctrl;
        }
        
        /// <summary>
        /// import is shown through the checkbox template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control50() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "import";
            return @__ctrl;
        }
        
        /// <summary>
        /// type is shown through the drop-down template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control51() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "type";
            return @__ctrl;
        }
        
        /// <summary>
        /// key is shown through the numeric textbox template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control52() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "key";
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds the visible columns in order. onchangepos and hashcode are described in
        /// __BuildControl__control53 but left out of this list, so they are not among the columns
        /// displayed.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control45(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptorCollection @__ctrl) {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl1;
            @__ctrl1 = this.__BuildControl__control46();
            @__ctrl.Add(@__ctrl1);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl2;
            @__ctrl2 = this.__BuildControl__control47();
            @__ctrl.Add(@__ctrl2);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl3;
            @__ctrl3 = this.__BuildControl__control48();
            @__ctrl.Add(@__ctrl3);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl4;
            @__ctrl4 = this.__BuildControl__control49();
            @__ctrl.Add(@__ctrl4);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl5;
            @__ctrl5 = this.__BuildControl__control50();
            @__ctrl.Add(@__ctrl5);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl6;
            @__ctrl6 = this.__BuildControl__control51();
            @__ctrl.Add(@__ctrl6);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl7;
            @__ctrl7 = this.__BuildControl__control52();
            @__ctrl.Add(@__ctrl7);
        }
        
        /// <summary>
        /// Describes onchangepos, mapped to the data column of the same name with header On Change
        /// Position and width 80. It is absent from VisibleColumns.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control54() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "onchangepos";
            @__ctrl.MappingName = "onchangepos";
            @__ctrl.HeaderText = "On Change Position";
            @__ctrl.Width = 80;
            return @__ctrl;
        }
        
        /// <summary>
        /// Describes hashcode with header HashCode. It too is absent from VisibleColumns, so users
        /// never see it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control55() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "hashcode";
            @__ctrl.MappingName = "hashcode";
            @__ctrl.HeaderText = "HashCode";
            @__ctrl.Width = 80;
            return @__ctrl;
        }
        
        /// <summary>
        /// Plain position column with header Position and no item template, so the grid shows the
        /// raw value.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control56() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "position";
            @__ctrl.MappingName = "position";
            @__ctrl.HeaderText = "Position";
            @__ctrl.Width = 80;
            return @__ctrl;
        }
        
        /// <summary>
        /// Plain datafield column with header Name in Data and no item template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control57() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "datafield";
            @__ctrl.MappingName = "datafield";
            @__ctrl.HeaderText = "Name in Data";
            @__ctrl.Width = 80;
            return @__ctrl;
        }
        
        /// <summary>
        /// Leading whitespace of the name column's item template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control60() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                                                    ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 14068, 54, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Field name textbox, created once for each cell of the name column, so it is not stored
        /// in a member. Every row's copy has the ID FieldNameTextBox, so code that reads edited
        /// names has to look each one up within its own cell.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.TextBox __BuildControl__control61() {
            System.Web.UI.WebControls.TextBox @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.TextBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.TextBox();
            }
            @__ctrl.TemplateControl = this;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "FieldNameTextBox";
            @__ctrl.CssClass = "textfield small";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBinding__control61);
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 14122, 210, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Reads the cell's value through GetFieldText, with the templated cell as the container,
        /// and formats it with the current culture. Editing is enabled only when
        /// EnableFieldNameField is true. The BindingContainer cast throws InvalidCastException if
        /// this template is ever bound outside a GridCellTemplated.
        /// </summary>
        public void __DataBinding__control61(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = ((System.Web.UI.WebControls.TextBox)(sender));
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated Container;
            Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated)(@__ctrl.BindingContainer));

            #line 1 "csvreader.ascx"
            @__ctrl.Text = System.Convert.ToString(this.GetFieldText(Container), System.Globalization.CultureInfo.CurrentCulture);

            #line default
            #line hidden

            #line 1 "csvreader.ascx"
            @__ctrl.Enabled = this.EnableFieldNameField;

            #line default
            #line hidden
        }
        
        /// <summary>
        /// Trailing whitespace of the name column's template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control62() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 14332, 50, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Item template of the name column: whitespace, the field name textbox, whitespace.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control59(System.Web.UI.Control @__ctrl) {
            System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control60();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.WebControls.TextBox @__ctrl2;
            @__ctrl2 = this.__BuildControl__control61();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control62();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// Name column descriptor. ItemTemplate replaces the plain cell with the textbox template,
        /// and MappingName ties the column to the name data field.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control58() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.ItemTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.__BuildControl__control59));
            @__ctrl.Name = "name";
            @__ctrl.MappingName = "name";
            @__ctrl.HeaderText = "Field Name";
            @__ctrl.Width = 80;
            return @__ctrl;
        }
        
        /// <summary>
        /// Leading whitespace of the import column's template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control65() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                                                    ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 14735, 54, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Import checkbox for each row, with the ID ImportCheckBox repeated in every row. Without
        /// AutoPostBack, a changed tick reaches the server only with the next postback, such as
        /// Apply.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.CheckBox __BuildControl__control66() {
            System.Web.UI.WebControls.CheckBox @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.CheckBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.CheckBox))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.CheckBox();
            }
            @__ctrl.TemplateControl = this;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "ImportCheckBox";

        #line 1 "csvreader.ascx"
            @__ctrl.Width = System.Web.UI.WebControls.Unit.Percentage(100);

        #line default
        #line hidden
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBinding__control66);
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 14789, 179, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Checked comes from GetBoolFieldValue for the cell being bound, so each row shows its own
        /// import flag.
        /// </summary>
        public void __DataBinding__control66(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.CheckBox @__ctrl;
            @__ctrl = ((System.Web.UI.WebControls.CheckBox)(sender));
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated Container;
            Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated)(@__ctrl.BindingContainer));

            #line 1 "csvreader.ascx"
            @__ctrl.Checked = this.GetBoolFieldValue(Container);

            #line default
            #line hidden
        }
        
        /// <summary>
        /// Trailing whitespace of the import template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control67() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 14968, 50, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Item template of the import column around the checkbox.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control64(System.Web.UI.Control @__ctrl) {
            System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control65();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.WebControls.CheckBox @__ctrl2;
            @__ctrl2 = this.__BuildControl__control66();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control67();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// Import column descriptor built on the checkbox template, width 80.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control63() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.ItemTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.__BuildControl__control64));
            @__ctrl.Name = "import";
            @__ctrl.MappingName = "import";
            @__ctrl.HeaderText = "Import";
            @__ctrl.Width = 80;
            return @__ctrl;
        }
        
        /// <summary>
        /// Leading whitespace of the type column's template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control70() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                                                    ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 15365, 54, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Type drop-down for each row. Only DataValueField is set, so each item's shown text falls
        /// back to its value. The items come from GetFieldTypeList() when the cell binds.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.DropDownList __BuildControl__control71() {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.DropDownList)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.DropDownList();
            }
            @__ctrl.TemplateControl = this;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "FieldTypeDropDown";

        #line 1 "csvreader.ascx"
            @__ctrl.Width = System.Web.UI.WebControls.Unit.Percentage(100);

        #line default
        #line hidden
            @__ctrl.DataValueField = "Value";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBinding__control71);
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 15419, 314, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// The data source is set before the list has items. ListControl holds the SelectedIndex
        /// from GetTypeDropDownValue and applies it once binding adds the items, so index 2 selects
        /// the third entry of GetFieldTypeList(). An index past the end of that list throws
        /// ArgumentOutOfRangeException during binding.
        /// </summary>
        public void __DataBinding__control71(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = ((System.Web.UI.WebControls.DropDownList)(sender));
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated Container;
            Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated)(@__ctrl.BindingContainer));

            #line 1 "csvreader.ascx"
            @__ctrl.DataSource = this.GetFieldTypeList();

            #line default
            #line hidden

            #line 1 "csvreader.ascx"
            @__ctrl.SelectedIndex = this.GetTypeDropDownValue(Container);

            #line default
            #line hidden
        }
        
        /// <summary>
        /// Trailing whitespace of the type template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control72() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 15733, 50, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Item template of the type column around the drop-down.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control69(System.Web.UI.Control @__ctrl) {
            System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control70();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.WebControls.DropDownList @__ctrl2;
            @__ctrl2 = this.__BuildControl__control71();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control72();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// Type column descriptor built on the drop-down template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control68() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.ItemTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.__BuildControl__control69));
            @__ctrl.Name = "type";
            @__ctrl.MappingName = "type";
            @__ctrl.HeaderText = "Type";
            @__ctrl.Width = 80;
            return @__ctrl;
        }
        
        /// <summary>
        /// Leading whitespace of the key column's template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control75() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                                                    ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 16078, 54, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Numeric key input for each row, with the same whole-number 0 to 99 range as the header
        /// and footer boxes. No skin is applied to it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Pelrobex.IManWebUI.Controls.NumericTextbox __BuildControl__control76() {
            Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((Pelrobex.IManWebUI.Controls.NumericTextbox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(Pelrobex.IManWebUI.Controls.NumericTextbox))));
            }
            else {
                @__ctrl = new Pelrobex.IManWebUI.Controls.NumericTextbox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "FieldKeyNumTextBox";

        #line 1 "csvreader.ascx"
            @__ctrl.CssClass = "textfield small";

        #line default
        #line hidden
            @__ctrl.Decimals = 0;

        #line 1 "csvreader.ascx"
            @__ctrl.Minimum = new decimal(new int[] {
                        0,
                        0,
                        0,
                        0});

        #line default
        #line hidden

        #line 1 "csvreader.ascx"
            @__ctrl.Maximum = new decimal(new int[] {
                        99,
                        0,
                        0,
                        0});

        #line default
        #line hidden
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBinding__control76);
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 16132, 238, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Convert.ToInt32 turns the cell's value into the key: "3" gives 3, and a null value gives
        /// 0. Text such as "" or "x" throws FormatException, which is not caught here, so binding
        /// of the grid stops.
        /// </summary>
        public void __DataBinding__control76(object sender, System.EventArgs e) {
            Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl;
            @__ctrl = ((Pelrobex.IManWebUI.Controls.NumericTextbox)(sender));
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated Container;
            Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated)(@__ctrl.BindingContainer));

            #line 1 "csvreader.ascx"
            @__ctrl.Value = System.Convert.ToInt32(this.GetFieldText(Container));

            #line default
            #line hidden
        }
        
        /// <summary>
        /// Trailing whitespace of the key template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control77() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 16370, 50, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Item template of the key column around the numeric textbox.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control74(System.Web.UI.Control @__ctrl) {
            System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control75();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl2;
            @__ctrl2 = this.__BuildControl__control76();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control77();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// Key column descriptor built on the numeric template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control73() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.ItemTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.__BuildControl__control74));
            @__ctrl.Name = "key";
            @__ctrl.MappingName = "key";
            @__ctrl.HeaderText = "Key";
            @__ctrl.Width = 80;
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds all eight column descriptors: four plain columns, then four templated ones. Which
        /// of them are shown, and in what order, comes from VisibleColumns, not from this list.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control53(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptorCollection @__ctrl) {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl1;
            @__ctrl1 = this.__BuildControl__control54();
            @__ctrl.Add(@__ctrl1);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl2;
            @__ctrl2 = this.__BuildControl__control55();
            @__ctrl.Add(@__ctrl2);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl3;
            @__ctrl3 = this.__BuildControl__control56();
            @__ctrl.Add(@__ctrl3);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl4;
            @__ctrl4 = this.__BuildControl__control57();
            @__ctrl.Add(@__ctrl4);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl5;
            @__ctrl5 = this.__BuildControl__control58();
            @__ctrl.Add(@__ctrl5);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl6;
            @__ctrl6 = this.__BuildControl__control63();
            @__ctrl.Add(@__ctrl6);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl7;
            @__ctrl7 = this.__BuildControl__control68();
            @__ctrl.Add(@__ctrl7);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl8;
            @__ctrl8 = this.__BuildControl__control73();
            @__ctrl.Add(@__ctrl8);
        }
        
        /// <summary>
        /// Turns off the grid's own adding, editing and removing of rows, so values change through
        /// the templated controls in each cell. It then fills VisibleColumns and Columns.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control44(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableDescriptor @__ctrl) {

        #line 1 "csvreader.ascx"
            @__ctrl.AllowNew = false;

        #line default
        #line hidden

        #line 1 "csvreader.ascx"
            @__ctrl.AllowEdit = false;

        #line default
        #line hidden

        #line 1 "csvreader.ascx"
            @__ctrl.AllowRemove = false;

        #line default
        #line hidden
            this.__BuildControl__control45(@__ctrl.VisibleColumns);
            this.__BuildControl__control53(@__ctrl.Columns);
        }
        
        /// <summary>
        /// Start Edit bar item. Visible is not set, so it keeps the item's default visibility.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control81() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.Tooltip = "Start Edit";
            return @__ctrl;
        }
        
        /// <summary>
        /// Save Changes bar item, hidden.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control82() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.Tooltip = "Save Changes";

        #line 1 "csvreader.ascx"
            @__ctrl.Visible = false;

        #line default
        #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Cancel Changes bar item, hidden.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control83() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.Tooltip = "Cancel Changes";

        #line 1 "csvreader.ascx"
            @__ctrl.Visible = false;

        #line default
        #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Callback bar item, hidden. Callbacks are also switched off on the grid itself.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control84() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Callback;

        #line 1 "csvreader.ascx"
            @__ctrl.Visible = false;

        #line default
        #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Find bar item, hidden.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control85() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Find;

        #line 1 "csvreader.ascx"
            @__ctrl.Visible = false;

        #line default
        #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Find and Replace bar item, hidden.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control86() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.FindAndReplace;

        #line 1 "csvreader.ascx"
            @__ctrl.Visible = false;

        #line default
        #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Clear Filters is the one item set visible explicitly.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control87() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.ClearFilters;

        #line 1 "csvreader.ascx"
            @__ctrl.Visible = true;

        #line default
        #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds the seven bar items through ArrayList.Add after casting the collection to
        /// ArrayList. A collection not derived from ArrayList would make that cast throw
        /// InvalidCastException. The items appear in the order they are added.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control80(Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItemCollection @__ctrl) {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl1;
            @__ctrl1 = this.__BuildControl__control81();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl1);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl2;
            @__ctrl2 = this.__BuildControl__control82();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl2);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl3;
            @__ctrl3 = this.__BuildControl__control83();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl3);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl4;
            @__ctrl4 = this.__BuildControl__control84();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl4);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl5;
            @__ctrl5 = this.__BuildControl__control85();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl5);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl6;
            @__ctrl6 = this.__BuildControl__control86();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl6);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl7;
            @__ctrl7 = this.__BuildControl__control87();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl7);
        }
        
        /// <summary>
        /// Single pager bar whose buttons use the system control colour. It carries the items
        /// above.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar __BuildControl__control79() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar();

        #line 1 "csvreader.ascx"
            @__ctrl.ButtonBackColor = System.Drawing.SystemColors.Control;

        #line default
        #line hidden
            this.__BuildControl__control80(@__ctrl.BarItems);
            return @__ctrl;
        }
        
        /// <summary>
        /// Puts the pager bar into the grid's ButtonBars.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control78(Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarCollection @__ctrl) {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__ctrl1;
            @__ctrl1 = this.__BuildControl__control79();
            ((System.Collections.ArrayList)(@__ctrl)).Add(@__ctrl1);
        }
        
        /// <summary>
        /// Builds the field mapping grid inside FieldMappingGridUpdatePanel's template, so the
        /// FieldMappingGrid member that the signaler binding reads is set only after that template
        /// runs. The grid uses separate borders, a yellow drag selection, a named auto-format and
        /// no group drop area.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl __BuildControlFieldMappingGrid() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl))));
            }
            else {
                @__ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl();
            }
            this.FieldMappingGrid = @__ctrl;
            @__ctrl.TemplateControl = this;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "FieldMappingGrid";

        #line 1 "csvreader.ascx"
            @__ctrl.BorderCollapse = Syncfusion.Web.UI.WebControls.Grid.Grouping.BorderCollapse.Separate;

        #line default
        #line hidden

        #line 1 "csvreader.ascx"
            @__ctrl.DragSelectionBackColor = System.Drawing.Color.Yellow;

        #line default
        #line hidden

        #line 1 "csvreader.ascx"
            @__ctrl.AutoFormat = "VS 2008";

        #line default
        #line hidden

        #line 1 "csvreader.ascx"
            @__ctrl.DataMember = "DefaultView";

        #line default
        #line hidden

        #line 1 "csvreader.ascx"
            @__ctrl.DataSourceCachingMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode.None;

        #line default
        #line hidden

        #line 1 "csvreader.ascx"
            @__ctrl.ShowGroupDropArea = false;

        #line default
        #line hidden

        #line 1 "csvreader.ascx"
            // With callbacks off, grid actions such as paging raise ordinary postbacks. Inside the
            // update panel these become asynchronous postbacks that redraw
            // FieldMappingGridUpdatePanel, because controls inside a panel act as its triggers.
            @__ctrl.EnableCallbacks = false;

        #line default
        #line hidden

        #line 1 "csvreader.ascx"
            // Shows 15 rows per page: a file with 40 fields pages as 15, 15 and 10, giving 3
            // pages. When there are more than 7 pages, only 7 page-index buttons show at a time.
            @__ctrl.PageSize = 15;

        #line default
        #line hidden

        #line 1 "csvreader.ascx"
            @__ctrl.PageIndexButtonCount = 7;

        #line default
        #line hidden

        #line 1 "csvreader.ascx"
            // Double-clicking a row does not post back.
            @__ctrl.PostBackOnRowDblClick = false;

        #line default
        #line hidden
            this.__BuildControl__control44(@__ctrl.TableDescriptor);
            this.__BuildControl__control78(@__ctrl.ButtonBars);

        #line 1 "csvreader.ascx"
            // Bar item clicks, such as Start Edit or Clear Filters, go to
            // FieldMappingGrid_BarButtonItemClicked. Removing first keeps a single subscription.
            @__ctrl.BarButtonItemClicked -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.FieldMappingGrid_BarButtonItemClicked);

        #line default
        #line hidden

        #line 1 "csvreader.ascx"
            @__ctrl.BarButtonItemClicked += new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.FieldMappingGrid_BarButtonItemClicked);

        #line default
        #line hidden

        #line 1 "csvreader.ascx"
            // Row updates that the grid passes to a data source control go to
            // FieldMappingGrid_DataSourceControlRowUpdating, again subscribed once.
            @__ctrl.DataSourceControlRowUpdating -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(this.FieldMappingGrid_DataSourceControlRowUpdating);

        #line default
        #line hidden

        #line 1 "csvreader.ascx"
            @__ctrl.DataSourceControlRowUpdating += new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(this.FieldMappingGrid_DataSourceControlRowUpdating);

        #line default
        #line hidden
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 10751, 7653, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the fieldMappingGrid wrapper div.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control88() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                            </div>\r\n                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 18404, 62, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// FieldMappingGridUpdatePanel's template: the wrapper div and the grid inside it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control42(System.Web.UI.Control @__ctrl) {
            System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control43();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl2;
            @__ctrl2 = this.__BuildControlFieldMappingGrid();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control88();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// Third trigger naming RefreshPreviewButton.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.AsyncPostBackTrigger __BuildControl__control90() {
            @System.Web.UI.AsyncPostBackTrigger @__ctrl;
            @__ctrl = new System.Web.UI.AsyncPostBackTrigger();
            @__ctrl.ControlID = "RefreshPreviewButton";
            return @__ctrl;
        }
        
        /// <summary>
        /// Lets the transaction drop-down, which lives in TransactionUpdatePanel, redraw this panel
        /// too.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.AsyncPostBackTrigger __BuildControl__control91() {
            @System.Web.UI.AsyncPostBackTrigger @__ctrl;
            @__ctrl = new System.Web.UI.AsyncPostBackTrigger();
            @__ctrl.ControlID = "TransactionIdentifierDropDown";
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds both triggers to the grid panel.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control89(System.Web.UI.UpdatePanelTriggerCollection @__ctrl) {
            System.Web.UI.AsyncPostBackTrigger @__ctrl1;
            @__ctrl1 = this.__BuildControl__control90();
            @__ctrl.Add(@__ctrl1);
            System.Web.UI.AsyncPostBackTrigger @__ctrl2;
            @__ctrl2 = this.__BuildControl__control91();
            @__ctrl.Add(@__ctrl2);
        }
        
        /// <summary>
        /// Conditional panel around the grid. It redraws for postbacks from inside it, from
        /// RefreshPreviewButton or TransactionIdentifierDropDown, or when code calls Update.
        /// FldMapRefreshBtn and AuditRefreshBtn sit in other panels and are not listed, so a click
        /// on them redraws this panel only if code calls Update.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.UpdatePanel __BuildControlFieldMappingGridUpdatePanel() {
            System.Web.UI.UpdatePanel @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new System.Web.UI.UpdatePanel();
            }
            // This is the member whose UniqueID the signaler binding reports.
            this.FieldMappingGridUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.__BuildControl__control42));
            @__ctrl.ID = "FieldMappingGridUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            this.__BuildControl__control89(@__ctrl.Triggers);
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 10524, 8264, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Whitespace before the confirmation dialog.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control92() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                    ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 18788, 22, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Confirmation dialog for deleting fields, with a fixed title and text and IsSaveDialog
        /// set. Both its Cancel and Save events go to DestructiveChangesSaveCallBack_Confirm, so
        /// that single handler must tell the two outcomes apart from what the delegate passes it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private savecallback_savecallbackcontrol_ascx __BuildControlDestructiveChangesSaveCallBack() {
            savecallback_savecallbackcontrol_ascx @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((savecallback_savecallbackcontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(savecallback_savecallbackcontrol_ascx))));
            }
            else {
                @__ctrl = new savecallback_savecallbackcontrol_ascx();
            }
            this.DestructiveChangesSaveCallBack = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "DestructiveChangesSaveCallBack";

        #line 1 "csvreader.ascx"
            @__ctrl.ConfirmationText = "Are you sure you want to delete these fields?";

        #line default
        #line hidden

        #line 1 "csvreader.ascx"
            @__ctrl.ConfirmationTitle = "Changes Detected";

        #line default
        #line hidden

        #line 1 "csvreader.ascx"
            @__ctrl.IsSaveDialog = true;

        #line default
        #line hidden

        #line 1 "csvreader.ascx"
            // Each event is removed and then added, so each keeps a single subscription even
            // though both use the same method.
            @__ctrl.Cancel -= new Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);

        #line default
        #line hidden

        #line 1 "csvreader.ascx"
            @__ctrl.Cancel += new Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);

        #line default
        #line hidden

        #line 1 "csvreader.ascx"
            @__ctrl.Save -= new Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);

        #line default
        #line hidden

        #line 1 "csvreader.ascx"
            @__ctrl.Save += new Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);

        #line default
        #line hidden
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 18810, 340, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the field mapping tab's inputarea and opens its button group.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control93() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 19150, 92, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Opens the left group of the field mapping tab's buttons.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control95() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                            <div class=\"leftbuttongrp\">\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 19371, 91, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Refresh button for the field mapping tab, sharing RefreshPreview_Click with the other
        /// two Refresh buttons. It is not a listed trigger of FieldMappingGridUpdatePanel.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Button __BuildControlFldMapRefreshBtn() {
            System.Web.UI.WebControls.Button @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.Button();
            }
            this.FldMapRefreshBtn = @__ctrl;
            @__ctrl.TemplateControl = this;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "FldMapRefreshBtn";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Text = "Refresh";

        #line 1 "csvreader.ascx"
            @__ctrl.Click -= new System.EventHandler(this.RefreshPreview_Click);

        #line default
        #line hidden
            @__ctrl.Click += new System.EventHandler(this.RefreshPreview_Click);
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 19462, 171, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the left group and opens the middle-right group.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control96() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 19633, 128, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Apply button for the field mapping tab, in group AllControls. Client-side checks of that
        /// group run before the postback, and on the server the group is validated before
        /// SaveChangesButton_Click is raised.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Button __BuildControlFldMapSaveBtn() {
            System.Web.UI.WebControls.Button @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.Button();
            }
            this.FldMapSaveBtn = @__ctrl;
            @__ctrl.TemplateControl = this;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "FldMapSaveBtn";
            @__ctrl.CssClass = "button save";
            @__ctrl.Text = "Apply";
            @__ctrl.ValidationGroup = "AllControls";

        #line 1 "csvreader.ascx"
            @__ctrl.Click -= new System.EventHandler(this.SaveChangesButton_Click);

        #line default
        #line hidden
            @__ctrl.Click += new System.EventHandler(this.SaveChangesButton_Click);
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 19761, 196, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Whitespace between Apply and Close.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control97() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 19957, 36, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Close button for the field mapping tab. Like CloseButton on the setup tab, it has no
        /// server Click handler attached here.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Button __BuildControlFldMapCloseBtn() {
            System.Web.UI.WebControls.Button @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.Button();
            }
            this.FldMapCloseBtn = @__ctrl;
            @__ctrl.TemplateControl = this;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "FldMapCloseBtn";
            @__ctrl.CssClass = "button close";
            @__ctrl.Text = "Close";
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 19993, 135, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the middle-right group.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control98() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                            </div>\r\n                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 20128, 62, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Same three-button layout as the setup tab, with different IDs. An UpdatePanel does not
        /// start a new naming container, so IDs must be unique across all three tabs.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control94(System.Web.UI.Control @__ctrl) {
            System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control95();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.WebControls.Button @__ctrl2;
            @__ctrl2 = this.__BuildControlFldMapRefreshBtn();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control96();
            @__parser.AddParsedSubObject(@__ctrl3);
            System.Web.UI.WebControls.Button @__ctrl4;
            @__ctrl4 = this.__BuildControlFldMapSaveBtn();
            @__parser.AddParsedSubObject(@__ctrl4);
            System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.__BuildControl__control97();
            @__parser.AddParsedSubObject(@__ctrl5);
            System.Web.UI.WebControls.Button @__ctrl6;
            @__ctrl6 = this.__BuildControlFldMapCloseBtn();
            @__parser.AddParsedSubObject(@__ctrl6);
            System.Web.UI.LiteralControl @__ctrl7;
            @__ctrl7 = this.__BuildControl__control98();
            @__parser.AddParsedSubObject(@__ctrl7);
        }
        
        /// <summary>
        /// Conditional with no declared triggers. It redraws only for postbacks from its own
        /// buttons or when code calls Update.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.UpdatePanel __BuildControlFldMapButtonUpdatePanel() {
            System.Web.UI.UpdatePanel @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new System.Web.UI.UpdatePanel();
            }
            this.FldMapButtonUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.__BuildControl__control94));
            @__ctrl.ID = "FldMapButtonUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 19242, 1006, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the field mapping tab and opens auditTab with its contentOuter and inputarea.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control99() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div id=\"auditTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 20248, 232, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Audit child user control, initialised for this page. No binding handler pushes data into
        /// it from this class.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private auditcontrol_ascx __BuildControlAuditControl() {
            auditcontrol_ascx @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((auditcontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(auditcontrol_ascx))));
            }
            else {
                @__ctrl = new auditcontrol_ascx();
            }
            this.AuditControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "AuditControl";
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 20480, 64, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the audit inputarea and opens its button group.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control100() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 20544, 92, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Opens the left group of the audit tab's buttons.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control102() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                            <div class=\"leftbuttongrp\">\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 20758, 91, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Refresh button for the audit tab, also wired to RefreshPreview_Click.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Button __BuildControlAuditRefreshBtn() {
            System.Web.UI.WebControls.Button @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.Button();
            }
            this.AuditRefreshBtn = @__ctrl;
            @__ctrl.TemplateControl = this;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "AuditRefreshBtn";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Text = "Refresh";

        #line 1 "csvreader.ascx"
            @__ctrl.Click -= new System.EventHandler(this.RefreshPreview_Click);

        #line default
        #line hidden
            @__ctrl.Click += new System.EventHandler(this.RefreshPreview_Click);
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 20849, 170, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the left group and opens the middle-right group of the audit tab.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control103() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 21019, 128, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Apply button for the audit tab. It uses SaveChangesButton_Click and group AllControls
        /// again, so Apply validates and saves the same way on all three tabs.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Button __BuildControlAuditSaveBtn() {
            System.Web.UI.WebControls.Button @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.Button();
            }
            this.AuditSaveBtn = @__ctrl;
            @__ctrl.TemplateControl = this;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "AuditSaveBtn";
            @__ctrl.CssClass = "button save";
            @__ctrl.Text = "Apply";
            @__ctrl.ValidationGroup = "AllControls";

        #line 1 "csvreader.ascx"
            @__ctrl.Click -= new System.EventHandler(this.SaveChangesButton_Click);

        #line default
        #line hidden
            @__ctrl.Click += new System.EventHandler(this.SaveChangesButton_Click);
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 21147, 195, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Whitespace between the audit Apply and Close buttons.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control104() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 21342, 36, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Close button for the audit tab, with no server Click handler attached here.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Button __BuildControlAuditCloseBtn() {
            System.Web.UI.WebControls.Button @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.Button();
            }
            this.AuditCloseBtn = @__ctrl;
            @__ctrl.TemplateControl = this;

        #line 1 "csvreader.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);

        #line default
        #line hidden
            @__ctrl.ID = "AuditCloseBtn";
            @__ctrl.CssClass = "button close";
            @__ctrl.Text = "Close";
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 21378, 134, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the audit tab's middle-right group.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control105() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                            </div>\r\n                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 21512, 62, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Audit tab button layout, following the same pattern as the other two tabs.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control101(System.Web.UI.Control @__ctrl) {
            System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control102();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.WebControls.Button @__ctrl2;
            @__ctrl2 = this.__BuildControlAuditRefreshBtn();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control103();
            @__parser.AddParsedSubObject(@__ctrl3);
            System.Web.UI.WebControls.Button @__ctrl4;
            @__ctrl4 = this.__BuildControlAuditSaveBtn();
            @__parser.AddParsedSubObject(@__ctrl4);
            System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.__BuildControl__control104();
            @__parser.AddParsedSubObject(@__ctrl5);
            System.Web.UI.WebControls.Button @__ctrl6;
            @__ctrl6 = this.__BuildControlAuditCloseBtn();
            @__parser.AddParsedSubObject(@__ctrl6);
            System.Web.UI.LiteralControl @__ctrl7;
            @__ctrl7 = this.__BuildControl__control105();
            @__parser.AddParsedSubObject(@__ctrl7);
        }
        
        /// <summary>
        /// Conditional with no declared triggers, like the field mapping button panel.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.UpdatePanel __BuildControlAuditUpdatePanel() {
            System.Web.UI.UpdatePanel @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new System.Web.UI.UpdatePanel();
            }
            this.AuditUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.__BuildControl__control101));
            @__ctrl.ID = "AuditUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 20636, 996, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the audit button group, contentOuter, auditTab and the tab content div. It then
        /// opens a second content div for the preview grid outside all three tabs, so the preview
        /// is not hidden along with them.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control106() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n    </div>\r\n    <div class=\"content\">\r\n        ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 21632, 109, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Preview grid child user control. No data-binding handler or trigger is set on it in this
        /// builder.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private previewgrid_previewgridcontrol_ascx __BuildControlPreviewGridControl() {
            previewgrid_previewgridcontrol_ascx @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((previewgrid_previewgridcontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(previewgrid_previewgridcontrol_ascx))));
            }
            else {
                @__ctrl = new previewgrid_previewgridcontrol_ascx();
            }
            this.PreviewGridControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "PreviewGridControl";
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 21741, 64, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the preview content div and formlayout, then opens the div that holds the error
        /// report.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control107() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n    </div>\r\n</div>\r\n<div>\r\n    ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 21805, 33, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Second instance of the same control type as DestructiveChangesSaveCallBack, stored as
        /// ErrorReport with ClientObjectID errorReport. Unlike the first, it gets no confirmation
        /// text and no Save or Cancel handlers.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private savecallback_savecallbackcontrol_ascx __BuildControlErrorReport() {
            savecallback_savecallbackcontrol_ascx @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((savecallback_savecallbackcontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(savecallback_savecallbackcontrol_ascx))));
            }
            else {
                @__ctrl = new savecallback_savecallbackcontrol_ascx();
            }
            this.ErrorReport = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "ErrorReport";

        #line 1 "csvreader.ascx"
            @__ctrl.ClientObjectID = "errorReport";

        #line default
        #line hidden
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 21838, 80, false });
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the error report div, which balances every div opened since
        /// __BuildControl__control2.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control108() {
            @System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n</div>\r\n");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 21918, 10, true });
            return @__ctrl;

        }
        
        /// <summary>
        /// Adds the 44 top-level children in document order, alternating controls and literal
        /// markup, through IParserAccessor.AddParsedSubObject. Order matters twice: it is render
        /// order, and the literals form valid HTML only when each control sits between the literal
        /// that opens its container and the one that closes it. Controls inside the UpdatePanel
        /// templates are created later, when each panel instantiates its template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControlTree(csvreader_ascx @__ctrl) {
            // The signaler comes first, ahead of any markup, so it renders outside the formlayout
            // div.
            Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__ctrl1;
            @__ctrl1 = this.__BuildControlTranformModelSignaler();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.LiteralControl @__ctrl2;
            @__ctrl2 = this.__BuildControl__control2();
            @__parser.AddParsedSubObject(@__ctrl2);
            transformidcontrol_ascx @__ctrl3;
            @__ctrl3 = this.__BuildControlTransformIdControl();
            @__parser.AddParsedSubObject(@__ctrl3);
            System.Web.UI.LiteralControl @__ctrl4;
            @__ctrl4 = this.__BuildControl__control3();
            @__parser.AddParsedSubObject(@__ctrl4);
            descriptioncontrol_ascx @__ctrl5;
            @__ctrl5 = this.__BuildControlDescriptionControl();
            @__parser.AddParsedSubObject(@__ctrl5);
            System.Web.UI.LiteralControl @__ctrl6;
            @__ctrl6 = this.__BuildControl__control4();
            @__parser.AddParsedSubObject(@__ctrl6);
            transformpriority_ascx @__ctrl7;
            @__ctrl7 = this.__BuildControlTransformPriorityControl();
            @__parser.AddParsedSubObject(@__ctrl7);
            System.Web.UI.LiteralControl @__ctrl8;
            @__ctrl8 = this.__BuildControl__control5();
            @__parser.AddParsedSubObject(@__ctrl8);
            iocontrollercoordinator_ascx @__ctrl9;
            @__ctrl9 = this.__BuildControlIOControllerCoordinator();
            @__parser.AddParsedSubObject(@__ctrl9);
            System.Web.UI.LiteralControl @__ctrl10;
            @__ctrl10 = this.__BuildControl__control6();
            @__parser.AddParsedSubObject(@__ctrl10);
            System.Web.UI.WebControls.TextBox @__ctrl11;
            @__ctrl11 = this.__BuildControlTextFieldDelimiter();
            @__parser.AddParsedSubObject(@__ctrl11);
            System.Web.UI.LiteralControl @__ctrl12;
            @__ctrl12 = this.__BuildControl__control7();
            @__parser.AddParsedSubObject(@__ctrl12);
            System.Web.UI.WebControls.RequiredFieldValidator @__ctrl13;
            @__ctrl13 = this.__BuildControlTextFieldDelimiterFldValidator();
            @__parser.AddParsedSubObject(@__ctrl13);
            System.Web.UI.LiteralControl @__ctrl14;
            @__ctrl14 = this.__BuildControl__control8();
            @__parser.AddParsedSubObject(@__ctrl14);
            Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl15;
            @__ctrl15 = this.__BuildControlFieldHeaderTextBox();
            @__parser.AddParsedSubObject(@__ctrl15);
            System.Web.UI.LiteralControl @__ctrl16;
            @__ctrl16 = this.__BuildControl__control9();
            @__parser.AddParsedSubObject(@__ctrl16);
            Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl17;
            @__ctrl17 = this.__BuildControlFooterTextBox();
            @__parser.AddParsedSubObject(@__ctrl17);
            System.Web.UI.LiteralControl @__ctrl18;
            @__ctrl18 = this.__BuildControl__control10();
            @__parser.AddParsedSubObject(@__ctrl18);
            System.Web.UI.WebControls.CheckBox @__ctrl19;
            @__ctrl19 = this.__BuildControlRaggedRightChkBox();
            @__parser.AddParsedSubObject(@__ctrl19);
            System.Web.UI.LiteralControl @__ctrl20;
            @__ctrl20 = this.__BuildControl__control11();
            @__parser.AddParsedSubObject(@__ctrl20);
            System.Web.UI.WebControls.DropDownList @__ctrl21;
            @__ctrl21 = this.__BuildControlMappingStyleDropDown();
            @__parser.AddParsedSubObject(@__ctrl21);
            System.Web.UI.LiteralControl @__ctrl22;
            @__ctrl22 = this.__BuildControl__control12();
            @__parser.AddParsedSubObject(@__ctrl22);
            System.Web.UI.WebControls.DropDownList @__ctrl23;
            @__ctrl23 = this.__BuildControlHeirarchicalTypeDropDown();
            @__parser.AddParsedSubObject(@__ctrl23);
            System.Web.UI.LiteralControl @__ctrl24;
            @__ctrl24 = this.__BuildControl__control13();
            @__parser.AddParsedSubObject(@__ctrl24);
            // UpdatePanel2 lands inside ExpandableBody, after the hierarchy type drop-down.
            System.Web.UI.UpdatePanel @__ctrl25;
            @__ctrl25 = this.__BuildControlUpdatePanel2();
            @__parser.AddParsedSubObject(@__ctrl25);
            System.Web.UI.LiteralControl @__ctrl26;
            @__ctrl26 = this.__BuildControl__control20();
            @__parser.AddParsedSubObject(@__ctrl26);
            System.Web.UI.UpdatePanel @__ctrl27;
            @__ctrl27 = this.__BuildControlButtonUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl27);
            System.Web.UI.LiteralControl @__ctrl28;
            @__ctrl28 = this.__BuildControl__control26();
            @__parser.AddParsedSubObject(@__ctrl28);
            // TransactionUpdatePanel is the first control in the field mapping tab.
            System.Web.UI.UpdatePanel @__ctrl29;
            @__ctrl29 = this.__BuildControlTransactionUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl29);
            System.Web.UI.LiteralControl @__ctrl30;
            @__ctrl30 = this.__BuildControl__control41();
            @__parser.AddParsedSubObject(@__ctrl30);
            System.Web.UI.UpdatePanel @__ctrl31;
            @__ctrl31 = this.__BuildControlFieldMappingGridUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl31);
            System.Web.UI.LiteralControl @__ctrl32;
            @__ctrl32 = this.__BuildControl__control92();
            @__parser.AddParsedSubObject(@__ctrl32);
            // The confirmation dialog sits in the field mapping tab's inputarea, after the grid
            // panel.
            savecallback_savecallbackcontrol_ascx @__ctrl33;
            @__ctrl33 = this.__BuildControlDestructiveChangesSaveCallBack();
            @__parser.AddParsedSubObject(@__ctrl33);
            System.Web.UI.LiteralControl @__ctrl34;
            @__ctrl34 = this.__BuildControl__control93();
            @__parser.AddParsedSubObject(@__ctrl34);
            System.Web.UI.UpdatePanel @__ctrl35;
            @__ctrl35 = this.__BuildControlFldMapButtonUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl35);
            System.Web.UI.LiteralControl @__ctrl36;
            @__ctrl36 = this.__BuildControl__control99();
            @__parser.AddParsedSubObject(@__ctrl36);
            auditcontrol_ascx @__ctrl37;
            @__ctrl37 = this.__BuildControlAuditControl();
            @__parser.AddParsedSubObject(@__ctrl37);
            System.Web.UI.LiteralControl @__ctrl38;
            @__ctrl38 = this.__BuildControl__control100();
            @__parser.AddParsedSubObject(@__ctrl38);
            System.Web.UI.UpdatePanel @__ctrl39;
            @__ctrl39 = this.__BuildControlAuditUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl39);
            System.Web.UI.LiteralControl @__ctrl40;
            @__ctrl40 = this.__BuildControl__control106();
            @__parser.AddParsedSubObject(@__ctrl40);
            // The preview grid is added after the tab markup has closed, inside the second content
            // div.
            previewgrid_previewgridcontrol_ascx @__ctrl41;
            @__ctrl41 = this.__BuildControlPreviewGridControl();
            @__parser.AddParsedSubObject(@__ctrl41);
            System.Web.UI.LiteralControl @__ctrl42;
            @__ctrl42 = this.__BuildControl__control107();
            @__parser.AddParsedSubObject(@__ctrl42);
            savecallback_savecallbackcontrol_ascx @__ctrl43;
            @__ctrl43 = this.__BuildControlErrorReport();
            @__parser.AddParsedSubObject(@__ctrl43);
            System.Web.UI.LiteralControl @__ctrl44;
            @__ctrl44 = this.__BuildControl__control108();
            @__parser.AddParsedSubObject(@__ctrl44);
        }
        
        /// <summary>
        /// The base implementation runs first. Then the string resource, filled by the constructor
        /// that has already run, is attached at offset 0. Only then is the control tree built.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(csvreader_ascx.__stringResource, 0);
            this.__BuildControlTree(this);
        }
    }
}
#pragma warning restore 1591
