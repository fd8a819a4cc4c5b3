namespace ASP {
    
    
    /// <summary>
    /// setup_custompropertyvaluessetup_ascx class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class setup_custompropertyvaluessetup_ascx : global::Pelrobex.IManWebUI.Setup.CustomPropertyValuesSetup {
        
        public setup_custompropertyvaluessetup_ascx() {
            this.AppRelativeVirtualPath = "~/Setup/CustomPropertyValuesSetup.ascx";
        }
        
        /// <summary>
        /// Profile property.
        /// </summary>
        /// <remarks>
        /// Auto-generated property.
        /// </remarks>
        protected ProfileCommon Profile {
            get {
                return ((ProfileCommon)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// ApplicationInstance property.
        /// </summary>
        /// <remarks>
        /// Auto-generated property.
        /// </remarks>
        protected global_asax ApplicationInstance {
            get {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        private static T CreateControl<T>() where T : global::System.Web.UI.Control, new() {
            global::System.IServiceProvider activator = global::System.Web.HttpRuntime.WebObjectActivator;
            if (activator != null) {
                return ((T)(activator.GetService(typeof(T))));
            }
            return new T();
        }
        
        private global::System.Web.UI.LiteralControl BuildTemplatesLiteral() {
            return new global::System.Web.UI.LiteralControl("\r\n\r\n<script id=\"CustomPropertyTypeTpl\" type=\"text/x-template\">\r\n${if(Configuration.CustomPropertyType===1)} String ${/if}\r\n${if(Configuration.CustomPropertyType===2)} Boolean ${/if}\r\n</script>\r\n\r\n<script id=\"CustomPropertyValueTpl\" type=\"text/x-template\">\r\n<div class=\"CustomPropertyName\">\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"\" for=\"CustomPropertyName\">Custom Property Name</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input id=\"CustomPropertyName\" name=\"CustomPropertyName\" type=\"text\" value=\"${CustomPropertyName}\"/>\r\n        </div>\r\n    </div>\r\n</div>\r\n<div class=\"CustomPropertyType\">\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"\" for=\"Type\">Custom Property Type</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input disabled=\"disabled\" id=\"Type\" name=\"Type\" type=\"text\" value=\"${if(Configuration.CustomPropertyType===1)}String${/if}${if(Configuration.CustomPropertyType===2)}Boolean${/if}\"/>\r\n        </div>\r\n    </div>\r\n</div>\r\n<div class=\"CustomPropertyValue\">\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"\" for=\"Value\">Custom Property Value</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input id=\"Value\" name=\"Value\" type=\"text\" />\r\n        </div>\r\n    </div>\r\n</div>\r\n\r\n</script>\r\n\r\n<h3><span id=\"WebUserName\"></span> Custom Property Values</h3>\r\n<input type=\"hidden\" name=\"WebUserId\" id=\"WebUserId\">\r\n\r\n<div id=\"CustomPropertyValuesPlaceHolder\"></div>\r\n");
        }
        
        private global::System.Web.UI.WebControls.Button BuildSaveRtnBtn() {
            global::System.Web.UI.WebControls.Button button = CreateControl<global::System.Web.UI.WebControls.Button>();
            this.SaveRtnBtn = button;
            button.ApplyStyleSheetSkin(this.Page);
            button.CssClass = "button save save-pad-top";
            button.Text = "Return";
            button.Width = global::System.Web.UI.WebControls.Unit.Pixel(90);
            button.ID = "SaveRtnBtn";
            return button;
        }
        
        private void BuildControlTree() {
            global::System.Web.UI.IParserAccessor parser = this;
            parser.AddParsedSubObject(this.BuildTemplatesLiteral());
            parser.AddParsedSubObject(this.BuildSaveRtnBtn());
        }
        
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.BuildControlTree();
        }
    }
}
