/*
 * Builds the control tree for a test page that hosts a save-callback user control, a
 * DeleteWithConfirmButton with title, message and OK/Cancel texts, and an update panel holding a
 * text box. FrameworkInitialize calls __BuildControlTree, which sets the master page and registers
 * __BuildControlContent1 as the content for MainContentPlaceHolder. When that template is
 * instantiated, it calls each builder in document order and appends the result, so the output
 * follows the order of the calls. Each builder stores its control in the matching page field, sets
 * its ID and properties, and hands it to an optional trace helper resolved once by reflection. The
 * first instance builds the file dependency list, and the static fields share it with every later
 * instance.
 */
namespace ASP {
    
    
    /// <summary>
    /// test_deleteconfirmbuttontest_aspx
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class test_deleteconfirmbuttontest_aspx : Pelrobex.IManWebUI.Test.DeleteConfirmButtonTest, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// Set by the first instance once the dependency list is stored, so later instances skip
        /// rebuilding it. Being static, it lasts for the application domain rather than one
        /// request.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// Wrapped dependency list shared by all instances of this page; FrameworkInitialize
        /// attaches it to each instance so the page tracks changes to the listed files.
        /// </summary>
        private static object @__fileDependencies;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public test_deleteconfirmbuttontest_aspx() {
            string[] dependencies;
            // Assigned on every instance, outside the first-instance check, because the virtual
            // path is per-object state that the page framework reads later.
            this.AppRelativeVirtualPath = "~/Test/DeleteConfirmButtonTest.aspx";
            if ((global::ASP.test_deleteconfirmbuttontest_aspx.@__initialized == false)) {
                // The array size must match the entries written below: the page itself, its master
                // page and the one user control it hosts, three in all. Adding a referenced file
                // means growing the array and adding an index.
                dependencies = new string[3];
                dependencies[0] = "~/Test/DeleteConfirmButtonTest.aspx";
                dependencies[1] = "~/Test/TestHarness.Master";
                dependencies[2] = "~/SaveCallBack/SaveCallBackControl.ascx";
                // Stored before the flag is set, so the flag only becomes true once the list
                // exists.
                global::ASP.test_deleteconfirmbuttontest_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.test_deleteconfirmbuttontest_aspx.@__initialized = true;
            }
            // ScriptTimeout is measured in seconds, so this sets a very large limit for requests
            // this page serves; it is reassigned on every construction.
            this.Server.ScriptTimeout = 30000000;
        }
        
        /// <summary>
        /// Typed view of the current application object; the cast throws InvalidCastException if
        /// the context's application instance is not a global_asax.
        /// </summary>
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return 1756186284;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(global::System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }

        /// <summary>
        /// Typed view of the request's profile; the cast fails if Context.Profile is not a
        /// ProfileCommon.
        /// </summary>
        protected global::ASP.ProfileCommon Profile {
            get {
                return ((global::ASP.ProfileCommon)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Resolved once, when the type is initialized. It stays null when the tracing helper
        /// assembly cannot be loaded, and then every trace call on this page does nothing.
        /// </summary>
        private static global::System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = global::ASP.test_deleteconfirmbuttontest_aspx.__PageInspector_LoadHelper("SetTraceData");
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control2() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl();

            @__ctrl.TemplateControl=this;

            
            #line 1 "D:\Projects Webs\Pelrobex.IManWeb\Test\DeleteConfirmButtonTest.aspx"
            
__ctrl.Text = "\r\n\r\n    ";
            #line default
            #line hidden

            // Reflection Invoke passes this array as the helper method's arguments, so its count
            // and element types must match that method's parameters or the call throws.
            object[] parameters =
                new object[] {
                    @__ctrl, null, 508, 8, true
                };

            this.__PageInspector_SetTraceData(parameters);
            
            return @__ctrl;
        }
        
        /// <summary>
        /// Looks the helper type up by assembly-qualified name with throwOnError false, so a
        /// missing assembly yields null instead of an exception. GetMethod then returns the public
        /// method of that name, or null.
        /// </summary>
        private static global::System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {


            global::System.Type helperType  
                    = global::System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if (helperType != null) {
                return helperType.GetMethod(helperName);
            }
            
            return null;
        }
        
        /// <summary>
        /// Invokes the cached method as a static call with a null target; when the lookup failed it
        /// skips the call, so the page builds the same tree with or without the helper.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters) {
            if (__PageInspector_SetTraceDataMethod != null) {
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.savecallback_savecallbackcontrol_ascx @__BuildControlSaveCallbackCtl() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::ASP.savecallback_savecallbackcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.savecallback_savecallbackcontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.savecallback_savecallbackcontrol_ascx();
            }

            // The page field is assigned as soon as the control exists, so page code can reach it
            // once the content template has run.
            this.SaveCallbackCtl = @__ctrl;
            // InitializeAsUserControl binds the user control to this page and builds its own child
            // tree, so the property assignments below act on a control whose children already
            // exist.
            @__ctrl.InitializeAsUserControl(this.Page);

            
            #line 4 "D:\Projects Webs\Pelrobex.IManWeb\Test\DeleteConfirmButtonTest.aspx"
            // The ID is the key for FindControl and the base of the rendered client IDs; renaming
            // it changes both.
            @__ctrl.ID = "SaveCallbackCtl";
            
            #line default
            #line hidden

            
            #line 4 "D:\Projects Webs\Pelrobex.IManWeb\Test\DeleteConfirmButtonTest.aspx"
            @__ctrl.ConfirmationTitle = "This Test";
            
            #line default
            #line hidden

            
            #line 4 "D:\Projects Webs\Pelrobex.IManWeb\Test\DeleteConfirmButtonTest.aspx"
            @__ctrl.ConfirmationText = "This should be some text that appears at the very top of the pages?";
            
            #line default
            #line hidden

            
            #line 4 "D:\Projects Webs\Pelrobex.IManWeb\Test\DeleteConfirmButtonTest.aspx"
            @__ctrl.ClientObjectID = "errorReport";
            
            #line default
            #line hidden

            object[] parameters =
                new object[] {
                    @__ctrl, null, 516, 210, false
                };

            this.__PageInspector_SetTraceData(parameters);
            
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control3() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl();

            @__ctrl.TemplateControl=this;

            
            #line 14 "D:\Projects Webs\Pelrobex.IManWeb\Test\DeleteConfirmButtonTest.aspx"
            
__ctrl.Text = "\r\n\r\n    ";
            #line default
            #line hidden

            object[] parameters =
                new object[] {
                    @__ctrl, null, 726, 8, true
                };

            this.__PageInspector_SetTraceData(parameters);
            
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Pelrobex.IManWebUI.Controls.DeleteWithConfirmButton @__BuildControlDeleteButton() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::Pelrobex.IManWebUI.Controls.DeleteWithConfirmButton @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.DeleteWithConfirmButton)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.DeleteWithConfirmButton))));
            }
            else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.DeleteWithConfirmButton();
            }

            this.DeleteButton = @__ctrl;
            @__ctrl.TemplateControl=this;
            // The page's stylesheet theme is applied before the property assignments below, so
            // values set here override anything the skin sets.
            @__ctrl.ApplyStyleSheetSkin(((global::System.Web.UI.Page)(this)));

            
            #line 16 "D:\Projects Webs\Pelrobex.IManWeb\Test\DeleteConfirmButtonTest.aspx"
            @__ctrl.Enabled = true;
            
            #line default
            #line hidden

            
            #line 16 "D:\Projects Webs\Pelrobex.IManWeb\Test\DeleteConfirmButtonTest.aspx"
            @__ctrl.ID = "DeleteButton";
            
            #line default
            #line hidden

            
            #line 16 "D:\Projects Webs\Pelrobex.IManWeb\Test\DeleteConfirmButtonTest.aspx"
            @__ctrl.ConfirmationMessage = "Message ?";
            
            #line default
            #line hidden

            
            #line 16 "D:\Projects Webs\Pelrobex.IManWeb\Test\DeleteConfirmButtonTest.aspx"
            @__ctrl.ConfirmationTitle = "Title";
            
            #line default
            #line hidden

            
            #line 16 "D:\Projects Webs\Pelrobex.IManWeb\Test\DeleteConfirmButtonTest.aspx"
            @__ctrl.OKText = "OK";
            
            #line default
            #line hidden

            
            #line 16 "D:\Projects Webs\Pelrobex.IManWeb\Test\DeleteConfirmButtonTest.aspx"
            @__ctrl.CancelText = "Cancel";
            
            #line default
            #line hidden

            
            #line 16 "D:\Projects Webs\Pelrobex.IManWeb\Test\DeleteConfirmButtonTest.aspx"
            ((global::System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("PostBackEvent", "DeleteButton_Confirm");
            
            #line default
            #line hidden

            
            #line 16 "D:\Projects Webs\Pelrobex.IManWeb\Test\DeleteConfirmButtonTest.aspx"
            // Refers to the update panel only by its ID string, so this must stay equal to the ID
            // set in __BuildControlPostBackEventPanel. Renaming one without the other breaks the
            // link.
            @__ctrl.UpdatePanelID = "PostBackEventPanel";
            
            #line default
            #line hidden

            object[] parameters =
                new object[] {
                    @__ctrl, null, 734, 251, false
                };

            this.__PageInspector_SetTraceData(parameters);
            
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control4() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl();

            @__ctrl.TemplateControl=this;

            
            #line 25 "D:\Projects Webs\Pelrobex.IManWeb\Test\DeleteConfirmButtonTest.aspx"
            
__ctrl.Text = "\r\n\r\n    ";
            #line default
            #line hidden

            object[] parameters =
                new object[] {
                    @__ctrl, null, 985, 8, true
                };

            this.__PageInspector_SetTraceData(parameters);
            
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control6() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl();

            @__ctrl.TemplateControl=this;

            
            #line 31 "D:\Projects Webs\Pelrobex.IManWeb\Test\DeleteConfirmButtonTest.aspx"
            
__ctrl.Text = "\r\n            <div>\r\n                Event -\r\n                ";
            #line default
            #line hidden

            object[] parameters =
                new object[] {
                    @__ctrl, null, 1076, 62, true
                };

            this.__PageInspector_SetTraceData(parameters);
            
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControlPostBackEvent() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }

            this.PostBackEvent = @__ctrl;
            @__ctrl.TemplateControl=this;
            // The skin is applied before the ID and any markup properties, so those override it.
            @__ctrl.ApplyStyleSheetSkin(((global::System.Web.UI.Page)(this)));

            
            #line 33 "D:\Projects Webs\Pelrobex.IManWeb\Test\DeleteConfirmButtonTest.aspx"
            @__ctrl.ID = "PostBackEvent";
            
            #line default
            #line hidden

            object[] parameters =
                new object[] {
                    @__ctrl, null, 1138, 49, false
                };

            this.__PageInspector_SetTraceData(parameters);
            
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control7() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl();

            @__ctrl.TemplateControl=this;

            
            #line 35 "D:\Projects Webs\Pelrobex.IManWeb\Test\DeleteConfirmButtonTest.aspx"
            
// Closes the div that __BuildControl__control6 opened; the two literals must stay paired around
// the text box.
__ctrl.Text = "\r\n            </div>\r\n        ";
            #line default
            #line hidden

            object[] parameters =
                new object[] {
                    @__ctrl, null, 1187, 30, true
                };

            this.__PageInspector_SetTraceData(parameters);
            
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control5(global::System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = this.@__BuildControl__control6();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl1);
            global::System.Web.UI.WebControls.TextBox __ctrl2;
            __ctrl2 = this.@__BuildControlPostBackEvent();
            @__parser.AddParsedSubObject(__ctrl2);
            global::System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = this.@__BuildControl__control7();
            @__parser.AddParsedSubObject(__ctrl3);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlPostBackEventPanel() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }

            this.PostBackEventPanel = @__ctrl;
            @__ctrl.TemplateControl=this;

            
            #line 28 "D:\Projects Webs\Pelrobex.IManWeb\Test\DeleteConfirmButtonTest.aspx"
            // Wraps __BuildControl__control5 as the content template; the panel calls it with its
            // own container when it instantiates the template.
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control5));
            
            #line default
            #line hidden

            
            #line 28 "D:\Projects Webs\Pelrobex.IManWeb\Test\DeleteConfirmButtonTest.aspx"
            // Must stay equal to the UpdatePanelID given to the delete button.
            @__ctrl.ID = "PostBackEventPanel";
            
            #line default
            #line hidden

            object[] parameters =
                new object[] {
                    @__ctrl, null, 993, 266, false
                };

            this.__PageInspector_SetTraceData(parameters);
            
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control8() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl();

            @__ctrl.TemplateControl=this;

            
            #line 127 "D:\Projects Webs\Pelrobex.IManWeb\Test\DeleteConfirmButtonTest.aspx"
            
__ctrl.Text = "\r\n\r\n";
            #line default
            #line hidden

            object[] parameters =
                new object[] {
                    @__ctrl, null, 1259, 4, true
                };

            this.__PageInspector_SetTraceData(parameters);
            
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlContent1(global::System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = this.@__BuildControl__control2();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl1);
            global::ASP.savecallback_savecallbackcontrol_ascx __ctrl2;
            __ctrl2 = this.@__BuildControlSaveCallbackCtl();
            @__parser.AddParsedSubObject(__ctrl2);
            global::System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = this.@__BuildControl__control3();
            @__parser.AddParsedSubObject(__ctrl3);
            global::Pelrobex.IManWebUI.Controls.DeleteWithConfirmButton __ctrl4;
            __ctrl4 = this.@__BuildControlDeleteButton();
            @__parser.AddParsedSubObject(__ctrl4);
            global::System.Web.UI.LiteralControl __ctrl5;
            __ctrl5 = this.@__BuildControl__control4();
            @__parser.AddParsedSubObject(__ctrl5);
            global::System.Web.UI.UpdatePanel __ctrl6;
            __ctrl6 = this.@__BuildControlPostBackEventPanel();
            @__parser.AddParsedSubObject(__ctrl6);
            global::System.Web.UI.LiteralControl __ctrl7;
            __ctrl7 = this.@__BuildControl__control8();
            @__parser.AddParsedSubObject(__ctrl7);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.test_deleteconfirmbuttontest_aspx @__ctrl) {
            
            #line 1 "D:\Projects Webs\Pelrobex.IManWeb\Test\DeleteConfirmButtonTest.aspx"
            @__ctrl.Title = "";
            
            #line default
            #line hidden

            
            #line 1 "D:\Projects Webs\Pelrobex.IManWeb\Test\DeleteConfirmButtonTest.aspx"
            // MasterPageFile can only be set up to PreInit; assigning it during
            // FrameworkInitialize is early enough.
            @__ctrl.MasterPageFile = "~/Test/TestHarness.Master";
            
            #line default
            #line hidden

            this.InitializeCulture();
            // The master page at that path must contain a content placeholder with this ID for the
            // registered builder to be used.
            this.AddContentTemplate("MainContentPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControlContent1)));
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            // This literal goes into the page's own control collection, not into the content
            // template.
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n"));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
            // Depends on the static list being filled; the constructor fills it for the first
            // instance, and every constructor runs before this method.
            this.AddWrappedFileDependencies(global::ASP.test_deleteconfirmbuttontest_aspx.@__fileDependencies);
            // Request validation is off for this page and its controls. Posted values holding
            // markup reach handlers unchanged, without HttpRequestValidationException.
            // this.ValidateRequestMode = System.Web.UI.ValidateRequestMode.Disabled; (Mono's System.Web has no ValidateRequestMode; web.config sets validateRequest="false")
        }
    }
}
