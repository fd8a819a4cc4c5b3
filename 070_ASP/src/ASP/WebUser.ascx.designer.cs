namespace ASP {
    
    
    /// <summary>
    /// setup_webuser_ascx class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class setup_webuser_ascx : global::Pelrobex.IManWebUI.Setup.WebUser {
        
        public setup_webuser_ascx() {
            this.AppRelativeVirtualPath = "~/Setup/WebUser.ascx";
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
            return new global::System.Web.UI.LiteralControl("\r\n\r\n<script id=\"HttpAuthenticationTypeTpl\" type=\"text/x-template\">\r\n${if(HttpAuthenticationType===1)} None ${/if}\r\n${if(HttpAuthenticationType===2)} Basic ${/if}\r\n${if(HttpAuthenticationType===3)} oAuth 2.0 ${/if}\r\n</script>\r\n\r\n<script id=\"WebUserTpl\" type=\"text/x-template\">\r\n<div>\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"\" for=\"WebUserId\">Web User Id</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input id=\"WebUserId\" name=\"WebUserId\" value=\"${if(isAdd)}${else}${WebUserId}${/if}\" />\r\n        </div>\r\n    </div>\r\n</div>\r\n<div>\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"\" for=\"UserToken\">User Token</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input id=\"UserToken\" name=\"UserToken\" value=\"${if(isAdd)}${else}${UserToken}${/if}\" />\r\n        </div>\r\n    </div>\r\n</div>\r\n<div>\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"\" for=\"HttpAuthenticationType\">Http Authentication Type</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input id=\"HttpAuthenticationType\" name=\"HttpAuthenticationType\" value=\"${if(isAdd)}${else}${HttpAuthenticationType}${/if}\" />\r\n        </div>\r\n    </div>\r\n</div>\r\n<div class=\"basicAuthenticationPlaceHolder\">\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"\" for=\"Username\">Username</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input id=\"Username\" name=\"Username\" value=\"${if(isAdd)}${else}${Username}${/if}\" />\r\n        </div>\r\n    </div>\r\n</div>\r\n<div class=\"basicAuthenticationPlaceHolder\">\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"\" for=\"Password\">Password</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input id=\"Password\" name=\"Password\" value=\"${if(isAdd)}${else}${Password}${/if}\" />\r\n            <i class=\"bi bi-eye-slash\" id=\"togglePassword\"></i>\r\n        </div>\r\n    </div>\r\n</div>\r\n<div>\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"\" for=\"HttpThrottleType\">Request Throttling</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input id=\"HttpThrottleType\" name=\"HttpThrottleType\" value=\"${if(isAdd)}${else}${HttpThrottleType}${/if}\" />\r\n        </div>\r\n    </div>\r\n</div>\r\n<div class=\"RequestPerSecondPlaceHolder\">\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"\" for=\"RequestPerSecond\">Throttling Request Per Second</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input id=\"RequestPerSecond\" name=\"RequestPerSecond\" value=\"${if(isAdd)}${else}${RequestPerSecond}${/if}\" />\r\n        </div>\r\n    </div>\r\n</div>\r\n<div>\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"\" for=\"IsEnabled\">Enabled</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input id=\"IsEnabled\" name=\"IsEnabled\" />\r\n        </div>\r\n    </div>\r\n</div>\r\n\r\n</script>\r\n\r\n<h3>Web Users</h3>\r\n<div id=\"WebUserPlaceHolder\"></div>\r\n\r\n");
        }
        
        private global::System.Web.UI.WebControls.HiddenField BuildWebUserIdHidden() {
            global::System.Web.UI.WebControls.HiddenField hidden = CreateControl<global::System.Web.UI.WebControls.HiddenField>();
            this.WebUserIdHidden = hidden;
            hidden.ID = "WebUserIdHidden";
            hidden.ClientIDMode = global::System.Web.UI.ClientIDMode.Static;
            return hidden;
        }
        
        private global::System.Web.UI.WebControls.Button BuildWebUserIdButton() {
            global::System.Web.UI.WebControls.Button button = CreateControl<global::System.Web.UI.WebControls.Button>();
            this.WebUserIdButton = button;
            button.ApplyStyleSheetSkin(this.Page);
            button.CssClass = "hidden";
            button.ID = "WebUserIdButton";
            button.ClientIDMode = global::System.Web.UI.ClientIDMode.Static;
            button.Click += new global::System.EventHandler(this.SetCustomPropertyValues);
            return button;
        }
        
        private void BuildControlTree() {
            global::System.Web.UI.IParserAccessor parser = this;
            parser.AddParsedSubObject(this.BuildTemplatesLiteral());
            parser.AddParsedSubObject(this.BuildWebUserIdHidden());
            parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n"));
            parser.AddParsedSubObject(this.BuildWebUserIdButton());
        }
        
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.BuildControlTree();
        }
    }
}
