namespace ASP {
    using System;
    using Syncfusion.Web.UI.WebControls.Grid;
    using Syncfusion.Web.UI.WebControls.Shared;
    using Syncfusion.Web.UI.WebControls.Grouping;
    using Syncfusion.Web.UI.WebControls;
    using Pelrobex.IManWebUI.Controls;
    using Syncfusion.Web.UI.WebControls.Spell;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web;
    using System.Data.Common;
    using System.Linq;
    using System.Web.Caching;
    using System.Text;
    using System.Web.UI.WebControls;
    using System.Web.UI;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Web.SessionState;
    
    
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class test_testharness_master : Pelrobex.IManWebUI.Test.TestHarness {
        
        #line hidden
        
        private global::System.Web.UI.ITemplate __Template_MainContentPlaceHolder;
        
        private static bool @__initialized;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public test_testharness_master() {
            this.AppRelativeVirtualPath = "~/Test/TestHarness.Master";
            if ((global::ASP.test_testharness_master.@__initialized == false)) {
                global::ASP.test_testharness_master.@__initialized = true;
            }
            base.ContentPlaceHolders.Add("maincontentplaceholder");
        }
        
        protected global::ProfileCommon Profile {
            get {
                return ((global::ProfileCommon)(this.Context.Profile));
            }
        }
        
        protected global::global_asax ApplicationInstance {
            get {
                return ((global::global_asax)(this.Context.ApplicationInstance));
            }
        }

        [global::System.Web.UI.TemplateContainerAttribute(typeof(Pelrobex.IManWebUI.Test.TestHarness))]
        [global::System.Web.UI.TemplateInstanceAttribute(global::System.Web.UI.TemplateInstance.Single)]
        public virtual global::System.Web.UI.ITemplate Template_MainContentPlaceHolder {
            get {
                return this.__Template_MainContentPlaceHolder;
            }
            set {
                this.__Template_MainContentPlaceHolder = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control2() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.or" +
                    "g/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r\n<html xmlns=\"http://www.w3.org/1999/xht" +
                    "ml\">\r\n");
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 340;
            parameters[3] = 170;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            Type inspectorHelperType = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTo" +
                    "ols.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f" +
                    "5f7f11d50a3a", false, false);
            if ((inspectorHelperType != null)) {
                return inspectorHelperType.GetMethod(helperName);
            }
            return null;
        }
        
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((__PageInspector_SetTraceDataMethod != null)) {
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlTitle @__BuildControl__control4() {
            global::System.IServiceProvider serviceProvider;
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.HtmlControls.HtmlTitle @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.HtmlControls.HtmlTitle)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.HtmlControls.HtmlTitle))));
            }
            else {
                @__ctrl = new global::System.Web.UI.HtmlControls.HtmlTitle();
            }
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 537;
            parameters[3] = 15;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlLink @__BuildControl__control5() {
            global::System.IServiceProvider serviceProvider;
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.HtmlControls.HtmlLink)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.HtmlControls.HtmlLink))));
            }
            else {
                @__ctrl = new global::System.Web.UI.HtmlControls.HtmlLink();
            }
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("rel", "stylesheet");
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("type", "text/css");
            @__ctrl.Href = "../css/IntManWebSite.css";
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 558;
            parameters[3] = 73;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlLink @__BuildControl__control6() {
            global::System.IServiceProvider serviceProvider;
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.HtmlControls.HtmlLink)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.HtmlControls.HtmlLink))));
            }
            else {
                @__ctrl = new global::System.Web.UI.HtmlControls.HtmlLink();
            }
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("rel", "stylesheet");
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("type", "text/css");
            @__ctrl.Href = "../Controls/Embedded/jquery-ui.min.css";
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 637;
            parameters[3] = 87;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlLink @__BuildControl__control7() {
            global::System.IServiceProvider serviceProvider;
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.HtmlControls.HtmlLink)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.HtmlControls.HtmlLink))));
            }
            else {
                @__ctrl = new global::System.Web.UI.HtmlControls.HtmlLink();
            }
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("rel", "stylesheet");
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("type", "text/css");
            @__ctrl.Href = "../Workflow/jquery.contextMenu.css";
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 730;
            parameters[3] = 83;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlLink @__BuildControl__control8() {
            global::System.IServiceProvider serviceProvider;
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.HtmlControls.HtmlLink)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.HtmlControls.HtmlLink))));
            }
            else {
                @__ctrl = new global::System.Web.UI.HtmlControls.HtmlLink();
            }
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("rel", "stylesheet");
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("type", "text/css");
            @__ctrl.Href = "../Workflow/workflow.css";
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 819;
            parameters[3] = 73;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlLink @__BuildControl__control9() {
            global::System.IServiceProvider serviceProvider;
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.HtmlControls.HtmlLink)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.HtmlControls.HtmlLink))));
            }
            else {
                @__ctrl = new global::System.Web.UI.HtmlControls.HtmlLink();
            }
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("rel", "stylesheet");
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("type", "text/css");
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("media", "screen");
            @__ctrl.Href = "../css/ui.jqgrid.css";
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 898;
            parameters[3] = 84;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control10() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    <style type=\"text/css\">\r\n        html, body\r\n        {\r\n            height: 100" +
                    "%;\r\n        }\r\n        .ui-autocomplete-category\r\n        {\r\n            font-w" +
                    "eight: bold;\r\n            padding: .2em .4em;\r\n            margin: .8em 0 .2em" +
                    ";\r\n            line-height: 1.5;\r\n            pointer-events: none;\r\n        }" +
                    "\r\n        .custom-combobox-more\r\n        {\r\n            font-weight: italic;" +
                    "\r\n            padding: .2em .4em;\r\n            margin: .8em 0 .2em;\r\n       " +
                    "     line-height: 1.5;\r\n            opacity: 0.7;\r\n            pointer-events: " +
                    "none;\r\n        }\r\n        .ui-menu-item > a\r\n        {\r\n            padding: " +
                    ".2em .4em;\r\n            margin: .8em 0 .2em;\r\n            line-height: 1.5;\r" +
                    "\n        }\r\n        .custom-combobox\r\n        {\r\n            position: relati" +
                    "ve;\r\n            display: inline-block;\r\n        }\r\n        .custom-combobox-to" +
                    "ggle\r\n        {\r\n            position: absolute;\r\n            top: 0;\r\n      " +
                    "      bottom: 0;\r\n            margin-left: -1px;\r\n            padding: 0;\r\n " +
                    "       }\r\n        .custom-combobox-input\r\n        {\r\n            margin: 0;\r\n" +
                    "            padding: 5px 10px;\r\n        }\r\n    </style>\r\n\r\n    <script type" +
                    "=\"text/javascript\">\r\n        var test = true;\r\n    </script>\r\n\r\n    <script" +
                    " src=\"../jscript/jquery-2.2.4.min.js\" type=\"text/javascript\"> </script>\r\n\r\n");
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 982;
            parameters[3] = 1315;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlHead @__BuildControl__control3() {
            global::System.Web.UI.HtmlControls.HtmlHead @__ctrl = new global::System.Web.UI.HtmlControls.HtmlHead("head");
            global::System.Web.UI.HtmlControls.HtmlTitle @__ctrl1 = this.@__BuildControl__control4();
            System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.HtmlControls.HtmlLink @__ctrl2 = this.@__BuildControl__control5();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.HtmlControls.HtmlLink @__ctrl3 = this.@__BuildControl__control6();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.HtmlControls.HtmlLink @__ctrl4 = this.@__BuildControl__control7();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.HtmlControls.HtmlLink @__ctrl5 = this.@__BuildControl__control8();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.HtmlControls.HtmlLink @__ctrl6 = this.@__BuildControl__control9();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.LiteralControl @__ctrl7 = this.@__BuildControl__control10();
            @__parser.AddParsedSubObject(@__ctrl7);
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 510;
            parameters[3] = 1794;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control11() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n<body>\r\n    ");
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2304;
            parameters[3] = 14;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder @__BuildControlScanControlsPlaceHolder() {
            global::System.IServiceProvider serviceProvider;
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.PlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            }
            this.@ScanControlsPlaceHolder = @__ctrl;
            @__ctrl.ID = "ScanControlsPlaceHolder";
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2318;
            parameters[3] = 63;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control12() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    ");
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2381;
            parameters[3] = 6;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control13() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    ");
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2419;
            parameters[3] = 6;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.ScriptReference @__BuildControl__control15() {
            global::System.Web.UI.ScriptReference @__ctrl;
            @__ctrl = new global::System.Web.UI.ScriptReference();
            @__ctrl.Path = "~/jscript/jquery-migrate-1.4.1.min.js";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.ScriptReference @__BuildControl__control16() {
            global::System.Web.UI.ScriptReference @__ctrl;
            @__ctrl = new global::System.Web.UI.ScriptReference();
            @__ctrl.Path = "~/jscript/grid.locale-en.js";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.ScriptReference @__BuildControl__control17() {
            global::System.Web.UI.ScriptReference @__ctrl;
            @__ctrl = new global::System.Web.UI.ScriptReference();
            @__ctrl.Path = "~/jscript/jquery.jqGrid.min.js";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.ScriptReference @__BuildControl__control18() {
            global::System.Web.UI.ScriptReference @__ctrl;
            @__ctrl = new global::System.Web.UI.ScriptReference();
            @__ctrl.Path = "~/jscript/jquery-ui.min.js";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.ScriptReference @__BuildControl__control19() {
            global::System.Web.UI.ScriptReference @__ctrl;
            @__ctrl = new global::System.Web.UI.ScriptReference();
            @__ctrl.Path = "~/jscript/commonfunctions.js";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.ScriptReference @__BuildControl__control20() {
            global::System.Web.UI.ScriptReference @__ctrl;
            @__ctrl = new global::System.Web.UI.ScriptReference();
            @__ctrl.Path = "~/ExternProcedures.js";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.ScriptReference @__BuildControl__control21() {
            global::System.Web.UI.ScriptReference @__ctrl;
            @__ctrl = new global::System.Web.UI.ScriptReference();
            @__ctrl.Path = "~/jscript/Encoder.js";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.ScriptReference @__BuildControl__control22() {
            global::System.Web.UI.ScriptReference @__ctrl;
            @__ctrl = new global::System.Web.UI.ScriptReference();
            @__ctrl.Path = "~/Workflow/js/WorkflowJSONService.js";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control14(global::System.Web.UI.ScriptReferenceCollection @__ctrl) {
            System.Web.UI.ScriptReference @__ctrl1 = this.@__BuildControl__control15();
            @__ctrl.Add(@__ctrl1);
            System.Web.UI.ScriptReference @__ctrl2 = this.@__BuildControl__control16();
            @__ctrl.Add(@__ctrl2);
            System.Web.UI.ScriptReference @__ctrl3 = this.@__BuildControl__control17();
            @__ctrl.Add(@__ctrl3);
            System.Web.UI.ScriptReference @__ctrl4 = this.@__BuildControl__control18();
            @__ctrl.Add(@__ctrl4);
            System.Web.UI.ScriptReference @__ctrl5 = this.@__BuildControl__control19();
            @__ctrl.Add(@__ctrl5);
            System.Web.UI.ScriptReference @__ctrl6 = this.@__BuildControl__control20();
            @__ctrl.Add(@__ctrl6);
            System.Web.UI.ScriptReference @__ctrl7 = this.@__BuildControl__control21();
            @__ctrl.Add(@__ctrl7);
            System.Web.UI.ScriptReference @__ctrl8 = this.@__BuildControl__control22();
            @__ctrl.Add(@__ctrl8);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.ScriptManager @__BuildControlPageScriptManager() {
            global::System.IServiceProvider serviceProvider;
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.ScriptManager @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.ScriptManager)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.ScriptManager))));
            }
            else {
                @__ctrl = new global::System.Web.UI.ScriptManager();
            }
            this.@PageScriptManager = @__ctrl;
            @__ctrl.ID = "PageScriptManager";
            @__ctrl.EnablePageMethods = true;
            @__ctrl.LoadScriptsBeforeUI = true;
            @__ctrl.ScriptMode = System.Web.UI.ScriptMode.Release;
            this.@__BuildControl__control14(@__ctrl.Scripts);
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2425;
            parameters[3] = 789;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control23() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    <!-- jQuery runtime minified -->\r\n    <!-- The localization file we nee" +
                    "d, English in this case -->\r\n\r\n    <script type=\"text/javascript\">\r\n\r\n        v" +
                    "ar test = true;\r\n\r\n        Sys.WebForms.PageRequestManager.getInstance().add_beginR" +
                    "equest(BeginRequestHandler);\r\n        Sys.WebForms.PageRequestManager.getInstance" +
                    "().add_endRequest(EndRequestHandler);\r\n\r\n        function BeginRequestHandler(sen" +
                    "der, args) {\r\n            if (typeof Popup != \'undefined\') {\r\n                P" +
                    "opup.ShowPopup();\r\n            }\r\n        }\r\n\r\n        function EndRequestHandler" +
                    "(sender, args) {\r\n            if (typeof Popup != \'undefined\') {\r\n               " +
                    " Popup.HidePopup();\r\n            }\r\n        }\r\n\r\n    </script>\r\n\r\n    <div styl" +
                    "e=\"margin-top: 10px\">\r\n    </div>\r\n    ");
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3214;
            parameters[3] = 760;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control24() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    ");
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4193;
            parameters[3] = 6;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Shared.WaitingPopup @__BuildControlPopUp() {
            global::System.IServiceProvider serviceProvider;
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::Syncfusion.Web.UI.WebControls.Shared.WaitingPopup @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::Syncfusion.Web.UI.WebControls.Shared.WaitingPopup)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Syncfusion.Web.UI.WebControls.Shared.WaitingPopup))));
            }
            else {
                @__ctrl = new global::Syncfusion.Web.UI.WebControls.Shared.WaitingPopup();
            }
            this.@PopUp = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "PopUp";
            @__ctrl.ClientObjectId = "Popup";
            @__ctrl.AutoFormat = "Orange Indicator";
            @__ctrl.OnBeforePopup = "ConfigureWaitingPopup(this)";
            @__ctrl.Alignment = ((Syncfusion.Web.UI.WebControls.Shared.PopupAlignType)(7));
            @__ctrl.Height = new global::System.Web.UI.WebControls.Unit(50D, global::System.Web.UI.WebControls.UnitType.Pixel);
            @__ctrl.Width = new global::System.Web.UI.WebControls.Unit(125D, global::System.Web.UI.WebControls.UnitType.Pixel);
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control24();
            System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3974;
            parameters[3] = 251;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control25() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    <div id=\"masterheader\">\r\n        <table width=\"100%\">\r\n            <tr>\r" +
                    "\n                <td>\r\n                </td>\r\n                <td class=\"userco" +
                    "nfarea\">\r\n                    ");
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4225;
            parameters[3] = 187;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.ImageButton @__BuildControlPreferencesImage() {
            global::System.IServiceProvider serviceProvider;
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.ImageButton @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.ImageButton)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.ImageButton))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.ImageButton();
            }
            this.@PreferencesImage = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "PreferencesImage";
            @__ctrl.ImageUrl = "~/images/user.png";
            @__ctrl.AlternateText = "Preferences";
            @__ctrl.CssClass = "userbutton";
            @__ctrl.Click -= new global::System.Web.UI.ImageClickEventHandler(this.Preferences_OnClick);
            @__ctrl.Click += new global::System.Web.UI.ImageClickEventHandler(this.Preferences_OnClick);
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4412;
            parameters[3] = 190;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control26() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                </td>\r\n                <td class=\"userconfarea\">\r\n       " +
                    "             ");
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4602;
            parameters[3] = 88;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.ImageButton @__BuildControlLogoutImage() {
            global::System.IServiceProvider serviceProvider;
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.ImageButton @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.ImageButton)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.ImageButton))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.ImageButton();
            }
            this.@LogoutImage = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LogoutImage";
            @__ctrl.ImageUrl = "~/images/logout.png";
            @__ctrl.AlternateText = "Logout";
            @__ctrl.CssClass = "userbutton";
            @__ctrl.Click -= new global::System.Web.UI.ImageClickEventHandler(this.Logout_OnClick);
            @__ctrl.Click += new global::System.Web.UI.ImageClickEventHandler(this.Logout_OnClick);
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4690;
            parameters[3] = 177;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control27() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                </td>\r\n            </tr>\r\n        </table>\r\n    </div>\r\n " +
                    "   ");
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4867;
            parameters[3] = 78;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control28() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    ");
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 5012;
            parameters[3] = 6;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.ContentPlaceHolder @__BuildControlMainContentPlaceHolder() {
            global::System.IServiceProvider serviceProvider;
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.ContentPlaceHolder @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.ContentPlaceHolder)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.ContentPlaceHolder))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.ContentPlaceHolder();
            }
            this.@MainContentPlaceHolder = @__ctrl;
            @__ctrl.ID = "MainContentPlaceHolder";
            if ((this.ContentTemplates != null)) {
                this.@__Template_MainContentPlaceHolder = ((global::System.Web.UI.ITemplate)(this.ContentTemplates["MainContentPlaceHolder"]));
            }
            if ((this.@__Template_MainContentPlaceHolder != null)) {
                this.InstantiateInContentPlaceHolder(@__ctrl, this.@__Template_MainContentPlaceHolder);
            }
            else {
                global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control28();
                System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
                @__parser.AddParsedSubObject(@__ctrl1);
            }
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4945;
            parameters[3] = 98;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control29() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    ");
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 5043;
            parameters[3] = 6;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlForm @__BuildControlform1() {
            global::System.IServiceProvider serviceProvider;
            serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.HtmlControls.HtmlForm @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.HtmlControls.HtmlForm)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.HtmlControls.HtmlForm))));
            }
            else {
                @__ctrl = new global::System.Web.UI.HtmlControls.HtmlForm();
            }
            this.@form1 = @__ctrl;
            @__ctrl.ID = "form1";
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control13();
            System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.ScriptManager @__ctrl2 = this.@__BuildControlPageScriptManager();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control23();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::Syncfusion.Web.UI.WebControls.Shared.WaitingPopup @__ctrl4 = this.@__BuildControlPopUp();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5 = this.@__BuildControl__control25();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.WebControls.ImageButton @__ctrl6 = this.@__BuildControlPreferencesImage();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.LiteralControl @__ctrl7 = this.@__BuildControl__control26();
            @__parser.AddParsedSubObject(@__ctrl7);
            global::System.Web.UI.WebControls.ImageButton @__ctrl8 = this.@__BuildControlLogoutImage();
            @__parser.AddParsedSubObject(@__ctrl8);
            global::System.Web.UI.LiteralControl @__ctrl9 = this.@__BuildControl__control27();
            @__parser.AddParsedSubObject(@__ctrl9);
            global::System.Web.UI.WebControls.ContentPlaceHolder @__ctrl10 = this.@__BuildControlMainContentPlaceHolder();
            @__parser.AddParsedSubObject(@__ctrl10);
            global::System.Web.UI.LiteralControl @__ctrl11 = this.@__BuildControl__control29();
            @__parser.AddParsedSubObject(@__ctrl11);
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2387;
            parameters[3] = 2669;
            parameters[4] = false;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control30() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n</body>\r\n</html>\r\n");
            System.Object[] parameters = new System.Object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 5056;
            parameters[3] = 20;
            parameters[4] = true;
            this.__PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.test_testharness_master @__ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control2();
            System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.HtmlControls.HtmlHead @__ctrl2 = this.@__BuildControl__control3();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control11();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.WebControls.PlaceHolder @__ctrl4 = this.@__BuildControlScanControlsPlaceHolder();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5 = this.@__BuildControl__control12();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.HtmlControls.HtmlForm @__ctrl6 = this.@__BuildControlform1();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.LiteralControl @__ctrl7 = this.@__BuildControl__control30();
            @__parser.AddParsedSubObject(@__ctrl7);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
        }
        
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = global::ASP.test_testharness_master.__PageInspector_LoadHelper("SetTraceData");
    }
}
