#pragma warning disable 1591

namespace ASP {
    
    
    /// <summary>
    /// xmlnamespacedeclarer_ascx class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class xmlnamespacedeclarer_ascx : global::Pelrobex.IManWebUI.XmlNameSpaceDeclarer {
        
        private static bool @__initialized;

        /// <summary>
        /// xmlnamespacedeclarer_ascx Constructor
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public xmlnamespacedeclarer_ascx() {
            this.AppRelativeVirtualPath = "~/XmlNameSpaceDeclarer.ascx";
            if ((global::ASP.xmlnamespacedeclarer_ascx.@__initialized == false)) {
                global::ASP.xmlnamespacedeclarer_ascx.@__initialized = true;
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
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n<p>\r\n    ");
            object[] __PageInspector_Parameter_Array = new object[5]
            {
                (object) @__ctrl,
                null,
                (object) 246,
                (object) 11,
                true
            };
            __PageInspector_SetTraceData(__PageInspector_Parameter_Array);
            return @__ctrl;
        }
        private static global::System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            global::System.Type helpers = global::System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((helpers != null)) {
                return helpers.GetMethod(helperName);
            }
            else {
                return null;
            }
        }
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((global::ASP.xmlnamespacedeclarer_ascx.__PageInspector_SetTraceDataMethod != null)) {
                global::ASP.xmlnamespacedeclarer_ascx.__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        private static global::System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = global::ASP.xmlnamespacedeclarer_ascx.__PageInspector_LoadHelper("SetTraceData");

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.editablelistbox_ascx @__BuildControlNamespacesDynListBox() {
            global::ASP.editablelistbox_ascx @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::ASP.editablelistbox_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.editablelistbox_ascx))));
            }
            else {
                @__ctrl = new global::ASP.editablelistbox_ascx();
            }
            this.NamespacesDynListBox = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.FieldName = "Namespace";
            @__ctrl.ID = "NamespacesDynListBox";
            @__ctrl.RemoveItemConfirmationMessage = "Removing a namespace will remove the namespace from any associated nodes.\\r\\rD" +
                "o you want to continue?";
            @__ctrl.ValidationErrorMessage = "Namespace is an invalid format.";
            @__ctrl.ValidationRegEx = "((xmlns:.*?=[\",\'].*?[\",\'])|(xmlns=[\",\'].*?[\",\']))";
            @__ctrl.Help = "Namespace must be in the format xmlns=\"<namespace>\"\r\n        or xmlns:prefix=\"<name" +
                "space>\"";
            @__ctrl.AllowHtmlValues = true;
            object[] __PageInspector_Parameter_Array = new object[5]
            {
                (object) @__ctrl,
                null,
                (object) 257,
                (object) 592,
                false
            };
            __PageInspector_SetTraceData(__PageInspector_Parameter_Array);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control3() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n</p>");
            object[] __PageInspector_Parameter_Array = new object[5]
            {
                (object) @__ctrl,
                null,
                (object) 849,
                (object) 6,
                true
            };
            __PageInspector_SetTraceData(__PageInspector_Parameter_Array);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.xmlnamespacedeclarer_ascx @__ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl2;
            global::ASP.editablelistbox_ascx @__ctrl3;
            global::System.Web.UI.LiteralControl @__ctrl4;
            
            @__ctrl2 = this.@__BuildControl__control2();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl2);
            @__ctrl3 = this.@__BuildControlNamespacesDynListBox();
            @__parser.AddParsedSubObject(@__ctrl3);
            @__ctrl4 = this.@__BuildControl__control3();
            @__parser.AddParsedSubObject(@__ctrl4);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
        }
    }
}
#pragma warning restore 1591
