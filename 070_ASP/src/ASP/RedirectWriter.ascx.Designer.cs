namespace ASP {
    using global::System.Globalization;
    using global::System.Resources;
    using global::System.Web;
    using global::System.Web.Profile;
    using global::System.Web.Security;
    using global::System.Web.SessionState;
    using global::System.Web.UI;
    using global::System.Web.UI.HtmlControls;
    using global::System.Web.UI.WebControls;
    using global::System.Web.UI.WebControls.WebParts;


    /// <summary>
    /// Class redirectwriter_ascx.
    /// Implements the <see cref="Pelrobex.IManWebUI.RedirectWriter" />
    /// </summary>
    /// <seealso cref="Pelrobex.IManWebUI.RedirectWriter" />
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class redirectwriter_ascx : global::Pelrobex.IManWebUI.RedirectWriter {
        /// <summary>
        /// Whether the string resource has been read.
        /// </summary>
        private static bool @__initialized;

        /// <summary>
        /// The _string resource
        /// </summary>
        private static object @__stringResource;

        /// <summary>
        /// Initializes a new instance of the <see cref="redirectwriter_ascx" /> class.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public redirectwriter_ascx() {
            this.AppRelativeVirtualPath = @"~/RedirectWriter.ascx";
            if ((global::ASP.redirectwriter_ascx.@__initialized == false)) {
                global::ASP.redirectwriter_ascx.@__stringResource = this.ReadStringResource();
                global::ASP.redirectwriter_ascx.@__initialized = true;
            }
        }

        /// <summary>
        /// Gets the profile.
        /// </summary>
        /// <value>The profile.</value>
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        /// <summary>
        /// Gets the application instance.
        /// </summary>
        /// <value>The application instance.</value>
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }

        /// <summary>
        /// Builds the tranform model signaler.
        /// </summary>
        /// <returns>TranformModelSignalerCtl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__BuildControlTranformModelSignaler() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl))));
            } else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl();
            }
            this.TranformModelSignaler = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TranformModelSignaler";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingTranformModelSignaler);
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 1158;
            @__parameters[3] = 250;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the data binding tranform model signaler.
        /// </summary>
        /// <param name="sender"> The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        public void @__DataBindingTranformModelSignaler(object sender, System.EventArgs e) {
            global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl target;
            target = ((global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)(sender));
            global::System.Web.UI.Control BindingContainer = ((global::System.Web.UI.Control)(target.BindingContainer));
            target.TransformHash = System.Convert.ToString(this.GetTransformDef().HashCode, global::System.Globalization.CultureInfo.CurrentCulture);
            target.UpdatePanelUniqueId = System.Convert.ToString(this.FieldMappingGridUpdatePanel.UniqueID, global::System.Globalization.CultureInfo.CurrentCulture);
            target.FieldMappingGridUniqueId = System.Convert.ToString(this.FieldMappingGrid.UniqueID, global::System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The trace helper method used by the page inspector.
        /// </summary>
        private static global::System.Reflection.MethodInfo @__PageInspector_SetTraceDataMethod = @__PageInspector_LoadHelper("SetTraceData");

        /// <summary>
        /// Loads the helper.
        /// </summary>
        /// <param name="helperName">Name of the helper.</param>
        /// <returns>MethodInfo.</returns>
        private static System.Reflection.MethodInfo @__PageInspector_LoadHelper(string helperName) {
            System.Type traceHelperType = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((traceHelperType != null)) {
                return traceHelperType.GetMethod(helperName);
            }
            return null;
        }

        /// <summary>
        /// __s the set trace data.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        private void @__PageInspector_SetTraceData(object[] parameters) {
            if ((@__PageInspector_SetTraceDataMethod != null)) {
                @__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }

        /// <summary>
        /// __s the build control _ control2.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control2() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"

<div id=""formlayout"">
    <div class=""content"">
        <div id=""tabElement"" style=""overflow: hidden;""></div>
        <div id=""setupTab"" style=""display: none"" class=""designTab"">
            <div class=""contentOuter"">
                <div class=""inputarea"">
                    ");
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 1408;
            @__parameters[3] = 287;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control transform identifier control.
        /// </summary>
        /// <returns>global.ASP.transformidcontrol_ascx.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.transformidcontrol_ascx @__BuildControlTransformIdControl() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.transformidcontrol_ascx @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::ASP.transformidcontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.transformidcontrol_ascx))));
            } else {
                @__ctrl = new global::ASP.transformidcontrol_ascx();
            }
            this.TransformIdControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "TransformIdControl";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingTransformIdControl);
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 1695;
            @__parameters[3] = 111;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the data binding transform identifier control.
        /// </summary>
        /// <param name="sender"> The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        public void @__DataBindingTransformIdControl(object sender, System.EventArgs e) {
            global::ASP.transformidcontrol_ascx target;
            target = ((global::ASP.transformidcontrol_ascx)(sender));
            global::System.Web.UI.Control BindingContainer = ((global::System.Web.UI.Control)(target.BindingContainer));
            target.TransformDefinition = this.GetTransformDef();
        }

        /// <summary>
        /// __s the build control _ control3.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control3() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    ");
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 1806;
            @__parameters[3] = 22;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control description control.
        /// </summary>
        /// <returns>global.ASP.descriptioncontrol_ascx.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.descriptioncontrol_ascx @__BuildControlDescriptionControl() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.descriptioncontrol_ascx @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::ASP.descriptioncontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.descriptioncontrol_ascx))));
            } else {
                @__ctrl = new global::ASP.descriptioncontrol_ascx();
            }
            this.DescriptionControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "DescriptionControl";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingDescriptionControl);
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 1828;
            @__parameters[3] = 111;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the data binding description control.
        /// </summary>
        /// <param name="sender"> The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        public void @__DataBindingDescriptionControl(object sender, System.EventArgs e) {
            global::ASP.descriptioncontrol_ascx target;
            target = ((global::ASP.descriptioncontrol_ascx)(sender));
            global::System.Web.UI.Control BindingContainer = ((global::System.Web.UI.Control)(target.BindingContainer));
            target.TransformDefinition = this.GetTransformDef();
        }

        /// <summary>
        /// __s the build control _ control4.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control4() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    ");
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 1939;
            @__parameters[3] = 22;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control transform priority control.
        /// </summary>
        /// <returns>global.ASP.transformpriority_ascx.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.transformpriority_ascx @__BuildControlTransformPriorityControl() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.transformpriority_ascx @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::ASP.transformpriority_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.transformpriority_ascx))));
            } else {
                @__ctrl = new global::ASP.transformpriority_ascx();
            }
            this.TransformPriorityControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "TransformPriorityControl";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingTransformPriorityControl);
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 1961;
            @__parameters[3] = 123;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the data binding transform priority control.
        /// </summary>
        /// <param name="sender"> The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        public void @__DataBindingTransformPriorityControl(object sender, System.EventArgs e) {
            global::ASP.transformpriority_ascx target;
            target = ((global::ASP.transformpriority_ascx)(sender));
            global::System.Web.UI.Control BindingContainer = ((global::System.Web.UI.Control)(target.BindingContainer));
            target.TransformDefinition = this.GetTransformDef();
        }

        /// <summary>
        /// __s the build control _ control5.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control5() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    ");
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 2084;
            @__parameters[3] = 22;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control io controller coordinator.
        /// </summary>
        /// <returns>global.ASP.iocontrollercoordinator_ascx.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.iocontrollercoordinator_ascx @__BuildControlIOControllerCoordinator() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.iocontrollercoordinator_ascx @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::ASP.iocontrollercoordinator_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.iocontrollercoordinator_ascx))));
            } else {
                @__ctrl = new global::ASP.iocontrollercoordinator_ascx();
            }
            this.IOControllerCoordinator = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "IOControllerCoordinator";
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 2106;
            @__parameters[3] = 74;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control6.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control6() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    <br />
                    <p>
                        <span class=""inputname"">Redirect URL Field</span>
                        ");
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 2180;
            @__parameters[3] = 154;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control redirect URL field dd.
        /// </summary>
        /// <returns>DropDownList.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList @__BuildControlRedirectUrlFieldDD() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            } else {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            this.RedirectUrlFieldDD = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "RedirectUrlFieldDD";
            @__ctrl.CssClass = "textfield medium";
            @__ctrl.DataValueField = "Key";
            @__ctrl.DataTextField = "Value";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingRedirectUrlFieldDD);
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 2334;
            @__parameters[3] = 344;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the data binding redirect URL field dd.
        /// </summary>
        /// <param name="sender"> The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        public void @__DataBindingRedirectUrlFieldDD(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.DropDownList target;
            target = ((global::System.Web.UI.WebControls.DropDownList)(sender));
            global::System.Web.UI.Control BindingContainer = ((global::System.Web.UI.Control)(target.BindingContainer));
            target.DataSource = this.FieldList();

            target.SelectedIndex = this.GetFieldIndex(this.RedirectUrlFieldDD, "redirecturlfield");
        }

        /// <summary>
        /// __s the build control _ control7.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control7() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                        <span class=""formhelp"">The transaction field containing the redirect URL.</span>
                    </p>
                    <p>
                        <span class=""inputname"">Status Code Field</span>
                        ");
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 2678;
            @__parameters[3] = 257;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control status code field dd.
        /// </summary>
        /// <returns>DropDownList.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList @__BuildControlStatusCodeFieldDD() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            } else {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            this.StatusCodeFieldDD = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "StatusCodeFieldDD";
            @__ctrl.CssClass = "textfield medium";
            @__ctrl.DataValueField = "Key";
            @__ctrl.DataTextField = "Value";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingStatusCodeFieldDD);
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 2935;
            @__parameters[3] = 350;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the data binding status code field dd.
        /// </summary>
        /// <param name="sender"> The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        public void @__DataBindingStatusCodeFieldDD(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.DropDownList target;
            target = ((global::System.Web.UI.WebControls.DropDownList)(sender));
            global::System.Web.UI.Control BindingContainer = ((global::System.Web.UI.Control)(target.BindingContainer));
            target.DataSource = this.FieldListWithEmpty();

            target.SelectedIndex = this.GetFieldIndex(this.StatusCodeFieldDD, "redirectstatuscodefield");
        }

        /// <summary>
        /// __s the build control _ control8.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control8() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                        <span class=""formhelp"">Optional. The transaction field containing the HTTP status code. Defaults to 302 if not set.</span>
                    </p>
                </div>
                <div class=""groupbottombtn"">
                    ");
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 3285;
            @__parameters[3] = 266;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control10.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control10() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            <div class=""leftbuttongrp"">
                                ");
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 3674;
            @__parameters[3] = 91;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control refresh button.
        /// </summary>
        /// <returns>Button.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlRefreshButton() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            } else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.RefreshButton = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "RefreshButton";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Text = "Refresh";
            @__ctrl.Click -= new System.EventHandler(this.RefreshPreview_Click);
            @__ctrl.Click += new System.EventHandler(this.RefreshPreview_Click);
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 3765;
            @__parameters[3] = 168;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control11.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control11() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            </div>
                            <div class=""middlerightgrp"">
                                ");
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 3933;
            @__parameters[3] = 128;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control save changes button.
        /// </summary>
        /// <returns>Button.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlSaveChangesButton() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            } else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.SaveChangesButton = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "SaveChangesButton";
            @__ctrl.CssClass = "button save";
            @__ctrl.Text = "Apply";
            @__ctrl.ValidationGroup = "AllControls";
            @__ctrl.Click -= new System.EventHandler(this.SaveChangesButton_Click);
            @__ctrl.Click += new System.EventHandler(this.SaveChangesButton_Click);
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 4061;
            @__parameters[3] = 200;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control12.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control12() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"

                                ");
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 4261;
            @__parameters[3] = 36;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control close button.
        /// </summary>
        /// <returns>Button.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlCloseButton() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            } else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.CloseButton = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CloseButton";
            @__ctrl.CssClass = "button close";
            @__ctrl.Text = "Close";
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 4297;
            @__parameters[3] = 131;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control13.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control13() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            </div>
                        ");
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 4428;
            @__parameters[3] = 62;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control9.
        /// </summary>
        /// <param name="__ctrl">The __ctrl.</param>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control9(System.Web.UI.Control @__ctrl) {
            System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control10();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Button @__ctrl2 = this.@__BuildControlRefreshButton();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control11();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.WebControls.Button @__ctrl4 = this.@__BuildControlSaveChangesButton();
            @__parser.AddParsedSubObject(@__ctrl4);
            System.Web.UI.LiteralControl @__ctrl5 = this.@__BuildControl__control12();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.WebControls.Button @__ctrl6 = this.@__BuildControlCloseButton();
            @__parser.AddParsedSubObject(@__ctrl6);
            System.Web.UI.LiteralControl @__ctrl7 = this.@__BuildControl__control13();
            @__parser.AddParsedSubObject(@__ctrl7);
        }

        /// <summary>
        /// __s the build control button update panel.
        /// </summary>
        /// <returns>UpdatePanel.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlButtonUpdatePanel() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            } else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.ButtonUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control9));
            @__ctrl.ID = "ButtonUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 3551;
            @__parameters[3] = 997;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control14.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control14() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                </div>
            </div>
        </div>
        <div id=""fieldMappingTab"" style=""display: none"" class=""designTab"">
            ");
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 4548;
            @__parameters[3] = 150;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control16.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control16() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                    <div class=""contentOuter"">
                        <div class=""inputarea"">
                            ");
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 4818;
            @__parameters[3] = 127;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control17.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control17() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                ");
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 5001;
            @__parameters[3] = 34;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control18.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control18() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    <p>
                                        <span class=""inputname"">Current Transaction Id</span>
                                        ");
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 5093;
            @__parameters[3] = 178;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control transaction identifier drop down.
        /// </summary>
        /// <returns>DropDownList.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList @__BuildControlTransactionIdentifierDropDown() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            } else {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            this.TransactionIdentifierDropDown = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TransactionIdentifierDropDown";
            @__ctrl.AutoPostBack = true;
            @__ctrl.DataTextField = "text";
            @__ctrl.DataValueField = "value";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingTransactionIdentifierDropDown);
            @__ctrl.SelectedIndexChanged -= new System.EventHandler(this.TransactionIdentifierDropDown_OnSelectedIndexChanged);
            @__ctrl.SelectedIndexChanged += new System.EventHandler(this.TransactionIdentifierDropDown_OnSelectedIndexChanged);
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 5271;
            @__parameters[3] = 405;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the data binding transaction identifier drop down.
        /// </summary>
        /// <param name="sender"> The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        public void @__DataBindingTransactionIdentifierDropDown(object sender, System.EventArgs e) {
            global::System.Web.UI.WebControls.DropDownList target;
            target = ((global::System.Web.UI.WebControls.DropDownList)(sender));
            global::System.Web.UI.Control BindingContainer = ((global::System.Web.UI.Control)(target.BindingContainer));
            target.DataSource = this.TransactionIdentifiers();
        }

        /// <summary>
        /// __s the build control _ control19.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control19() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                        <span class=""formhelp"">Select the transaction id to edit.</span>
                                    </p>
                                ");
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 5676;
            @__parameters[3] = 182;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control heirarchical selection panel.
        /// </summary>
        /// <returns>Panel.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Panel @__BuildControlHeirarchicalSelectionPanel() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            } else {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            this.HeirarchicalSelectionPanel = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "HeirarchicalSelectionPanel";
            System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control18();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.DropDownList @__ctrl2 = this.@__BuildControlTransactionIdentifierDropDown();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control19();
            @__parser.AddParsedSubObject(@__ctrl3);
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 5035;
            @__parameters[3] = 835;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control20.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control20() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            ");
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 5870;
            @__parameters[3] = 30;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control transaction controls panel.
        /// </summary>
        /// <returns>Panel.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Panel @__BuildControlTransactionControlsPanel() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            } else {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            this.TransactionControlsPanel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TransactionControlsPanel";
            System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control17();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Panel @__ctrl2 = this.@__BuildControlHeirarchicalSelectionPanel();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control20();
            @__parser.AddParsedSubObject(@__ctrl3);
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 4945;
            @__parameters[3] = 967;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control21.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control21() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            <div class=""fieldMappingGrid"">
                                ");
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 5912;
            @__parameters[3] = 94;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control23.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control23() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                        ");
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 6151;
            @__parameters[3] = 42;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control26.
        /// </summary>
        /// <returns>GridVisibleColumnDescriptor.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control26() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "name";
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control27.
        /// </summary>
        /// <returns>GridVisibleColumnDescriptor.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__BuildControl__control27() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "logkey";
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control25.
        /// </summary>
        /// <param name="__ctrl">The __ctrl.</param>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control25(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptorCollection __ctrl) {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl1 = this.@__BuildControl__control26();
            __ctrl.Add(@__ctrl1);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl2 = this.@__BuildControl__control27();
            __ctrl.Add(@__ctrl2);
        }

        /// <summary>
        /// __s the build control _ control29.
        /// </summary>
        /// <returns>GridColumnDescriptor.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control29() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "hashcode";
            @__ctrl.MappingName = "hashcode";
            @__ctrl.HeaderText = "HashCode";
            @__ctrl.Width = 80;
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control30.
        /// </summary>
        /// <returns>GridColumnDescriptor.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control30() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "name";
            @__ctrl.MappingName = "name";
            @__ctrl.HeaderText = "HashCode";
            @__ctrl.Width = 80;
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control33.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control33() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                            ");
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 8323;
            @__parameters[3] = 62;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control34.
        /// </summary>
        /// <returns>NumericTextbox.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Pelrobex.IManWebUI.Controls.NumericTextbox @__BuildControl__control34() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.NumericTextbox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.NumericTextbox))));
            } else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.NumericTextbox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "KeyNumTextBox";
            @__ctrl.CssClass = "textfield tiny";
            @__ctrl.Decimals = 0;
            @__ctrl.Minimum = new decimal(new int[] {
                    0,
                    0,
                    0,
                    0});
            @__ctrl.Maximum = new decimal(new int[] {
                    99,
                    0,
                    0,
                    0});
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBinding__control34);
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 8385;
            @__parameters[3] = 166;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the data binding _ control34.
        /// </summary>
        /// <param name="sender"> The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        public void @__DataBinding__control34(object sender, System.EventArgs e) {
            global::Pelrobex.IManWebUI.Controls.NumericTextbox target;
            target = ((global::Pelrobex.IManWebUI.Controls.NumericTextbox)(sender));
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated Container;
            Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated)(target.BindingContainer));
            target.Value = this.GetNumericFieldValue(Container);
        }

        /// <summary>
        /// __s the build control _ control35.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control35() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                                        ");
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 8551;
            @__parameters[3] = 58;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control32.
        /// </summary>
        /// <param name="__ctrl">The __ctrl.</param>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control32(System.Web.UI.Control @__ctrl) {
            System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control33();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl2 = this.@__BuildControl__control34();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control35();
            @__parser.AddParsedSubObject(@__ctrl3);
        }

        /// <summary>
        /// __s the build control _ control31.
        /// </summary>
        /// <returns>GridColumnDescriptor.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__BuildControl__control31() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.ItemTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control32));
            @__ctrl.Name = "logkey";
            @__ctrl.MappingName = "logkey";
            @__ctrl.HeaderText = "Log Key";
            @__ctrl.Width = 80;
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control28.
        /// </summary>
        /// <param name="__ctrl">The __ctrl.</param>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control28(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptorCollection __ctrl) {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl1 = this.@__BuildControl__control29();
            __ctrl.Add(@__ctrl1);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl2 = this.@__BuildControl__control30();
            __ctrl.Add(@__ctrl2);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl3 = this.@__BuildControl__control31();
            __ctrl.Add(@__ctrl3);
        }

        /// <summary>
        /// __s the build control _ control24.
        /// </summary>
        /// <param name="__ctrl">The __ctrl.</param>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control24(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableDescriptor __ctrl) {
            ((Syncfusion.Grouping.TableDescriptor)(__ctrl)).AllowNew = false;
            ((Syncfusion.Grouping.TableDescriptor)(__ctrl)).AllowEdit = false;
            ((Syncfusion.Grouping.TableDescriptor)(__ctrl)).AllowRemove = false;
            this.@__BuildControl__control25(__ctrl.VisibleColumns);
            this.@__BuildControl__control28(__ctrl.Columns);
        }

        /// <summary>
        /// __s the build control _ control39.
        /// </summary>
        /// <returns>ButtonBarItem.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control39() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.Tooltip = "Start Edit";
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control40.
        /// </summary>
        /// <returns>ButtonBarItem.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control40() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.Tooltip = "Save Changes";
            @__ctrl.Visible = false;
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control41.
        /// </summary>
        /// <returns>ButtonBarItem.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control41() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.Tooltip = "Cancel Changes";
            @__ctrl.Visible = false;
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control42.
        /// </summary>
        /// <returns>ButtonBarItem.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control42() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.GoToLowerLevelButton;
            @__ctrl.Visible = false;
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control43.
        /// </summary>
        /// <returns>ButtonBarItem.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control43() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.GoToParentLevelButton;
            @__ctrl.Visible = false;
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control44.
        /// </summary>
        /// <returns>ButtonBarItem.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control44() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.GoToFirstLevelButton;
            @__ctrl.Visible = false;
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control45.
        /// </summary>
        /// <returns>ButtonBarItem.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__BuildControl__control45() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.ClearAllSortsButton;
            @__ctrl.Visible = true;
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control38.
        /// </summary>
        /// <param name="__ctrl">The __ctrl.</param>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control38(Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItemCollection __ctrl) {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl1 = this.@__BuildControl__control39();
            __ctrl.Add(@__ctrl1);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl2 = this.@__BuildControl__control40();
            __ctrl.Add(@__ctrl2);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl3 = this.@__BuildControl__control41();
            __ctrl.Add(@__ctrl3);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl4 = this.@__BuildControl__control42();
            __ctrl.Add(@__ctrl4);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl5 = this.@__BuildControl__control43();
            __ctrl.Add(@__ctrl5);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl6 = this.@__BuildControl__control44();
            __ctrl.Add(@__ctrl6);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl7 = this.@__BuildControl__control45();
            __ctrl.Add(@__ctrl7);
        }

        /// <summary>
        /// __s the build control _ control37.
        /// </summary>
        /// <returns>PagerBar.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__BuildControl__control37() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar();
            @__ctrl.ButtonBackColor = global::System.Drawing.SystemColors.Control;
            this.@__BuildControl__control38(((Syncfusion.Web.UI.WebControls.Grid.Grouping.Bar)(@__ctrl)).BarItems);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control36.
        /// </summary>
        /// <param name="__ctrl">The __ctrl.</param>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control36(Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarCollection __ctrl) {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__ctrl1 = this.@__BuildControl__control37();
            __ctrl.Add(@__ctrl1);
        }

        /// <summary>
        /// __s the build control field mapping grid.
        /// </summary>
        /// <returns>GridGroupingControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__BuildControlFieldMappingGrid() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl))));
            } else {
                @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl();
            }
            this.FieldMappingGrid = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FieldMappingGrid";
            @__ctrl.BorderCollapse = Syncfusion.Web.UI.WebControls.Grid.Grouping.BorderCollapse.Collapse;
            @__ctrl.DragSelectionBackColor = global::System.Drawing.Color.Yellow;
            @__ctrl.AutoFormat = "VS 2008";
            @__ctrl.DataMember = "DefaultView";
            @__ctrl.DataSourceCachingMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode.AbsoluteExpiration;
            @__ctrl.ShowGroupDropArea = false;
            @__ctrl.EnableCallbacks = false;
            @__ctrl.PageSize = 15;
            @__ctrl.PageIndexButtonCount = 7;
            @__ctrl.PostBackOnRowDblClick = true;
            this.@__BuildControl__control24(@__ctrl.TableDescriptor);
            this.@__BuildControl__control36(@__ctrl.ButtonBars);
            @__ctrl.BarButtonItemClicked -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.FieldMappingGrid_BarButtonItemClicked);
            @__ctrl.BarButtonItemClicked += new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.FieldMappingGrid_BarButtonItemClicked);
            @__ctrl.DataSourceControlRowUpdating -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(this.FieldMappingGrid_DataSourceControlRowUpdating);
            @__ctrl.DataSourceControlRowUpdating += new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(this.FieldMappingGrid_DataSourceControlRowUpdating);
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 6193;
            @__parameters[3] = 4592;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control46.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control46() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    ");
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 10785;
            @__parameters[3] = 38;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control22.
        /// </summary>
        /// <param name="__ctrl">The __ctrl.</param>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control22(System.Web.UI.Control @__ctrl) {
            System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control23();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl2 = this.@__BuildControlFieldMappingGrid();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control46();
            @__parser.AddParsedSubObject(@__ctrl3);
        }

        /// <summary>
        /// __s the build control field mapping grid update panel.
        /// </summary>
        /// <returns>UpdatePanel.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlFieldMappingGridUpdatePanel() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            } else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.FieldMappingGridUpdatePanel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control22));
            @__ctrl.ID = "FieldMappingGridUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 6006;
            @__parameters[3] = 4887;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control47.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control47() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            </div>
                        </div>
                        <div class=""groupbottombtn"">
                            ");
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 10893;
            @__parameters[3] = 152;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control49.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control49() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    <div class=""leftbuttongrp"">
                                        ");
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 11182;
            @__parameters[3] = 107;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control FLD refresh button.
        /// </summary>
        /// <returns>Button.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlFldMapRefreshBtn() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            } else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.FldMapRefreshBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FldMapRefreshBtn";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Text = "Refresh";
            @__ctrl.Click -= new System.EventHandler(this.RefreshPreview_Click);
            @__ctrl.Click += new System.EventHandler(this.RefreshPreview_Click);
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 11289;
            @__parameters[3] = 179;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control50.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control50() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    </div>
                                    <div class=""middlerightgrp"">
                                        ");
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 11468;
            @__parameters[3] = 152;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control FLD save button.
        /// </summary>
        /// <returns>Button.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlFldMapSaveBtn() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            } else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.FldMapSaveBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FldMapSaveBtn";
            @__ctrl.CssClass = "button save";
            @__ctrl.Text = "Apply";
            @__ctrl.ValidationGroup = "AllControls";
            @__ctrl.Click -= new System.EventHandler(this.SaveChangesButton_Click);
            @__ctrl.Click += new System.EventHandler(this.SaveChangesButton_Click);
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 11620;
            @__parameters[3] = 204;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control51.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control51() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"

                                        ");
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 11824;
            @__parameters[3] = 44;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control FLD close button.
        /// </summary>
        /// <returns>Button.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlFldMapCloseBtn() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            } else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.FldMapCloseBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FldMapCloseBtn";
            @__ctrl.CssClass = "button close";
            @__ctrl.Text = "Close";
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 11868;
            @__parameters[3] = 142;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control52.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control52() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                                    </div>
                                ");
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 12010;
            @__parameters[3] = 78;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control48.
        /// </summary>
        /// <param name="__ctrl">The __ctrl.</param>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control48(System.Web.UI.Control @__ctrl) {
            System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control49();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Button @__ctrl2 = this.@__BuildControlFldMapRefreshBtn();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control50();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.WebControls.Button @__ctrl4 = this.@__BuildControlFldMapSaveBtn();
            @__parser.AddParsedSubObject(@__ctrl4);
            System.Web.UI.LiteralControl @__ctrl5 = this.@__BuildControl__control51();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.WebControls.Button @__ctrl6 = this.@__BuildControlFldMapCloseBtn();
            @__parser.AddParsedSubObject(@__ctrl6);
            System.Web.UI.LiteralControl @__ctrl7 = this.@__BuildControl__control52();
            @__parser.AddParsedSubObject(@__ctrl7);
        }

        /// <summary>
        /// __s the build control FLD map button update panel.
        /// </summary>
        /// <returns>UpdatePanel.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlFldMapButtonUpdatePanel() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            } else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.FldMapButtonUpdatePanel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control48));
            @__ctrl.ID = "FldMapButtonUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 11045;
            @__parameters[3] = 1109;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control53.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control53() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                        </div>
                    </div>
                ");
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 12154;
            @__parameters[3] = 78;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control15.
        /// </summary>
        /// <param name="__ctrl">The __ctrl.</param>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control15(System.Web.UI.Control @__ctrl) {
            System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control16();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Panel @__ctrl2 = this.@__BuildControlTransactionControlsPanel();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control21();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.UpdatePanel @__ctrl4 = this.@__BuildControlFieldMappingGridUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl4);
            System.Web.UI.LiteralControl @__ctrl5 = this.@__BuildControl__control47();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.UpdatePanel @__ctrl6 = this.@__BuildControlFldMapButtonUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl6);
            System.Web.UI.LiteralControl @__ctrl7 = this.@__BuildControl__control53();
            @__parser.AddParsedSubObject(@__ctrl7);
        }

        /// <summary>
        /// __s the build control transaction update panel.
        /// </summary>
        /// <returns>UpdatePanel.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlTransactionUpdatePanel() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            } else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.TransactionUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control15));
            @__ctrl.ID = "TransactionUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 4698;
            @__parameters[3] = 7584;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control54.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control54() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
        </div>
        <div id=""auditTab"" style=""display: none"" class=""designTab"">
            <div class=""contentOuter"">
                <div class=""inputarea"">
                    ");
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 12282;
            @__parameters[3] = 188;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control audit control.
        /// </summary>
        /// <returns>global.ASP.auditcontrol_ascx.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.auditcontrol_ascx @__BuildControlAuditControl() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.auditcontrol_ascx @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::ASP.auditcontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.auditcontrol_ascx))));
            } else {
                @__ctrl = new global::ASP.auditcontrol_ascx();
            }
            this.AuditControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "AuditControl";
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 12470;
            @__parameters[3] = 64;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control55.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control55() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                </div>
                <div class=""groupbottombtn"">
                    ");
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 12534;
            @__parameters[3] = 92;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control57.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control57() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            <div class=""leftbuttongrp"">
                                ");
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 12748;
            @__parameters[3] = 91;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control audit refresh button.
        /// </summary>
        /// <returns>Button.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlAuditRefreshBtn() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            } else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.AuditRefreshBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AuditRefreshBtn";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Text = "Refresh";
            @__ctrl.Click -= new System.EventHandler(this.RefreshPreview_Click);
            @__ctrl.Click += new System.EventHandler(this.RefreshPreview_Click);
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 12839;
            @__parameters[3] = 170;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control58.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control58() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            </div>
                            <div class=""middlerightgrp"">
                                ");
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 13009;
            @__parameters[3] = 128;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control audit save button.
        /// </summary>
        /// <returns>Button.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlAuditSaveBtn() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            } else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.AuditSaveBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AuditSaveBtn";
            @__ctrl.CssClass = "button save";
            @__ctrl.Text = "Apply";
            @__ctrl.ValidationGroup = "AllControls";
            @__ctrl.Click -= new System.EventHandler(this.SaveChangesButton_Click);
            @__ctrl.Click += new System.EventHandler(this.SaveChangesButton_Click);
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 13137;
            @__parameters[3] = 195;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control59.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control59() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"

                                ");
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 13332;
            @__parameters[3] = 36;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control audit close button.
        /// </summary>
        /// <returns>Button.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlAuditCloseBtn() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            } else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.AuditCloseBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AuditCloseBtn";
            @__ctrl.CssClass = "button close";
            @__ctrl.Text = "Close";
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 13368;
            @__parameters[3] = 133;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control60.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control60() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                            </div>
                        ");
            @__ctrl.TemplateControl = this;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 13501;
            @__parameters[3] = 62;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control56.
        /// </summary>
        /// <param name="__ctrl">The __ctrl.</param>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control56(System.Web.UI.Control @__ctrl) {
            System.Web.UI.LiteralControl @__ctrl1 = this.@__BuildControl__control57();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Button @__ctrl2 = this.@__BuildControlAuditRefreshBtn();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3 = this.@__BuildControl__control58();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.WebControls.Button @__ctrl4 = this.@__BuildControlAuditSaveBtn();
            @__parser.AddParsedSubObject(@__ctrl4);
            System.Web.UI.LiteralControl @__ctrl5 = this.@__BuildControl__control59();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.WebControls.Button @__ctrl6 = this.@__BuildControlAuditCloseBtn();
            @__parser.AddParsedSubObject(@__ctrl6);
            System.Web.UI.LiteralControl @__ctrl7 = this.@__BuildControl__control60();
            @__parser.AddParsedSubObject(@__ctrl7);
        }

        /// <summary>
        /// __s the build control audit update panel.
        /// </summary>
        /// <returns>UpdatePanel.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlAuditUpdatePanel() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            } else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.AuditUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control56));
            @__ctrl.ID = "AuditUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 12626;
            @__parameters[3] = 995;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control61.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control61() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
                </div>
            </div>
        </div>
    </div>
    <div class=""content"">
        ");
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 13621;
            @__parameters[3] = 109;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control preview grid control.
        /// </summary>
        /// <returns>global.ASP.previewgrid_previewgridcontrol_ascx.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.previewgrid_previewgridcontrol_ascx @__BuildControlPreviewGridControl() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.previewgrid_previewgridcontrol_ascx @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::ASP.previewgrid_previewgridcontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.previewgrid_previewgridcontrol_ascx))));
            } else {
                @__ctrl = new global::ASP.previewgrid_previewgridcontrol_ascx();
            }
            this.PreviewGridControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "PreviewGridControl";
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 13730;
            @__parameters[3] = 64;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control62.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control62() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
    </div>
</div>
<div>
    ");
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 13794;
            @__parameters[3] = 33;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control error report.
        /// </summary>
        /// <returns>global.ASP.savecallback_savecallbackcontrol_ascx.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.savecallback_savecallbackcontrol_ascx @__BuildControlErrorReport() {
            global::System.IServiceProvider @__serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl;
            if ((@__serviceProvider != null)) {
                @__ctrl = ((global::ASP.savecallback_savecallbackcontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.savecallback_savecallbackcontrol_ascx))));
            } else {
                @__ctrl = new global::ASP.savecallback_savecallbackcontrol_ascx();
            }
            this.ErrorReport = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "ErrorReport";
            @__ctrl.ClientObjectID = "errorReport";
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 13827;
            @__parameters[3] = 80;
            @__parameters[4] = false;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control _ control63.
        /// </summary>
        /// <returns>LiteralControl.</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl @__BuildControl__control63() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl(@"
</div>
");
            object[] @__parameters = new object[5];
            @__parameters[0] = @__ctrl;
            @__parameters[2] = 13907;
            @__parameters[3] = 10;
            @__parameters[4] = true;
            this.@__PageInspector_SetTraceData(@__parameters);
            return @__ctrl;
        }

        /// <summary>
        /// __s the build control tree.
        /// </summary>
        /// <param name="__ctrl">The __ctrl.</param>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.redirectwriter_ascx @__ctrl) {
            global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__ctrl1 = this.@__BuildControlTranformModelSignaler();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.LiteralControl @__ctrl2 = this.@__BuildControl__control2();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::ASP.transformidcontrol_ascx @__ctrl3 = this.@__BuildControlTransformIdControl();
            @__parser.AddParsedSubObject(@__ctrl3);
            System.Web.UI.LiteralControl @__ctrl4 = this.@__BuildControl__control3();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::ASP.descriptioncontrol_ascx @__ctrl5 = this.@__BuildControlDescriptionControl();
            @__parser.AddParsedSubObject(@__ctrl5);
            System.Web.UI.LiteralControl @__ctrl6 = this.@__BuildControl__control4();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::ASP.transformpriority_ascx @__ctrl7 = this.@__BuildControlTransformPriorityControl();
            @__parser.AddParsedSubObject(@__ctrl7);
            System.Web.UI.LiteralControl @__ctrl8 = this.@__BuildControl__control5();
            @__parser.AddParsedSubObject(@__ctrl8);
            global::ASP.iocontrollercoordinator_ascx @__ctrl9 = this.@__BuildControlIOControllerCoordinator();
            @__parser.AddParsedSubObject(@__ctrl9);
            System.Web.UI.LiteralControl @__ctrl10 = this.@__BuildControl__control6();
            @__parser.AddParsedSubObject(@__ctrl10);
            global::System.Web.UI.WebControls.DropDownList @__ctrl11 = this.@__BuildControlRedirectUrlFieldDD();
            @__parser.AddParsedSubObject(@__ctrl11);
            System.Web.UI.LiteralControl @__ctrl12 = this.@__BuildControl__control7();
            @__parser.AddParsedSubObject(@__ctrl12);
            global::System.Web.UI.WebControls.DropDownList @__ctrl13 = this.@__BuildControlStatusCodeFieldDD();
            @__parser.AddParsedSubObject(@__ctrl13);
            System.Web.UI.LiteralControl @__ctrl14 = this.@__BuildControl__control8();
            @__parser.AddParsedSubObject(@__ctrl14);
            global::System.Web.UI.UpdatePanel @__ctrl15 = this.@__BuildControlButtonUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl15);
            System.Web.UI.LiteralControl @__ctrl16 = this.@__BuildControl__control14();
            @__parser.AddParsedSubObject(@__ctrl16);
            global::System.Web.UI.UpdatePanel @__ctrl17 = this.@__BuildControlTransactionUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl17);
            System.Web.UI.LiteralControl @__ctrl18 = this.@__BuildControl__control54();
            @__parser.AddParsedSubObject(@__ctrl18);
            global::ASP.auditcontrol_ascx @__ctrl19 = this.@__BuildControlAuditControl();
            @__parser.AddParsedSubObject(@__ctrl19);
            System.Web.UI.LiteralControl @__ctrl20 = this.@__BuildControl__control55();
            @__parser.AddParsedSubObject(@__ctrl20);
            global::System.Web.UI.UpdatePanel @__ctrl21 = this.@__BuildControlAuditUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl21);
            System.Web.UI.LiteralControl @__ctrl22 = this.@__BuildControl__control61();
            @__parser.AddParsedSubObject(@__ctrl22);
            global::ASP.previewgrid_previewgridcontrol_ascx @__ctrl23 = this.@__BuildControlPreviewGridControl();
            @__parser.AddParsedSubObject(@__ctrl23);
            System.Web.UI.LiteralControl @__ctrl24 = this.@__BuildControl__control62();
            @__parser.AddParsedSubObject(@__ctrl24);
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl25 = this.@__BuildControlErrorReport();
            @__parser.AddParsedSubObject(@__ctrl25);
            System.Web.UI.LiteralControl @__ctrl26 = this.@__BuildControl__control63();
            @__parser.AddParsedSubObject(@__ctrl26);
        }

        /// <summary>
        /// Frameworks the initialize.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(global::ASP.redirectwriter_ascx.@__stringResource, 0);
            this.@__BuildControlTree(this);
        }
    }
}
