namespace ASP {
    
    
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class genericerrorpage_aspx : Pelrobex.IManWebUI.GenericErrorPage, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        private static bool @__initialized;
        
        private static object @__fileDependencies;
        
        [System.Diagnostics.DebuggerNonUserCode()]
        public genericerrorpage_aspx() {
            string[] dependencies;
            base.AppRelativeVirtualPath = "~/GenericErrorPage.aspx";
            if ((ASP.genericerrorpage_aspx.@__initialized == false)) {
                dependencies = new string[1];
                dependencies[0] = "~/GenericErrorPage.aspx";
                ASP.genericerrorpage_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                ASP.genericerrorpage_aspx.@__initialized = true;
            }
            this.Server.ScriptTimeout = 30000000;
        }

        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected global_asax ApplicationInstance {
            get {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control2() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n\r\n<!DOCTYPE html>\r\n<html>\r\n    ");
            
            #line 1 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,145,33,true};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
  
		private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName)
		{
			System.Type type = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime." +
							"WebForms.TraceHelpers, Microsoft.WebTools." +
							"BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral," +
							" PublicKeyToken=b03f5f7f11d50a3a",false);
			if (type != null)
			{
				return type.GetMethod(helperName);
			}
			return null;
		}

		private void __PageInspector_SetTraceData(object[] parameters)
		{
			if (__PageInspector_SetTraceDataMethod != null)
			{
				__PageInspector_SetTraceDataMethod.Invoke(null,parameters); 
			}
		}
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control4() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("IMan - Error Page");
            
            #line 31 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,227,17,true};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.HtmlControls.HtmlTitle @__BuildControl__control3() {
            global::System.IServiceProvider @__serviceProvider = (global::System.IServiceProvider) global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.HtmlControls.HtmlTitle @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.HtmlControls.HtmlTitle)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.HtmlControls.HtmlTitle))));
            }
            else {
                @__ctrl = new global::System.Web.UI.HtmlControls.HtmlTitle();
            }
            
            #line 31 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control4();
            
            #line 31 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            
            #line 31 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl1);
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,220,32,false};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.HtmlControls.HtmlLink @__BuildControl__control5() {
            global::System.IServiceProvider @__serviceProvider = (global::System.IServiceProvider) global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.HtmlControls.HtmlLink)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.HtmlControls.HtmlLink))));
            }
            else {
                @__ctrl = new global::System.Web.UI.HtmlControls.HtmlLink();
            }
            
            #line 32 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            @__ctrl.Href = "css/IntManWebSite.css";
            ((global::System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("type", "text/css");
            ((global::System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("rel", "stylesheet");
object[] _parameters = {@__ctrl,null,262,70,false};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.HtmlControls.HtmlHead @__BuildControlHead1() {
            global::System.Web.UI.HtmlControls.HtmlHead @__ctrl;
            @__ctrl = new global::System.Web.UI.HtmlControls.HtmlHead("head");
            
            #line 31 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            this.Head1 = @__ctrl;
            
            #line default
            #line hidden
            
            #line 31 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ID = "Head1";
            
            #line default
            #line hidden
            global::System.Web.UI.HtmlControls.HtmlTitle @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control3();
            
            #line 31 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.HtmlControls.HtmlLink @__ctrl2;
            @__ctrl2 = this.@__BuildControl__control5();
            
            #line 31 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            
            #line 31 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl1);
            
            #line default
            #line hidden
            
            #line 31 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl2);
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,178,167,false};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control6() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    <body>\r\n        ");
            
            #line 36 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,345,22,true};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control7() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n            <div class=\"left20\">\r\n                <h2>\r\n                    IMan - " +
                    "An Error Has Occured</h2>\r\n                <p>\r\n                    ");
            
            #line 37 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,399,153,true};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Label @__BuildControlexMessage() {
            global::System.IServiceProvider @__serviceProvider = (global::System.IServiceProvider) global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Label @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            
            #line 44 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            this.exMessage = @__ctrl;
            
            #line default
            #line hidden
            
            #line 44 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ApplyStyleSheetSkin(this);
            
            #line default
            #line hidden
            
            #line 44 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ID = "exMessage";
            
            #line default
            #line hidden
            
            #line 44 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.CssClass = "alert-wrong";
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,552,66,false};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control8() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                </p>\r\n                ");
            
            #line 45 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,618,40,true};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control9() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    An unrecoverable error has occurred in IMan, the problem" +
                    " has been logged. Please\r\n                    contact your system administrator.");
            
            #line 49 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,703,158,true};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Panel @__BuildControlNonAdminPanel() {
            global::System.IServiceProvider @__serviceProvider = (global::System.IServiceProvider) global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            
            #line 48 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            this.NonAdminPanel = @__ctrl;
            
            #line default
            #line hidden
            
            #line 48 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ApplyStyleSheetSkin(this);
            
            #line default
            #line hidden
            
            #line 48 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ID = "NonAdminPanel";
            
            #line default
            #line hidden
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control9();
            
            #line 48 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            
            #line 48 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl1);
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,658,215,false};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control10() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                ");
            
            #line 52 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,873,18,true};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control11() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    <span class=\"inputname\">Error Stack Trace</span>\r\n      " +
                    "              <div class=\"coding\">\r\n                        <pre>\r\n");
            
            #line 57 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,937,145,true};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Label @__BuildControlexTrace() {
            global::System.IServiceProvider @__serviceProvider = (global::System.IServiceProvider) global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Label @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            
            #line 59 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            this.exTrace = @__ctrl;
            
            #line default
            #line hidden
            
            #line 59 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ApplyStyleSheetSkin(this);
            
            #line default
            #line hidden
            
            #line 59 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ID = "exTrace";
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,1082,41,false};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control12() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("</pre>\r\n                    </div>\r\n                    ");
            
            #line 60 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,1123,56,true};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control13() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        <p>\r\n                            <span class" +
                    "=\"inputname\">Inner Error Details</span>\r\n                            ");
            
            #line 63 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,1230,139,true};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Label @__BuildControlinnerMessage() {
            global::System.IServiceProvider @__serviceProvider = (global::System.IServiceProvider) global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Label @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            
            #line 65 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            this.innerMessage = @__ctrl;
            
            #line default
            #line hidden
            
            #line 65 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ApplyStyleSheetSkin(this);
            
            #line default
            #line hidden
            
            #line 65 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ID = "innerMessage";
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,1369,46,false};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control14() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        </p>\r\n                        <div class=\"co" +
                    "ding\">\r\n                            <pre>\r\n");
            
            #line 67 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,1415,113,true};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Label @__BuildControlinnerTrace() {
            global::System.IServiceProvider @__serviceProvider = (global::System.IServiceProvider) global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Label @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            
            #line 69 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            this.innerTrace = @__ctrl;
            
            #line default
            #line hidden
            
            #line 69 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ApplyStyleSheetSkin(this);
            
            #line default
            #line hidden
            
            #line 69 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ID = "innerTrace";
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,1528,44,false};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control15() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("</pre>\r\n                        </div>\r\n                    ");
            
            #line 70 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,1572,60,true};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Panel @__BuildControlInnerExceptionPanel() {
            global::System.IServiceProvider @__serviceProvider = (global::System.IServiceProvider) global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            
            #line 61 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            this.InnerExceptionPanel = @__ctrl;
            
            #line default
            #line hidden
            
            #line 61 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ApplyStyleSheetSkin(this);
            
            #line default
            #line hidden
            
            #line 61 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ID = "InnerExceptionPanel";
            
            #line default
            #line hidden
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control13();
            
            #line 61 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.WebControls.Label @__ctrl2;
            @__ctrl2 = this.@__BuildControlinnerMessage();
            
            #line 61 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control14();
            
            #line 61 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.WebControls.Label @__ctrl4;
            @__ctrl4 = this.@__BuildControlinnerTrace();
            
            #line 61 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control15();
            
            #line 61 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            
            #line 61 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl1);
            
            #line default
            #line hidden
            
            #line 61 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl2);
            
            #line default
            #line hidden
            
            #line 61 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl3);
            
            #line default
            #line hidden
            
            #line 61 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl4);
            
            #line default
            #line hidden
            
            #line 61 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl5);
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,1179,465,false};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control16() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    <br />\r\n                    <span class=\"inputna" +
                    "me\">This error can be emailed directly to Pelrobex. Please enter\r\n              " +
                    "          the below details and then send.</span>\r\n                    <p>\r\n     " +
                    "                   <span class=\"inputname\">Reply Mail Address</span>\r\n        " +
                    "                ");
            
            #line 81 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,1644,327,true};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControlReplyMailText() {
            global::System.IServiceProvider @__serviceProvider = (global::System.IServiceProvider) global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            
            #line 84 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            this.ReplyMailText = @__ctrl;
            
            #line default
            #line hidden
            
            #line 84 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ApplyStyleSheetSkin(this);
            
            #line default
            #line hidden
            
            #line 84 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ID = "ReplyMailText";
            
            #line default
            #line hidden
            
            #line 84 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.CssClass = "textfield large";
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,1971,76,false};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control17() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        ");
            
            #line 86 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,2047,26,true};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.RequiredFieldValidator @__BuildControlReplyMailTextValidator() {
            global::System.IServiceProvider @__serviceProvider = (global::System.IServiceProvider) global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.RequiredFieldValidator)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.RequiredFieldValidator))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.RequiredFieldValidator();
            }
            
            #line 88 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            this.ReplyMailTextValidator = @__ctrl;
            
            #line default
            #line hidden
            
            #line 88 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ApplyStyleSheetSkin(this);
            
            #line default
            #line hidden
            
            #line 88 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ID = "ReplyMailTextValidator";
            
            #line default
            #line hidden
            
            #line 88 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ErrorMessage = "*";
            
            #line default
            #line hidden
            
            #line 88 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.Display = System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            
            #line default
            #line hidden
            
            #line 88 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.SetFocusOnError = true;
            
            #line default
            #line hidden
            
            #line 88 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ControlToValidate = "ReplyMailText";
            
            #line default
            #line hidden
            
            #line 88 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ValidationGroup = "RequiredEmailCtls";
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,2073,281,false};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control18() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        <span class=\"formhelp\">This will be the email fo" +
                    "r any correspondance on this issue.</span>\r\n                    </p>\r\n         " +
                    "           <p>\r\n                        <span class=\"inputname\">Error Details" +
                    "/Supporting Condition</span>\r\n                        ");
            
            #line 98 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,2354,284,true};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControlErrorMsgText() {
            global::System.IServiceProvider @__serviceProvider = (global::System.IServiceProvider) global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            
            #line 101 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            this.ErrorMsgText = @__ctrl;
            
            #line default
            #line hidden
            
            #line 101 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ApplyStyleSheetSkin(this);
            
            #line default
            #line hidden
            
            #line 101 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ID = "ErrorMsgText";
            
            #line default
            #line hidden
            
            #line 101 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.CssClass = "textfield large";
            
            #line default
            #line hidden
            
            #line 101 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.Height = new System.Web.UI.WebControls.Unit(70D, System.Web.UI.WebControls.UnitType.Pixel);
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,2638,89,false};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control19() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    </p>\r\n                    ");
            
            #line 102 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,2727,48,true};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Button @__BuildControlMailErrorBtn() {
            global::System.IServiceProvider @__serviceProvider = (global::System.IServiceProvider) global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            
            #line 105 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            this.MailErrorBtn = @__ctrl;
            
            #line default
            #line hidden
            
            #line 105 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ApplyStyleSheetSkin(this);
            
            #line default
            #line hidden
            
            #line 105 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ID = "MailErrorBtn";
            
            #line default
            #line hidden
            
            #line 105 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.Text = "Send Error";
            
            #line default
            #line hidden
            
            #line 105 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.CssClass = "button";
            
            #line default
            #line hidden
            
            #line 105 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ValidationGroup = "RequiredEmailCtls";
            
            #line default
            #line hidden
            
            #line 105 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.Click -= new System.EventHandler(this.MailErrorBtn_Click);

			#line default
			#line hidden
			
			#line 105 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
			@__ctrl.Click += new System.EventHandler(this.MailErrorBtn_Click);
			
			#line default
			#line hidden
object[] _parameters = {@__ctrl,null,2775,181,false};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control20() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    <p>\r\n                        ");
            
            #line 106 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,2956,51,true};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Label @__BuildControlMailSendErrorLabel() {
            global::System.IServiceProvider @__serviceProvider = (global::System.IServiceProvider) global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Label @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            
            #line 108 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            this.MailSendErrorLabel = @__ctrl;
            
            #line default
            #line hidden
            
            #line 108 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ApplyStyleSheetSkin(this);
            
            #line default
            #line hidden
            
            #line 108 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ID = "MailSendErrorLabel";
            
            #line default
            #line hidden
            
            #line 108 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            ((global::System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("class", "inputname");
            
            #line default
            #line hidden
            
            #line 108 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.Visible = true;
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,3007,85,false};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control21() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("</p>\r\n                ");
            
            #line 109 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,3092,22,true};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Panel @__BuildControlAdminOnlyPanel() {
            global::System.IServiceProvider @__serviceProvider = (global::System.IServiceProvider) global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            this.AdminOnlyPanel = @__ctrl;
            
            #line default
            #line hidden
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ApplyStyleSheetSkin(this);
            
            #line default
            #line hidden
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ID = "AdminOnlyPanel";
            
            #line default
            #line hidden
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control11();
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.WebControls.Label @__ctrl2;
            @__ctrl2 = this.@__BuildControlexTrace();
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control12();
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.WebControls.Panel @__ctrl4;
            @__ctrl4 = this.@__BuildControlInnerExceptionPanel();
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control16();
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.WebControls.TextBox @__ctrl6;
            @__ctrl6 = this.@__BuildControlReplyMailText();
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.LiteralControl @__ctrl7;
            @__ctrl7 = this.@__BuildControl__control17();
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.WebControls.RequiredFieldValidator @__ctrl8;
            @__ctrl8 = this.@__BuildControlReplyMailTextValidator();
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.LiteralControl @__ctrl9;
            @__ctrl9 = this.@__BuildControl__control18();
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.WebControls.TextBox @__ctrl10;
            @__ctrl10 = this.@__BuildControlErrorMsgText();
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.LiteralControl @__ctrl11;
            @__ctrl11 = this.@__BuildControl__control19();
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.WebControls.Button @__ctrl12;
            @__ctrl12 = this.@__BuildControlMailErrorBtn();
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.LiteralControl @__ctrl13;
            @__ctrl13 = this.@__BuildControl__control20();
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.WebControls.Label @__ctrl14;
            @__ctrl14 = this.@__BuildControlMailSendErrorLabel();
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.LiteralControl @__ctrl15;
            @__ctrl15 = this.@__BuildControl__control21();
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl1);
            
            #line default
            #line hidden
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl2);
            
            #line default
            #line hidden
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl3);
            
            #line default
            #line hidden
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl4);
            
            #line default
            #line hidden
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl5);
            
            #line default
            #line hidden
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl6);
            
            #line default
            #line hidden
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl7);
            
            #line default
            #line hidden
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl8);
            
            #line default
            #line hidden
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl9);
            
            #line default
            #line hidden
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl10);
            
            #line default
            #line hidden
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl11);
            
            #line default
            #line hidden
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl12);
            
            #line default
            #line hidden
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl13);
            
            #line default
            #line hidden
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl14);
            
            #line default
            #line hidden
            
            #line 55 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl15);
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,891,2235,false};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control22() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                <br />\r\n                You may use the back arrow to" +
                    " attempt to return and save any unsaved work, or restart\r\n                <a hre" +
                    "f=\'Design/DesignPage.aspx\'>IMan</a>\r\n            </div>\r\n        ");
            
            #line 111 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,3126,216,true};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.HtmlControls.HtmlForm @__BuildControlform1() {
            global::System.IServiceProvider @__serviceProvider = (global::System.IServiceProvider) global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.HtmlControls.HtmlForm @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.HtmlControls.HtmlForm)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.HtmlControls.HtmlForm))));
            }
            else {
                @__ctrl = new global::System.Web.UI.HtmlControls.HtmlForm();
            }
            
            #line 33 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            this.form1 = @__ctrl;
            
            #line default
            #line hidden
            
            #line 33 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__ctrl.ID = "form1";
            
            #line default
            #line hidden
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control7();
            
            #line 33 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.WebControls.Label @__ctrl2;
            @__ctrl2 = this.@__BuildControlexMessage();
            
            #line 33 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control8();
            
            #line 33 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.WebControls.Panel @__ctrl4;
            @__ctrl4 = this.@__BuildControlNonAdminPanel();
            
            #line 33 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control10();
            
            #line 33 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.WebControls.Panel @__ctrl6;
            @__ctrl6 = this.@__BuildControlAdminOnlyPanel();
            
            #line 33 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.LiteralControl @__ctrl7;
            @__ctrl7 = this.@__BuildControl__control22();
            
            #line 33 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            
            #line 33 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl1);
            
            #line default
            #line hidden
            
            #line 33 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl2);
            
            #line default
            #line hidden
            
            #line 33 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl3);
            
            #line default
            #line hidden
            
            #line 33 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl4);
            
            #line default
            #line hidden
            
            #line 33 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl5);
            
            #line default
            #line hidden
            
            #line 33 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl6);
            
            #line default
            #line hidden
            
            #line 33 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl7);
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,367,2982,false};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control23() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    </body>\r\n</html>");
            
            #line 113 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
object[] _parameters = {@__ctrl,null,3349,22,true};			__PageInspector_SetTraceData(_parameters);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControlTree(ASP.genericerrorpage_aspx @__ctrl) {
            this.InitializeCulture();
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control2();
            
            #line 1 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.HtmlControls.HtmlHead @__ctrl2;
            @__ctrl2 = this.@__BuildControlHead1();
            
            #line 1 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control6();
            
            #line 1 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.HtmlControls.HtmlForm @__ctrl4;
            @__ctrl4 = this.@__BuildControlform1();
            
            #line 1 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.@__BuildControl__control23();
            
            #line 1 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            
            #line default
            #line hidden
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            
            #line 1 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl1);
            
            #line default
            #line hidden
            
            #line 1 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl2);
            
            #line default
            #line hidden
            
            #line 1 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl3);
            
            #line default
            #line hidden
            
            #line 1 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl4);
            
            #line default
            #line hidden
            
            #line 1 "..\..\JobRealisation\PageFramework\GenericErrorPage.aspx"
            @__parser.AddParsedSubObject(@__ctrl5);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(ASP.genericerrorpage_aspx.@__fileDependencies);
            // this.ValidateRequestMode = System.Web.UI.ValidateRequestMode.Disabled; (Mono's System.Web has no ValidateRequestMode; web.config sets validateRequest="false")
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        public override int GetTypeHashCode() {
            return 2006749763;

        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);

        }
		private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
    }
}
