/*
 * Builds and renders the FTP task editor user control served at ~/TaskFTP.ascx, on top of the
 * Pelrobex.IManWebUI.TaskFTP base class. FrameworkInitialize points the control at a string
 * resource shared by all instances, then builds a fixed child tree. That tree holds three nested
 * user controls bound to GetTransformDef(), two drop-downs, four text boxes and a check box filled
 * at data-binding time, two UpdatePanels holding button rows, an audit control, a preview grid and
 * an error report control. A custom render method writes inline script and HTML around those
 * children by index, so child order and render order must stay in step. Each control builder, and
 * each literal or ClientID write in the render method, reports to an optional tracing helper found
 * by reflection; this reporting is skipped when the helper cannot be loaded.
 */
#pragma warning disable 1591

namespace ASP {
    
    
    /// <summary>
    ///taskftp_ascx class.
    ///</summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class taskftp_ascx : global::Pelrobex.IManWebUI.TaskFTP {
        
        /// <summary>
        /// Static flag shared by every instance of this type. It guards the one-time read of the
        /// string resource in the constructor, so later instances reuse __stringResource instead of
        /// reading it again.
        /// </summary>
        private static bool __initialized;
        /// <summary>
        /// Static handle to the string resource returned by ReadStringResource. FrameworkInitialize
        /// hands it to SetStringResourcePointer, and WriteUTF8ResourceString in the render method
        /// reads text blocks from it, so it must be set before any instance builds or renders.
        /// </summary>
        private static object __stringResource;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public taskftp_ascx() {
            // Ties this instance to the ~/TaskFTP.ascx virtual path, which the base control uses
            // to resolve relative paths. It is set in the constructor so the path is in place
            // before FrameworkInitialize builds the child tree.
            base.AppRelativeVirtualPath = "~/TaskFTP.ascx";
            // While the flag is false the resource is read and the flag is set. Instances built
            // after that skip the read and use the stored handle.
            if ((global::ASP.taskftp_ascx.__initialized == false)) {
                // The handle must be stored before the flag is set to true. If the order were
                // reversed, an instance that saw the flag could pick up a null handle.
                global::ASP.taskftp_ascx.__stringResource = base.ReadStringResource();
                global::ASP.taskftp_ascx.__initialized = true;
            }
        }
        
        /// <summary>
        ///Profile property.
        ///</summary>
        /// <remarks>
        /// Auto-generated property.
        /// </remarks>
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                // Casts the request's profile to DefaultProfile. If Context.Profile is null this
                // returns null. If the profile is some other type, the cast throws
                // InvalidCastException.
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        ///ApplicationInstance property.
        ///</summary>
        /// <remarks>
        /// Auto-generated property.
        /// </remarks>
        protected global::ASP.global_asax ApplicationInstance {
            get {
                // Casts the running HttpApplication to the global_asax type, which gives typed
                // access to its members. A different application type makes the cast throw
                // InvalidCastException.
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Creates the TransformIdControl child user control and stores it in the inherited field.
        /// It also hooks the control's DataBinding event so that its TransformDefinition is filled
        /// when data binding reaches it. __BuildControlTree calls this first, so the control ends
        /// up at Controls[0].
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.transformidcontrol_ascx __BuildControlTransformIdControl() {
            global::ASP.transformidcontrol_ascx @__ctrl;
            // When a WebObjectActivator is registered, the control instance comes from it, so a
            // dependency-injection container can supply or decorate it. Otherwise the control is
            // created with its public constructor.
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::ASP.transformidcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.transformidcontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.transformidcontrol_ascx();
            }
            // The inherited field is assigned before initialization. This lets the base class code
            // and the data-binding handler reach the same instance that is added to the tree.
            this.TransformIdControl = @__ctrl;
            ((System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            // This fixed ID is the child's segment of its ClientID and the key under which its
            // postback state is stored. Renaming it changes the element ids that script and CSS
            // can see.
            @__ctrl.ID = "TransformIdControl";
            // This handler runs only when DataBind reaches this control. Until then
            // TransformDefinition keeps whatever value the child control starts with.
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingTransformIdControl);
            // The five-slot array is handed as-is to the tracing helper. Slot 0 is the control and
            // slot 1 stays null here. The numbers in slots 2 and 3, and the flag in slot 4, are
            // passed through without being used anywhere else in this class.
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3526;
            parameters[3] = 111;
            parameters[4] = false;
            // If the helper method was not found, this call returns without doing anything.
            // Building the control does not depend on tracing being available.
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// The sender is the TransformIdControl raising its own DataBinding event, so the cast
        /// matches the type that was subscribed. The base class's GetTransformDef() result is
        /// pushed into the child.
        /// </summary>
        public void __DataBindingTransformIdControl(object sender, System.EventArgs e) {
            global::ASP.transformidcontrol_ascx Target = ((global::ASP.transformidcontrol_ascx)(sender));
            System.Web.UI.Control BindingContainer = ((System.Web.UI.Control)(Target.BindingContainer));
            // GetTransformDef() is called again by each of the three transform-related handlers.
            // All three children therefore get whatever that method returns at the moment each one
            // binds.
            Target.TransformDefinition = this.GetTransformDef();
        }
        
        /// <summary>
        /// Looks up a public method by name on the BrowserLink tracing helper type. It returns null
        /// when the type cannot be loaded or has no such method, and the three static MethodInfo
        /// fields store whatever it returns.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            // The first false argument, throwOnError, makes a missing assembly or type return null
            // instead of throwing. The second false argument makes the type name match
            // case-sensitively.
            System.Type helperType = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((helperType != null)) {
                // GetMethod returns null when there is no public method of that name. That null
                // ends up in the static field the same way as a missing type does.
                return helperType.GetMethod(helperName);
            }
            else {
                return null;
            }
        }
        
        /// <summary>
        /// Reports a newly built control to the tracing helper. The null check makes this a no-op
        /// when the helper could not be loaded.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((global::ASP.taskftp_ascx.__PageInspector_SetTraceDataMethod != null)) {
                // The target argument is null because the method is invoked as a static method.
                // The whole parameter array is passed as its argument list.
                global::ASP.taskftp_ascx.__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        /// <summary>
        /// Opens a traced region just before the render method writes a piece of output. Each call
        /// is followed by an EndRenderTracing call with the same writer.
        /// </summary>
        private void __PageInspector_BeginRenderTracing(object[] parameters) {
            if ((global::ASP.taskftp_ascx.__PageInspector_BeginRenderTracingMethod != null)) {
                global::ASP.taskftp_ascx.__PageInspector_BeginRenderTracingMethod.Invoke(null, parameters);
            }
        }
        
        /// <summary>
        /// Closes the region opened by the latest BeginRenderTracing call. Its one-slot array
        /// carries only the writer.
        /// </summary>
        private void __PageInspector_EndRenderTracing(object[] parameters) {
            if ((global::ASP.taskftp_ascx.__PageInspector_EndRenderTracingMethod != null)) {
                global::ASP.taskftp_ascx.__PageInspector_EndRenderTracingMethod.Invoke(null, parameters);
            }
        }
        /// <summary>
        /// Builds DescriptionControl, the second child, which ends up at Controls[1]. It follows
        /// the same create, initialize and hook steps as TransformIdControl, and its binding
        /// handler also receives GetTransformDef().
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.descriptioncontrol_ascx __BuildControlDescriptionControl() {
            global::ASP.descriptioncontrol_ascx @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::ASP.descriptioncontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.descriptioncontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.descriptioncontrol_ascx();
            }
            // The field is set before InitializeAsUserControl. Code that reads DescriptionControl
            // during the child's initialization therefore sees this instance.
            this.DescriptionControl = @__ctrl;
            ((System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            @__ctrl.ID = "DescriptionControl";
            // The DataBinding handler copies GetTransformDef() into this child when data binding
            // runs.
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingDescriptionControl);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3659;
            parameters[3] = 111;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// The sender is cast back to descriptioncontrol_ascx. This cast only holds because the
        /// handler is attached solely to that control in __BuildControlDescriptionControl.
        /// </summary>
        public void __DataBindingDescriptionControl(object sender, System.EventArgs e) {
            global::ASP.descriptioncontrol_ascx Target = ((global::ASP.descriptioncontrol_ascx)(sender));
            System.Web.UI.Control BindingContainer = ((System.Web.UI.Control)(Target.BindingContainer));
            // The value is read at binding time, not at build time. A transform definition changed
            // before DataBind is called is the one this child sees.
            Target.TransformDefinition = this.GetTransformDef();
        }
        /// <summary>
        /// Builds TransformPriorityControl, the third child at Controls[2]. Like the two controls
        /// before it, it takes its TransformDefinition from GetTransformDef() when data binding
        /// runs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.transformpriority_ascx __BuildControlTransformPriorityControl() {
            global::ASP.transformpriority_ascx @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::ASP.transformpriority_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.transformpriority_ascx))));
            }
            else {
                @__ctrl = new global::ASP.transformpriority_ascx();
            }
            // The field is assigned before the control is initialized so the base class can reach
            // it afterwards.
            this.TransformPriorityControl = @__ctrl;
            ((System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            @__ctrl.ID = "TransformPriorityControl";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingTransformPriorityControl);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3792;
            parameters[3] = 123;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Binding handler for TransformPriorityControl. It is the last of three handlers that push
        /// the same transform definition into a nested control.
        /// </summary>
        public void __DataBindingTransformPriorityControl(object sender, System.EventArgs e) {
            global::ASP.transformpriority_ascx Target = ((global::ASP.transformpriority_ascx)(sender));
            System.Web.UI.Control BindingContainer = ((System.Web.UI.Control)(Target.BindingContainer));
            // Without this assignment, the priority control would keep the value it starts with.
            Target.TransformDefinition = this.GetTransformDef();
        }
        /// <summary>
        /// Builds the FTP system drop-down, which ends up at Controls[3]. Its items come from
        /// FTPSystems at data-binding time: the text shown for each item is its Description and the
        /// submitted value is its FTPId.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList __BuildControlFTPSystemDropDown() {
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            this.FTPSystemDropDown = @__ctrl;
            // Applies the page's style sheet theme skin to the drop-down. It runs before the other
            // properties are set, so the explicit settings below take precedence over the skin.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FTPSystemDropDown";
            // Each object in FTPSystems must expose a Description member for the item text.
            // Otherwise binding fails when the list reads the data.
            @__ctrl.DataTextField = "Description";
            // The item value posted back is FTPId. The selected system therefore reaches the
            // server as that id, not as the description text.
            @__ctrl.DataValueField = "FTPId";
            // The DataSource is set in the DataBinding handler, not here. This means FTPSystems is
            // read only when data binding actually runs.
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingFTPSystemDropDown);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4033;
            parameters[3] = 169;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Supplies FTPSystems as the list's data source during the same data-binding pass. The
        /// list then builds its items from it using the Description and FTPId fields.
        /// </summary>
        public void __DataBindingFTPSystemDropDown(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.DropDownList Target = ((System.Web.UI.WebControls.DropDownList)(sender));
            System.Web.UI.Control BindingContainer = ((System.Web.UI.Control)(Target.BindingContainer));
            // If FTPSystems holds no items the drop-down renders with no options. FTPSystem
            // selection then has nothing to post back.
            Target.DataSource = this.FTPSystems;
        }
        /// <summary>
        /// Builds the Action drop-down, which ends up at Controls[4]. Its ClientID is written into
        /// the inline script, and that script re-runs the client-side enableDisableControls
        /// function whenever the selection changes.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList __BuildControlActionDropDown() {
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            this.ActionDropDown = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ActionDropDown";
            // The shown text is each item's Value and the posted value is its Key. So the items
            // from ResourceEnumConverter.GetValues must expose Key and Value members.
            @__ctrl.DataTextField = "Value";
            // The Key is what the client script reads through the select element's value. It is
            // also what reaches the server on postback.
            @__ctrl.DataValueField = "Key";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingActionDropDown);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4349;
            parameters[3] = 206;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// The action list is filled from the eNonDataFTPTask enum through ResourceEnumConverter.
        /// The choices are therefore fixed by that enum type, not by any data on this control.
        /// </summary>
        public void __DataBindingActionDropDown(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.DropDownList Target = ((System.Web.UI.WebControls.DropDownList)(sender));
            System.Web.UI.Control BindingContainer = ((System.Web.UI.Control)(Target.BindingContainer));
            // GetValues is called on every data bind. This rebuilds the item list each time
            // DataBind reaches the drop-down.
            Target.DataSource = Pelrobex.Resources.ResourceEnumConverter.GetValues(typeof(Pelrobex.Resources.eNonDataFTPTask));
        }
        /// <summary>
        /// Builds the local directory text box at Controls[5]. Its text is filled from the task
        /// property named by TASK_FTP_LOCALDIR_OPT, and its ClientID is written into the inline
        /// script.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox __BuildControlLocalDirTextBox() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            this.LocalDirTextBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LocalDirTextBox";
            // Two CSS classes are given, separated by a space, so the text box is styled by both
            // the textfield and large rules.
            @__ctrl.CssClass = "textfield large";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingLocalDirTextBox);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4713;
            parameters[3] = 171;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Copies the stored local directory option into the text box when data binding runs. The
        /// value is read with GetProperty from the base class.
        /// </summary>
        public void __DataBindingLocalDirTextBox(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.TextBox Target = ((System.Web.UI.WebControls.TextBox)(sender));
            System.Web.UI.Control BindingContainer = ((System.Web.UI.Control)(Target.BindingContainer));
            // Convert.ToString with a null object returns an empty string, so a missing property
            // shows as an empty box. The current culture matters only if the stored value is
            // something culture-formatted, such as a number or date.
            Target.Text = System.Convert.ToString(this.GetProperty(Pelrobex.Resources.GlobalResources.TASK_FTP_LOCALDIR_OPT), System.Globalization.CultureInfo.CurrentCulture);
        }
        /// <summary>
        /// Builds the local file text box at Controls[6]. It is set up like the local directory
        /// box, but is bound to TASK_FTP_LOCALFILE_OPT.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox __BuildControlLocalFileTextBox() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            this.LocalFileTextBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LocalFileTextBox";
            @__ctrl.CssClass = "textfield large";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingLocalFileTextBox);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 5038;
            parameters[3] = 173;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Binding handler for the local file box. It reads its value by the TASK_FTP_LOCALFILE_OPT
        /// key.
        /// </summary>
        public void __DataBindingLocalFileTextBox(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.TextBox Target = ((System.Web.UI.WebControls.TextBox)(sender));
            System.Web.UI.Control BindingContainer = ((System.Web.UI.Control)(Target.BindingContainer));
            // A null property becomes an empty string here. Editing and posting back the box does
            // not change the stored property by itself; that happens elsewhere, if at all.
            Target.Text = System.Convert.ToString(this.GetProperty(Pelrobex.Resources.GlobalResources.TASK_FTP_LOCALFILE_OPT), System.Globalization.CultureInfo.CurrentCulture);
        }
        /// <summary>
        /// Builds the remote directory text box at Controls[7]. It is bound to
        /// TASK_FTP_REMOTEDIR_OPT, and its ClientID is placed in the script's remoteDirTbId
        /// variable.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox __BuildControlRemoteDirTextBox() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            this.RemoteDirTextBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "RemoteDirTextBox";
            @__ctrl.CssClass = "textfield large";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingRemoteDirTextBox);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 5371;
            parameters[3] = 173;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills the remote directory box from its task property during data binding.
        /// </summary>
        public void __DataBindingRemoteDirTextBox(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.TextBox Target = ((System.Web.UI.WebControls.TextBox)(sender));
            System.Web.UI.Control BindingContainer = ((System.Web.UI.Control)(Target.BindingContainer));
            // The value is converted with the current culture. This is the same as the other three
            // text boxes, so all four format their values alike.
            Target.Text = System.Convert.ToString(this.GetProperty(Pelrobex.Resources.GlobalResources.TASK_FTP_REMOTEDIR_OPT), System.Globalization.CultureInfo.CurrentCulture);
        }
        /// <summary>
        /// Builds the remote file text box at Controls[8]. It is bound to TASK_FTP_REMOTEFILE_OPT,
        /// and its ClientID goes into the script's remoteFileTbId variable.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox __BuildControlRemoteFileTextBox() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            this.RemoteFileTextBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "RemoteFileTextBox";
            @__ctrl.CssClass = "textfield large";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingRemoteFileTextBox);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 5700;
            parameters[3] = 175;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Fills the remote file box from its task property during data binding.
        /// </summary>
        public void __DataBindingRemoteFileTextBox(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.TextBox Target = ((System.Web.UI.WebControls.TextBox)(sender));
            System.Web.UI.Control BindingContainer = ((System.Web.UI.Control)(Target.BindingContainer));
            // As with the other boxes, a null property shows as an empty text box.
            Target.Text = System.Convert.ToString(this.GetProperty(Pelrobex.Resources.GlobalResources.TASK_FTP_REMOTEFILE_OPT), System.Globalization.CultureInfo.CurrentCulture);
        }
        /// <summary>
        /// Builds the check box at Controls[9]. Its checked state comes from
        /// TASK_FTP_DELETEREMOTE_OPT, and its ClientID goes into the script's delRemoteFileChkBoxId
        /// variable.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.CheckBox __BuildControlDelFromServerChkBox() {
            global::System.Web.UI.WebControls.CheckBox @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.CheckBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.CheckBox();
            }
            this.DelFromServerChkBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "DelFromServerChkBox";
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingDelFromServerChkBox);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 6043;
            parameters[3] = 134;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Sets the check box from the boolean task property when data binding runs.
        /// </summary>
        public void __DataBindingDelFromServerChkBox(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.CheckBox Target = ((System.Web.UI.WebControls.CheckBox)(sender));
            System.Web.UI.Control BindingContainer = ((System.Web.UI.Control)(Target.BindingContainer));
            // GetBooleanProperty supplies a bool directly, so no string conversion is needed,
            // unlike the text boxes.
            Target.Checked = this.GetBooleanProperty(Pelrobex.Resources.GlobalResources.TASK_FTP_DELETEREMOTE_OPT);
        }
        
        /// <summary>
        /// First piece of static markup inside UpdatePanel2's template. It opens the left button
        /// group that holds the Refresh button.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control3() {
            global::System.Web.UI.LiteralControl @__ctrl;
            // The text includes its line breaks and indentation, so the rendered HTML keeps the
            // layout of the ~/TaskFTP.ascx markup.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            <div class=\"leftbuttongrp\">\r\n                                ");
            // TemplateControl is set to this control because the literal lives inside a template
            // container, not directly under the user control.
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 6388;
            parameters[3] = 91;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        /// <summary>
        /// Builds the Refresh button inside UpdatePanel2. A click posts back and runs
        /// RefreshPreview_Click; because the button sits in the panel, the postback can be handled
        /// as a partial update of that panel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlRefreshPreview()
        {
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.RefreshPreview = @__ctrl;
            // Setting TemplateControl to this control lets the button resolve its handler method
            // and relative paths against this user control, even though its parent is the
            // UpdatePanel's template container.
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "RefreshPreview";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Text = "Refresh";
            // The handler is removed and then added again. Delegates with the same target and
            // method compare equal, so RefreshPreview_Click stays attached once even if this
            // builder runs again on the same instance.
            @__ctrl.Click -= new System.EventHandler(this.RefreshPreview_Click);
            @__ctrl.Click += new System.EventHandler(this.RefreshPreview_Click);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 6479;
            parameters[3] = 169;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the left button group and opens the middle-right group that holds the Apply and
        /// Close buttons.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control4() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 6648;
            parameters[3] = 128;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        /// <summary>
        /// Builds the Apply button in UpdatePanel2, which runs SaveChangesButton_Click on click.
        /// Its validation group decides which validators must pass first.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlSaveButtonP1() {
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.SaveButtonP1 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "SaveButtonP1";
            @__ctrl.CssClass = "button save";
            @__ctrl.Text = "Apply";
            // Only validators in the AllControls group are checked when this button is clicked.
            // The Refresh buttons keep the default empty group, so they do not trigger AllControls
            // validators.
            @__ctrl.ValidationGroup = "AllControls";
            // The same remove-then-add pattern keeps SaveChangesButton_Click attached once. The
            // audit tab's Apply button shares this handler.
            @__ctrl.Click -= new System.EventHandler(this.SaveChangesButton_Click);
            @__ctrl.Click += new System.EventHandler(this.SaveChangesButton_Click);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 6776;
            parameters[3] = 184;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Whitespace between the Apply and Close buttons. It only affects the spacing in the
        /// rendered markup.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control5() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 6960;
            parameters[3] = 34;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        /// <summary>
        /// Builds the Close button in UpdatePanel2. It is set up with CSS class, text and ID only;
        /// no server event is attached here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlCloseButtonP1() {
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.CloseButtonP1 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CloseButtonP1";
            @__ctrl.CssClass = "button close";
            @__ctrl.Text = "Close";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 6994;
            parameters[3] = 123;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the middle-right button group, which ends UpdatePanel2's template content.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control6() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </div>\r\n                        ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 7117;
            parameters[3] = 62;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Template body for UpdatePanel2. It is called with the panel's content container and adds
        /// seven children in order: literal, Refresh, literal, Apply, literal, Close, literal.
        /// These render in that order because this container uses default rendering.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control2(System.Web.UI.Control __ctrl) {
            global::System.Web.UI.LiteralControl __ctrl3 = this.__BuildControl__control3();
            // The container is treated as IParserAccessor so children are added the same way the
            // page parser adds them, which appends to the container's Controls collection.
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            // Adding a child right after building it keeps the literal markup and the buttons
            // interleaved in order. Reordering these calls would reorder the rendered HTML.
            __parser.AddParsedSubObject(__ctrl3);
            global::System.Web.UI.WebControls.Button __ctrl4 = this.__BuildControlRefreshPreview();
            __parser.AddParsedSubObject(__ctrl4);
            global::System.Web.UI.LiteralControl __ctrl5 = this.__BuildControl__control4();
            __parser.AddParsedSubObject(__ctrl5);
            global::System.Web.UI.WebControls.Button __ctrl6 = this.__BuildControlSaveButtonP1();
            __parser.AddParsedSubObject(__ctrl6);
            global::System.Web.UI.LiteralControl __ctrl7 = this.__BuildControl__control5();
            __parser.AddParsedSubObject(__ctrl7);
            global::System.Web.UI.WebControls.Button __ctrl8 = this.__BuildControlCloseButtonP1();
            __parser.AddParsedSubObject(__ctrl8);
            global::System.Web.UI.LiteralControl __ctrl9 = this.__BuildControl__control6();
            __parser.AddParsedSubObject(__ctrl9);
        }
        /// <summary>
        /// Builds UpdatePanel2, the main tab's button panel at Controls[10]. It keeps the default
        /// update mode, so it is refreshed on any asynchronous postback.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel __BuildControlUpdatePanel2() {
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.UpdatePanel2 = @__ctrl;
            // The template is stored as a delegate and not built here. The buttons inside are
            // created only when the panel instantiates its template into its content container.
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.__BuildControl__control2));
            @__ctrl.ID = "UpdatePanel2";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 6295;
            parameters[3] = 942;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        /// <summary>
        /// Builds the audit user control at Controls[11]. It is rendered inside the hidden auditTab
        /// div. No properties beyond its ID are set here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.auditcontrol_ascx __BuildControlAuditControl() {
            global::ASP.auditcontrol_ascx @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::ASP.auditcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.auditcontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.auditcontrol_ascx();
            }
            this.AuditControl = @__ctrl;
            ((System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            @__ctrl.ID = "AuditControl";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 7469;
            parameters[3] = 48;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Opens the left button group in the audit tab's panel. This markup is identical to the
        /// main tab's first literal.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control8() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            <div class=\"leftbuttongrp\">\r\n                                ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 7731;
            parameters[3] = 91;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        /// <summary>
        /// Builds the audit tab's Refresh button. It is wired to the same RefreshPreview_Click
        /// handler as the main tab's Refresh button, so both buttons trigger the same server
        /// action.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlAuditRefreshBtn()
        {
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.AuditRefreshBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AuditRefreshBtn";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Text = "Refresh";
            // Remove-then-add keeps a single subscription of RefreshPreview_Click on this button.
            @__ctrl.Click -= new System.EventHandler(this.RefreshPreview_Click);
            @__ctrl.Click += new System.EventHandler(this.RefreshPreview_Click);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 7822;
            parameters[3] = 170;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the audit tab's left button group and opens the middle-right group.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control9() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 7992;
            parameters[3] = 128;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        /// <summary>
        /// Builds the audit tab's Apply button. It shares SaveChangesButton_Click and the
        /// AllControls validation group with the main tab's Apply button.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlAuditSaveBtn()
        {
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.AuditSaveBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AuditSaveBtn";
            @__ctrl.CssClass = "button save";
            @__ctrl.Text = "Apply";
            // With the same validation group as SaveButtonP1, saving from either tab checks the
            // same set of validators.
            @__ctrl.ValidationGroup = "AllControls";
            @__ctrl.Click -= new System.EventHandler(this.SaveChangesButton_Click);
            @__ctrl.Click += new System.EventHandler(this.SaveChangesButton_Click);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 8120;
            parameters[3] = 195;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Whitespace between the audit Apply and Close buttons. It has two line breaks where the
        /// main tab's version has one.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control10() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n\r\n                                ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 8315;
            parameters[3] = 36;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        /// <summary>
        /// Builds the audit tab's Close button. Like CloseButtonP1, it gets only styling, text and
        /// ID here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlAuditCloseBtn() {
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.AuditCloseBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AuditCloseBtn";
            @__ctrl.CssClass = "button close";
            @__ctrl.Text = "Close";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 8351;
            parameters[3] = 134;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Closes the audit tab's button group, which ends AuditUpdatePanel's template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control11() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </div>\r\n                        ");
            @__ctrl.TemplateControl = this;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 8485;
            parameters[3] = 62;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Template body for AuditUpdatePanel. It mirrors __BuildControl__control2 with the audit
        /// buttons, adding seven children in the same alternating literal and button order.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control7(System.Web.UI.Control __ctrl) {
            global::System.Web.UI.LiteralControl __ctrl3 = this.__BuildControl__control8();
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(__ctrl3);
            global::System.Web.UI.WebControls.Button __ctrl4 = this.__BuildControlAuditRefreshBtn();
            __parser.AddParsedSubObject(__ctrl4);
            global::System.Web.UI.LiteralControl __ctrl5 = this.__BuildControl__control9();
            __parser.AddParsedSubObject(__ctrl5);
            global::System.Web.UI.WebControls.Button __ctrl6 = this.__BuildControlAuditSaveBtn();
            __parser.AddParsedSubObject(__ctrl6);
            global::System.Web.UI.LiteralControl __ctrl7 = this.__BuildControl__control10();
            __parser.AddParsedSubObject(__ctrl7);
            global::System.Web.UI.WebControls.Button __ctrl8 = this.__BuildControlAuditCloseBtn();
            __parser.AddParsedSubObject(__ctrl8);
            global::System.Web.UI.LiteralControl __ctrl9 = this.__BuildControl__control11();
            __parser.AddParsedSubObject(__ctrl9);
        }
        /// <summary>
        /// Builds AuditUpdatePanel at Controls[12]. Its template holds the audit tab's Refresh,
        /// Apply and Close buttons.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel __BuildControlAuditUpdatePanel() {
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.AuditUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.__BuildControl__control7));
            @__ctrl.ID = "AuditUpdatePanel";
            // In Conditional mode this panel is refreshed only when a postback comes from one of
            // its own child controls or its Update method is called. Other asynchronous postbacks
            // leave its content as it was.
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 7609;
            parameters[3] = 996;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        /// <summary>
        /// Builds the preview grid user control at Controls[13]. It is rendered inside the content
        /// div that follows the tab area.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.previewgrid_previewgridcontrol_ascx __BuildControlPreviewGridControl() {
            global::ASP.previewgrid_previewgridcontrol_ascx @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::ASP.previewgrid_previewgridcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.previewgrid_previewgridcontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.previewgrid_previewgridcontrol_ascx();
            }
            this.PreviewGridControl = @__ctrl;
            ((System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            @__ctrl.ID = "PreviewGridControl";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 8714;
            parameters[3] = 64;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        /// <summary>
        /// Builds the save callback control at Controls[14], stored in the ErrorReport field. It is
        /// rendered in its own trailing div at the end of the output.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.savecallback_savecallbackcontrol_ascx __BuildControlErrorReport() {
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl;
            if ((global::System.Web.HttpRuntime.WebObjectActivator != null)) {
                @__ctrl = ((global::ASP.savecallback_savecallbackcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.savecallback_savecallbackcontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.savecallback_savecallbackcontrol_ascx();
            }
            this.ErrorReport = @__ctrl;
            ((System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            @__ctrl.ID = "ErrorReport";
            // The fixed ClientObjectID value is handed to the save callback control. Anything that
            // refers to it by "errorReport" depends on this exact string.
            @__ctrl.ClientObjectID = "errorReport";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 8811;
            parameters[3] = 80;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Builds all fifteen direct children in a fixed order and then installs the custom render
        /// method. The render method picks children by position, so the order here sets which child
        /// each Controls[n] index reaches.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(global::ASP.taskftp_ascx __ctrl) {
            global::ASP.transformidcontrol_ascx __ctrl3 = this.__BuildControlTransformIdControl();
            // The parser accessor is this control itself, so every child below is appended
            // directly to this control's Controls collection.
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(__ctrl3);
            global::ASP.descriptioncontrol_ascx __ctrl4 = this.__BuildControlDescriptionControl();
            __parser.AddParsedSubObject(__ctrl4);
            global::ASP.transformpriority_ascx __ctrl5 = this.__BuildControlTransformPriorityControl();
            __parser.AddParsedSubObject(__ctrl5);
            global::System.Web.UI.WebControls.DropDownList __ctrl6 = this.__BuildControlFTPSystemDropDown();
            __parser.AddParsedSubObject(__ctrl6);
            global::System.Web.UI.WebControls.DropDownList __ctrl7 = this.__BuildControlActionDropDown();
            __parser.AddParsedSubObject(__ctrl7);
            global::System.Web.UI.WebControls.TextBox __ctrl8 = this.__BuildControlLocalDirTextBox();
            __parser.AddParsedSubObject(__ctrl8);
            global::System.Web.UI.WebControls.TextBox __ctrl9 = this.__BuildControlLocalFileTextBox();
            __parser.AddParsedSubObject(__ctrl9);
            global::System.Web.UI.WebControls.TextBox __ctrl10 = this.__BuildControlRemoteDirTextBox();
            __parser.AddParsedSubObject(__ctrl10);
            global::System.Web.UI.WebControls.TextBox __ctrl11 = this.__BuildControlRemoteFileTextBox();
            __parser.AddParsedSubObject(__ctrl11);
            global::System.Web.UI.WebControls.CheckBox __ctrl12 = this.__BuildControlDelFromServerChkBox();
            __parser.AddParsedSubObject(__ctrl12);
            // UpdatePanel2 is added as the eleventh child, so it is reached as Controls[10] in the
            // render method.
            global::System.Web.UI.UpdatePanel __ctrl13 = this.__BuildControlUpdatePanel2();
            __parser.AddParsedSubObject(__ctrl13);
            global::ASP.auditcontrol_ascx __ctrl14 = this.__BuildControlAuditControl();
            __parser.AddParsedSubObject(__ctrl14);
            global::System.Web.UI.UpdatePanel __ctrl15 = this.__BuildControlAuditUpdatePanel();
            __parser.AddParsedSubObject(__ctrl15);
            // The preview grid is added as the fourteenth child, so the render method reaches it
            // as Controls[13].
            global::ASP.previewgrid_previewgridcontrol_ascx __ctrl17 = this.__BuildControlPreviewGridControl();
            __parser.AddParsedSubObject(__ctrl17);
            global::ASP.savecallback_savecallbackcontrol_ascx __ctrl18 = this.__BuildControlErrorReport();
            __parser.AddParsedSubObject(__ctrl18);
            // Once a render delegate is set, children are drawn only where __Render__control1
            // calls RenderControl on them. A child added above but never indexed there would not
            // appear in the output.
            __ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__Render__control1));
        }
        
        /// <summary>
        /// Writes this control's output: an inline jQuery script, then HTML labels and wrappers
        /// with each child rendered by index between them. parameterContainer is the control whose
        /// children were built in __BuildControlTree.
        /// </summary>
        private void __Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer) {
            object[] parameters = new object[5];
            parameters[0] = __w;
            parameters[1] = "/TaskFTP.ascx";
            parameters[2] = 936;
            parameters[3] = 94;
            parameters[4] = true;
            // Every literal or ClientID write is wrapped in a Begin/End tracing pair. Slot 1
            // carries "/TaskFTP.ascx"; the numbers in slots 2 and 3 are only passed to the helper.
            __PageInspector_BeginRenderTracing(parameters);
            // The script starts with a document-ready handler. The jQuery selector is left open
            // here so the drop-down's ClientID can be written straight after the '#.
            __w.Write("\r\n\r\n<script type=\"text/javascript\">\r\n    jQuery(window).ready(function () {\r\n        jQuery(\'#");
            object[] parameters1 = new object[1];
            parameters1[0] = __w;
            __PageInspector_EndRenderTracing(parameters1);
            object[] parameters2 = new object[5];
            parameters2[0] = __w;
            parameters2[1] = "/TaskFTP.ascx";
            parameters2[2] = 1030;
            parameters2[3] = 30;
            parameters2[4] = false;
            __PageInspector_BeginRenderTracing(parameters2);
            // ClientID is used because the element id rendered for ActionDropDown can include
            // naming container prefixes. Writing it at render time keeps the selector matching the
            // real element.
            __w.Write(this.ActionDropDown.ClientID);
            object[] parameters3 = new object[1];
            parameters3[0] = __w;
            __PageInspector_EndRenderTracing(parameters3);
            object[] parameters4 = new object[5];
            parameters4[0] = __w;
            parameters4[1] = "/TaskFTP.ascx";
            parameters4[2] = 1060;
            parameters4[3] = 199;
            parameters4[4] = true;
            __PageInspector_BeginRenderTracing(parameters4);
            // Closes the selector and attaches a change handler that calls enableDisableControls.
            // It also calls enableDisableControls once on load, so the initial state follows the
            // selected action before the user changes anything.
            __w.Write("\').change(function (e) {\r\n            enableDisableControls();\r\n        });\r\n        enableDisableControls();\r\n    });\r\n\r\n    function enableDisableControls() {\r\n        var selectedValue = jQuery(\'#");
            object[] parameters5 = new object[1];
            parameters5[0] = __w;
            __PageInspector_EndRenderTracing(parameters5);
            object[] parameters6 = new object[5];
            parameters6[0] = __w;
            parameters6[1] = "/TaskFTP.ascx";
            parameters6[2] = 1259;
            parameters6[3] = 30;
            parameters6[4] = false;
            __PageInspector_BeginRenderTracing(parameters6);
            // Inside enableDisableControls, the selected action is read by the same ClientID. The
            // value it gets is the item Key set through DataValueField.
            __w.Write(this.ActionDropDown.ClientID);
            object[] parameters7 = new object[1];
            parameters7[0] = __w;
            __PageInspector_EndRenderTracing(parameters7);
            object[] parameters8 = new object[5];
            parameters8[0] = __w;
            parameters8[1] = "/TaskFTP.ascx";
            parameters8[2] = 1289;
            parameters8[3] = 829;
            parameters8[4] = true;
            __PageInspector_BeginRenderTracing(parameters8);
            // Writes a block of text from the shared string resource, chosen by the numbers given.
            // The resource pointer set in FrameworkInitialize must be in place before this runs.
            this.WriteUTF8ResourceString(__w, 5883, 829, true);
            object[] parameters9 = new object[1];
            parameters9[0] = __w;
            __PageInspector_EndRenderTracing(parameters9);
            object[] parameters10 = new object[5];
            parameters10[0] = __w;
            parameters10[1] = "/TaskFTP.ascx";
            parameters10[2] = 2118;
            parameters10[3] = 31;
            parameters10[4] = false;
            __PageInspector_BeginRenderTracing(parameters10);
            // The local directory box's ClientID is placed into the script at this point. The text
            // that follows closes it as a quoted string value.
            __w.Write(this.LocalDirTextBox.ClientID);
            object[] parameters11 = new object[1];
            parameters11[0] = __w;
            __PageInspector_EndRenderTracing(parameters11);
            object[] parameters12 = new object[5];
            parameters12[0] = __w;
            parameters12[1] = "/TaskFTP.ascx";
            parameters12[2] = 2149;
            parameters12[3] = 33;
            parameters12[4] = true;
            __PageInspector_BeginRenderTracing(parameters12);
            // Closes the previous quoted value and starts the localFileTbId string, which is
            // filled by the next ClientID write.
            __w.Write("\';\r\n        var localFileTbId = \'");
            object[] parameters13 = new object[1];
            parameters13[0] = __w;
            __PageInspector_EndRenderTracing(parameters13);
            object[] parameters14 = new object[5];
            parameters14[0] = __w;
            parameters14[1] = "/TaskFTP.ascx";
            parameters14[2] = 2182;
            parameters14[3] = 32;
            parameters14[4] = false;
            __PageInspector_BeginRenderTracing(parameters14);
            __w.Write(this.LocalFileTextBox.ClientID);
            object[] parameters15 = new object[1];
            parameters15[0] = __w;
            __PageInspector_EndRenderTracing(parameters15);
            object[] parameters16 = new object[5];
            parameters16[0] = __w;
            parameters16[1] = "/TaskFTP.ascx";
            parameters16[2] = 2214;
            parameters16[3] = 33;
            parameters16[4] = true;
            __PageInspector_BeginRenderTracing(parameters16);
            __w.Write("\';\r\n        var remoteDirTbId = \'");
            object[] parameters17 = new object[1];
            parameters17[0] = __w;
            __PageInspector_EndRenderTracing(parameters17);
            object[] parameters18 = new object[5];
            parameters18[0] = __w;
            parameters18[1] = "/TaskFTP.ascx";
            parameters18[2] = 2247;
            parameters18[3] = 32;
            parameters18[4] = false;
            __PageInspector_BeginRenderTracing(parameters18);
            __w.Write(this.RemoteDirTextBox.ClientID);
            object[] parameters19 = new object[1];
            parameters19[0] = __w;
            __PageInspector_EndRenderTracing(parameters19);
            object[] parameters20 = new object[5];
            parameters20[0] = __w;
            parameters20[1] = "/TaskFTP.ascx";
            parameters20[2] = 2279;
            parameters20[3] = 34;
            parameters20[4] = true;
            __PageInspector_BeginRenderTracing(parameters20);
            __w.Write("\';\r\n        var remoteFileTbId = \'");
            object[] parameters21 = new object[1];
            parameters21[0] = __w;
            __PageInspector_EndRenderTracing(parameters21);
            object[] parameters22 = new object[5];
            parameters22[0] = __w;
            parameters22[1] = "/TaskFTP.ascx";
            parameters22[2] = 2313;
            parameters22[3] = 33;
            parameters22[4] = false;
            __PageInspector_BeginRenderTracing(parameters22);
            __w.Write(this.RemoteFileTextBox.ClientID);
            object[] parameters23 = new object[1];
            parameters23[0] = __w;
            __PageInspector_EndRenderTracing(parameters23);
            object[] parameters24 = new object[5];
            parameters24[0] = __w;
            parameters24[1] = "/TaskFTP.ascx";
            parameters24[2] = 2346;
            parameters24[3] = 41;
            parameters24[4] = true;
            __PageInspector_BeginRenderTracing(parameters24);
            __w.Write("\';\r\n        var delRemoteFileChkBoxId = \'");
            object[] parameters25 = new object[1];
            parameters25[0] = __w;
            __PageInspector_EndRenderTracing(parameters25);
            object[] parameters26 = new object[5];
            parameters26[0] = __w;
            parameters26[1] = "/TaskFTP.ascx";
            parameters26[2] = 2387;
            parameters26[3] = 35;
            parameters26[4] = false;
            __PageInspector_BeginRenderTracing(parameters26);
            // The check box's ClientID ends the run of element-id variables, and the next resource
            // block continues the script directly after it.
            __w.Write(this.DelFromServerChkBox.ClientID);
            object[] parameters27 = new object[1];
            parameters27[0] = __w;
            __PageInspector_EndRenderTracing(parameters27);
            object[] parameters28 = new object[5];
            parameters28[0] = __w;
            parameters28[1] = "/TaskFTP.ascx";
            parameters28[2] = 2422;
            parameters28[3] = 1104;
            parameters28[4] = true;
            __PageInspector_BeginRenderTracing(parameters28);
            // A second resource block holds whatever script and markup lie between the check box
            // id and the first child control.
            this.WriteUTF8ResourceString(__w, 6712, 1104, true);
            object[] parameters29 = new object[1];
            parameters29[0] = __w;
            __PageInspector_EndRenderTracing(parameters29);
            // Controls[0] is TransformIdControl, the first child added in __BuildControlTree.
            parameterContainer.Controls[0].RenderControl(__w);
            object[] parameters30 = new object[5];
            parameters30[0] = __w;
            parameters30[1] = "/TaskFTP.ascx";
            parameters30[2] = 3637;
            parameters30[3] = 22;
            parameters30[4] = true;
            __PageInspector_BeginRenderTracing(parameters30);
            __w.Write("\r\n                    ");
            object[] parameters31 = new object[1];
            parameters31[0] = __w;
            __PageInspector_EndRenderTracing(parameters31);
            // Controls[1] is DescriptionControl, separated from the previous child only by
            // whitespace.
            parameterContainer.Controls[1].RenderControl(__w);
            object[] parameters32 = new object[5];
            parameters32[0] = __w;
            parameters32[1] = "/TaskFTP.ascx";
            parameters32[2] = 3770;
            parameters32[3] = 22;
            parameters32[4] = true;
            __PageInspector_BeginRenderTracing(parameters32);
            __w.Write("\r\n                    ");
            object[] parameters33 = new object[1];
            parameters33[0] = __w;
            __PageInspector_EndRenderTracing(parameters33);
            // Controls[2] is TransformPriorityControl. The markup that follows starts the labelled
            // input rows.
            parameterContainer.Controls[2].RenderControl(__w);
            object[] parameters34 = new object[5];
            parameters34[0] = __w;
            parameters34[1] = "/TaskFTP.ascx";
            parameters34[2] = 3915;
            parameters34[3] = 118;
            parameters34[4] = true;
            __PageInspector_BeginRenderTracing(parameters34);
            // Each input row is a paragraph with an inputname span label followed by the rendered
            // control. This row labels the FTP system list.
            __w.Write("\r\n                    <p>\r\n                        <span class=\"inputname\">FTP System</span>\r\n                        ");
            object[] parameters35 = new object[1];
            parameters35[0] = __w;
            __PageInspector_EndRenderTracing(parameters35);
            // Controls[3] is FTPSystemDropDown, rendered under the "FTP System" label.
            parameterContainer.Controls[3].RenderControl(__w);
            object[] parameters36 = new object[5];
            parameters36[0] = __w;
            parameters36[1] = "/TaskFTP.ascx";
            parameters36[2] = 4202;
            parameters36[3] = 147;
            parameters36[4] = true;
            __PageInspector_BeginRenderTracing(parameters36);
            __w.Write("\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname action\">Action</span>\r\n                        ");
            object[] parameters37 = new object[1];
            parameters37[0] = __w;
            __PageInspector_EndRenderTracing(parameters37);
            // Controls[4] is ActionDropDown, which the inline script watches for changes.
            parameterContainer.Controls[4].RenderControl(__w);
            object[] parameters38 = new object[5];
            parameters38[0] = __w;
            parameters38[1] = "/TaskFTP.ascx";
            parameters38[2] = 4555;
            parameters38[3] = 158;
            parameters38[4] = true;
            __PageInspector_BeginRenderTracing(parameters38);
            __w.Write("\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname localDir\">Local Directory</span>\r\n                        ");
            object[] parameters39 = new object[1];
            parameters39[0] = __w;
            __PageInspector_EndRenderTracing(parameters39);
            // Controls[5] is LocalDirTextBox. Its label span carries the extra localDir class,
            // like the other rows' per-field classes.
            parameterContainer.Controls[5].RenderControl(__w);
            object[] parameters40 = new object[5];
            parameters40[0] = __w;
            parameters40[1] = "/TaskFTP.ascx";
            parameters40[2] = 4884;
            parameters40[3] = 154;
            parameters40[4] = true;
            __PageInspector_BeginRenderTracing(parameters40);
            __w.Write("\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname localFile\">Local File</span>\r\n                        ");
            object[] parameters41 = new object[1];
            parameters41[0] = __w;
            __PageInspector_EndRenderTracing(parameters41);
            // Controls[6] is LocalFileTextBox.
            parameterContainer.Controls[6].RenderControl(__w);
            object[] parameters42 = new object[5];
            parameters42[0] = __w;
            parameters42[1] = "/TaskFTP.ascx";
            parameters42[2] = 5211;
            parameters42[3] = 160;
            parameters42[4] = true;
            __PageInspector_BeginRenderTracing(parameters42);
            __w.Write("\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname remoteDir\">Remote Directory</span>\r\n                        ");
            object[] parameters43 = new object[1];
            parameters43[0] = __w;
            __PageInspector_EndRenderTracing(parameters43);
            // Controls[7] is RemoteDirTextBox.
            parameterContainer.Controls[7].RenderControl(__w);
            object[] parameters44 = new object[5];
            parameters44[0] = __w;
            parameters44[1] = "/TaskFTP.ascx";
            parameters44[2] = 5544;
            parameters44[3] = 156;
            parameters44[4] = true;
            __PageInspector_BeginRenderTracing(parameters44);
            __w.Write("\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname remoteFile\">Remote File</span>\r\n                        ");
            object[] parameters45 = new object[1];
            parameters45[0] = __w;
            __PageInspector_EndRenderTracing(parameters45);
            // Controls[8] is RemoteFileTextBox.
            parameterContainer.Controls[8].RenderControl(__w);
            object[] parameters46 = new object[5];
            parameters46[0] = __w;
            parameters46[1] = "/TaskFTP.ascx";
            parameters46[2] = 5875;
            parameters46[3] = 168;
            parameters46[4] = true;
            __PageInspector_BeginRenderTracing(parameters46);
            __w.Write("\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname deleteFile\">Delete File from Server</span>\r\n                        ");
            object[] parameters47 = new object[1];
            parameters47[0] = __w;
            __PageInspector_EndRenderTracing(parameters47);
            // Controls[9] is DelFromServerChkBox, labelled "Delete File from Server".
            parameterContainer.Controls[9].RenderControl(__w);
            object[] parameters48 = new object[5];
            parameters48[0] = __w;
            parameters48[1] = "/TaskFTP.ascx";
            parameters48[2] = 6177;
            parameters48[3] = 118;
            parameters48[4] = true;
            __PageInspector_BeginRenderTracing(parameters48);
            __w.Write("\r\n                    </p>\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    ");
            object[] parameters49 = new object[1];
            parameters49[0] = __w;
            __PageInspector_EndRenderTracing(parameters49);
            // Controls[10] is UpdatePanel2, placed inside the groupbottombtn div so the main tab's
            // buttons sit below the input area.
            parameterContainer.Controls[10].RenderControl(__w);
            object[] parameters50 = new object[5];
            parameters50[0] = __w;
            parameters50[1] = "/TaskFTP.ascx";
            parameters50[2] = 7237;
            parameters50[3] = 232;
            parameters50[4] = true;
            __PageInspector_BeginRenderTracing(parameters50);
            // Closes the main tab's markup and opens the auditTab div. It starts hidden with
            // display: none.
            __w.Write("\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div id=\"auditTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    ");
            object[] parameters51 = new object[1];
            parameters51[0] = __w;
            __PageInspector_EndRenderTracing(parameters51);
            // Controls[11] is the audit control, rendered inside the audit tab's input area.
            parameterContainer.Controls[11].RenderControl(__w);
            object[] parameters52 = new object[5];
            parameters52[0] = __w;
            parameters52[1] = "/TaskFTP.ascx";
            parameters52[2] = 7517;
            parameters52[3] = 92;
            parameters52[4] = true;
            __PageInspector_BeginRenderTracing(parameters52);
            __w.Write("\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    ");
            object[] parameters53 = new object[1];
            parameters53[0] = __w;
            __PageInspector_EndRenderTracing(parameters53);
            // Controls[12] is AuditUpdatePanel, the audit tab's button row.
            parameterContainer.Controls[12].RenderControl(__w);
            object[] parameters54 = new object[5];
            parameters54[0] = __w;
            parameters54[1] = "/TaskFTP.ascx";
            parameters54[2] = 8605;
            parameters54[3] = 109;
            parameters54[4] = true;
            __PageInspector_BeginRenderTracing(parameters54);
            __w.Write("\r\n                </div>\r\n            </div>\r\n        </div>\r\n    </div>\r\n    <div class=\"content\">\r\n        ");
            object[] parameters55 = new object[1];
            parameters55[0] = __w;
            __PageInspector_EndRenderTracing(parameters55);
            // Controls[13] is the preview grid, rendered inside the content div after the tab
            // area.
            parameterContainer.Controls[13].RenderControl(__w);
            object[] parameters56 = new object[5];
            parameters56[0] = __w;
            parameters56[1] = "/TaskFTP.ascx";
            parameters56[2] = 8778;
            parameters56[3] = 33;
            parameters56[4] = true;
            __PageInspector_BeginRenderTracing(parameters56);
            __w.Write("\r\n    </div>\r\n</div>\r\n<div>\r\n    ");
            object[] parameters57 = new object[1];
            parameters57[0] = __w;
            __PageInspector_EndRenderTracing(parameters57);
            // Controls[14] is the save callback control. It is the last child and is wrapped in
            // its own div.
            parameterContainer.Controls[14].RenderControl(__w);
            object[] parameters58 = new object[5];
            parameters58[0] = __w;
            parameters58[1] = "/TaskFTP.ascx";
            parameters58[2] = 8891;
            parameters58[3] = 10;
            parameters58[4] = true;
            __PageInspector_BeginRenderTracing(parameters58);
            // Final closing markup. If a child were added after ErrorReport in __BuildControlTree,
            // it would also need a RenderControl call here to be drawn.
            __w.Write("\r\n</div>\r\n");
            object[] parameters59 = new object[1];
            parameters59[0] = __w;
            __PageInspector_EndRenderTracing(parameters59);
        }
        
        /// <summary>
        /// Runs when the control is initialized by the framework, before any lifecycle events. It
        /// sets the resource pointer and builds the whole child tree, so all child fields are
        /// populated before the base class code runs its own handlers.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            // The base initialization runs first, so the control's own framework setup is done
            // before children are added.
            base.FrameworkInitialize();
            // The shared resource is attached before the tree is built and long before rendering.
            // WriteUTF8ResourceString reads its text blocks from this pointer.
            base.SetStringResourcePointer(global::ASP.taskftp_ascx.__stringResource, 0);
            // The control itself is passed as the parent, so every child becomes a direct child of
            // this user control.
            this.__BuildControlTree(this);
        }
        
        /// <summary>
        /// Static initializer that resolves the SetTraceData helper once per type. A null result
        /// switches off build-time tracing for every instance.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = global::ASP.taskftp_ascx.__PageInspector_LoadHelper("SetTraceData");
        
        /// <summary>
        /// Resolved the same way. When null, each BeginRenderTracing call in the render method does
        /// nothing.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_BeginRenderTracingMethod = global::ASP.taskftp_ascx.__PageInspector_LoadHelper("BeginRenderTracing");
        
        /// <summary>
        /// Pairs with the BeginRenderTracing method. When null, the closing calls are skipped in
        /// the same way.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_EndRenderTracingMethod = global::ASP.taskftp_ascx.__PageInspector_LoadHelper("EndRenderTracing");
    }
}
#pragma warning restore 1591
