/*
 * Builds the child controls of a request-throttling settings block with two inputs: a
 * throttle-type drop-down and a requests-per-second box, each preceded by a label literal. The
 * constructor caches a string resource in static fields once. FrameworkInitialize applies that
 * resource and then builds the tree, with each builder called in markup order and its result added
 * as a child. The inputs are stored in base-class members for the inherited code, while label text
 * and drop-down items are filled only during data binding from the inherited formatting helpers
 * and the static ThrottleTypes. A reflection-found tracing helper receives each new control when
 * it is available.
 */
namespace ASP {
    #line 1 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
    using Pelrobex.IManWebUI;
    
    #line default
    #line hidden
    
    #line 8 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
    using Pelrobex.IManWebUI.Controls;
    
    #line default
    #line hidden
    
    #line 9 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
    using Pelrobex.Logging;
    
    #line default
    #line hidden
    
    #line 6 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
    using Pelrobex.Resources;
    
    #line default
    #line hidden
    
    #line 7 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
    using Pelrobex.Utils;
    
    #line default
    #line hidden
    
    #line 10 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
    using Syncfusion.Windows.Forms.Grid;
    
    #line default
    #line hidden
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Syncfusion.JavaScript;
    using Syncfusion.JavaScript.Models;
    using Syncfusion.JavaScript.Web;
    using Syncfusion.Web.UI.WebControls.HTMLEditor;
    
    
    /// <summary>
    /// Derives from the V2 code-behind class, which declares ThottleTypeDD, RequestPerSecondTB, the
    /// formatting helpers and the static ThrottleTypes used below.
    /// </summary>
    [CompilerGlobalScopeAttribute()]
    public class httpthrottlingsetupv2_ascx : Pelrobex.IManWebUI.HttpThrottlingSetupV2 {
        
        /// <summary>
        /// Static flag shared by all instances, so the resource is read only by the first
        /// construction in the application domain.
        /// </summary>
        private static bool __initialized;
        
        /// <summary>
        /// Cached resource handle, set once and reused by every instance in FrameworkInitialize.
        /// </summary>
        private static object __stringResource;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public httpthrottlingsetupv2_ascx() {
            // Identifies this control's markup by its path relative to the application root.
            this.AppRelativeVirtualPath = "~/HttpThrottlingSetupV2.ascx";
            // Later constructions skip the read and keep the handle already stored.
            if ((httpthrottlingsetupv2_ascx.__initialized == false)) {
                httpthrottlingsetupv2_ascx.__stringResource = this.ReadStringResource();
                httpthrottlingsetupv2_ascx.__initialized = true;
            }
        }
        
        /// <summary>
        /// Casts the request's profile; a null profile passes through as null, and a profile of
        /// another type makes the cast throw.
        /// </summary>
        protected ProfileCommon Profile {
            get {
                return ((ProfileCommon)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Casts the application object, throwing if it is not a global_asax.
        /// </summary>
        protected global_asax ApplicationInstance {
            get {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.DataBoundLiteralControl __BuildControl__control2() {
            // Three static and two bound slots. Because static slot 0 is left null, rendering
            // gives OpenFormatting(""), the Request Throttling label, MiddleFormatting(), then a
            // newline.
            System.Web.UI.DataBoundLiteralControl @__ctrl = new System.Web.UI.DataBoundLiteralControl(3, 2);
            @__ctrl.SetStaticString(1, "\r\n<span class=\"inputname\">Request Throttling</span>\r\n");
            @__ctrl.SetStaticString(2, "\r\n");
            
            #line 11 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
            // The handler fills the bound slots only when DataBind reaches this literal; before
            // that they render nothing.
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBind__control2);
            
            #line default
            #line hidden
            // Payload for the tracing helper: the control first, index 1 null, two fixed numbers
            // for this control, and false.
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 260;
            parameters[3] = 103;
            parameters[4] = false;
            // Skipped silently when the tracing method was not found.
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Sets the label literal's two bound strings on every bind, using the current culture.
        /// </summary>
        public void __DataBind__control2(object sender, System.EventArgs e) {
            System.Web.UI.DataBoundLiteralControl Target = ((System.Web.UI.DataBoundLiteralControl)(sender));
            System.Web.UI.Control Container = Target.BindingContainer;
            #line 12 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
            // The empty argument goes to the opener placed before the label span.
            Target.SetDataBoundString(0, System.Convert.ToString(this.OpenFormatting(""), System.Globalization.CultureInfo.CurrentCulture));
            
            #line default
            #line hidden
            #line 14 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
            // The middle helper's output lands after the label and before the closing newline.
            Target.SetDataBoundString(1, System.Convert.ToString(this.MiddleFormatting(), System.Globalization.CultureInfo.CurrentCulture));
            
            #line default
            #line hidden
        }
        
        /// <summary>
        /// Returns the named public method of the tracing type, or null when the type cannot be
        /// loaded or lacks such a method; no exception escapes for a missing assembly because
        /// throwOnError is false.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            // Type name and assembly identity joined from three literals; case must match because
            // ignoreCase is false.
            System.Type traceObjectType = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.B" +
                    "rowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11" +
                    "d50a3a", false, false);
            if ((traceObjectType != null)) {
                return traceObjectType.GetMethod(helperName);
            }
            // A null result disables tracing for every instance of this type.
            return null;
        }
        
        /// <summary>
        /// Invokes the helper statically with the payload array, or does nothing when it is null.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((httpthrottlingsetupv2_ascx.__PageInspector_SetTraceDataMethod != null)) {
                httpthrottlingsetupv2_ascx.__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        /// <summary>
        /// Creates the throttle-type drop-down with the small field style and defers its items to
        /// binding time.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.DropDownList __BuildControlThottleTypeDD() {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            // A registered object activator supplies the control; otherwise it is created with
            // new, and a returned object of another type fails the cast.
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.DropDownList)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.DropDownList();
            }
            
            #line 64 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
            // Placed in the base-class member before configuration, so inherited code and the tree
            // share one instance.
            this.ThottleTypeDD = @__ctrl;
            
            #line default
            #line hidden
            // The skin goes on first so the explicit ID, fields and CSS class below take
            // precedence over it.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            
            #line 64 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
            @__ctrl.ID = "ThottleTypeDD";
            
            #line default
            #line hidden
            
            #line 64 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
            // Option text comes from each item's Value and the posted value from its Key, so every
            // item of the source needs both properties.
            @__ctrl.DataTextField = "Value";
            
            #line default
            #line hidden
            
            #line 64 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
            @__ctrl.DataValueField = "Key";
            
            #line default
            #line hidden
            
            #line 64 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
            // Small select style for this drop-down.
            @__ctrl.CssClass = "fieldselect small";
            
            #line default
            #line hidden
            
            #line 64 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
            // Subscribes the handler that supplies the data source when the list is bound.
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingThottleTypeDD);
            
            #line default
            #line hidden
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 365;
            parameters[3] = 256;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// The list reads DataSource only after raising DataBinding, so assigning it here takes
        /// effect in the same bind.
        /// </summary>
        public void __DataBindingThottleTypeDD(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.DropDownList Target = ((System.Web.UI.WebControls.DropDownList)(sender));
            System.Web.UI.Control Container = Target.BindingContainer;
            #line 64 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
            // Calls the static ThrottleTypes on the base class, so the options do not depend on
            // any instance state.
            Target.DataSource = HttpThrottlingSetupV2.ThrottleTypes();
            
            #line default
            #line hidden
        }
        
        /// <summary>
        /// Builds the literal between the drop-down and the requests-per-second box.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.DataBoundLiteralControl __BuildControl__control3() {
            // Four static and three bound slots render newline, CloseFormatting(), newline,
            // OpenFormatting("leakyBucket"), the requests-per-second label, MiddleFormatting(),
            // newline.
            System.Web.UI.DataBoundLiteralControl @__ctrl = new System.Web.UI.DataBoundLiteralControl(4, 3);
            @__ctrl.SetStaticString(0, "\r\n");
            @__ctrl.SetStaticString(1, "\r\n");
            @__ctrl.SetStaticString(2, "\r\n<span class=\"inputname\">Throttling Request Per Second</span>\r\n");
            @__ctrl.SetStaticString(3, "\r\n");
            
            #line 67 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBind__control3);
            
            #line default
            #line hidden
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 621;
            parameters[3] = 153;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the drop-down's block and opens the rate block with the "leakyBucket" argument.
        /// </summary>
        public void __DataBind__control3(object sender, System.EventArgs e) {
            System.Web.UI.DataBoundLiteralControl Target = ((System.Web.UI.DataBoundLiteralControl)(sender));
            System.Web.UI.Control Container = Target.BindingContainer;
            #line 68 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
            Target.SetDataBoundString(0, System.Convert.ToString(this.CloseFormatting(), System.Globalization.CultureInfo.CurrentCulture));
            
            #line default
            #line hidden
            #line 70 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
            Target.SetDataBoundString(1, System.Convert.ToString(this.OpenFormatting("leakyBucket"), System.Globalization.CultureInfo.CurrentCulture));
            
            #line default
            #line hidden
            #line 72 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
            Target.SetDataBoundString(2, System.Convert.ToString(this.MiddleFormatting(), System.Globalization.CultureInfo.CurrentCulture));
            
            #line default
            #line hidden
        }
        
        /// <summary>
        /// Creates the requests-per-second box as a whole-number field ranging from 0 to 1000 and
        /// stores it in RequestPerSecondTB.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Pelrobex.IManWebUI.Controls.NumericTextbox __BuildControlRequestPerSecondTB() {
            Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl;
            // Activator-or-new creation, with no skin applied.
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((Pelrobex.IManWebUI.Controls.NumericTextbox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(Pelrobex.IManWebUI.Controls.NumericTextbox))));
            }
            else {
                @__ctrl = new Pelrobex.IManWebUI.Controls.NumericTextbox();
            }
            
            #line 77 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
            // The base class reads the rate through this member once it is assigned here.
            this.RequestPerSecondTB = @__ctrl;
            
            #line default
            #line hidden
            
            #line 77 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
            @__ctrl.ID = "RequestPerSecondTB";
            
            #line default
            #line hidden
            
            #line 77 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
            @__ctrl.CssClass = "textfield medium";
            
            #line default
            #line hidden
            
            #line 78 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
            // No decimal places, so only whole numbers fit the field.
            @__ctrl.Decimals = 0;
            
            #line default
            #line hidden
            
            #line 79 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
            // All four words zero (low, middle, high, flags) give a minimum of 0.
            @__ctrl.Minimum = new decimal(new int[] {
                        0,
                        0,
                        0,
                        0});
            
            #line default
            #line hidden
            
            #line 80 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
            // Low word 1000 with zero flags gives a maximum of exactly 1000.
            @__ctrl.Maximum = new decimal(new int[] {
                        1000,
                        0,
                        0,
                        0});
            
            #line default
            #line hidden
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 776;
            parameters[3] = 129;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the final literal after the rate box.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.DataBoundLiteralControl __BuildControl__control4() {
            // One static and one bound slot: a newline followed by CloseFormatting().
            System.Web.UI.DataBoundLiteralControl @__ctrl = new System.Web.UI.DataBoundLiteralControl(1, 1);
            @__ctrl.SetStaticString(0, "\r\n");
            
            #line 84 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBind__control4);
            
            #line default
            #line hidden
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 905;
            parameters[3] = 26;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills the single bound slot that ends the rate block.
        /// </summary>
        public void __DataBind__control4(object sender, System.EventArgs e) {
            System.Web.UI.DataBoundLiteralControl Target = ((System.Web.UI.DataBoundLiteralControl)(sender));
            System.Web.UI.Control Container = Target.BindingContainer;
            #line 85 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetupV2.ascx"
            // The closing helper's output is the last thing the control renders.
            Target.SetDataBoundString(0, System.Convert.ToString(this.CloseFormatting(), System.Globalization.CultureInfo.CurrentCulture));
            
            #line default
            #line hidden
        }
        
        /// <summary>
        /// Adds five children in order: label literal, drop-down, label literal, rate box, closing
        /// literal. Changing the call order changes both Controls and the rendered layout.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(httpthrottlingsetupv2_ascx __ctrl) {
            System.Web.UI.DataBoundLiteralControl @__ctrl2;
            @__ctrl2 = this.__BuildControl__control2();
            // IParserAccessor exposes the protected AddParsedSubObject, so each child is added
            // through the control's own add logic.
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.WebControls.DropDownList @__ctrl3;
            @__ctrl3 = this.__BuildControlThottleTypeDD();
            @__parser.AddParsedSubObject(@__ctrl3);
            System.Web.UI.DataBoundLiteralControl @__ctrl4;
            @__ctrl4 = this.__BuildControl__control3();
            @__parser.AddParsedSubObject(@__ctrl4);
            Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl5;
            @__ctrl5 = this.__BuildControlRequestPerSecondTB();
            @__parser.AddParsedSubObject(@__ctrl5);
            System.Web.UI.DataBoundLiteralControl @__ctrl6;
            @__ctrl6 = this.__BuildControl__control4();
            @__parser.AddParsedSubObject(@__ctrl6);
        }
        
        /// <summary>
        /// Runs the base setup first, then applies the string resource, and builds the tree last.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // Applies the static handle from the constructor, starting at offset 0.
            this.SetStringResourcePointer(httpthrottlingsetupv2_ascx.__stringResource, 0);
            // Fills every child member before this method returns.
            this.__BuildControlTree(this);
        }
        
        /// <summary>
        /// Set during type initialization, which precedes the first constructor call, so every
        /// builder sees the resolved helper or null.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = httpthrottlingsetupv2_ascx.__PageInspector_LoadHelper("SetTraceData");
    }
}
