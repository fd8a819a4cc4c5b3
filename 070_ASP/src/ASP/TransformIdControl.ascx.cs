/*
 * Builds a transform id field: a labelled single-line text box followed by two validators that
 * check it, with help text between them. FrameworkInitialize calls one tree builder, which creates
 * each piece in markup order and appends it. The box and both validators are stored in inherited
 * fields. Both validators find the box through the ID string "TransformIdTB" and belong to the
 * "AllControls" group, so they run only when that group is validated. One validator rejects an
 * empty entry, and the other rejects any entry containing a listed character. The 20-character
 * limit is applied only during data binding. Each control is also reported to an optional tracing
 * helper, found by reflection.
 */
namespace ASP {
    using Pelrobex.JobDefinition;
    using Pelrobex.IManWebUI;
    using System.Reflection;
    using System;
    using Pelrobex.Resources;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    
    
    #line 2 "..\..\TransformIdControl.ascx"
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class transformidcontrol_ascx : Pelrobex.IManWebUI.TransformIdControl {
        
        private static bool @__initialized;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public transformidcontrol_ascx() {
            // Sets the application-relative path of the markup, which the control uses to resolve
            // its own relative URLs.
            this.AppRelativeVirtualPath = "~/TransformIdControl.ascx";
            if ((global::ASP.transformidcontrol_ascx.@__initialized == false)) {
                global::ASP.transformidcontrol_ascx.@__initialized = true;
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
        private global::System.Web.UI.LiteralControl @__BuildControl__control2() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // Opens the paragraph and writes the visible field label before the text box.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n<p>\r\n    <span class=\"inputname\">Transform Id</span>\r\n    ");

#line 1 "..\..\TransformIdControl.ascx"
            __PageInspector_SetTraceData(@__ctrl, 207, 60, true);

#line default
#line hidden
            return @__ctrl;
        }
        
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            // Looks up the tracing helper without throwing. A missing type yields null, and
            // tracing is then skipped.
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
                // Calls the helper as a static method, with the argument array built by the other
                // overload.
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControlTransformIdTB() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                // An activator, when registered, supplies the box. Otherwise a new TextBox is
                // created.
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            // Stored in the inherited field before setup, so base-class code and the validators
            // refer to this same instance.
            this.TransformIdTB = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            // Both validators name this ID in ControlToValidate. Renaming it without updating them
            // makes validation fail at run time, because the validators cannot find the control.
            @__ctrl.ID = "TransformIdTB";

#line 3 "..\..\TransformIdControl.ascx"
            @__ctrl.CssClass = "textfield small";

#line default
#line hidden
            // The maximum length comes only from this handler. Without a DataBind call that
            // reaches the box, no limit is rendered.
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingTransformIdTB);

#line 3 "..\..\TransformIdControl.ascx"
            __PageInspector_SetTraceData(@__ctrl, 267, 151, false);

#line default
#line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Sets only MaxLength and leaves the text untouched, so binding does not erase what the
        /// user typed.
        /// </summary>
        public void @__DataBindingTransformIdTB(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.TextBox @__ctrl1;
            @__ctrl1 = ((global::System.Web.UI.WebControls.TextBox)(sender));
            System.Web.UI.Control BindingContainer = ((System.Web.UI.Control)(@__ctrl1.BindingContainer));
            
            #line 3 "..\..\TransformIdControl.ascx"
            // The browser stops input after 20 characters. Values set on the server are not
            // truncated by this property.
            @__ctrl1.MaxLength = 20;

#line default
#line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control3() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // Only whitespace between the text box and the first validator.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    ");

#line 5 "..\..\TransformIdControl.ascx"
            __PageInspector_SetTraceData(@__ctrl, 418, 6, true);

#line default
#line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.RequiredFieldValidator @__BuildControlTransformIdTBRedFldValidator() {
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                // A registered activator supplies the validator instance. Otherwise it is
                // constructed directly.
                @__ctrl = ((global::System.Web.UI.WebControls.RequiredFieldValidator)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.RequiredFieldValidator))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.RequiredFieldValidator();
            }
            // Stores the validator in the inherited field, where base-class code can reach it.
            this.TransformIdTBRedFldValidator = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TransformIdTBRedFldValidator";

#line 5 "..\..\TransformIdControl.ascx"
            // Checks that the box is not empty. Whitespace-only input also fails, because this
            // validator trims the value before comparing it with an empty initial value.
            @__ctrl.ErrorMessage = "Enter Transform Id";

#line default
#line hidden

#line 5 "..\..\TransformIdControl.ascx"
            // Dynamic display takes no layout space until the message is shown.
            @__ctrl.Display = System.Web.UI.WebControls.ValidatorDisplay.Dynamic;

#line default
#line hidden

#line 5 "..\..\TransformIdControl.ascx"
            // When validation fails, focus moves to the text box.
            @__ctrl.SetFocusOnError = true;

#line default
#line hidden

#line 5 "..\..\TransformIdControl.ascx"
            @__ctrl.ControlToValidate = "TransformIdTB";

#line default
#line hidden

#line 5 "..\..\TransformIdControl.ascx"
            // Only a postback or a Validate call for the "AllControls" group triggers this check.
            // Other buttons skip it.
            @__ctrl.ValidationGroup = "AllControls";

#line default
#line hidden

#line 5 "..\..\TransformIdControl.ascx"
            __PageInspector_SetTraceData(@__ctrl, 424, 278, false);

#line default
#line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control4() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // Help text listing the forbidden characters. The entities render as a literal
            // ampersand and angle brackets.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    <span class=\"formhelp\">Transform Ids cannot contain the characters (&&lt;&gt;?*\"!).</span>\r\n    ");

#line 6 "..\..\TransformIdControl.ascx"
            __PageInspector_SetTraceData(@__ctrl, 702, 102, true);

#line default
#line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.RegularExpressionValidator @__BuildControlTransformIdTBValidator() {
            global::System.Web.UI.WebControls.RegularExpressionValidator @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.RegularExpressionValidator)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.RegularExpressionValidator))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.RegularExpressionValidator();
            }
            // Stored in the inherited field after creation, before its properties are set.
            this.TransformIdTBValidator = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            
            #line 6 "..\..\TransformIdControl.ascx"
            @__ctrl.ID = "TransformIdTBValidator";

#line default
#line hidden
            
            #line 6 "..\..\TransformIdControl.ascx"
            @__ctrl.ErrorMessage = "Transform Ids can only contain alphanumeric characters.";

#line default
#line hidden
            
            #line 6 "..\..\TransformIdControl.ascx"
            // The pattern needs one or more characters, none of which is an ampersand, angle
            // bracket, question mark, asterisk, double quote or exclamation mark. For example,
            // "Job_01" matches, while "a!b" and "x<y" do not. An empty box is not checked by this
            // validator, which is why the required-field validator is also present.
            @__ctrl.ValidationExpression = "^[^&<>\\?\\*\\\"\\!]+$";

#line default
#line hidden

#line 6 "..\..\TransformIdControl.ascx"
            @__ctrl.SetFocusOnError = true;

#line default
#line hidden

#line 6 "..\..\TransformIdControl.ascx"
            // Points at the same box as the required-field validator, so both messages can appear
            // for one entry.
            @__ctrl.ControlToValidate = "TransformIdTB";

#line default
#line hidden

#line 6 "..\..\TransformIdControl.ascx"
            @__ctrl.Display = System.Web.UI.WebControls.ValidatorDisplay.Dynamic;

#line default
#line hidden

#line 6 "..\..\TransformIdControl.ascx"
            // It shares a group with the required-field check, so both run together on a
            // validation request for that group.
            @__ctrl.ValidationGroup = "AllControls";

#line default
#line hidden

#line 6 "..\..\TransformIdControl.ascx"
            __PageInspector_SetTraceData(@__ctrl, 804, 399, false);

#line default
#line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control5() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // Closes the paragraph opened in the first literal. It must stay last in the tree.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n</p>");

#line 7 "..\..\TransformIdControl.ascx"
            __PageInspector_SetTraceData(@__ctrl, 1203, 6, true);

#line default
#line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.transformidcontrol_ascx @__ctrl) {

#line 1 "..\..\TransformIdControl.ascx"
#line default
#line hidden
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control2();

#line 1 "..\..\TransformIdControl.ascx"
#line default
#line hidden
            // Children are appended through the parser accessor in call order, which sets the
            // order of the rendered HTML.
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));

#line 1 "..\..\TransformIdControl.ascx"
            @__parser.AddParsedSubObject(@__ctrl1);

#line default
#line hidden

#line 3 "..\..\TransformIdControl.ascx"
#line default
#line hidden
            global::System.Web.UI.WebControls.TextBox @__ctrl2;
            @__ctrl2 = this.@__BuildControlTransformIdTB();

#line 3 "..\..\TransformIdControl.ascx"
#line default
#line hidden

#line 3 "..\..\TransformIdControl.ascx"
            // The box follows the label, so the label markup appears directly before the input.
            @__parser.AddParsedSubObject(@__ctrl2);

#line default
#line hidden

#line 5 "..\..\TransformIdControl.ascx"
#line default
#line hidden
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control3();

#line 5 "..\..\TransformIdControl.ascx"
#line default
#line hidden

#line 5 "..\..\TransformIdControl.ascx"
            @__parser.AddParsedSubObject(@__ctrl3);

#line default
#line hidden

#line 5 "..\..\TransformIdControl.ascx"
#line default
#line hidden
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl4;
            @__ctrl4 = this.@__BuildControlTransformIdTBRedFldValidator();

#line 5 "..\..\TransformIdControl.ascx"
#line default
#line hidden

#line 5 "..\..\TransformIdControl.ascx"
            // The required-field message renders right after the box. It must be appended after
            // the box, though the ID lookup itself does not depend on this order.
            @__parser.AddParsedSubObject(@__ctrl4);

#line default
#line hidden

#line 6 "..\..\TransformIdControl.ascx"
#line default
#line hidden
            global::System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control4();

#line 6 "..\..\TransformIdControl.ascx"
#line default
#line hidden

#line 6 "..\..\TransformIdControl.ascx"
            @__parser.AddParsedSubObject(@__ctrl5);

#line default
#line hidden

#line 6 "..\..\TransformIdControl.ascx"
#line default
#line hidden
            global::System.Web.UI.WebControls.RegularExpressionValidator @__ctrl6;
            @__ctrl6 = this.@__BuildControlTransformIdTBValidator();

#line 6 "..\..\TransformIdControl.ascx"
#line default
#line hidden

#line 6 "..\..\TransformIdControl.ascx"
            // The pattern validator's message follows the help text.
            @__parser.AddParsedSubObject(@__ctrl6);

#line default
#line hidden

#line 7 "..\..\TransformIdControl.ascx"
#line default
#line hidden
            global::System.Web.UI.LiteralControl @__ctrl7;
            @__ctrl7 = this.@__BuildControl__control5();

#line 7 "..\..\TransformIdControl.ascx"
#line default
#line hidden

#line 7 "..\..\TransformIdControl.ascx"
            // Appending the closing literal last keeps the paragraph tags balanced.
            @__parser.AddParsedSubObject(@__ctrl7);

#line default
#line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // The base initialisation runs first. Building the tree here makes the three inherited
            // fields non-null from the earliest page events onward.
            this.@__BuildControlTree(this);
        }
        
        /// <summary>
        /// Resolved once per application domain. A null result turns every trace call into a no-op.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
    }
}
