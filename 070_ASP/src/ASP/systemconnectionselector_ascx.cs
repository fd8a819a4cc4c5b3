/*
 * Builds the control tree for a user control that offers a system-type drop-down, a version list
 * and a version comment label, all inside an UpdatePanel in conditional mode. FrameworkInitialize
 * first attaches the shared string resource and then builds the tree. That tree holds the panel
 * and a trailing newline; the panel's content template creates the field controls only when the
 * panel instantiates it. Text between the fields comes from the base class's OpenFormatting,
 * MiddleFormatting and CloseFormatting, which are evaluated at data-binding time, when the
 * drop-down also takes its items from SystemTypes. Each built control is passed to an optional
 * tracing helper, and that call does nothing when the helper type cannot be loaded.
 */
namespace ASP {
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using Pelrobex.IManWebUI.Controls;
    
    
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class systemconnectionselector_ascx : Pelrobex.IManWebUI.SystemConnectionSelector {
        
        /// <summary>
        /// Static flag, shared by all instances, that makes the constructor read the string
        /// resource only on the first construction. Later instances reuse the stored resource.
        /// </summary>
        private static bool @__initialized;

        /// <summary>
        /// Holds the resource read by the first constructor. FrameworkInitialize hands it to
        /// SetStringResourcePointer, and the constructor always fills it before any instance method
        /// can run.
        /// </summary>
        private static object @__stringResource;

        /// <summary>
        /// Resolved once, when the type initializes. It stays null when the tracing type or its
        /// SetTraceData method cannot be found, and then every trace call becomes a no-op.
        /// </summary>
        private static System.Reflection.MethodInfo @__PageInspector_SetTraceDataMethod = @__PageInspector_LoadHelper("SetTraceData");

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public systemconnectionselector_ascx() {
            // Sets the app-relative path that this control uses when the runtime resolves "~/" and
            // relative URLs.
            this.AppRelativeVirtualPath = "~/SystemConnectionSelector.ascx";
            if ((global::ASP.systemconnectionselector_ascx.@__initialized == false)) {
                // Runs only when the static flag is still false. Afterwards the flag is set, so
                // later constructions skip the read.
                global::ASP.systemconnectionselector_ascx.@__stringResource = this.ReadStringResource();
                global::ASP.systemconnectionselector_ascx.@__initialized = true;
            }
        }
        
        /// <summary>
        /// Direct cast of the context's profile. A non-null profile of another type throws
        /// InvalidCastException.
        /// </summary>
        protected ProfileCommon Profile {
            get {
                return ((ProfileCommon)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Direct cast of the running application instance to global_asax. Any other non-null type
        /// throws InvalidCastException.
        /// </summary>
        protected global_asax ApplicationInstance {
            get {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Builds the literal around the "System Type" caption. DataBoundLiteralControl(3, 2)
        /// interleaves three static strings with two bound ones: static0, bound0, static1, bound1,
        /// static2. The output is therefore newline, OpenFormatting(), the caption span,
        /// MiddleFormatting(), newline.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.DataBoundLiteralControl @__BuildControl__control3() {
            System.Web.UI.DataBoundLiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.DataBoundLiteralControl(3, 2);
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            @__ctrl.SetStaticString(0, "\r\n        ");
            @__ctrl.SetStaticString(1, "\r\n        <span class=\"inputname\">System Type</span>\r\n        ");
            @__ctrl.SetStaticString(2, "\r\n        ");
            // The bound slots stay empty until DataBind runs on this control or an ancestor. Only
            // then does the handler fill them.
            @__ctrl.DataBinding += new System.EventHandler(@__DataBind__control3);
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    365,
                    119,
                    false};
            // The helper gets the control, a null entry, two integers and false. A missing helper
            // makes this call do nothing.
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills bound slot 0 with OpenFormatting() and slot 1 with MiddleFormatting(), each
        /// converted to a string with the current culture. The formatting methods are called again
        /// on every data-binding pass.
        /// </summary>
        public void @__DataBind__control3(object sender, System.EventArgs e) {
            System.Web.UI.DataBoundLiteralControl @__ctrl;
            @__ctrl = ((System.Web.UI.DataBoundLiteralControl)(sender));
            System.Web.UI.Control Container;
            Container = ((System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.SetDataBoundString(0, System.Convert.ToString(this.OpenFormatting(), System.Globalization.CultureInfo.CurrentCulture));
            @__ctrl.SetDataBoundString(1, System.Convert.ToString(this.MiddleFormatting(), System.Globalization.CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// Looks up the tracing type by its assembly-qualified name. When the type is not found,
        /// Type.GetType returns null instead of throwing, and this method then returns null.
        /// GetMethod also returns null when no public method has the given name.
        /// </summary>
        private static System.Reflection.MethodInfo @__PageInspector_LoadHelper(string @helperName) {
            System.Type t = System.Type.GetType(@"Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
            if ((t != null)) {
                return t.GetMethod(@helperName);
            }
            return null;
        }

        /// <summary>
        /// Invokes the resolved method as a static method, with a null target, passing the array as
        /// its argument list.
        /// </summary>
        private void @__PageInspector_SetTraceData(object[] @parameters) {
            if ((global::ASP.systemconnectionselector_ascx.@__PageInspector_SetTraceDataMethod != null)) {
                global::ASP.systemconnectionselector_ascx.@__PageInspector_SetTraceDataMethod.Invoke(null, @parameters);
            }
        }
        
        /// <summary>
        /// Creates the system-type drop-down. It uses WebObjectActivator when one is registered, so
        /// a dependency-injection provider can supply the instance, and otherwise calls the
        /// constructor directly.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.DropDownList @__BuildControlSystemTypeDD() {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.DropDownList)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.DropDownList();
            }
            // Stores the control in the inherited SystemTypeDD field before configuring it, so
            // base-class code sees the same instance.
            this.SystemTypeDD = @__ctrl;
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            // The theme skin is applied before the explicit properties below, so the CssClass set
            // here overrides any skin value.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "SystemTypeDD";
            // Each item from SystemTypes() shows its PrettifiedName as text and posts its
            // ShortenedAssemblyName as the value.
            @__ctrl.DataTextField = "PrettifiedName";
            @__ctrl.DataValueField = "ShortenedAssemblyName";
            @__ctrl.CssClass = "fieldselect large";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingSystemTypeDD);
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    494,
                    199,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Assigns the data source inside the DataBinding event, so SystemTypes() is called only
        /// when this drop-down is bound. The list builds its items from this source after the event
        /// has run.
        /// </summary>
        public void @__DataBindingSystemTypeDD(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = ((System.Web.UI.WebControls.DropDownList)(sender));
            System.Web.UI.Control Container;
            Container = ((System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.DataSource = this.SystemTypes();
        }
        
        /// <summary>
        /// DataBoundLiteralControl(4, 3) renders newline, CloseFormatting(), newline,
        /// OpenFormatting(), the "Version" caption span, MiddleFormatting(), newline. This closes
        /// the system-type group and opens the version group.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.DataBoundLiteralControl @__BuildControl__control4() {
            System.Web.UI.DataBoundLiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.DataBoundLiteralControl(4, 3);
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            @__ctrl.SetStaticString(0, "\r\n        ");
            @__ctrl.SetStaticString(1, "\r\n        ");
            @__ctrl.SetStaticString(2, "\r\n        <span class=\"inputname\">Version</span>\r\n        ");
            @__ctrl.SetStaticString(3, "\r\n        ");
            @__ctrl.DataBinding += new System.EventHandler(@__DataBind__control4);
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    693,
                    147,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        public void @__DataBind__control4(object sender, System.EventArgs e) {
            System.Web.UI.DataBoundLiteralControl @__ctrl;
            @__ctrl = ((System.Web.UI.DataBoundLiteralControl)(sender));
            System.Web.UI.Control Container;
            Container = ((System.Web.UI.Control)(@__ctrl.BindingContainer));
            // Slot order matters: close comes first, then open, then middle, matching the caption
            // placement in the static strings.
            @__ctrl.SetDataBoundString(0, System.Convert.ToString(this.CloseFormatting(), System.Globalization.CultureInfo.CurrentCulture));
            @__ctrl.SetDataBoundString(1, System.Convert.ToString(this.OpenFormatting(), System.Globalization.CultureInfo.CurrentCulture));
            @__ctrl.SetDataBoundString(2, System.Convert.ToString(this.MiddleFormatting(), System.Globalization.CultureInfo.CurrentCulture));
        }
        
        /// <summary>
        /// Creates the version list the same way as the drop-down and stores it in the inherited
        /// VersionListBox field.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Pelrobex.IManWebUI.Controls.DynamicListBox @__BuildControlVersionListBox() {
            Pelrobex.IManWebUI.Controls.DynamicListBox @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((Pelrobex.IManWebUI.Controls.DynamicListBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(Pelrobex.IManWebUI.Controls.DynamicListBox))));
            }
            else {
                @__ctrl = new Pelrobex.IManWebUI.Controls.DynamicListBox();
            }
            this.VersionListBox = @__ctrl;
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            // A single visible row. No data-binding handler is attached here.
            @__ctrl.Rows = 1;
            @__ctrl.ID = "VersionListBox";
            @__ctrl.CssClass = "fieldselect large";
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    850,
                    95,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Same four-static, three-bound layout as the version literal, with the "Version Comment"
        /// caption instead. It closes the version group and opens the comment group.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.DataBoundLiteralControl @__BuildControl__control5() {
            System.Web.UI.DataBoundLiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.DataBoundLiteralControl(4, 3);
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            @__ctrl.SetStaticString(0, "\r\n        ");
            @__ctrl.SetStaticString(1, "\r\n        ");
            @__ctrl.SetStaticString(2, "\r\n        <span class=\"inputname\">Version Comment</span>\r\n        ");
            @__ctrl.SetStaticString(3, "\r\n        ");
            @__ctrl.DataBinding += new System.EventHandler(@__DataBind__control5);
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    945,
                    155,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        public void @__DataBind__control5(object sender, System.EventArgs e) {
            System.Web.UI.DataBoundLiteralControl @__ctrl;
            @__ctrl = ((System.Web.UI.DataBoundLiteralControl)(sender));
            System.Web.UI.Control Container;
            Container = ((System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.SetDataBoundString(0, System.Convert.ToString(this.CloseFormatting(), System.Globalization.CultureInfo.CurrentCulture));
            @__ctrl.SetDataBoundString(1, System.Convert.ToString(this.OpenFormatting(), System.Globalization.CultureInfo.CurrentCulture));
            @__ctrl.SetDataBoundString(2, System.Convert.ToString(this.MiddleFormatting(), System.Globalization.CultureInfo.CurrentCulture));
        }
        
        /// <summary>
        /// Creates the comment label and stores it in the inherited field. Its text is not set
        /// here, so it renders empty until something assigns it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.Label @__BuildControlSystemConnectorVersionCommentLabel() {
            System.Web.UI.WebControls.Label @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.Label)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.Label();
            }
            this.SystemConnectorVersionCommentLabel = @__ctrl;
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "SystemConnectorVersionCommentLabel";
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    1110,
                    68,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// DataBoundLiteralControl(2, 1) renders newline, CloseFormatting(), then blank lines. This
        /// closes the last field group.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.DataBoundLiteralControl @__BuildControl__control6() {
            System.Web.UI.DataBoundLiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.DataBoundLiteralControl(2, 1);
            @__ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            @__ctrl.SetStaticString(0, "\r\n        ");
            @__ctrl.SetStaticString(1, "\r\n\r\n    ");
            @__ctrl.DataBinding += new System.EventHandler(@__DataBind__control6);
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    1178,
                    33,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        public void @__DataBind__control6(object sender, System.EventArgs e) {
            System.Web.UI.DataBoundLiteralControl @__ctrl;
            @__ctrl = ((System.Web.UI.DataBoundLiteralControl)(sender));
            System.Web.UI.Control Container;
            Container = ((System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.SetDataBoundString(0, System.Convert.ToString(this.CloseFormatting(), System.Globalization.CultureInfo.CurrentCulture));
        }
        
        /// <summary>
        /// Template build method that adds the seven children to the container in render order. It
        /// runs only when the UpdatePanel instantiates its content template, so SystemTypeDD,
        /// VersionListBox and the label field are null before that happens.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control2(System.Web.UI.Control @__ctrl) {
            System.Web.UI.DataBoundLiteralControl @__ctrl4;
            @__ctrl4 = this.@__BuildControl__control3();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl4);
            System.Web.UI.WebControls.DropDownList @__ctrl5;
            @__ctrl5 = this.@__BuildControlSystemTypeDD();
            @__parser.AddParsedSubObject(@__ctrl5);
            System.Web.UI.DataBoundLiteralControl @__ctrl6;
            @__ctrl6 = this.@__BuildControl__control4();
            @__parser.AddParsedSubObject(@__ctrl6);
            Pelrobex.IManWebUI.Controls.DynamicListBox @__ctrl7;
            @__ctrl7 = this.@__BuildControlVersionListBox();
            @__parser.AddParsedSubObject(@__ctrl7);
            System.Web.UI.DataBoundLiteralControl @__ctrl8;
            @__ctrl8 = this.@__BuildControl__control5();
            @__parser.AddParsedSubObject(@__ctrl8);
            System.Web.UI.WebControls.Label @__ctrl9;
            @__ctrl9 = this.@__BuildControlSystemConnectorVersionCommentLabel();
            @__parser.AddParsedSubObject(@__ctrl9);
            System.Web.UI.DataBoundLiteralControl @__ctrl10;
            @__ctrl10 = this.@__BuildControl__control6();
            @__parser.AddParsedSubObject(@__ctrl10);
        }
        
        /// <summary>
        /// Creates the panel and stores it in the inherited UpdatePanel field.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.UpdatePanel @__BuildControlUpdatePanel() {
            System.Web.UI.UpdatePanel @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new System.Web.UI.UpdatePanel();
            }
            this.UpdatePanel = @__ctrl;
            // Wraps the template method in a CompiledTemplateBuilder, which calls it with the
            // panel's content container.
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control2));
            @__ctrl.ID = "UpdatePanel";
            // Conditional mode re-renders this panel on a partial postback only when its own
            // triggers, its child controls (ChildrenAsTriggers defaults to true) or an explicit
            // Update() call cause it.
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    268,
                    989,
                    false};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// The trailing newline that follows the panel. Unlike the other controls, its trace call
        /// passes true as the last argument.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.LiteralControl @__BuildControl__control7() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n");
            object[] @__parameters = new object[] {
                    @__ctrl,
                    null,
                    1257,
                    2,
                    true};
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds the panel and then the newline literal to this control, in that order.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.systemconnectionselector_ascx @__ctrl) {
            System.Web.UI.UpdatePanel @__ctrl11;
            @__ctrl11 = this.@__BuildControlUpdatePanel();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl11);
            System.Web.UI.LiteralControl @__ctrl12;
            @__ctrl12 = this.@__BuildControl__control7();
            @__parser.AddParsedSubObject(@__ctrl12);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // The shared string resource is attached at offset 0 before the tree is built.
            this.SetStringResourcePointer(global::ASP.systemconnectionselector_ascx.@__stringResource, 0);
            this.@__BuildControlTree(this);
        }
    }
}
