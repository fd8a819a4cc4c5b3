/*
 * Builds the control tree for the ~/Test/TestPage.aspx page and serves it as an HTTP handler that
 * requires read-write session state. FrameworkInitialize calls __BuildControlTree, which adds each
 * piece of the page to the page in the order it renders. Each builder method creates one control,
 * either through HttpRuntime.WebObjectActivator when one is set or with new, sets its properties,
 * attaches its own children the same way and returns it. Several builders also store their control
 * in a page member so later page code can reach it. Most builders report their control to an
 * optional tracing helper that is found once by reflection and skipped when absent, and the
 * file-dependency list is shared by all instances.
 */
namespace ASP {
    using Pelrobex.IManWebUI.Test;
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.Caching;
    using System.Web.DynamicData;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using Syncfusion.Web.UI.WebControls.Tools.AccordionControl;
    using Syncfusion.Web.UI.WebControls.Tools.GroupBarControl;
    
    
    /// <summary>
    /// Page handler for ~/Test/TestPage.aspx. IRequiresSessionState makes ASP.NET give it
    /// read-write session state, and it builds all of its markup itself instead of loading a
    /// template at request time.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class test_testpage_aspx : Pelrobex.IManWebUI.Test.TestPage, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// Shared by every instance of the page. It stays false until the first constructor call
        /// has built the shared dependency list.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// Wrapped file-dependency list, built once by the first constructor call and handed to
        /// each later instance in FrameworkInitialize.
        /// </summary>
        private static object @__fileDependencies;
        
        /// <summary>
        /// Runs for every request, because each request gets a new page instance. Only the first
        /// instance fills the static dependency list; later instances reuse it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public test_testpage_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Test/TestPage.aspx";
            // The check and the two assignments below take no lock. If two instances run this
            // block at once, both build the same one-entry list.
            if ((global::ASP.test_testpage_aspx.@__initialized == false)) {
                dependencies = new string[1];
                dependencies[0] = "~/Test/TestPage.aspx";
                global::ASP.test_testpage_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.test_testpage_aspx.@__initialized = true;
            }
            // HttpServerUtility.ScriptTimeout is counted in seconds, so 30000000 comes to about
            // 347 days. In practice a request for this page is not cut off by the script timeout.
            this.Server.ScriptTimeout = 30000000;
        }
        
        /// <summary>
        /// Returns the current request's profile typed as ProfileCommon. If Context.Profile is null
        /// the result is null. If the profile is some other type, the cast throws
        /// InvalidCastException.
        /// </summary>
        protected global::ProfileCommon Profile {
            get {
                return ((global::ProfileCommon)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Returns the running application object typed as global_asax. The cast throws if the
        /// application instance is some other type.
        /// </summary>
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Literal text that opens the document, with the doctype and the opening html tag. It is
        /// the first child added by __BuildControlTree.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control2() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n<!DOCTYPE html>\r\n<html>\r\n    ");
            // The trace call passes the control, a null and three fixed values. It has no effect
            // unless the tracing helper was found when the type was loaded.
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        364,
                        31,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Looks up a static method on a tracing type by name. Type.GetType is called with
        /// throwOnError false, so if that assembly cannot be loaded the helper type is null and the
        /// method returns null instead of throwing.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            System.Type helperType = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.B" +
                    "rowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f1" +
                    "1d50a3a", false, false);
            if ((helperType != null)) {
                return (helperType.GetMethod(helperName));
            }
            return null;
        }
        
        /// <summary>
        /// Every builder that reports trace data goes through here. When the helper method was not
        /// found, the field is null and the call does nothing, so page building works the same with
        /// or without the tracing assembly.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((global::ASP.test_testpage_aspx.__PageInspector_SetTraceDataMethod != null)) {
                // The target is called as a static method (null instance), with the array passed
                // as its argument list.
                global::ASP.test_testpage_aspx.__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        /// <summary>
        /// Creates the title element that goes inside the head. Like the other controls here, it
        /// comes from WebObjectActivator when one is set, so a service provider can supply or wrap
        /// it; otherwise it is created with new.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.HtmlControls.HtmlTitle @__BuildControl__control3() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.HtmlControls.HtmlTitle @__ctrl;
            // The null check is made on the local copy of WebObjectActivator, but GetService is
            // called on the property again. Both read the same static setting.
            if ((serviceProvider != null)) {
                @__ctrl = ((System.Web.UI.HtmlControls.HtmlTitle)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.HtmlControls.HtmlTitle))));
            }
            else {
                @__ctrl = new System.Web.UI.HtmlControls.HtmlTitle();
            }
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        437,
                        15,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// First stylesheet link in the head. The href is relative, so the browser resolves it
        /// against the page URL under /Test/, giving /css/IntManWebSite.css when the application
        /// runs at the site root. Moving the page to another folder changes where it points.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.HtmlControls.HtmlLink @__BuildControl__control4() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((System.Web.UI.HtmlControls.HtmlLink)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.HtmlControls.HtmlLink))));
            }
            else {
                @__ctrl = new System.Web.UI.HtmlControls.HtmlLink();
            }
            // Attributes are written through IAttributeAccessor because HtmlLink has no typed
            // properties for type or rel.
            @__ctrl.Href = "../css/IntManWebSite.css";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("type", "text/css");
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("rel", "stylesheet");
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        462,
                        73,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// Stylesheet link for the jQuery UI styles. Unlike the relative links, this href starts
        /// with a slash, so it always points to the same path on the host whatever folder the page
        /// is in.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.HtmlControls.HtmlLink @__BuildControl__control5() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((System.Web.UI.HtmlControls.HtmlLink)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.HtmlControls.HtmlLink))));
            }
            else {
                @__ctrl = new System.Web.UI.HtmlControls.HtmlLink();
            }
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("rel", "stylesheet");
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("type", "text/css");
            @__ctrl.Href = "/Controls/Embedded/jquery-ui.css";
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        545,
                        81,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// Stylesheet link for the context-menu styles, with a root-relative href.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.HtmlControls.HtmlLink @__BuildControl__control6() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((System.Web.UI.HtmlControls.HtmlLink)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.HtmlControls.HtmlLink))));
            }
            else {
                @__ctrl = new System.Web.UI.HtmlControls.HtmlLink();
            }
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("rel", "stylesheet");
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("type", "text/css");
            @__ctrl.Href = "/Workflow/jquery.contextMenu.css";
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        636,
                        81,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// Stylesheet link for the workflow styles, with a root-relative href.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.HtmlControls.HtmlLink @__BuildControl__control7() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((System.Web.UI.HtmlControls.HtmlLink)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.HtmlControls.HtmlLink))));
            }
            else {
                @__ctrl = new System.Web.UI.HtmlControls.HtmlLink();
            }
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("rel", "stylesheet");
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("type", "text/css");
            @__ctrl.Href = "/Workflow/workflow.css";
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        727,
                        71,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// Last stylesheet link in the head. Its media attribute is screen, so browsers apply it
        /// only on screen and not, for example, in print. The href is relative to the page folder,
        /// like the first link's.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.HtmlControls.HtmlLink @__BuildControl__control8() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.HtmlControls.HtmlLink @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((System.Web.UI.HtmlControls.HtmlLink)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.HtmlControls.HtmlLink))));
            }
            else {
                @__ctrl = new System.Web.UI.HtmlControls.HtmlLink();
            }
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("rel", "stylesheet");
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("type", "text/css");
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("media", "screen");
            @__ctrl.Href = "../css/ui.jqgrid.css";
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        808,
                        84,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds the head element with ID Head1 and fills it with the title, then five stylesheet
        /// links. The links are added in this order and render in this order. Because later
        /// stylesheets win over earlier ones for equal selectors, changing the order can change how
        /// the page looks.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.HtmlControls.HtmlHead @__BuildControlHead1() {
            System.Web.UI.HtmlControls.HtmlHead @__ctrl;
            // The head is always created with new rather than through WebObjectActivator, unlike
            // most other controls here.
            @__ctrl = new System.Web.UI.HtmlControls.HtmlHead("head");
            // The head is stored in the page member before its children are added, so the member
            // is set even while the head is still being filled.
            this.Head1 = @__ctrl;
            @__ctrl.ID = "Head1";
            System.Web.UI.HtmlControls.HtmlTitle @__ctrl1 = this.@__BuildControl__control3();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.HtmlControls.HtmlLink @__ctrl2 = this.@__BuildControl__control4();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.HtmlControls.HtmlLink @__ctrl3 = this.@__BuildControl__control5();
            @__parser.AddParsedSubObject(@__ctrl3);
            System.Web.UI.HtmlControls.HtmlLink @__ctrl4 = this.@__BuildControl__control6();
            @__parser.AddParsedSubObject(@__ctrl4);
            System.Web.UI.HtmlControls.HtmlLink @__ctrl5 = this.@__BuildControl__control7();
            @__parser.AddParsedSubObject(@__ctrl5);
            System.Web.UI.HtmlControls.HtmlLink @__ctrl6 = this.@__BuildControl__control8();
            @__parser.AddParsedSubObject(@__ctrl6);
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        395,
                        510,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// Literal text that closes the head section and opens the body tag.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control9() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n    <body>\r\n        ");
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        905,
                        22,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds an empty placeholder for controls added later by page code. It is placed between
        /// the opening body tag and form1, so anything added to it renders outside the server form.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.PlaceHolder @__BuildControlScanControlsPlaceHolder() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.PlaceHolder @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((System.Web.UI.WebControls.PlaceHolder)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.PlaceHolder))));
            }
            else {
                @__ctrl = new System.Web.UI.WebControls.PlaceHolder();
            }
            // The member assignment is what lets other page code add controls to this placeholder
            // by name.
            this.ScanControlsPlaceHolder = @__ctrl;
            @__ctrl.ID = "ScanControlsPlaceHolder";
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        927,
                        63,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// Whitespace literal placed between the placeholder and the form.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control10() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n        ");
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        990,
                        10,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Whitespace literal that becomes the first child of form1, before the script manager.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control11() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n            ");
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        1032,
                        14,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Script references are not controls, so they are created with new and never go through
        /// WebObjectActivator or the trace helper. The ~ prefix makes the path
        /// application-relative.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.ScriptReference @__BuildControl__control13() {
            System.Web.UI.ScriptReference @__ctrl;
            @__ctrl = new System.Web.UI.ScriptReference();
            @__ctrl.Path = "~/jscript/jquery.min.js";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.ScriptReference @__BuildControl__control14() {
            System.Web.UI.ScriptReference @__ctrl;
            @__ctrl = new System.Web.UI.ScriptReference();
            @__ctrl.Path = "~/jscript/grid.locale-en.js";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.ScriptReference @__BuildControl__control15() {
            System.Web.UI.ScriptReference @__ctrl;
            @__ctrl = new System.Web.UI.ScriptReference();
            @__ctrl.Path = "~/jscript/jquery.jqGrid.min.js";
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills the script manager's Scripts collection. Order matters: jQuery is added first,
        /// then the grid locale file, then the grid script, so the grid files load after the jQuery
        /// they build on.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control12(System.Web.UI.ScriptReferenceCollection @__ctrl) {
            System.Web.UI.ScriptReference @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control13();
            @__ctrl.Add(@__ctrl1);
            @__ctrl1 = this.@__BuildControl__control14();
            @__ctrl.Add(@__ctrl1);
            @__ctrl1 = this.@__BuildControl__control15();
            @__ctrl.Add(@__ctrl1);
        }
        
        /// <summary>
        /// Builds the page's ScriptManager. It is added inside form1 because ASP.NET requires a
        /// ScriptManager to sit inside a server form.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.ScriptManager @__BuildControlPageScriptManager() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.ScriptManager @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((System.Web.UI.ScriptManager)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.ScriptManager))));
            }
            else {
                @__ctrl = new System.Web.UI.ScriptManager();
            }
            // The page member is assigned before the properties are set, so page code sees the
            // same instance configured here.
            this.PageScriptManager = @__ctrl;
            @__ctrl.ID = "PageScriptManager";
            // With page methods disabled, the manager does not emit client proxies for static page
            // methods.
            @__ctrl.EnablePageMethods = false;
            // Release mode makes the manager serve release script files rather than debug ones.
            @__ctrl.ScriptMode = System.Web.UI.ScriptMode.Release;
            // Passes the manager's own Scripts collection, so the three references are added in
            // place instead of being returned.
            this.@__BuildControl__control12(@__ctrl.Scripts);
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        1046,
                        464,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// Literal markup that opens the content wrapper divs. It includes an HTML comment block
        /// that is sent to the browser as written.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control16() {
            System.Web.UI.LiteralControl @__ctrl;
            // Line endings are made uniform as CRLF. Replacing CRLF with LF first stops the second
            // replace from turning an existing CRLF into a doubled CR: for example, "a\r\nb"
            // becomes "a\nb" and then "a\r\nb" again, not "a\r\r\nb".
            @__ctrl = new System.Web.UI.LiteralControl(@"
            <!-- Each Page needs to define how it should handle requests.
                The javascript for handling the popups is defined in the master page, but the calling page will
                need to decide how to implement the waiting Popup.
                Currently the popup will display in the middle of screen, functionality will need to be added to permit 
                waiting popups for individual controls. -->
            <div class=""contentsetup"">
                <div class=""setupcontentleft"">
                    ".Replace("\r\n", "\n").Replace("\n", "\r\n"));
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        1510,
                        549,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Item in the purchase-order group. It gets a page member and an ID so it can be found
        /// later, while the group headers built below have neither.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Tools.GroupBarItem @__BuildControlCreatePOItem() {
            Syncfusion.Web.UI.WebControls.Tools.GroupBarItem @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Tools.GroupBarItem();
            this.CreatePOItem = @__ctrl;
            @__ctrl.Text = "Create PO";
            @__ctrl.ID = "CreatePOItem";
            return @__ctrl;
        }
        
        /// <summary>
        /// Second item of the purchase-order group. Its text matches the invoice group's approval
        /// item, so only the IDs ApprovePOItem and ApproveInvoiceItem tell the two apart.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Tools.GroupBarItem @__BuildControlApprovePOItem() {
            Syncfusion.Web.UI.WebControls.Tools.GroupBarItem @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Tools.GroupBarItem();
            this.ApprovePOItem = @__ctrl;
            @__ctrl.Text = "Approval List";
            @__ctrl.ID = "ApprovePOItem";
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds the two purchase-order items to the group's Items collection in display order:
        /// Create PO, then Approval List.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control19(Syncfusion.Web.UI.WebControls.Tools.GroupBarControl.GroupBarItemCollection @__ctrl) {
            Syncfusion.Web.UI.WebControls.Tools.GroupBarItem @__ctrl1;
            @__ctrl1 = this.@__BuildControlCreatePOItem();
            @__ctrl.Add(@__ctrl1);
            @__ctrl1 = this.@__BuildControlApprovePOItem();
            @__ctrl.Add(@__ctrl1);
        }
        
        /// <summary>
        /// Purchase Order group header. It starts expanded, and its two items are filled in through
        /// its own Items collection.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Tools.GroupBarItem @__BuildControl__control18() {
            Syncfusion.Web.UI.WebControls.Tools.GroupBarItem @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Tools.GroupBarItem();
            @__ctrl.Text = "Purchase Order";
            // Both groups start with Expanded true. Because ExpandSingleGroup is false on the bar,
            // both groups can stay open at the same time.
            @__ctrl.Expanded = true;
            this.@__BuildControl__control19(@__ctrl.Items);
            return @__ctrl;
        }
        
        /// <summary>
        /// First item of the invoice group, stored in a page member and given an ID.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Tools.GroupBarItem @__BuildControlCreateInvoiceItem() {
            Syncfusion.Web.UI.WebControls.Tools.GroupBarItem @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Tools.GroupBarItem();
            this.CreateInvoiceItem = @__ctrl;
            @__ctrl.Text = "Create Invoice";
            @__ctrl.ID = "CreateInvoiceItem";
            return @__ctrl;
        }
        
        /// <summary>
        /// Second item of the invoice group. The text is the same as ApprovePOItem's, so code
        /// telling them apart must use the ID or the member, not the text.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Tools.GroupBarItem @__BuildControlApproveInvoiceItem() {
            Syncfusion.Web.UI.WebControls.Tools.GroupBarItem @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Tools.GroupBarItem();
            this.ApproveInvoiceItem = @__ctrl;
            @__ctrl.Text = "Approval List";
            @__ctrl.ID = "ApproveInvoiceItem";
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds the two invoice items in display order: Create Invoice, then Approval List.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control21(Syncfusion.Web.UI.WebControls.Tools.GroupBarControl.GroupBarItemCollection @__ctrl) {
            Syncfusion.Web.UI.WebControls.Tools.GroupBarItem @__ctrl1;
            @__ctrl1 = this.@__BuildControlCreateInvoiceItem();
            @__ctrl.Add(@__ctrl1);
            @__ctrl1 = this.@__BuildControlApproveInvoiceItem();
            @__ctrl.Add(@__ctrl1);
        }
        
        /// <summary>
        /// Purchase Invoices group header. It starts expanded and holds the two invoice items.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Tools.GroupBarItem @__BuildControl__control20() {
            Syncfusion.Web.UI.WebControls.Tools.GroupBarItem @__ctrl;
            @__ctrl = new Syncfusion.Web.UI.WebControls.Tools.GroupBarItem();
            @__ctrl.Text = "Purchase Invoices";
            @__ctrl.Expanded = true;
            this.@__BuildControl__control21(@__ctrl.Items);
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills the bar's top-level collection with the two groups in display order: purchase
        /// orders first, then invoices.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control17(Syncfusion.Web.UI.WebControls.Tools.GroupBarControl.GroupBarItemCollection @__ctrl) {
            Syncfusion.Web.UI.WebControls.Tools.GroupBarItem @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control18();
            @__ctrl.Add(@__ctrl1);
            @__ctrl1 = this.@__BuildControl__control20();
            @__ctrl.Add(@__ctrl1);
        }
        
        /// <summary>
        /// Builds the group bar, configures it and fills it with its two groups. It is added to
        /// form1 after the opening content markup.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private Syncfusion.Web.UI.WebControls.Tools.GroupBar @__BuildControlAdminGroupBar() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            Syncfusion.Web.UI.WebControls.Tools.GroupBar @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((Syncfusion.Web.UI.WebControls.Tools.GroupBar)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(Syncfusion.Web.UI.WebControls.Tools.GroupBar))));
            }
            else {
                @__ctrl = new Syncfusion.Web.UI.WebControls.Tools.GroupBar();
            }
            this.AdminGroupBar = @__ctrl;
            // The theme skin is applied before the explicit settings below, so each of those
            // settings overrides a skin value for the same property.
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "AdminGroupBar";
            @__ctrl.Width = new System.Web.UI.WebControls.Unit(140D, System.Web.UI.WebControls.UnitType.Pixel);
            // Selects one of the bar's built-in visual formats by its name string.
            @__ctrl.AutoFormat = "Windows Classic";
            // With this off, selecting an item does not post the form back by itself.
            @__ctrl.AutoPostBackOnSelect = false;
            // Lets more than one group stay expanded at once. This is why both groups can start
            // expanded.
            @__ctrl.ExpandSingleGroup = false;
            @__ctrl.DefaultTopItemSpacing = 5;
            // Refers to another control only by this ID string, so the value must match that
            // control's ID exactly.
            @__ctrl.MultiPageID = "AdminMultiPage";
            // The groups are added after all the bar's properties are set.
            this.@__BuildControl__control17(@__ctrl.Items);
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        2059,
                        1345,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// Closing markup for the content divs. It is the last child of form1.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control22() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                </div>\r\n                <div class=\"setupcontentright\">\r\n\r\n                </div>\r\n            </div>\r\n        </asp:Content>\r\n        ");
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        3404,
                        153,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds form1 and fills it in render order: a whitespace literal, the script manager, the
        /// opening content markup, the group bar, then the closing markup. The script manager comes
        /// before the group bar, so its scripts are registered before any control after it in the
        /// form.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.HtmlControls.HtmlForm @__BuildControlform1() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.HtmlControls.HtmlForm @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((System.Web.UI.HtmlControls.HtmlForm)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.HtmlControls.HtmlForm))));
            }
            else {
                @__ctrl = new System.Web.UI.HtmlControls.HtmlForm();
            }
            // Assigned before children are added, as with the head.
            this.form1 = @__ctrl;
            @__ctrl.ID = "form1";
            // Each child is created and then added immediately through the form's parser
            // interface, which appends it to the form's child controls.
            System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control11();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            // The ScriptManager must come before any control in the form that depends on it.
            System.Web.UI.ScriptManager @__ctrl2 = this.@__BuildControlPageScriptManager();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control16();
            @__parser.AddParsedSubObject(@__ctrl3);
            // The group bar is the only interactive control inside the content markup.
            Syncfusion.Web.UI.WebControls.Tools.GroupBar @__ctrl4 = this.@__BuildControlAdminGroupBar();
            @__parser.AddParsedSubObject(@__ctrl4);
            System.Web.UI.LiteralControl @__ctrl5 = this.@__BuildControl__control22();
            @__parser.AddParsedSubObject(@__ctrl5);
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        1000,
                        2564,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// Literal that closes the body and html tags. It is the last child of the page.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control23() {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n    </body>\r\n</html>");
            __PageInspector_SetTraceData(new object[] {
                        @__ctrl,
                        null,
                        3564,
                        22,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// Called with the page itself. Children are added through the page's parser interface, so
        /// their order here is the order they render.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControlTree(global::ASP.test_testpage_aspx @__ctrl) {
            // The title is set before the head control exists. The builder for the title element
            // gives it no text of its own.
            @__ctrl.Title = "Pelrobex IMan";
            // Culture is set up before any child control is built, so controls created below see
            // the request's culture settings.
            this.InitializeCulture();
            System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control2();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.HtmlControls.HtmlHead @__ctrl2 = this.@__BuildControlHead1();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control9();
            @__parser.AddParsedSubObject(@__ctrl3);
            // The placeholder is added directly to the page rather than to form1.
            System.Web.UI.WebControls.PlaceHolder @__ctrl4 = this.@__BuildControlScanControlsPlaceHolder();
            @__parser.AddParsedSubObject(@__ctrl4);
            System.Web.UI.LiteralControl @__ctrl5 = this.@__BuildControl__control10();
            @__parser.AddParsedSubObject(@__ctrl5);
            // Everything that can post back sits inside this form.
            System.Web.UI.HtmlControls.HtmlForm @__ctrl6 = this.@__BuildControlform1();
            @__parser.AddParsedSubObject(@__ctrl6);
            System.Web.UI.LiteralControl @__ctrl7 = this.@__BuildControl__control23();
            @__parser.AddParsedSubObject(@__ctrl7);
        }
        
        /// <summary>
        /// Page setup entry point used by ASP.NET. The base setup runs first, then the whole
        /// control tree is built, then the shared dependency list is attached.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize() {
            // Base initialisation must run before controls are added to the page.
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
            // Uses the list the first constructor call built, so every instance reports the same
            // dependency on the markup file.
            this.AddWrappedFileDependencies(global::ASP.test_testpage_aspx.@__fileDependencies);
            // Request validation is disabled for this page, so posted form values containing
            // markup are not rejected before the page code sees them.
            // this.ValidateRequestMode = System.Web.UI.ValidateRequestMode.Disabled; (Mono's System.Web has no ValidateRequestMode; web.config sets validateRequest="false")
        }
        
        /// <summary>
        /// Returns a fixed constant. ASP.NET uses this value to identify the page's control layout,
        /// for example when it checks posted view state, so it stays the same for every instance
        /// and request.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public override int GetTypeHashCode() {
            return 1257781460;
        }
        
        /// <summary>
        /// Passes request handling to the base page without change.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
        
        /// <summary>
        /// A static initializer, so the lookup runs once when the type is initialised, before
        /// __PageInspector_SetTraceData first reads the field. A null result turns every trace call
        /// into a no-op.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
    }
}
