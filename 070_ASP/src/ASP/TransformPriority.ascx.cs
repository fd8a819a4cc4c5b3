/*
 * Builds a priority selector: a Panel that wraps a "Priority" label and a drop-down list inside a
 * paragraph. FrameworkInitialize calls the tree builder, which builds the panel. The panel builder
 * then creates its three children in markup order and appends them to the panel, not to the user
 * control. As a result, the panel is the control's only direct child, and hiding it hides both the
 * label and the list. The panel and the list are stored in inherited fields. Each control is also
 * reported to an optional tracing helper, found once by reflection.
 */
namespace ASP {
    using Pelrobex.JobDefinition;
    using Pelrobex.IManWebUI;
    using System.Reflection;
    using System;
    using Pelrobex.Resources;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    
    
    #line 2 "..\..\TransformPriority.ascx"
    /// <summary>
    /// The base class supplies the PriorityControlPanel and PriorityDropDown fields and any logic
    /// that fills the list.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class transformpriority_ascx : Pelrobex.IManWebUI.TransformPriority {
        
        private static bool @__initialized;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public transformpriority_ascx() {
            // Sets the application-relative path of this control's markup, which is used for URLs
            // the control itself resolves.
            this.AppRelativeVirtualPath = "~/TransformPriority.ascx";
            if ((global::ASP.transformpriority_ascx.@__initialized == false)) {
                global::ASP.transformpriority_ascx.@__initialized = true;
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
            // Opens the paragraph and writes the label. The panel builder appends this literal as
            // the panel's first child.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    <p>\r\n        <span class=\"inputname\">Priority</span>\r\n        ");

#line 1 "..\..\TransformPriority.ascx"
            __PageInspector_SetTraceData(@__ctrl, 207, 68, true);

#line default
#line hidden
            return @__ctrl;
        }
        
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            System.Type helper;
            // avoid failing with an exception if the helper type cannot be found, e.g. if an old version of the helper library is referenced
            helper = Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, " +
                "Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, " +
                "PublicKeyToken=b03f5f7f11d50a3a", false);
            // A null type, returned because Type.GetType was told not to throw, leads to a null
            // result and disables tracing.
            if ((helper != null)) {
                return helper.GetMethod(helperName);
            }
            return null;
        }
        
        private void __PageInspector_SetTraceData(object HtmlTag, int position, int length, bool dependsOnViewState) {
            if ((__PageInspector_SetTraceDataMethod != null)) {
                object[] parameters = new object[5];
                parameters[0] = HtmlTag;
                parameters[2] = position;
                parameters[3] = length;
                parameters[4] = dependsOnViewState;
                // Forwards to the array overload, which does the reflective call.
                this.__PageInspector_SetTraceData(parameters);
            }
        }
        
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((__PageInspector_SetTraceDataMethod != null)) {
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList @__BuildControlPriorityDropDown() {
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            // Stored in the inherited field before configuration. Only the ID is set here, so the
            // list starts with no items.
            this.PriorityDropDown = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            // The ID must stay unique within this naming container, because selection state and
            // view state are tied to it.
            @__ctrl.ID = "PriorityDropDown";

#line 8 "..\..\TransformPriority.ascx"
            __PageInspector_SetTraceData(@__ctrl, 275, 84, false);

#line default
#line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control3() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // Closes the paragraph opened inside the panel.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    </p>\r\n");

#line 10 "..\..\TransformPriority.ascx"
            __PageInspector_SetTraceData(@__ctrl, 359, 12, true);

#line default
#line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Panel @__BuildControlPriorityControlPanel() {
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            // Stored in the inherited field. Toggling this panel's visibility controls the whole
            // priority block.
            this.PriorityControlPanel = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "PriorityControlPanel";

#line 6 "..\..\TransformPriority.ascx"
#line default
#line hidden
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.@__BuildControl__control2();

#line 6 "..\..\TransformPriority.ascx"
#line default
#line hidden
            // This accessor belongs to the panel, so the following children become the panel's
            // children, not the user control's.
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));

#line 6 "..\..\TransformPriority.ascx"
            @__parser.AddParsedSubObject(@__ctrl1);

#line default
#line hidden

#line 8 "..\..\TransformPriority.ascx"
#line default
#line hidden
            global::System.Web.UI.WebControls.DropDownList @__ctrl2;
            // The drop-down list is built between the two literals, so it renders inside the
            // paragraph after the label.
            @__ctrl2 = this.@__BuildControlPriorityDropDown();

#line 8 "..\..\TransformPriority.ascx"
#line default
#line hidden

#line 8 "..\..\TransformPriority.ascx"
            @__parser.AddParsedSubObject(@__ctrl2);

#line default
#line hidden

#line 10 "..\..\TransformPriority.ascx"
#line default
#line hidden
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.@__BuildControl__control3();

#line 10 "..\..\TransformPriority.ascx"
#line default
#line hidden

#line 10 "..\..\TransformPriority.ascx"
            // The closing literal is appended last, which keeps the paragraph tags balanced inside
            // the panel.
            @__parser.AddParsedSubObject(@__ctrl3);

#line default
#line hidden

#line 3 "..\..\TransformPriority.ascx"
            // The panel is reported to the tracing helper only after its children are attached.
            __PageInspector_SetTraceData(@__ctrl, 155, 228, false);

#line default
#line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.transformpriority_ascx @__ctrl) {

#line 1 "..\..\TransformPriority.ascx"
#line default
#line hidden
            global::System.Web.UI.WebControls.Panel @__ctrl1;
            // Building the panel also builds everything inside it, so this is the only builder the
            // tree needs to call.
            @__ctrl1 = this.@__BuildControlPriorityControlPanel();

#line 1 "..\..\TransformPriority.ascx"
#line default
#line hidden
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));

#line 1 "..\..\TransformPriority.ascx"
            @__parser.AddParsedSubObject(@__ctrl1);

#line default
#line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // The base initialisation runs first. After it, the tree builder sets both inherited
            // fields before later page events.
            this.@__BuildControlTree(this);
        }
        
        /// <summary>
        /// Looked up once per application domain. When it is null, all trace calls do nothing.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
    }
}
