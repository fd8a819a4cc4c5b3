/*
 * Builds the child controls of a description editor: a collapsible block made of a header with an
 * image and a "Description" label, and a body holding a multi-line text box. FrameworkInitialize
 * runs one tree builder, which calls a builder for each piece in markup order and appends its
 * result, so the order of those calls is the order of the rendered HTML. The text box is stored in
 * the inherited DescriptionTextBox field. It gets its text from TransFormDescription only when
 * data binding reaches it. Each builder also passes its control to an optional tracing helper,
 * which is looked up once through reflection and skipped when absent.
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
    
    
    #line 2 "..\..\DescriptionControl.ascx"
    /// <summary>
    /// The base class supplies the DescriptionTextBox field and the TransFormDescription value that
    /// the members below fill and read.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class descriptioncontrol_ascx : Pelrobex.IManWebUI.DescriptionControl {
        
        /// <summary>
        /// The flag is static, so it is shared by every instance in the application domain. It
        /// flips to true on the first construction and stays true.
        /// </summary>
        private static bool @__initialized;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public descriptioncontrol_ascx() {
            // Records the application-relative path of this control's markup. URLs that the
            // control itself resolves are based on this path, but raw HTML in the literals below
            // is resolved by the browser against the page URL.
            this.AppRelativeVirtualPath = "~/DescriptionControl.ascx";
            if ((global::ASP.descriptioncontrol_ascx.@__initialized == false)) {
                global::ASP.descriptioncontrol_ascx.@__initialized = true;
            }
        }
        
        /// <summary>
        /// The cast throws if the context holds a profile of another type. It needs a live request,
        /// because it reads this.Context.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// The cast fails unless the running application object is the site's global_asax type.
        /// </summary>
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control2() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // Opens the paragraph and the header div. The image path is relative, so the browser
            // resolves it against the requesting page's URL. A change of page folder can break it.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n<p>\r\n    <div class=\"ExpandableHeader\">\r\n        <img src=\"images/plus.svg\" alt=\"plus\" />");

#line 1 "..\..\DescriptionControl.ascx"
            // The trace call is a no-op when the helper method was not found, so rendering never
            // depends on it.
            __PageInspector_SetTraceData(@__ctrl, 155, 91, true);

#line default
#line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Passing false to Type.GetType makes a missing type return null instead of throwing. The
        /// method then returns null, as does GetMethod when no public method has that name.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            System.Type helper;
            // avoid failing with an exception if the helper type cannot be found, e.g. if an old version of the helper library is referenced
            helper = Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, " +
                "Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, " +
                "PublicKeyToken=b03f5f7f11d50a3a", false);
            if ((helper != null)) {
                return helper.GetMethod(helperName);
            }
            return null;
        }
        
        /// <summary>
        /// Packs the arguments into the object array that the reflective call expects. It builds
        /// nothing when the helper is unavailable.
        /// </summary>
        private void __PageInspector_SetTraceData(object HtmlTag, int position, int length, bool dependsOnViewState) {
            if ((__PageInspector_SetTraceDataMethod != null)) {
                object[] parameters = new object[5];
                parameters[0] = HtmlTag;
                parameters[2] = position;
                parameters[3] = length;
                parameters[4] = dependsOnViewState;
                this.__PageInspector_SetTraceData(parameters);
            }
        }
        
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((__PageInspector_SetTraceDataMethod != null)) {
                // A null target means the helper is invoked as a static method.
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Label @__BuildControl__control3() {
            global::System.Web.UI.WebControls.Label @__ctrl;
            // When a web object activator is registered, it supplies the Label, so
            // dependency-injection setups can substitute the instance. The cast then requires that
            // it return a Label. Without an activator, a plain Label is created.
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            // The theme skin is applied before the explicit properties below, so values set in
            // code here override any skin settings for the same properties.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            
            #line 5 "..\..\DescriptionControl.ascx"
            // This text is fixed here and does not come from data binding.
            @__ctrl.Text = "Description";

#line default
#line hidden
#line 5 "..\..\DescriptionControl.ascx"
            __PageInspector_SetTraceData(@__ctrl, 246, 46, false);

#line default
#line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control4() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // Closes the header div and opens the body div that holds the text box.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    </div>\r\n    <div class=\"ExpandableBody\">\r\n        ");

#line 7 "..\..\DescriptionControl.ascx"
            __PageInspector_SetTraceData(@__ctrl, 292, 56, true);

#line default
#line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Runs only when DataBind is called on this control or an ancestor. Until then the text
        /// box keeps whatever text it had, such as posted-back input.
        /// </summary>
        public void @__DataBindingDescriptionTextBox(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox @__ctrl1;
            @__ctrl1 = ((global::System.Web.UI.WebControls.TextBox)(sender));
            System.Web.UI.Control BindingContainer = ((System.Web.UI.Control)(@__ctrl1.BindingContainer));
            
            #line 9 "..\..\DescriptionControl.ascx"
            // Converts the description to a string using the current request culture and
            // overwrites the box's text. Binding again after a postback therefore replaces the
            // user's edits.
            @__ctrl1.Text = System.Convert.ToString(this.TransFormDescription, System.Globalization.CultureInfo.CurrentCulture);

#line default
#line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControlDescriptionTextBox() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            // Stores the instance in the inherited field before configuring it. Code in the base
            // class reaches the box through this field, not by ID lookup.
            this.DescriptionTextBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            // The ID must be set here, because the naming container uses it to build the client id
            // and to restore view state.
            @__ctrl.ID = "DescriptionTextBox";

#line 9 "..\..\DescriptionControl.ascx"
            @__ctrl.CssClass = "textarea large";

#line default
#line hidden

#line 9 "..\..\DescriptionControl.ascx"
            // Both a 100-pixel height and five rows are set. In multi-line mode the control
            // renders a textarea that carries both.
            @__ctrl.Height = new System.Web.UI.WebControls.Unit(100D, System.Web.UI.WebControls.UnitType.Pixel);

#line default
#line hidden

#line 9 "..\..\DescriptionControl.ascx"
            @__ctrl.Rows = 5;

#line default
#line hidden

#line 9 "..\..\DescriptionControl.ascx"
            @__ctrl.TextMode = System.Web.UI.WebControls.TextBoxMode.MultiLine;

#line default
#line hidden
            // Wires the binding handler. Without this line, DataBind would leave the text empty.
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingDescriptionTextBox);

#line 9 "..\..\DescriptionControl.ascx"
            __PageInspector_SetTraceData(@__ctrl, 348, 160, false);

#line default
#line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control5() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // Closes the body div and the paragraph opened in the first literal. If any block is
            // moved in the tree, these tags stop matching.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    </div>\r\n</p>");

#line 11 "..\..\DescriptionControl.ascx"
            __PageInspector_SetTraceData(@__ctrl, 508, 18, true);

#line default
#line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.descriptioncontrol_ascx @__ctrl) {

#line 1 "..\..\DescriptionControl.ascx"
#line default
#line hidden
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control2();

#line 1 "..\..\DescriptionControl.ascx"
#line default
#line hidden
            // Children are attached through the parser accessor, which appends them to this
            // control's Controls collection in call order.
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));

#line 1 "..\..\DescriptionControl.ascx"
            // The first child is the opening header markup, so it must precede the label.
            @__parser.AddParsedSubObject(@__ctrl1);

#line default
#line hidden

#line 5 "..\..\DescriptionControl.ascx"
#line default
#line hidden
            global::System.Web.UI.WebControls.Label @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control3();

#line 5 "..\..\DescriptionControl.ascx"
#line default
#line hidden

#line 5 "..\..\DescriptionControl.ascx"
            // The label sits between the header's opening and closing markup.
            @__parser.AddParsedSubObject(@__ctrl2);

#line default
#line hidden

#line 7 "..\..\DescriptionControl.ascx"
#line default
#line hidden
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control4();

#line 7 "..\..\DescriptionControl.ascx"
#line default
#line hidden

#line 7 "..\..\DescriptionControl.ascx"
            @__parser.AddParsedSubObject(@__ctrl3);

#line default
#line hidden

#line 9 "..\..\DescriptionControl.ascx"
#line default
#line hidden
            global::System.Web.UI.WebControls.TextBox @__ctrl4;
            @__ctrl4 = this.@__BuildControlDescriptionTextBox();

#line 9 "..\..\DescriptionControl.ascx"
#line default
#line hidden

#line 9 "..\..\DescriptionControl.ascx"
            // The text box is appended inside the body div that was opened by the previous
            // literal.
            @__parser.AddParsedSubObject(@__ctrl4);

#line default
#line hidden

#line 11 "..\..\DescriptionControl.ascx"
#line default
#line hidden
            global::System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control5();

#line 11 "..\..\DescriptionControl.ascx"
#line default
#line hidden

#line 11 "..\..\DescriptionControl.ascx"
            // The last literal closes the divs and the paragraph. It must stay the final child.
            @__parser.AddParsedSubObject(@__ctrl5);

#line default
#line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // The base initialisation runs first, then the whole child tree is built. This makes
            // DescriptionTextBox non-null from the earliest page events onward.
            this.@__BuildControlTree(this);
        }
        
        /// <summary>
        /// Resolved once per application domain, when the type is first used. A null result
        /// disables all the trace calls above.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
    }
}
