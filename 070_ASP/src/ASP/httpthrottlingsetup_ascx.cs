/*
 * Builds the child controls of a request-throttling settings block: a throttle-type drop-down, an
 * HTTP status code box and a requests-per-second box, each preceded by a label literal. The first
 * constructor call caches a string resource in static fields. FrameworkInitialize points the
 * control at that resource and then has __BuildControlTree call each builder in markup order,
 * adding the results as children. Builders store the drop-down and text boxes in base-class
 * members so the inherited code can read them. Labels and drop-down items are filled only when
 * data binding runs, through handlers that call the inherited OpenFormatting, MiddleFormatting,
 * CloseFormatting and ThrottleTypes. Each builder also passes its new control to an optional
 * tracing helper found by reflection, which is skipped when that type cannot be loaded.
 */
namespace ASP {
    #line 1 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
    using Pelrobex.IManWebUI;
    
    #line default
    #line hidden
    
    #line 5 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
    using Pelrobex.Logging;
    
    #line default
    #line hidden
    
    #line 3 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
    using Pelrobex.Resources;
    
    #line default
    #line hidden
    
    #line 4 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
    using Pelrobex.Utils;
    
    #line default
    #line hidden
    
    #line 12 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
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
    /// Derives from the throttling setup code-behind class, so every member it fills
    /// (ThottleTypeDD, HttpStatusCodeTextBox, ReqestsPerSecondTextBox) and every formatting helper
    /// it calls comes from that base class.
    /// </summary>
    [CompilerGlobalScopeAttribute()]
    public class httpthrottlingsetup_ascx : Pelrobex.IManWebUI.HttpThrottlingSetup {
        
        /// <summary>
        /// Set once the first instance has loaded the string resource; being static, it is shared
        /// by every instance in the application domain, so later constructions skip the load.
        /// </summary>
        private static bool __initialized;
        
        /// <summary>
        /// Resource handle read by the first constructor call and handed to
        /// SetStringResourcePointer in FrameworkInitialize for every instance.
        /// </summary>
        private static object __stringResource;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public httpthrottlingsetup_ascx() {
            // Application-relative path, starting with ~/, naming the markup this control is built
            // from.
            this.AppRelativeVirtualPath = "~/HttpThrottlingSetup.ascx";
            // Only the first construction reads the resource; later instances reuse the cached
            // static handle.
            if ((httpthrottlingsetup_ascx.__initialized == false)) {
                httpthrottlingsetup_ascx.__stringResource = this.ReadStringResource();
                httpthrottlingsetup_ascx.__initialized = true;
            }
        }
        
        /// <summary>
        /// Typed view of the request's profile; the cast throws InvalidCastException if
        /// Context.Profile holds another type, and yields null when it is null.
        /// </summary>
        protected ProfileCommon Profile {
            get {
                return ((ProfileCommon)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Typed view of the running application object; the cast throws if the application
        /// instance is not a global_asax.
        /// </summary>
        protected global_asax ApplicationInstance {
            get {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.DataBoundLiteralControl __BuildControl__control2() {
            // Three static slots and two data-bound slots; on render the slots alternate static 0,
            // bound 0, static 1, bound 1, static 2, and null entries are skipped. Static slot 0 is
            // never set, so the output is OpenFormatting(""), the Request Throttling label,
            // MiddleFormatting(), then a newline.
            System.Web.UI.DataBoundLiteralControl @__ctrl = new System.Web.UI.DataBoundLiteralControl(3, 2);
            @__ctrl.SetStaticString(1, "\r\n<span class=\"inputname\">Request Throttling</span>\r\n");
            @__ctrl.SetStaticString(2, "\r\n");
            
            #line 9 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            // The bound slots stay empty until DataBind reaches this control, which raises
            // DataBinding and runs __DataBind__control2 to fill them.
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBind__control2);
            
            #line default
            #line hidden
            // Trace payload: the control at index 0, index 1 left null, two fixed numbers for this
            // control, and false; the array is passed to the tracing helper as is.
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 258;
            parameters[3] = 102;
            parameters[4] = false;
            // Does nothing unless the tracing helper was found when the type was initialized.
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills both bound slots of the first label literal each time it is data-bound; sender is
        /// the literal itself, since only that literal subscribes this handler.
        /// </summary>
        public void __DataBind__control2(object sender, System.EventArgs e) {
            System.Web.UI.DataBoundLiteralControl Target = ((System.Web.UI.DataBoundLiteralControl)(sender));
            System.Web.UI.Control Container = Target.BindingContainer;
            #line 10 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            // Slot 0 renders before the label span, so whatever OpenFormatting returns for an
            // empty argument appears in front of it, converted with the current culture.
            Target.SetDataBoundString(0, System.Convert.ToString(this.OpenFormatting(""), System.Globalization.CultureInfo.CurrentCulture));
            
            #line default
            #line hidden
            #line 12 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            // Slot 1 renders after the label span and before the trailing newline.
            Target.SetDataBoundString(1, System.Convert.ToString(this.MiddleFormatting(), System.Globalization.CultureInfo.CurrentCulture));
            
            #line default
            #line hidden
        }
        
        /// <summary>
        /// Looks up a public method on the tracing type by name. It returns null when the type
        /// cannot be loaded, because GetType is told not to throw, or when no public method has
        /// that name.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            // Assembly-qualified type name split across literals; throwOnError and ignoreCase are
            // both false.
            System.Type traceObjectType = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.B" +
                    "rowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11" +
                    "d50a3a", false, false);
            if ((traceObjectType != null)) {
                return traceObjectType.GetMethod(helperName);
            }
            // Null here makes __PageInspector_SetTraceData a no-op for the life of the type.
            return null;
        }
        
        /// <summary>
        /// Forwards the payload to the helper as a static call with a null target; each builder
        /// calls it once with its new control.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((httpthrottlingsetup_ascx.__PageInspector_SetTraceDataMethod != null)) {
                httpthrottlingsetup_ascx.__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        /// <summary>
        /// Creates the throttle-type drop-down, stores it in the base-class member, applies the
        /// skin and markup settings, and defers its data source to binding time.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.DropDownList __BuildControlThottleTypeDD() {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            // When an object activator is registered, the control is resolved through it;
            // otherwise it is constructed directly. The cast throws if the activator returns a
            // different type.
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((System.Web.UI.WebControls.DropDownList)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.DropDownList();
            }
            
            #line 60 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            // Assigned before configuration, so the base class holds the same instance that is
            // added to the tree.
            this.ThottleTypeDD = @__ctrl;
            
            #line default
            #line hidden
            // The skin is applied before the explicit properties below, so those explicit values
            // override anything the skin sets.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            
            #line 60 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            @__ctrl.ID = "ThottleTypeDD";
            
            #line default
            #line hidden
            
            #line 60 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            // Each data item supplies its Value as the option text and its Key as the posted
            // option value. The source from ThrottleTypes must therefore expose both properties,
            // as key-value pair entries do.
            @__ctrl.DataTextField = "Value";
            
            #line default
            #line hidden
            
            #line 60 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            @__ctrl.DataValueField = "Key";
            
            #line default
            #line hidden
            
            #line 60 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            @__ctrl.CssClass = "fieldselect large";
            
            #line default
            #line hidden
            
            #line 60 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            // Items are filled only on DataBind; until then the list is empty.
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingThottleTypeDD);
            
            #line default
            #line hidden
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 362;
            parameters[3] = 167;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Runs inside the drop-down's DataBinding event. The list control reads DataSource after
        /// this event, so setting it here still feeds the items of the same bind.
        /// </summary>
        public void __DataBindingThottleTypeDD(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.DropDownList Target = ((System.Web.UI.WebControls.DropDownList)(sender));
            System.Web.UI.Control Container = Target.BindingContainer;
            #line 60 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            // A fresh source is fetched on each bind, so the options reflect what ThrottleTypes
            // returns at that moment.
            Target.DataSource = this.ThrottleTypes();
            
            #line default
            #line hidden
        }
        
        /// <summary>
        /// Builds the literal between the drop-down and the status code box.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.DataBoundLiteralControl __BuildControl__control3() {
            // Four static and three bound slots. Rendering runs newline, CloseFormatting(),
            // newline, OpenFormatting("leakyBucket"), the status code label, MiddleFormatting(),
            // newline, which closes the drop-down's block and opens the next one.
            System.Web.UI.DataBoundLiteralControl @__ctrl = new System.Web.UI.DataBoundLiteralControl(4, 3);
            @__ctrl.SetStaticString(0, "\r\n");
            @__ctrl.SetStaticString(1, "\r\n");
            @__ctrl.SetStaticString(2, "\r\n<span class=\"inputname\">Throttling Http Status Code</span>\r\n");
            @__ctrl.SetStaticString(3, "\r\n");
            
            #line 63 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBind__control3);
            
            #line default
            #line hidden
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 529;
            parameters[3] = 148;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills the three bound slots in render order, each from an inherited formatting helper.
        /// </summary>
        public void __DataBind__control3(object sender, System.EventArgs e) {
            System.Web.UI.DataBoundLiteralControl Target = ((System.Web.UI.DataBoundLiteralControl)(sender));
            System.Web.UI.Control Container = Target.BindingContainer;
            #line 64 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            Target.SetDataBoundString(0, System.Convert.ToString(this.CloseFormatting(), System.Globalization.CultureInfo.CurrentCulture));
            
            #line default
            #line hidden
            #line 66 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            // The opener here receives "leakyBucket", while the first block's opener receives an
            // empty string.
            Target.SetDataBoundString(1, System.Convert.ToString(this.OpenFormatting("leakyBucket"), System.Globalization.CultureInfo.CurrentCulture));
            
            #line default
            #line hidden
            #line 68 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            Target.SetDataBoundString(2, System.Convert.ToString(this.MiddleFormatting(), System.Globalization.CultureInfo.CurrentCulture));
            
            #line default
            #line hidden
        }
        
        /// <summary>
        /// Creates the status code box as a whole-number field with a range of 0 through 1000 and
        /// stores it in the base-class member.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Pelrobex.IManWebUI.Controls.NumericTextbox __BuildControlHttpStatusCodeTextBox() {
            Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl;
            // Same activator-or-new choice as the drop-down, but no skin is applied to this
            // control.
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((Pelrobex.IManWebUI.Controls.NumericTextbox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(Pelrobex.IManWebUI.Controls.NumericTextbox))));
            }
            else {
                @__ctrl = new Pelrobex.IManWebUI.Controls.NumericTextbox();
            }
            
            #line 73 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            // Stored in the base-class member before the ID and limits are set.
            this.HttpStatusCodeTextBox = @__ctrl;
            
            #line default
            #line hidden
            
            #line 73 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            @__ctrl.ID = "HttpStatusCodeTextBox";
            
            #line default
            #line hidden
            
            #line 73 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            @__ctrl.CssClass = "textfield medium";
            
            #line default
            #line hidden
            
            #line 74 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            // Zero decimals limits the field to whole numbers.
            @__ctrl.Decimals = 0;
            
            #line default
            #line hidden
            
            #line 75 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            // decimal(int[]) takes the low, middle and high 32-bit words and then a flags word;
            // all zeros give the value 0.
            @__ctrl.Minimum = new decimal(new int[] {
                        0,
                        0,
                        0,
                        0});
            
            #line default
            #line hidden
            
            #line 76 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            // Low word 1000 with zero scale and sign gives exactly 1000, so codes above 1000 fall
            // outside the configured range.
            @__ctrl.Maximum = new decimal(new int[] {
                        1000,
                        0,
                        0,
                        0});
            
            #line default
            #line hidden
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 679;
            parameters[3] = 138;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the literal between the status code box and the requests-per-second box.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.DataBoundLiteralControl __BuildControl__control4() {
            // Same four-static, three-bound layout: newline, CloseFormatting(), newline,
            // OpenFormatting("leakyBucket"), the requests-per-second label, MiddleFormatting(),
            // newline.
            System.Web.UI.DataBoundLiteralControl @__ctrl = new System.Web.UI.DataBoundLiteralControl(4, 3);
            @__ctrl.SetStaticString(0, "\r\n");
            @__ctrl.SetStaticString(1, "\r\n");
            @__ctrl.SetStaticString(2, "\r\n<span class=\"inputname\">Throttling Request Per Second</span>\r\n");
            @__ctrl.SetStaticString(3, "\r\n");
            
            #line 79 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBind__control4);
            
            #line default
            #line hidden
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 817;
            parameters[3] = 150;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the status code block and opens the requests-per-second block, with the same
        /// helper calls and arguments as the previous literal.
        /// </summary>
        public void __DataBind__control4(object sender, System.EventArgs e) {
            System.Web.UI.DataBoundLiteralControl Target = ((System.Web.UI.DataBoundLiteralControl)(sender));
            System.Web.UI.Control Container = Target.BindingContainer;
            #line 80 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            Target.SetDataBoundString(0, System.Convert.ToString(this.CloseFormatting(), System.Globalization.CultureInfo.CurrentCulture));
            
            #line default
            #line hidden
            #line 82 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            Target.SetDataBoundString(1, System.Convert.ToString(this.OpenFormatting("leakyBucket"), System.Globalization.CultureInfo.CurrentCulture));
            
            #line default
            #line hidden
            #line 84 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            Target.SetDataBoundString(2, System.Convert.ToString(this.MiddleFormatting(), System.Globalization.CultureInfo.CurrentCulture));
            
            #line default
            #line hidden
        }
        
        /// <summary>
        /// Creates the requests-per-second box with the same whole-number range of 0 to 1000 and
        /// stores it in ReqestsPerSecondTextBox.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Pelrobex.IManWebUI.Controls.NumericTextbox __BuildControlReqestsPerSecondTextBox() {
            Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((Pelrobex.IManWebUI.Controls.NumericTextbox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(Pelrobex.IManWebUI.Controls.NumericTextbox))));
            }
            else {
                @__ctrl = new Pelrobex.IManWebUI.Controls.NumericTextbox();
            }
            
            #line 88 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            // Stored in the base-class member before configuration; the ID set below is what its
            // posted value is matched by on postback.
            this.ReqestsPerSecondTextBox = @__ctrl;
            
            #line default
            #line hidden
            
            #line 88 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            @__ctrl.ID = "ReqestsPerSecondTextBox";
            
            #line default
            #line hidden
            
            #line 88 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            @__ctrl.CssClass = "textfield medium";
            
            #line default
            #line hidden
            
            #line 89 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            @__ctrl.Decimals = 0;
            
            #line default
            #line hidden
            
            #line 90 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            @__ctrl.Minimum = new decimal(new int[] {
                        0,
                        0,
                        0,
                        0});
            
            #line default
            #line hidden
            
            #line 91 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            // 1000 in the low word with zero scale gives a maximum rate of 1000.
            @__ctrl.Maximum = new decimal(new int[] {
                        1000,
                        0,
                        0,
                        0});
            
            #line default
            #line hidden
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 969;
            parameters[3] = 140;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the trailing literal that closes the last field block.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.DataBoundLiteralControl __BuildControl__control5() {
            // Two static slots and one bound slot, rendering newline, CloseFormatting(), newline.
            System.Web.UI.DataBoundLiteralControl @__ctrl = new System.Web.UI.DataBoundLiteralControl(2, 1);
            @__ctrl.SetStaticString(0, "\r\n");
            @__ctrl.SetStaticString(1, "\r\n");
            
            #line 95 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBind__control5);
            
            #line default
            #line hidden
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1109;
            parameters[3] = 25;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Calls only the closing helper, ending the requests-per-second block opened by the
        /// previous literal.
        /// </summary>
        public void __DataBind__control5(object sender, System.EventArgs e) {
            System.Web.UI.DataBoundLiteralControl Target = ((System.Web.UI.DataBoundLiteralControl)(sender));
            System.Web.UI.Control Container = Target.BindingContainer;
            #line 96 "D:\gitrepos\PelrobexGithub\Pelrobex.IManWeb\HttpThrottlingSetup.ascx"
            Target.SetDataBoundString(0, System.Convert.ToString(this.CloseFormatting(), System.Globalization.CultureInfo.CurrentCulture));
            
            #line default
            #line hidden
        }
        
        /// <summary>
        /// Adds the seven children in markup order. The order of AddParsedSubObject calls is the
        /// order of Controls and of the rendered output, so each label literal sits directly before
        /// its input.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(httpthrottlingsetup_ascx __ctrl) {
            System.Web.UI.DataBoundLiteralControl @__ctrl2;
            @__ctrl2 = this.__BuildControl__control2();
            // Casting to IParserAccessor reaches AddParsedSubObject, which is protected on
            // Control, so each child goes through the control's own overridable add logic.
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.WebControls.DropDownList @__ctrl3;
            @__ctrl3 = this.__BuildControlThottleTypeDD();
            @__parser.AddParsedSubObject(@__ctrl3);
            System.Web.UI.DataBoundLiteralControl @__ctrl4;
            @__ctrl4 = this.__BuildControl__control3();
            @__parser.AddParsedSubObject(@__ctrl4);
            Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl5;
            @__ctrl5 = this.__BuildControlHttpStatusCodeTextBox();
            @__parser.AddParsedSubObject(@__ctrl5);
            System.Web.UI.DataBoundLiteralControl @__ctrl6;
            @__ctrl6 = this.__BuildControl__control4();
            @__parser.AddParsedSubObject(@__ctrl6);
            Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl7;
            @__ctrl7 = this.__BuildControlReqestsPerSecondTextBox();
            @__parser.AddParsedSubObject(@__ctrl7);
            System.Web.UI.DataBoundLiteralControl @__ctrl8;
            @__ctrl8 = this.__BuildControl__control5();
            @__parser.AddParsedSubObject(@__ctrl8);
        }
        
        /// <summary>
        /// The framework calls this while setting the control up: the base call runs first, then
        /// the resource pointer is set, then the tree is built.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // Points the literal-resource lookup at the static handle loaded by the constructor,
            // starting at offset 0.
            this.SetStringResourcePointer(httpthrottlingsetup_ascx.__stringResource, 0);
            // Builds the tree with this instance as parent, so the child members are filled by the
            // time this method returns.
            this.__BuildControlTree(this);
        }
        
        /// <summary>
        /// Resolved once during type initialization, which runs before the first instance is built,
        /// so every builder can use it wherever it appears in the class.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = httpthrottlingsetup_ascx.__PageInspector_LoadHelper("SetTraceData");
    }
}
