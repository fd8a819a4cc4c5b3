/*
 * Builds the server-side control tree of a task-script form: a setup tab with three definition
 * sub-controls, a numeric timeout box, a multi-line script box and a button row; an audit tab with
 * its own button row; a preview grid; and an error-report control. FrameworkInitialize calls
 * __BuildControlTree, which calls one builder per piece in markup order and appends each result to
 * this control, so literal HTML fragments open and close the divs that surround the server
 * controls. Each button row sits in a conditional UpdatePanel whose content is built later from a
 * template method. Values reach the inputs only when data binding runs, through handlers that read
 * GetTransformDef, ScriptTimeout and GetScript from the inherited class. Every builder also passes
 * its control to a trace helper that is looked up once by reflection and skipped when it cannot be
 * found.
 */
#pragma warning disable 1591

namespace ASP
{
    
    
    /// <summary>
    ///TaskScript class.
    ///</summary>
    /// <remarks>
    ///Auto-generated class.
    ///</remarks>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class taskscript_ascx : global::Pelrobex.IManWebUI.TaskScript
    {
        
        /// <summary>
        /// Static, so all instances share it. The first constructor run in the AppDomain sets it to
        /// true and nothing resets it, so later constructions find it already set. The guarded
        /// block does nothing else.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// Runs before FrameworkInitialize builds any children, so the control knows its own
        /// virtual path before its tree exists.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public taskscript_ascx()
        {
            // The "~/" prefix roots the path at the application, so app-relative URLs used inside
            // this control resolve against the markup's location rather than against the page that
            // hosts it.
            this.AppRelativeVirtualPath = "~/TaskScript.ascx";
            if ((global::ASP.taskscript_ascx.@__initialized == false))
            {
                global::ASP.taskscript_ascx.@__initialized = true;
            }
        }
        
        /// <summary>
        /// Typed view of the request's profile. The explicit cast throws InvalidCastException if
        /// the configured profile object is not a DefaultProfile, and gives null when
        /// Context.Profile is null.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Typed view of the running application object. The explicit cast throws
        /// InvalidCastException if the application instance is of another type.
        /// </summary>
        protected global::ASP.global_asax ApplicationInstance
        {
            get
            {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Opening HTML of the form. It opens five divs (formlayout, the first content div,
        /// setupTab, contentOuter and inputarea) and closes none of them, so the fragments that
        /// follow must close them in reverse order. setupTab starts with display none, and
        /// tabElement is emitted empty.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control2()
        {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 1 "TaskScript.ascx"
            
#line default
#line hidden

            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n\r\n<div id=\"formlayout\">\r\n    <div class=\"content\">\r\n        <div id=\"tabElement\" style=\"overflow: hidden;\"></div>\r\n        <div id=\"setupTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    ");

#line default
#line hidden

            // Hands the literal to the trace helper with fixed extra arguments. If the helper was
            // not found, the call returns at once and the literal renders the same either way.
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        809, 
                                        287, 
                                        true });
			return @__ctrl;
        }

        /// <summary>
        /// Helper method to load the correct version of TraceHelpers to call.
        /// </summary>
        /// <param name="helperName">Name of helper method to load</param>
        /// <returns>MethodInfo for the helper method</returns>
        private static global::System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName)
        {
            // Look for TraceHelpers among the loaded types
            var traceHelpersType = global::System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            // Type.GetType is called with throwOnError false, so an assembly or type that cannot
            // be found gives null instead of an exception, and this method then returns null.
            // GetMethod also returns null when the type has no public method of that name. In both
            // cases the static field that caches the result stays null, which turns every trace
            // call into a no-op.
            return traceHelpersType == null ? null : traceHelpersType.GetMethod(helperName);
        }
        
        /// <summary>
        /// Call TraceHelper's set trace data method if we have it. Method cached at class level.
        /// </summary>
        /// <param name="parameters">Object array for method to be invoked with</param>
        private void __PageInspector_SetTraceData(object[] parameters)
        {
            // The MethodInfo comes from a static field that is filled once, when the class is
            // first used, so each control's trace call costs no further lookup. A null field means
            // tracing is off for the whole AppDomain.
            if (__PageInspector_SetTraceDataMethod != null)
            {
                // The target is null because the helper is invoked as a static method. The object
                // array becomes the argument list, so its length and element types must match the
                // helper's parameters or Invoke throws. An exception raised inside the helper
                // surfaces wrapped in a TargetInvocationException.
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }

        }

        /// <summary>
        /// Creates the TransformIdControl user control, stores it in the inherited field of the
        /// same name, prepares it against the hosting page, gives it a fixed ID and hooks its
        /// DataBinding event so that TransformDefinition is filled when binding runs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.transformidcontrol_ascx @__BuildControlTransformIdControl()
        {
            // HttpRuntime.WebObjectActivator lets the application supply control instances through
            // a service provider. When none is registered, the control is created with its
            // parameterless constructor instead.
            global::System.IServiceProvider service = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.transformidcontrol_ascx @__ctrl;
            if ((service != null))
            {
                // The provider's result is cast to the exact control type, so a provider that
                // returns an object of another type causes an InvalidCastException at this point.
                @__ctrl = ((global::ASP.transformidcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.transformidcontrol_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.transformidcontrol_ascx();
            }
            // The field is assigned before any configuration, so inherited code that reads
            // TransformIdControl sees this instance from the moment the tree is built.
            this.TransformIdControl = @__ctrl;
            // A user control created in code, rather than loaded from its path, must be
            // initialized against the hosting page before it joins the tree; this call does that.
            @__ctrl.InitializeAsUserControl(this.Page);
            // A fixed ID keeps the control's UniqueID and client ID stable across requests, so
            // posted values and view state map back to the same control on every postback.
            @__ctrl.ID = "TransformIdControl";
            // The handler runs only when DataBind is called on this control, on an ancestor or on
            // the child itself. Until then, TransformDefinition keeps whatever value the child
            // starts with.
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBindingTransformIdControl);

            #line 11 "TaskScript.ascx"
            
#line default
#line hidden
            // Trace call for the sub-control. Its last argument is false, while the literal
            // builders pass true.
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        1096, 
                                        111, 
                                        false });
			return @__ctrl;
        }
        
        /// <summary>
        /// Bound only to TransformIdControl's DataBinding event, which is why the sender can be
        /// cast straight to that type; attaching it to another control would throw
        /// InvalidCastException.
        /// </summary>
        public void @__DataBindingTransformIdControl(object sender, global::System.EventArgs e)
        {
            global::ASP.transformidcontrol_ascx target = ((global::ASP.transformidcontrol_ascx)(sender));
            global::System.Web.UI.Control BindingContainer = ((global::System.Web.UI.Control)(target.BindingContainer));
            
#line 11 "TaskScript.ascx"
            // GetTransformDef is called once for each of the three sub-controls bound this way, so
            // one binding pass calls it three times. If it builds a new object on each call, the
            // three controls receive separate objects.
            target.TransformDefinition = this.GetTransformDef();
            
#line default
#line hidden

        }
        
        /// <summary>
        /// Whitespace between the identifier and description sub-controls. Keeping it as its own
        /// literal preserves the markup's spacing in the rendered HTML.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control3()
        {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 12 "TaskScript.ascx"
            
#line default
#line hidden

            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    ");

#line default
#line hidden

            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        1207, 
                                        22, 
                                        true });
			return @__ctrl;
        }

        /// <summary>
        /// Same pattern as the TransformIdControl builder, for DescriptionControl. It is built as
        /// the second child inside the inputarea div opened by the first literal.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.descriptioncontrol_ascx @__BuildControlDescriptionControl()
        {
            // The activator is checked per control, so the application can supply some control
            // types and leave others to direct construction.
            global::System.IServiceProvider service = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.descriptioncontrol_ascx @__ctrl;
            if ((service != null))
            {
                @__ctrl = ((global::ASP.descriptioncontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.descriptioncontrol_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.descriptioncontrol_ascx();
            }
            // Assigned before configuration, so the inherited DescriptionControl field is usable
            // as soon as the tree exists.
            this.DescriptionControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "DescriptionControl";
            // The description control gets its transform definition through this handler only when
            // data binding runs.
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBindingDescriptionControl);

            #line 13 "TaskScript.ascx"
            
#line default
#line hidden
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        1229, 
                                        111, 
                                        false });
			return @__ctrl;
        }
        
        /// <summary>
        /// The sender is the DescriptionControl instance because this handler is attached only to
        /// that control's DataBinding event.
        /// </summary>
        public void @__DataBindingDescriptionControl(object sender, global::System.EventArgs e)
        {
            global::ASP.descriptioncontrol_ascx target = ((global::ASP.descriptioncontrol_ascx)(sender));
            global::System.Web.UI.Control BindingContainer = ((global::System.Web.UI.Control)(target.BindingContainer));
            
#line 13 "TaskScript.ascx"
            // Same source as the other two sub-controls, but called separately, so this control
            // receives whatever GetTransformDef returns at the moment it is bound.
            target.TransformDefinition = this.GetTransformDef();
            
#line default
#line hidden

        }
        
        /// <summary>
        /// Whitespace literal placed between the description and priority sub-controls.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control4()
        {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 14 "TaskScript.ascx"
            
#line default
#line hidden

            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    ");

#line default
#line hidden

            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        1340, 
                                        22, 
                                        true });
			return @__ctrl;
        }

        /// <summary>
        /// Builds TransformPriorityControl the same way as the two other definition sub-controls,
        /// as the third child in the setup tab's inputarea.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.transformpriority_ascx @__BuildControlTransformPriorityControl()
        {
            global::System.IServiceProvider service = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.transformpriority_ascx @__ctrl;
            if ((service != null))
            {
                @__ctrl = ((global::ASP.transformpriority_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.transformpriority_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.transformpriority_ascx();
            }
            // Sets the inherited field before the control is configured, so inherited code can
            // read it as soon as the tree exists.
            this.TransformPriorityControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "TransformPriorityControl";
            // The priority control's definition is filled only when data binding reaches it.
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBindingTransformPriorityControl);

            #line 15 "TaskScript.ascx"
            
#line default
#line hidden
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        1362, 
                                        123, 
                                        false });
			return @__ctrl;
        }
        
        /// <summary>
        /// Casts the sender to the priority control type, which holds because this handler is
        /// attached only to TransformPriorityControl.
        /// </summary>
        public void @__DataBindingTransformPriorityControl(object sender, global::System.EventArgs e)
        {
            global::ASP.transformpriority_ascx target = ((global::ASP.transformpriority_ascx)(sender));
            global::System.Web.UI.Control BindingContainer = ((global::System.Web.UI.Control)(target.BindingContainer));
            
#line 15 "TaskScript.ascx"
            // A third call to GetTransformDef in the same binding pass.
            target.TransformDefinition = this.GetTransformDef();
            
#line default
#line hidden

        }
        
        /// <summary>
        /// Opens a paragraph with the "Script Timeout" label and leaves it open, so the numeric box
        /// built next renders inside that paragraph until the following literal closes it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control5()
        {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 16 "TaskScript.ascx"
            
#line default
#line hidden

            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    <p>\r\n                        <span class=\"inputname\">Script Timeout</span>\r\n                        ");

#line default
#line hidden

            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        1485, 
                                        122, 
                                        true });
			return @__ctrl;
        }

        /// <summary>
        /// Builds the timeout input as a whole-number box limited to 0 through 9999. It is not a
        /// user control, so there is no page initialization step, and unlike the plain TextBox and
        /// the Buttons no theme skin is applied to it here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Pelrobex.IManWebUI.Controls.NumericTextbox __BuildControlScriptTimeoutNumTextBox()
        {
            global::System.IServiceProvider service = global::System.Web.HttpRuntime.WebObjectActivator;
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl;
            if ((service != null))
            {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.NumericTextbox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.NumericTextbox))));
            }
            else
            {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.NumericTextbox();
            }
            this.ScriptTimeoutNumTextBox = @__ctrl;
            @__ctrl.ID = "ScriptTimeoutNumTextBox";
            @__ctrl.CssClass = "textfield medium";
            // Zero decimal places, so the box takes whole seconds only.
            @__ctrl.Decimals = 0;
            // The Decimal(int[]) constructor reads low, middle and high 32-bit words followed by a
            // sign-and-scale word. All four words being zero gives a minimum of 0.
            @__ctrl.Minimum = new global::System.Decimal(new int[] {
                    0,
                    0,
                    0,
                    ((int)(0))});
            // The low word is 9999 and the sign-and-scale word is 0 (positive, no decimal places),
            // so the maximum is exactly 9999 seconds.
            @__ctrl.Maximum = new global::System.Decimal(new int[] {
                    9999,
                    0,
                    0,
                    0});
            // The timeout shows in the box only after data binding runs; before that the box keeps
            // its own initial value.
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBindingScriptTimeoutNumTextBox);

            #line 19 "TaskScript.ascx"
            
#line default
#line hidden
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        1607, 
                                        192, 
                                        false });
			return @__ctrl;
        }
        
        /// <summary>
        /// Attached only to ScriptTimeoutNumTextBox, so the sender cast holds.
        /// </summary>
        public void @__DataBindingScriptTimeoutNumTextBox(object sender, global::System.EventArgs e)
        {
            global::Pelrobex.IManWebUI.Controls.NumericTextbox target = ((global::Pelrobex.IManWebUI.Controls.NumericTextbox)(sender));
            global::System.Web.UI.Control BindingContainer = ((global::System.Web.UI.Control)(target.BindingContainer));
            
#line 19 "TaskScript.ascx"
            // The explicit cast converts ScriptTimeout to decimal for the box's Value. This
            // assignment does no range check against the Minimum and Maximum set when the box was
            // built.
            target.Value = ((decimal)(this.ScriptTimeout));
            
#line default
#line hidden

        }
        
        /// <summary>
        /// Closes the timeout paragraph with its help text, then opens the next paragraph with the
        /// "Script" label, which stays open around the script box.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control6()
        {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 21 "TaskScript.ascx"
            
#line default
#line hidden

            // The help text states that 0 means the script is monitored and timed out if it hangs.
            // Only this text says so; the box itself still accepts 0 because its minimum is 0.
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        <span class=\"formhelp\">The value in seconds before the script times out. A value of\r\n                                0 means that the execution will be monitored and a timeout will be triggered if\r\n                                the script is it determined to be in a hung state.</span>\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">Script</span>\r\n                        ");

#line default
#line hidden

            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        1799, 
                                        453, 
                                        true });
			return @__ctrl;
        }

        /// <summary>
        /// Builds the script editor as a multi-line text box that fills 95 percent of its
        /// container, and hooks data binding to load the script text.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox @__BuildControlScriptTextBox()
        {
            global::System.IServiceProvider service = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((service != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            this.ScriptTextBox = @__ctrl;
            // The theme skin is applied before the explicit property values, so the CssClass,
            // Width and TextMode set below override anything the skin sets for those properties.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ScriptTextBox";
            // MultiLine makes the box render as a textarea, so line breaks in the script are kept
            // in both directions.
            @__ctrl.TextMode = global::System.Web.UI.WebControls.TextBoxMode.MultiLine;
            // Percentage width, so the editor grows and shrinks with the inputarea div instead of
            // having a fixed pixel size.
            @__ctrl.Width = new global::System.Web.UI.WebControls.Unit(95D, global::System.Web.UI.WebControls.UnitType.Percentage);
            @__ctrl.CssClass = "ScriptBox textfield large";
            @__ctrl.DataBinding += new global::System.EventHandler(this.@__DataBindingScriptTextBox);

            #line 31 "TaskScript.ascx"
            
#line default
#line hidden
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        2252, 
                                        173, 
                                        false });
			return @__ctrl;
        }
        
        /// <summary>
        /// Attached only to ScriptTextBox, so the sender cast holds.
        /// </summary>
        public void @__DataBindingScriptTextBox(object sender, global::System.EventArgs e)
        {
            global::System.Web.UI.WebControls.TextBox target = ((global::System.Web.UI.WebControls.TextBox)(sender));
            global::System.Web.UI.Control BindingContainer = ((global::System.Web.UI.Control)(target.BindingContainer));
            
#line 31 "TaskScript.ascx"
            // Convert.ToString accepts whatever GetScript returns and produces text. The current
            // culture affects the result only when the value is formattable, such as a number or a
            // date.
            target.Text = global::System.Convert.ToString(this.GetScript(), global::System.Globalization.CultureInfo.CurrentCulture);
            
#line default
#line hidden

        }
        
        /// <summary>
        /// Closes the script paragraph and the setup tab's inputarea div, then opens the
        /// groupbottombtn div that will hold the button UpdatePanel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control7()
        {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 33 "TaskScript.ascx"
            
#line default
#line hidden

            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    </p>\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    ");

#line default
#line hidden

            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        2425, 
                                        118, 
                                        true });
			return @__ctrl;
        }

        /// <summary>
        /// First child of the setup tab's button template. It opens the leftbuttongrp div, which
        /// the next literal closes around the Refresh button.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control9()
        {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 36 "TaskScript.ascx"
            
#line default
#line hidden

            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            <div class=\"leftbuttongrp\">\r\n                                ");

#line default
#line hidden

            // Controls created inside the button template are pointed at this user control as
            // their template owner, so they resolve against it rather than against the UpdatePanel
            // that instantiates the template.
            @__ctrl.TemplateControl = (global::System.Web.UI.TemplateControl)(this);
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        2666, 
                                        91, 
                                        true });
			return @__ctrl;
        }

        /// <summary>
        /// Builds the setup tab's Refresh button. It runs inside the UpdatePanel template, so it
        /// executes when the panel instantiates its content, not while the main tree is built.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlRefreshButton()
        {
            global::System.IServiceProvider service = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((service != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.RefreshButton = @__ctrl;
            // With this control as template owner, the Click handler and any relative paths
            // resolve against this user control even though the button is created by the
            // UpdatePanel.
            @__ctrl.TemplateControl = (global::System.Web.UI.TemplateControl)(this);
            // The skin is applied first, so the CssClass, Width and Text set next win over the
            // skin's values for those properties.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "RefreshButton";
            @__ctrl.CssClass = "button refresh";
            // A fixed width of 90 pixels; the audit tab's Refresh button sets none.
            @__ctrl.Width = new global::System.Web.UI.WebControls.Unit(90D, global::System.Web.UI.WebControls.UnitType.Pixel);
            @__ctrl.Text = "Refresh";
            // Removing a delegate that is not subscribed has no effect, so this removal followed
            // by the addition leaves exactly one RefreshButton_Click subscription, even if the
            // same button instance passes through this builder more than once.
            @__ctrl.Click -= new global::System.EventHandler(this.RefreshButton_Click);
            @__ctrl.Click += new global::System.EventHandler(this.RefreshButton_Click);

            #line 38 "TaskScript.ascx"
            
#line default
#line hidden
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        2757, 
                                        178, 
                                        false });
			return @__ctrl;
        }
        
        /// <summary>
        /// Closes leftbuttongrp and opens middlerightgrp, which will hold the Apply and Close
        /// buttons.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control10()
        {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 40 "TaskScript.ascx"
            
#line default
#line hidden

            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                ");

#line default
#line hidden

            @__ctrl.TemplateControl = (global::System.Web.UI.TemplateControl)(this);
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        2935, 
                                        128, 
                                        true });
			return @__ctrl;
        }

        /// <summary>
        /// Builds the setup tab's Apply button, wired to SaveChangesButton_Click and tied to the
        /// "AllControls" validation group.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlSaveChangesButton()
        {
            global::System.IServiceProvider service = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((service != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.SaveChangesButton = @__ctrl;
            @__ctrl.TemplateControl = (global::System.Web.UI.TemplateControl)(this);
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "SaveChangesButton";
            @__ctrl.CssClass = "button save";
            // The visible label is "Apply", not "Save", although the handler and field names refer
            // to saving.
            @__ctrl.Text = "Apply";
            // A click validates only the validators in the "AllControls" group before the Click
            // handler runs, so validators outside that group do not affect Page.IsValid for this
            // postback.
            @__ctrl.ValidationGroup = "AllControls";
            // The remove-then-add pair keeps exactly one SaveChangesButton_Click subscription on
            // this instance.
            @__ctrl.Click -= new global::System.EventHandler(this.SaveChangesButton_Click);
            @__ctrl.Click += new global::System.EventHandler(this.SaveChangesButton_Click);

            #line 44 "TaskScript.ascx"
            
#line default
#line hidden
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        3063, 
                                        200, 
                                        false });
			return @__ctrl;
        }
        
        /// <summary>
        /// Whitespace between the Apply and Close buttons inside middlerightgrp.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control11()
        {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 46 "TaskScript.ascx"
            
#line default
#line hidden

            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");

#line default
#line hidden

            @__ctrl.TemplateControl = (global::System.Web.UI.TemplateControl)(this);
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        3263, 
                                        34, 
                                        true });
			return @__ctrl;
        }

        /// <summary>
        /// Builds the setup tab's Close button. This builder attaches no Click handler and sets no
        /// validation group.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlCloseButton()
        {
            global::System.IServiceProvider service = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((service != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.CloseButton = @__ctrl;
            @__ctrl.TemplateControl = (global::System.Web.UI.TemplateControl)(this);
            // The skin is applied before CssClass and Text, so these explicit values override the
            // skin's values for the same properties.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CloseButton";
            @__ctrl.CssClass = "button close";
            @__ctrl.Text = "Close";

            #line 47 "TaskScript.ascx"
            
#line default
#line hidden
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        3297, 
                                        132, 
                                        false });
			return @__ctrl;
        }
        
        /// <summary>
        /// Closes middlerightgrp, the last div opened inside the button template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control12()
        {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 49 "TaskScript.ascx"
            
#line default
#line hidden

            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </div>\r\n                        ");

#line default
#line hidden

            @__ctrl.TemplateControl = (global::System.Web.UI.TemplateControl)(this);
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        3429, 
                                        62, 
                                        true });
			return @__ctrl;
        }
        
        /// <summary>
        /// Template method for the setup tab's button panel. It receives the panel's content
        /// container and adds seven children in order: leftbuttongrp with Refresh, then
        /// middlerightgrp with Apply and Close. The add order is the render order, and the literals
        /// open and close the two divs around the buttons, so moving a call breaks the nesting.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control8(global::System.Web.UI.Control __ctrl)
        {
            global::System.Web.UI.LiteralControl __ctrl1;
            global::System.Web.UI.WebControls.Button __ctrl2;
            global::System.Web.UI.LiteralControl __ctrl3;
            global::System.Web.UI.WebControls.Button __ctrl4;
            global::System.Web.UI.LiteralControl __ctrl5;
            global::System.Web.UI.WebControls.Button __ctrl6;
            global::System.Web.UI.LiteralControl __ctrl7;
            // AddParsedSubObject is the parser's way of adding a child; for an ordinary container
            // it appends the object to the Controls collection.
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));

            #line 36 "TaskScript.ascx"
            // Each child is built and added before the next is built, so the controls end up in
            // the container in the order listed here.
            __ctrl1 = this.@__BuildControl__control9();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl1);

            #line 38 "TaskScript.ascx"
            __ctrl2 = this.@__BuildControlRefreshButton();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl2);

            #line 40 "TaskScript.ascx"
            __ctrl3 = this.@__BuildControl__control10();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl3);

            #line 44 "TaskScript.ascx"
            __ctrl4 = this.@__BuildControlSaveChangesButton();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl4);

            #line 46 "TaskScript.ascx"
            __ctrl5 = this.@__BuildControl__control11();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl5);

            #line 47 "TaskScript.ascx"
            __ctrl6 = this.@__BuildControlCloseButton();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl6);

            #line 49 "TaskScript.ascx"
            __ctrl7 = this.@__BuildControl__control12();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl7);
        }
        
        /// <summary>
        /// Creates the UpdatePanel that wraps the setup tab's buttons. Because the buttons come
        /// from its template, RefreshButton, SaveChangesButton and CloseButton stay unset until the
        /// panel instantiates that template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlButtonUpdatePanel()
        {
            global::System.IServiceProvider service = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((service != null))
            {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.ButtonUpdatePanel = @__ctrl;
            // CompiledTemplateBuilder wraps __BuildControl__control8 as the panel's
            // ContentTemplate. The panel calls it with its content container when it instantiates
            // the template, and that call is what creates the three buttons.
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control8));
            @__ctrl.ID = "ButtonUpdatePanel";
            // In an asynchronous postback, a Conditional panel re-renders only when one of its own
            // child controls triggers it (children act as triggers by default) or when its Update
            // method is called. Postbacks from elsewhere on the page leave this button row as it
            // is.
            @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;

            #line 34 "TaskScript.ascx"
            
#line default
#line hidden
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        2543, 
                                        1006, 
                                        false });
			return @__ctrl;
        }
        
        /// <summary>
        /// Closes groupbottombtn, contentOuter and setupTab, then opens the audit tab with its own
        /// contentOuter and inputarea divs. Like setupTab, auditTab starts with display none.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control13()
        {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 52 "TaskScript.ascx"
            
#line default
#line hidden

            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div id=\"auditTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    ");

#line default
#line hidden

            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        3549, 
                                        232, 
                                        true });
			return @__ctrl;
        }

        /// <summary>
        /// Builds the audit sub-control as the only server control in the audit tab's inputarea. No
        /// DataBinding handler is attached here, so any data it shows comes from the control itself
        /// or from inherited code.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.auditcontrol_ascx @__BuildControlAuditControl()
        {
            global::System.IServiceProvider service = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.auditcontrol_ascx @__ctrl;
            if ((service != null))
            {
                @__ctrl = ((global::ASP.auditcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.auditcontrol_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.auditcontrol_ascx();
            }
            // Assigned before configuration, so the inherited AuditControl field is available as
            // soon as the tree exists.
            this.AuditControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "AuditControl";

            #line 54 "TaskScript.ascx"
            
#line default
#line hidden
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        3781, 
                                        48, 
                                        false });
			return @__ctrl;
        }
        
        /// <summary>
        /// Closes the audit inputarea div and opens the audit tab's groupbottombtn div for the
        /// second button panel.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control14()
        {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 55 "TaskScript.ascx"
            
#line default
#line hidden

            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    ");

#line default
#line hidden

            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        3829, 
                                        92, 
                                        true });
			return @__ctrl;
        }

        /// <summary>
        /// Opens leftbuttongrp inside the audit button template, the same layout as the setup tab's
        /// button row.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control16()
        {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 59 "TaskScript.ascx"
            
#line default
#line hidden

            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            <div class=\"leftbuttongrp\">\r\n                                ");

#line default
#line hidden

            @__ctrl.TemplateControl = (global::System.Web.UI.TemplateControl)(this);
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        4043, 
                                        91, 
                                        true });
			return @__ctrl;
        }

        /// <summary>
        /// Builds the audit tab's Refresh button. It shares RefreshButton_Click with the setup
        /// tab's button, so that handler runs for both and can tell them apart only through its
        /// sender argument.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlAuditRefreshBtn()
        {
            global::System.IServiceProvider service = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((service != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.AuditRefreshBtn = @__ctrl;
            // Template owner set for the same reason as the setup tab's buttons: the button is
            // created by the audit UpdatePanel's template.
            @__ctrl.TemplateControl = (global::System.Web.UI.TemplateControl)(this);
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AuditRefreshBtn";
            // The same refresh styling as the setup tab's button, but no fixed width, so its size
            // comes from the skin or the stylesheet.
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Text = "Refresh";
            // The remove-then-add pair leaves one RefreshButton_Click subscription on this
            // instance.
            @__ctrl.Click -= new global::System.EventHandler(this.RefreshButton_Click);
            @__ctrl.Click += new global::System.EventHandler(this.RefreshButton_Click);

            #line 61 "TaskScript.ascx"
            
#line default
#line hidden
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        4134, 
                                        169, 
                                        false });
			return @__ctrl;
        }
        
        /// <summary>
        /// Closes leftbuttongrp and opens middlerightgrp for the audit tab's Apply and Close
        /// buttons.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control17()
        {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 63 "TaskScript.ascx"
            
#line default
#line hidden

            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                ");

#line default
#line hidden

            @__ctrl.TemplateControl = (global::System.Web.UI.TemplateControl)(this);
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        4303, 
                                        128, 
                                        true });
			return @__ctrl;
        }

        /// <summary>
        /// Builds the audit tab's Apply button with the same handler and validation group as the
        /// setup tab's Apply button.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlAuditSaveBtn()
        {
            global::System.IServiceProvider service = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((service != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.AuditSaveBtn = @__ctrl;
            @__ctrl.TemplateControl = (global::System.Web.UI.TemplateControl)(this);
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AuditSaveBtn";
            @__ctrl.CssClass = "button save";
            @__ctrl.Text = "Apply";
            // Both Apply buttons validate the "AllControls" group, so a click on either tab checks
            // every validator in that group, including ones on the hidden tab.
            @__ctrl.ValidationGroup = "AllControls";
            // The remove-then-add pair keeps one SaveChangesButton_Click subscription, the same
            // handler as the setup tab's Apply button.
            @__ctrl.Click -= new global::System.EventHandler(this.SaveChangesButton_Click);
            @__ctrl.Click += new global::System.EventHandler(this.SaveChangesButton_Click);

            #line 67 "TaskScript.ascx"
            
#line default
#line hidden
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        4431, 
                                        195, 
                                        false });
			return @__ctrl;
        }
        
        /// <summary>
        /// Whitespace before the audit Close button, with one more line break than its setup-tab
        /// counterpart.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control18()
        {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 69 "TaskScript.ascx"
            
#line default
#line hidden

            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n\r\n                                ");

#line default
#line hidden

            @__ctrl.TemplateControl = (global::System.Web.UI.TemplateControl)(this);
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        4626, 
                                        36, 
                                        true });
			return @__ctrl;
        }

        /// <summary>
        /// Builds the audit tab's Close button. As with the setup tab's Close button, no Click
        /// handler or validation group is set here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlAuditCloseBtn()
        {
            global::System.IServiceProvider service = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((service != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.AuditCloseBtn = @__ctrl;
            // Template owner set because this button is created inside the audit panel's template.
            @__ctrl.TemplateControl = (global::System.Web.UI.TemplateControl)(this);
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AuditCloseBtn";
            @__ctrl.CssClass = "button close";
            @__ctrl.Text = "Close";

            #line 71 "TaskScript.ascx"
            
#line default
#line hidden
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        4662, 
                                        134, 
                                        false });
			return @__ctrl;
        }
        
        /// <summary>
        /// Closes middlerightgrp inside the audit button template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control19()
        {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 73 "TaskScript.ascx"
            
#line default
#line hidden

            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </div>\r\n                        ");

#line default
#line hidden

            @__ctrl.TemplateControl = (global::System.Web.UI.TemplateControl)(this);
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        4796, 
                                        62, 
                                        true });
			return @__ctrl;
        }
        
        /// <summary>
        /// Template method for the audit button panel, with the same seven-child order as the setup
        /// tab's template. It calls the audit builders, so the audit button fields are set only
        /// when the audit UpdatePanel instantiates this template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control15(global::System.Web.UI.Control __ctrl)
        {
            global::System.Web.UI.LiteralControl __ctrl1;
            global::System.Web.UI.WebControls.Button __ctrl2;
            global::System.Web.UI.LiteralControl __ctrl3;
            global::System.Web.UI.WebControls.Button __ctrl4;
            global::System.Web.UI.LiteralControl __ctrl5;
            global::System.Web.UI.WebControls.Button __ctrl6;
            global::System.Web.UI.LiteralControl __ctrl7;
            // The container passed in by the template is used only through IParserAccessor, so any
            // container that supports parsed children works here.
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));

            #line 59 "TaskScript.ascx"
            __ctrl1 = this.@__BuildControl__control16();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl1);

            #line 61 "TaskScript.ascx"
            __ctrl2 = this.@__BuildControlAuditRefreshBtn();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl2);

            #line 63 "TaskScript.ascx"
            __ctrl3 = this.@__BuildControl__control17();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl3);

            #line 67 "TaskScript.ascx"
            __ctrl4 = this.@__BuildControlAuditSaveBtn();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl4);

            #line 69 "TaskScript.ascx"
            __ctrl5 = this.@__BuildControl__control18();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl5);

            #line 71 "TaskScript.ascx"
            __ctrl6 = this.@__BuildControlAuditCloseBtn();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl6);

            #line 73 "TaskScript.ascx"
            __ctrl7 = this.@__BuildControl__control19();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl7);
        }
        
        /// <summary>
        /// Creates the conditional UpdatePanel for the audit tab's buttons, filled from
        /// __BuildControl__control15 when its template is instantiated.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlAuditUpdatePanel()
        {
            global::System.IServiceProvider service = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((service != null))
            {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.AuditUpdatePanel = @__ctrl;
            // Wraps the audit template method, so the audit buttons are created only when this
            // panel instantiates its content.
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(new global::System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control15));
            @__ctrl.ID = "AuditUpdatePanel";
            // Conditional, like the setup tab's button panel, so it refreshes only for its own
            // children or an explicit Update call.
            @__ctrl.UpdateMode = global::System.Web.UI.UpdatePanelUpdateMode.Conditional;

            #line 57 "TaskScript.ascx"
            
#line default
#line hidden
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        3921, 
                                        995, 
                                        false });
			return @__ctrl;
        }
        
        /// <summary>
        /// Closes groupbottombtn, contentOuter, auditTab and the first content div, then opens a
        /// second content div for the preview grid.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control20()
        {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 75 "TaskScript.ascx"
            
#line default
#line hidden

            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n    </div>\r\n    <div class=\"content\">\r\n        ");

#line default
#line hidden

            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        4916, 
                                        109, 
                                        true });
			return @__ctrl;
        }

        /// <summary>
        /// Builds the preview grid user control inside the second content div. No DataBinding hook
        /// is attached, so this control does not fill it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.previewgrid_previewgridcontrol_ascx @__BuildControlPreviewGridControl()
        {
            global::System.IServiceProvider service = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.previewgrid_previewgridcontrol_ascx @__ctrl;
            if ((service != null))
            {
                @__ctrl = ((global::ASP.previewgrid_previewgridcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.previewgrid_previewgridcontrol_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.previewgrid_previewgridcontrol_ascx();
            }
            // Assigned before configuration, so inherited code can reach the grid through
            // PreviewGridControl as soon as the tree exists.
            this.PreviewGridControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "PreviewGridControl";

            #line 77 "TaskScript.ascx"
            
#line default
#line hidden
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        5025, 
                                        64, 
                                        false });
			return @__ctrl;
        }
        
        /// <summary>
        /// Closes the second content div and formlayout, then opens a plain div that holds only the
        /// error-report control.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control21()
        {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 79 "TaskScript.ascx"
            
#line default
#line hidden

            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    </div>\r\n</div>\r\n<div>\r\n    ");

#line default
#line hidden

            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        5089, 
                                        33, 
                                        true });
			return @__ctrl;
        }

        /// <summary>
        /// Builds the error-report user control and stores it in the inherited ErrorReport field.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.savecallback_savecallbackcontrol_ascx @__BuildControlErrorReport()
        {
            global::System.IServiceProvider service = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl;
            if ((service != null))
            {
                @__ctrl = ((global::ASP.savecallback_savecallbackcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.savecallback_savecallbackcontrol_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.savecallback_savecallbackcontrol_ascx();
            }
            this.ErrorReport = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "ErrorReport";
            // ClientObjectID is set to the fixed name "errorReport". It is a property of the
            // control type, distinct from the server ID set just above.
            @__ctrl.ClientObjectID = "errorReport";

            #line 81 "TaskScript.ascx"
            
#line default
#line hidden
            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        5122, 
                                        80, 
                                        false });
			return @__ctrl;
        }
        
        /// <summary>
        /// Closes the plain div around the error report, ending the control's markup with no divs
        /// left open.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control22()
        {
            global::System.Web.UI.LiteralControl @__ctrl;

            #line 85 "TaskScript.ascx"
            
#line default
#line hidden

            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n</div>\r\n");

#line default
#line hidden

            this.__PageInspector_SetTraceData(
                new object[] { @__ctrl, 
                                        null, 
                                        5202, 
                                        10, 
                                        true });
			return @__ctrl;
        }
        
        /// <summary>
        /// Receives this same instance and appends twenty-one children in markup order. The
        /// literals carry the opening and closing tags: for example, the first literal opens five
        /// divs, the literal after the script box closes inputarea, and the literals after each
        /// UpdatePanel close the rest. The add order therefore fixes both the render order and the
        /// HTML nesting.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.taskscript_ascx @__ctrl)
        {
            global::System.Web.UI.LiteralControl __ctrl1;
            global::ASP.transformidcontrol_ascx __ctrl2;
            global::System.Web.UI.LiteralControl __ctrl3;
            global::ASP.descriptioncontrol_ascx __ctrl4;
            global::System.Web.UI.LiteralControl __ctrl5;
            global::ASP.transformpriority_ascx __ctrl6;
            global::System.Web.UI.LiteralControl __ctrl7;
            global::Pelrobex.IManWebUI.Controls.NumericTextbox __ctrl9;
            global::System.Web.UI.LiteralControl __ctrl10;
            global::System.Web.UI.WebControls.TextBox __ctrl11;
            global::System.Web.UI.LiteralControl __ctrl12;
            global::System.Web.UI.UpdatePanel __ctrl13;
            global::System.Web.UI.LiteralControl __ctrl14;
            global::ASP.auditcontrol_ascx __ctrl15;
            global::System.Web.UI.LiteralControl __ctrl16;
            global::System.Web.UI.UpdatePanel __ctrl17;
            global::System.Web.UI.LiteralControl __ctrl18;
            global::ASP.previewgrid_previewgridcontrol_ascx __ctrl19;
            global::System.Web.UI.LiteralControl __ctrl20;
            global::ASP.savecallback_savecallbackcontrol_ascx __ctrl21;
            global::System.Web.UI.LiteralControl __ctrl22;
            // The control is accessed through IParserAccessor so that children go in the same way
            // markup parsing would add them, appended to Controls one by one.
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(@__ctrl));

            #line 5 "TaskScript.ascx"
            // Builds and adds the opening literal first; every later fragment assumes the divs it
            // opens are already there.
            __ctrl1 = this.@__BuildControl__control2();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl1);

            #line 11 "TaskScript.ascx"
            // The three definition sub-controls are added before any data binding can run, so
            // their DataBinding handlers are attached by the time DataBind reaches them.
            __ctrl2 = this.@__BuildControlTransformIdControl();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl2);

            #line 12 "TaskScript.ascx"
            __ctrl3 = this.@__BuildControl__control3();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl3);

            #line 13 "TaskScript.ascx"
            __ctrl4 = this.@__BuildControlDescriptionControl();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl4);

            #line 14 "TaskScript.ascx"
            __ctrl5 = this.@__BuildControl__control4();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl5);

            #line 15 "TaskScript.ascx"
            __ctrl6 = this.@__BuildControlTransformPriorityControl();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl6);

            #line 16 "TaskScript.ascx"
            __ctrl7 = this.@__BuildControl__control5();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl7);

            #line 19 "TaskScript.ascx"
            // The timeout box sits between the literal that opens its paragraph and the one that
            // closes it, so it renders inside that paragraph.
            __ctrl9 = this.@__BuildControlScriptTimeoutNumTextBox();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl9);

            #line 21 "TaskScript.ascx"
            __ctrl10 = this.@__BuildControl__control6();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl10);

            #line 31 "TaskScript.ascx"
            __ctrl11 = this.@__BuildControlScriptTextBox();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl11);

            #line 33 "TaskScript.ascx"
            __ctrl12 = this.@__BuildControl__control7();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl12);

            #line 34 "TaskScript.ascx"
            // The setup button panel goes between the literal that opens groupbottombtn and the
            // one that closes it. Its buttons do not exist yet at this point, because they come
            // from its template.
            __ctrl13 = this.@__BuildControlButtonUpdatePanel();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl13);

            #line 52 "TaskScript.ascx"
            __ctrl14 = this.@__BuildControl__control13();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl14);

            #line 54 "TaskScript.ascx"
            // The audit control sits alone inside the audit tab's inputarea div.
            __ctrl15 = this.@__BuildControlAuditControl();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl15);

            #line 55 "TaskScript.ascx"
            __ctrl16 = this.@__BuildControl__control14();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl16);

            #line 57 "TaskScript.ascx"
            // The audit button panel is added here, but its buttons are created only when the
            // panel instantiates its template.
            __ctrl17 = this.@__BuildControlAuditUpdatePanel();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl17);

            #line 75 "TaskScript.ascx"
            __ctrl18 = this.@__BuildControl__control20();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl18);

            #line 77 "TaskScript.ascx"
            // The preview grid goes into the second content div, outside both tabs.
            __ctrl19 = this.@__BuildControlPreviewGridControl();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl19);

            #line 79 "TaskScript.ascx"
            __ctrl20 = this.@__BuildControl__control21();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl20);

            #line 81 "TaskScript.ascx"
            // The error report is added last but one, inside its own div and after the formlayout
            // div has closed.
            __ctrl21 = this.@__BuildControlErrorReport();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl21);

            #line 85 "TaskScript.ascx"
            __ctrl22 = this.@__BuildControl__control22();

#line default
#line hidden
            __parser.AddParsedSubObject(__ctrl22);
        }
        
        /// <summary>
        /// Called by ASP.NET early in the control's setup, before Init. This is where the whole
        /// child tree comes into being, so every child exists before any lifecycle event runs on
        /// it. A second call would add a duplicate set of children.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize()
        {
            // The base class runs first, so anything it prepares is in place before children are
            // added.
            base.FrameworkInitialize();
            // This control is passed as the root, so each built child becomes a direct child of
            // this control.
            this.@__BuildControlTree(this);
        }

        /// <summary>
        /// Cached MethodInfo of the trace data helper, cached at class level.
        /// </summary>
        private static global::System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
    }
}

#pragma warning restore 1591
