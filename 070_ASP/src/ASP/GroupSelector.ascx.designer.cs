namespace ASP {
    
    
    /// <summary>
    /// Workflow_GroupSelector class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public partial class workflow_groupselector_ascx {
        
        private static bool @__initialized;
        
        private static object @__stringResource;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public workflow_groupselector_ascx() {
            this.AppRelativeVirtualPath = "~/Workflow/GroupSelector.ascx";
            if ((@__initialized == false)) {
                @__stringResource = this.ReadStringResource();
                @__initialized = true;
            }
        }
        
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
        
        /// <summary>
        /// GroupNameLabel control.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Label __BuildControlGroupNameLabel() {
            global::System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Label();
            this.GroupNameLabel = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "GroupNameLabel";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingGroupNameLabel);
            return @__ctrl;
        }

        public void __DataBindingGroupNameLabel(object sender, global::System.EventArgs e) {
            global::System.Web.UI.WebControls.Label @__ctrl = ((global::System.Web.UI.WebControls.Label)(sender));
            global::System.Web.UI.Control Container = @__ctrl.BindingContainer;

#line 4 "GroupSelector.ascx"
            @__ctrl.Text = System.Convert.ToString(base.GroupName, System.Globalization.CultureInfo.CurrentCulture);

#line default
#line hidden
        }
        
        /// <summary>
        /// GroupDropDown control.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList __BuildControlGroupDropDown() {
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            this.GroupDropDown = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "GroupDropDown";
#line 6 "GroupSelector.ascx"
            @__ctrl.DataValueField = "Id";

#line default
#line hidden
            
#line 7 "GroupSelector.ascx"
            @__ctrl.DataTextField = "Description";

#line default
#line hidden
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingGroupDropDown);
            return @__ctrl;
        }

        public void __DataBindingGroupDropDown(object sender, global::System.EventArgs e) {
            global::System.Web.UI.WebControls.DropDownList @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(sender));
            global::System.Web.UI.Control Container = @__ctrl.BindingContainer;

#line 8 "GroupSelector.ascx"
            @__ctrl.DataSource = base.UserAssignedRules;

#line default
#line hidden
            
#line 9 "GroupSelector.ascx"
            @__ctrl.Enabled = base.UserAssignedRules.Count >= 1;

#line default
#line hidden
        }
        
        /// <summary>
        /// GroupPanel control.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Panel __BuildControlGroupPanel() {
            global::System.Web.UI.WebControls.Panel @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Panel();
            this.GroupPanel = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "GroupPanel";
            global::System.Web.UI.IParserAccessor container = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            container.AddParsedSubObject(this.CreateResourceBasedLiteralControl(9398, 279, true));
            global::System.Web.UI.WebControls.Label @__ctrl1 = this.__BuildControlGroupNameLabel();

#line 4 "GroupSelector.ascx"
            container.AddParsedSubObject(@__ctrl1);

#line default
#line hidden
            container.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                </td>\r\n                <td>\r\n                    "));
            global::System.Web.UI.WebControls.DropDownList @__ctrl2 = this.__BuildControlGroupDropDown();
            
#line 5 "GroupSelector.ascx"
            container.AddParsedSubObject(@__ctrl2);

#line default
#line hidden
            container.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n                </td>\r\n            </tr>\r\n        </table>\r\n    "));
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingGroupPanel);
            return @__ctrl;
        }

        public void __DataBindingGroupPanel(object sender, global::System.EventArgs e) {
            global::System.Web.UI.WebControls.Panel @__ctrl = ((global::System.Web.UI.WebControls.Panel)(sender));
            global::System.Web.UI.Control Container = @__ctrl.BindingContainer;

#line 1 "GroupSelector.ascx"
            @__ctrl.Visible = base.GroupsEnabled;

#line default
#line hidden
        }
        
        /// <summary>
        /// Control tree builder method.
        /// </summary>
        /// <remarks>
        /// This method contains code to build a tree of controls based on the markup used in
        /// the corresponding ASCX (or ASPX) file.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(workflow_groupselector_ascx __ctrl) {
            global::System.Web.UI.WebControls.Panel @__ctrl1 = this.__BuildControlGroupPanel();
            global::System.Web.UI.IParserAccessor container = ((global::System.Web.UI.IParserAccessor)(__ctrl));
#line 1 "GroupSelector.ascx"
            container.AddParsedSubObject(@__ctrl1);

#line default
#line hidden
            __ctrl.SetRenderMethodDelegate(new global::System.Web.UI.RenderMethod(this.__Render__control1));
        }

        private void __Render__control1(global::System.Web.UI.HtmlTextWriter __w, global::System.Web.UI.Control parameterContainer) {
#line 11 "GroupSelector.ascx"
 base.WriteUTF8ResourceString(__w, 9677, 549, true); 

#line default
#line hidden
 __w.Write(GroupDropDown.ClientID); 
#line 11 "GroupSelector.ascx"
             base.WriteUTF8ResourceString(__w, 10226, 549, true); 

#line default
#line hidden

#line 11 "GroupSelector.ascx"
 parameterContainer.Controls[0].RenderControl(__w); 

#line default
#line hidden
            __w.Write("\r\n</div>");
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(__stringResource, 0);
            __BuildControlTree(this);
        }
    }
}
