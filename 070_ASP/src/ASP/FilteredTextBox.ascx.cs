/*
 * Builds a single filtered text box and stores it in the inherited TextBox field.
 * FrameworkInitialize creates the box through the tree builder, which applies the skin and a CSS
 * class and then appends the box as the only child. The box's text and maximum length are filled
 * in only during data binding, from the base class's GetText and GetMaxLength. Each created
 * control is also handed to an optional tracing helper, found once by reflection.
 */
namespace ASP {
    using Pelrobex.JobDefinition;
    using Pelrobex.IManWebUI;
    using System.Reflection;
    using System;
    using System.Globalization;
    using Pelrobex.Resources;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    
    
    #line 2 "..\..\FilteredTextBox.ascx"
    /// <summary>
    /// The base class provides the TextBox field and the GetText and GetMaxLength members used when
    /// binding.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class filteredtextbox_ascx : Pelrobex.IManWebUI.FilteredTextBox {
        
        private static bool @__initialized;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public filteredtextbox_ascx() {
            // Sets the application-relative path of this control's markup, which the control uses
            // to resolve its own relative URLs.
            this.AppRelativeVirtualPath = "~/FilteredTextBox.ascx";
            if ((global::ASP.filteredtextbox_ascx.@__initialized == false)) {
                global::ASP.filteredtextbox_ascx.@__initialized = true;
            }
        }
        
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControlTextBox() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            // A registered activator supplies the TextBox, and it must return that type. Otherwise
            // the box is constructed directly.
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            // Assigned before configuration, so the base class sees the same instance that ends up
            // in the tree.
            this.TextBox = @__ctrl;
            // The skin goes first so that the CSS class set next overrides any skinned class.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TextBox";

#line 2 "..\..\FilteredTextBox.ascx"
            @__ctrl.CssClass = "textfield filtertb";

#line default
#line hidden
            // Without this subscription, DataBind would never fill Text or MaxLength.
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingTextBox);

#line 2 "..\..\FilteredTextBox.ascx"
            __PageInspector_SetTraceData(@__ctrl, 151, 145, false);

#line default
#line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Runs only when DataBind reaches this box. Before that, Text is empty or holds posted
        /// input, and MaxLength keeps its default.
        /// </summary>
        public void @__DataBindingTextBox(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox @__ctrl1;
            @__ctrl1 = ((global::System.Web.UI.WebControls.TextBox)(sender));
            System.Web.UI.Control BindingContainer = ((System.Web.UI.Control)(@__ctrl1.BindingContainer));
            
            #line 4 "..\..\FilteredTextBox.ascx"
            // Text is written before MaxLength. The limit is rendered for the browser and does not
            // shorten the text assigned here.
            @__ctrl1.Text = System.Convert.ToString(this.GetText(), System.Globalization.CultureInfo.CurrentCulture);

#line default
#line hidden
            
            #line 4 "..\..\FilteredTextBox.ascx"
            // Whatever integer GetMaxLength returns becomes the limit. A value of 0 means the box
            // has no length limit.
            @__ctrl1.MaxLength = this.GetMaxLength();

#line default
#line hidden
        }
        
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            System.Type helper;
            // avoid failing with an exception if the helper type cannot be found, e.g. if an old version of the helper library is referenced
            helper = Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, " +
                "Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, " +
                "PublicKeyToken=b03f5f7f11d50a3a", false);
            // A null helper type leads to a null method, and then every trace call does nothing.
            if ((helper != null)) {
                return helper.GetMethod(helperName);
            }
            return null;
        }
        
        private void __PageInspector_SetTraceData(object HtmlTag, int position, int length, bool dependsOnViewState) {
            if ((__PageInspector_SetTraceDataMethod != null)) {
                object[] parameters = new object[5];
                parameters[0] = HtmlTag;
                parameters[2] = position;
                parameters[3] = length;
                parameters[4] = dependsOnViewState;
                // Delegates to the array overload, which performs the reflective static call.
                this.__PageInspector_SetTraceData(parameters);
            }
        }
        
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((__PageInspector_SetTraceDataMethod != null)) {
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.filteredtextbox_ascx @__ctrl) {

#line 2 "..\..\FilteredTextBox.ascx"
#line default
#line hidden
            global::System.Web.UI.WebControls.TextBox @__ctrl1;
            @__ctrl1 = this.@__BuildControlTextBox();

#line 2 "..\..\FilteredTextBox.ascx"
#line default
#line hidden
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));

#line 2 "..\..\FilteredTextBox.ascx"
            // The box is the control's only child, so it renders with no surrounding markup.
            @__parser.AddParsedSubObject(@__ctrl1);

#line default
#line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // The base initialisation runs before the tree is built, so TextBox is set before any
            // later page event.
            this.@__BuildControlTree(this);
        }
        
        /// <summary>
        /// Evaluated once per application domain, the first time the type is used.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
    }
}
