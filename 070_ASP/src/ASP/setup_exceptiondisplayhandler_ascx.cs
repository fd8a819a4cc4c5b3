/*
 * Builds the control tree of a user control that shows an error message and keeps the exception
 * text inside a div that starts hidden. FrameworkInitialize runs the base setup and then
 * __BuildControlTree, which calls each builder in markup order and appends its result through
 * IParserAccessor.AddParsedSubObject, so child order equals markup order. The two Label builders
 * also store their control in the MessageLabel and ExceptionStringLabel members of the base class,
 * so base class code works on the same instances that render. Every builder hands its control to a
 * tracing helper that is looked up by reflection once per type and skipped when absent.
 */
namespace ASP {
    using System;
    
    #line 1 "ExceptionDisplayHandler.ascx"
    using Pelrobex.IManWebUI.Setup;
    
    #line default
    #line hidden
    using System.Web;
    using System.Web.DynamicData;
    using System.Web.Routing;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    
    
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class setup_exceptiondisplayhandler_ascx : global::Pelrobex.IManWebUI.Setup.ExceptionHandler {
        /// <summary>
        /// Flips from false to true on the first construction and then stays true for the life of
        /// the type.
        /// </summary>
        static bool __initialized;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public setup_exceptiondisplayhandler_ascx() {
            // Ties this instance to the path of its markup file, which the control uses to resolve
            // relative URLs.
            this.AppRelativeVirtualPath = "~/Setup/ExceptionDisplayHandler.ascx";
            if ((setup_exceptiondisplayhandler_ascx.__initialized == false)) {
                setup_exceptiondisplayhandler_ascx.__initialized = true;
            }
        }
        
        /// <summary>
        /// Direct cast: a Context.Profile of another type throws InvalidCastException, while null
        /// passes through as null.
        /// </summary>
        protected ProfileCommon Profile {
            get {
                return ((ProfileCommon)(this.Context.Profile));
            }
        }
        
        protected global_asax ApplicationInstance {
            get {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Label __BuildControlMessageLabel() {
            global::System.Web.UI.WebControls.Label @__ctrl;
            // When a WebObjectActivator is registered, the Label comes from that service provider;
            // otherwise it is constructed directly.
            global::System.IServiceProvider @__activator = global::System.Web.HttpRuntime.WebObjectActivator;
            if ((@__activator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            #line 6 "ExceptionDisplayHandler.ascx"
            // From here on, the base member and the tree child are the same object, so text set
            // through MessageLabel is what renders.
            this.MessageLabel = @__ctrl;
            
            #line default
            #line hidden
            
            #line 6 "ExceptionDisplayHandler.ascx"
            // The page's style sheet theme skin is applied before the ID and other properties are
            // set, so values assigned afterwards override the skin.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            
            #line default
            #line hidden
            
            #line 6 "ExceptionDisplayHandler.ascx"
            @__ctrl.ID = "MessageLabel";
            
            #line default
            #line hidden
            // Slot 0 holds the control and slot 1 stays null; the array is passed positionally as
            // the helper's arguments.
            object[] __pivs = new object[5];
            __pivs[0] = @__ctrl;
            __pivs[2] = 270;
            __pivs[3] = 46;
            __pivs[4] = false;
            __PageInspector_SetTraceData(__pivs);
            return @__ctrl;
        }

        /// <summary>
        /// Passing throwOnError false makes a missing assembly or type return null rather than
        /// throw, and GetMethod also gives null when no public method has that name.
        /// </summary>
        private static global::System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            System.Type type = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools" +
                    ".BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7" +
                    "f11d50a3a", false, false);
            if ((type != null)) {
                return type.GetMethod(helperName);
            }
            else {
                return null;
            }
        }
        
        /// <summary>
        /// Static invoke with the array spread as arguments; when the helper was not found this
        /// does nothing.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((__PageInspector_SetTraceDataMethod != null)) {
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control2() {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 9 "ExceptionDisplayHandler.ascx"
            // Opens ExceptionDetailDiv with display:none and leaves it open: ExceptionStringLabel
            // is added next and the closing tag comes from control3, so the label renders inside
            // the hidden div.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n<p>\r\n</p>\r\n<div id=\"ExceptionDetailDiv\" style=\"display: none\">\r\n    ");

            #line default
            #line hidden
            object[] __pivs = new object[5];
            __pivs[0] = @__ctrl;
            __pivs[2] = 316;
            __pivs[3] = 70;
            __pivs[4] = true;
            __PageInspector_SetTraceData(__pivs);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Label __BuildControlExceptionStringLabel() {
            global::System.Web.UI.WebControls.Label @__ctrl;
            global::System.IServiceProvider @__activator = global::System.Web.HttpRuntime.WebObjectActivator;
            if ((@__activator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            #line 13 "ExceptionDisplayHandler.ascx"
            this.ExceptionStringLabel = @__ctrl;
            
            #line default
            #line hidden
            
            #line 13 "ExceptionDisplayHandler.ascx"
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            
            #line default
            #line hidden
            
            #line 13 "ExceptionDisplayHandler.ascx"
            @__ctrl.ID = "ExceptionStringLabel";
            
            #line default
            #line hidden
            object[] __pivs = new object[5];
            __pivs[0] = @__ctrl;
            __pivs[2] = 386;
            __pivs[3] = 54;
            __pivs[4] = false;
            __PageInspector_SetTraceData(__pivs);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control3() {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 15 "ExceptionDisplayHandler.ascx"
            // Closes the div opened by control2; it must stay after ExceptionStringLabel or the
            // label would fall outside the hidden div.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n</div>");

            #line default
            #line hidden
            object[] __pivs = new object[5];
            __pivs[0] = @__ctrl;
            __pivs[2] = 440;
            __pivs[3] = 8;
            __pivs[4] = true;
            __PageInspector_SetTraceData(__pivs);
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(setup_exceptiondisplayhandler_ascx __ctrl) {
            #line 6 "ExceptionDisplayHandler.ascx"
            // Order here is render order: MessageLabel, the literal opening the hidden div,
            // ExceptionStringLabel, then the closing literal.
            global::System.Web.UI.WebControls.Label @__ctrl1 = __BuildControlMessageLabel();
            
            #line default
            #line hidden
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            
            #line 6 "ExceptionDisplayHandler.ascx"
            @__parser.AddParsedSubObject(@__ctrl1);
            
            #line default
            #line hidden
            
            #line 9 "ExceptionDisplayHandler.ascx"
            global::System.Web.UI.LiteralControl @__ctrl2 = this.__BuildControl__control2();
            
            #line default
            #line hidden
            
            #line 9 "ExceptionDisplayHandler.ascx"
            @__parser.AddParsedSubObject(@__ctrl2);
            
            #line default
            #line hidden
            
            #line 13 "ExceptionDisplayHandler.ascx"
            global::System.Web.UI.WebControls.Label @__ctrl3 = this.__BuildControlExceptionStringLabel();
            
            #line default
            #line hidden
            
            #line 13 "ExceptionDisplayHandler.ascx"
            @__parser.AddParsedSubObject(@__ctrl3);
            
            #line default
            #line hidden
            
            #line 15 "ExceptionDisplayHandler.ascx"
            global::System.Web.UI.LiteralControl @__ctrl4 = this.__BuildControl__control3();
            
            #line default
            #line hidden
            
            #line 15 "ExceptionDisplayHandler.ascx"
            @__parser.AddParsedSubObject(@__ctrl4);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            // The base initialization runs first, then the children are added to this control
            // itself.
            base.FrameworkInitialize();
            this.__BuildControlTree(this);
        }
        
        /// <summary>
        /// Runs once per type; a null result turns every SetTraceData call into a no-op.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
    }
}
