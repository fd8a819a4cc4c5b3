/*
 * Builds a file settings form inside a user control: a path text box and a name text box, each
 * with a required-field validator, an encodingmethod_ascx user control, and a panel of checkboxes
 * shown only when ShowWriteControls() is true. FrameworkInitialize calls __BuildControlTree, which
 * creates each child through its own builder method and appends them with literal HTML fragments
 * in render order, so the literals open and close the surrounding div, p and table tags. Controls
 * get their values only at data binding, where each DataBinding handler copies a base-class value
 * (FilePathProperty, FileProperty, GetProperty, GetBooleanProperty, ShowWriteControls) into its
 * control. Each builder that returns a control also passes it to __PageInspector_SetTraceData,
 * which does nothing unless the shared static helper method was found.
 */
using System;
using System.IO;
using System.Globalization;
using Pelrobex.IManWebUI;
using Syncfusion.Windows.Forms.Grid;

namespace ASP
{
    #region FileIOController class

    /// <summary>
    /// User control class whose whole child tree is built in code; the page-specific members it
    /// fills (FilePath, FileName, the validators, EncodingMethod, the checkboxes,
    /// CheckFileControls, WriteOnlyControlPanel) and the values it binds come from the base class
    /// it derives from.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGlobalScope]
    public class fileiocontroller_ascx : Pelrobex.IManWebUI.FileIOController
    {
        /// <summary>
        /// Static, so one flag is shared by every instance in the application domain; it turns true
        /// on the first construction and stays true.
        /// </summary>
        private static bool @__initialized;

        [System.Diagnostics.DebuggerNonUserCode]
        public fileiocontroller_ascx()
        {
            // Sets the app-relative path before anything else, so path-based lookups made by the
            // control (for example resolving relative URLs) work from the first moment of its
            // life.
            this.AppRelativeVirtualPath = "~/FileIOController.ascx";
            // The check-then-set runs only on the first construction; later instances skip the
            // block because the flag is already true.
            if ((global::ASP.fileiocontroller_ascx.@__initialized == false))
            {
                global::ASP.fileiocontroller_ascx.@__initialized = true;
            }
        }

        /// <summary>
        /// Casts the current request's profile to DefaultProfile; if the configured profile is of
        /// another type the cast throws InvalidCastException when this property is read.
        /// </summary>
        protected System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        /// <summary>
        /// Casts the running application object to global_asax; as with Profile, a mismatched type
        /// makes the getter throw InvalidCastException rather than return null.
        /// </summary>
        protected global_asax ApplicationInstance
        {
            get
            {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }


        /// <summary>
        /// Returns the opening literal markup that starts the outer div and the File Path
        /// paragraph; __BuildControlTree adds it first, so it must stay ahead of the FilePath text
        /// box.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl @__BuildControl__control2()
        {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n<div>\r\n    <p>\r\n        <span class=\"inputname\">File Path</span>\r\n        ");
            // The five-slot array is the argument list for the trace helper: slot 0 holds the
            // control, slot 1 is left null, and slots 2 to 4 carry the fixed values set below.
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 234;
            parameters[3] = 76;
            parameters[4] = true;
            // When no trace helper was found this call does nothing, so the returned control is
            // the same with or without tracing.
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// Resolves a static helper method by name from a type loaded by assembly-qualified name;
        /// returns null when the type cannot be loaded or has no public method of that name.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName)
        {
            // throwOnError: false makes Type.GetType return null instead of throwing when the
            // assembly is absent, which is the normal case on servers without the tracing tools.
            Type helpers = Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", throwOnError: false);
            // GetMethod returns null when no public method matches, so the caller sees null for
            // both a missing type and a missing method.
            if ((helpers != null)) return helpers.GetMethod(helperName);
            return null;
        }

        /// <summary>
        /// Forwards the parameter array to the cached helper; a null cache makes this a no-op, so
        /// every builder can call it without its own check.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters)
        {
            // Invoke with a null target calls the helper as a static method; the array is passed
            // as its argument list, so its length must match the helper's parameters.
            if ((__PageInspector_SetTraceDataMethod != null)) __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
        }

        /// <summary>
        /// Creates the FilePath text box, stores it in the base-class member, and hooks its
        /// DataBinding handler so the text is filled from FilePathProperty when the control is
        /// bound.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.TextBox @__BuildControlFilePath()
        {
            System.Web.UI.WebControls.TextBox @__ctrl;
            // When an application-wide object activator is registered, controls are requested from
            // it so that it can supply the instance; otherwise they are constructed directly.
            if ((System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((System.Web.UI.WebControls.TextBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.TextBox))));
            }
            else
            {
                @__ctrl = new System.Web.UI.WebControls.TextBox();
            }
            // Assigning the member before setting properties lets other code reach the text box as
            // soon as it exists; the validator below refers to it by its ID, not through this
            // member.
            this.FilePath = @__ctrl;
            // The stylesheet skin is applied before ID and CssClass are set, so the values
            // assigned next take precedence over anything the skin sets for the same properties.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FilePath";
            @__ctrl.CssClass = "textfield large";
            // The handler runs only when DataBind reaches this text box, directly or through an
            // ancestor; without such a call the box keeps its default or posted text.
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingFilePath);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 310;
            parameters[3] = 102;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// Fills the FilePath text box from the base class's FilePathProperty, formatted with the
        /// current culture.
        /// </summary>
        public void @__DataBindingFilePath(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.TextBox target;
            target = ((System.Web.UI.WebControls.TextBox)(sender));
            System.Web.UI.Control Container;
            Container = ((System.Web.UI.Control)(target.BindingContainer));
            // Overwrites whatever text the box held, so binding after posted values are loaded
            // replaces the user's entry with the stored property.
            target.Text = System.Convert.ToString(this.FilePathProperty, System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Whitespace literal that separates the FilePath text box from its validator in the
        /// rendered markup.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control3()
        {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n        ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 412;
            parameters[3] = 10;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// Creates the validator that requires FilePath to be non-empty; it belongs to the
        /// RequiredReadCtls group, so it is checked only when that group is validated.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.RequiredFieldValidator __BuildControlFilePathFldValidator()
        {
            System.Web.UI.WebControls.RequiredFieldValidator @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((System.Web.UI.WebControls.RequiredFieldValidator)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.RequiredFieldValidator))));
            }
            else
            {
                @__ctrl = new System.Web.UI.WebControls.RequiredFieldValidator();
            }
            this.FilePathFldValidator = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FilePathFldValidator";
            // With ErrorMessage "*" and no separate Text, the validator shows just an asterisk
            // beside the field when the value is missing.
            @__ctrl.ErrorMessage = "*";
            // Dynamic display reserves no space in the layout until the validator actually fails,
            // so the asterisk does not leave a gap when the field is filled.
            @__ctrl.Display = System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            // When validation fails, focus moves to the FilePath text box so the user lands on the
            // empty field.
            @__ctrl.SetFocusOnError = true;
            // Must match the ID given to the text box in __BuildControlFilePath; renaming one
            // without the other makes the validator fail to find its target at run time.
            @__ctrl.ControlToValidate = "FilePath";
            // Both validators share this group name, so a button or Page.Validate call for
            // "RequiredReadCtls" checks path and name together, while validation of other groups
            // ignores them.
            @__ctrl.ValidationGroup = "RequiredReadCtls";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 422;
            parameters[3] = 257;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// Literal that closes the File Path paragraph with its help text and opens the File Name
        /// paragraph; it sits between the path validator and the FileName text box.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control4()
        {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n        <span class=\"formhelp\">The path for where the files are located.</span>\r\n    </p>\r\n    <p>\r\n        <span class=\"inputname\">File Name</span>\r\n        ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 679;
            parameters[3] = 160;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// Creates the FileName text box, stores it in the base-class member, applies the skin
        /// before setting ID and CssClass, and hooks the handler that fills it from FileProperty.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.TextBox __BuildControlFileName()
        {
            System.Web.UI.WebControls.TextBox @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((System.Web.UI.WebControls.TextBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.TextBox))));
            }
            else
            {
                @__ctrl = new System.Web.UI.WebControls.TextBox();
            }
            this.FileName = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FileName";
            @__ctrl.CssClass = "textfield medium";
            // As with FilePath, the text is set only when data binding reaches this control.
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingFileName);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 839;
            parameters[3] = 99;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// Fills the FileName text box from the base class's FileProperty, using current-culture
        /// formatting; FileName reads FileProperty, not a property named after the box.
        /// </summary>
        public void @__DataBindingFileName(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.TextBox target;
            target = ((System.Web.UI.WebControls.TextBox)(sender));
            System.Web.UI.Control Container;
            Container = ((System.Web.UI.Control)(target.BindingContainer));
            target.Text = System.Convert.ToString(this.FileProperty, System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Whitespace literal between the FileName text box and its validator.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control5()
        {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n        ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 938;
            parameters[3] = 10;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// Validator for FileName with the same settings as the FilePath validator: asterisk
        /// message, dynamic display, focus on error and the RequiredReadCtls group.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.RequiredFieldValidator __BuildControlFileNameFldValidator()
        {
            System.Web.UI.WebControls.RequiredFieldValidator @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((System.Web.UI.WebControls.RequiredFieldValidator)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.RequiredFieldValidator))));
            }
            else
            {
                @__ctrl = new System.Web.UI.WebControls.RequiredFieldValidator();
            }
            this.FileNameFldValidator = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FileNameFldValidator";
            @__ctrl.ErrorMessage = "*";
            @__ctrl.Display = System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            @__ctrl.SetFocusOnError = true;
            // Refers to the FileName text box by ID; it must stay equal to the ID set in
            // __BuildControlFileName.
            @__ctrl.ControlToValidate = "FileName";
            @__ctrl.ValidationGroup = "RequiredReadCtls";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 948;
            parameters[3] = 257;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// Closes the File Name paragraph with help text about wildcards; it comes just before the
        /// encodingmethod_ascx control in the tree.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control6()
        {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n        <span class=\"formhelp\">The file name may be either a static value or contain wildcards (\'*\', \'?\').</span>\r\n    </p>\r\n    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1205;
            parameters[3] = 131;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// Creates the nested encodingmethod_ascx user control and hooks the handler that sets its
        /// visibility, mode, encoding and BOM flag at data binding.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private encodingmethod_ascx __BuildControlEncodingMethod()
        {
            encodingmethod_ascx @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((encodingmethod_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(encodingmethod_ascx))));
            }
            else
            {
                @__ctrl = new encodingmethod_ascx();
            }
            this.EncodingMethod = @__ctrl;
            // A nested user control is initialized against the page instead of having a skin
            // applied, so it can run its own initialization before joining this control's tree.
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "EncodingMethod";
            // Unlike the text boxes, this handler sets several properties at once, all from
            // base-class values read at bind time.
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingEncodingMethod);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1336;
            parameters[3] = 279;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }


        /// <summary>
        /// Copies display and encoding settings from the base class into the nested control when it
        /// is bound.
        /// </summary>
        public void @__DataBindingEncodingMethod(object sender, System.EventArgs e)
        {
            encodingmethod_ascx target;
            target = ((encodingmethod_ascx)(sender));
            System.Web.UI.Control Container;
            Container = ((System.Web.UI.Control)(target.BindingContainer));
            // Hides the whole nested control when DisplayEncodingMethod is false; the other
            // assignments still run, so the values are ready if it is shown later.
            target.Visible = this.DisplayEncodingMethod;
            // Uses the same ShowWriteControls() call that sets WriteOnlyControlPanel's visibility,
            // so the two stay opposite: for example true shows the write panel and puts this
            // control in writer mode (IsReader false); false hides the panel and makes it a
            // reader.
            target.IsReader = !this.ShowWriteControls();
            // The encoding is looked up under the "encoding" key and converted to a string with
            // the current culture before being handed to the nested control.
            target.EncodeMethod = System.Convert.ToString(this.GetProperty("encoding"), System.Globalization.CultureInfo.CurrentCulture);
            // The BOM flag comes from the "writebom" key in the same base-class store as the
            // checkbox values.
            target.WriteBOM = this.GetBooleanProperty("writebom");
        }

        /// <summary>
        /// Whitespace literal placed between the encoding control and the write-only panel.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control7()
        {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1615;
            parameters[3] = 6;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// First child of the write-only panel: it opens the fieldtable with its two column
        /// definitions and the row and cell that hold the Evaluate FileName checkbox, so the table
        /// starts and ends inside the panel.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control8()
        {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n        <table id=\"fieldtable\">\r\n            <col class=\"fieldname\" style=\"width: 350px\" />\r\n            <col class=\"field\" />\r\n            <tr>\r\n                <td>\r\n                    <span class=\"inputname\">Evaluate FileName</span>\r\n                </td>\r\n                <td>\r\n                    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1711;
            parameters[3] = 305;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// Creates the Evaluate FileName checkbox; its checked state comes from the "evaluate" key
        /// at data binding.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.CheckBox __BuildControlEvalFileChkBox()
        {
            System.Web.UI.WebControls.CheckBox @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((System.Web.UI.WebControls.CheckBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.CheckBox))));
            }
            else
            {
                @__ctrl = new System.Web.UI.WebControls.CheckBox();
            }
            this.EvalFileChkBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "EvalFileChkBox";
            // Bound values reach the checkbox only when DataBind runs; until then it shows its
            // default or posted state.
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingEvalFileChkBox);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2016;
            parameters[3] = 99;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }


        /// <summary>
        /// Sets the Evaluate FileName checkbox from the "evaluate" key.
        /// </summary>
        public void @__DataBindingEvalFileChkBox(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.CheckBox target;
            target = ((System.Web.UI.WebControls.CheckBox)(sender));
            System.Web.UI.Control Container;
            Container = ((System.Web.UI.Control)(target.BindingContainer));
            // Assigning Checked replaces any posted state, so binding after postback data is
            // loaded resets the box to the stored value.
            target.Checked = this.GetBooleanProperty("evaluate");
        }

        /// <summary>
        /// Closes the Evaluate FileName row, adds its help row, and opens the Overwrite Existing
        /// File row up to the cell that holds the next checkbox.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control9()
        {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                </td>\r\n            </tr>\r\n            <tr>\r\n                <td colspan=\"2\">\r\n                    <span class=\"formhelp\">Select this to generate a script based filename.</span>\r\n                </td>\r\n            </tr>\r\n            <tr>\r\n                <td>\r\n                    <span class=\"inputname\">Overwrite Existing File</span>\r\n                </td>\r\n                <td>\r\n                    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2115;
            parameters[3] = 419;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// Creates the Overwrite Existing File checkbox, stored in the OverwriteChkBox member and
        /// bound to the "overwrite" key.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.CheckBox __BuildControlOverwriteChkBox()
        {
            System.Web.UI.WebControls.CheckBox @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((System.Web.UI.WebControls.CheckBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.CheckBox))));
            }
            else
            {
                @__ctrl = new System.Web.UI.WebControls.CheckBox();
            }
            this.OverwriteChkBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "OverwriteChkBox";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingOverwriteChkBox);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2534;
            parameters[3] = 101;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }


        /// <summary>
        /// Sets the Overwrite Existing File checkbox from the "overwrite" key.
        /// </summary>
        public void @__DataBindingOverwriteChkBox(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.CheckBox target;
            target = ((System.Web.UI.WebControls.CheckBox)(sender));
            System.Web.UI.Control Container;
            Container = ((System.Web.UI.Control)(target.BindingContainer));
            // Like the other checkboxes, this takes the boolean as returned and does no conversion
            // of its own.
            target.Checked = this.GetBooleanProperty("overwrite");
        }

        /// <summary>
        /// Closes the Overwrite row, adds a help row, and opens the Auto-Create Folder row up to
        /// the cell for its checkbox.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control10()
        {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                </td>\r\n            </tr>\r\n            <tr>\r\n                <td colspan=\"2\">\r\n                    <span class=\"formhelp\">Select this to generate a script based filename.</span>\r\n                </td>\r\n            </tr>\r\n            <tr>\r\n                <td>\r\n                    <span class=\"inputname\">Auto-Create Folder</span>\r\n                </td>\r\n                <td>\r\n                    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 2635;
            parameters[3] = 414;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// Creates the Auto-Create Folder checkbox, bound to the "autocreatefolder" key.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.CheckBox __BuildControlCreateFolderChkBox()
        {
            System.Web.UI.WebControls.CheckBox @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((System.Web.UI.WebControls.CheckBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.CheckBox))));
            }
            else
            {
                @__ctrl = new System.Web.UI.WebControls.CheckBox();
            }
            this.CreateFolderChkBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CreateFolderChkBox";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingCreateFolderChkBox);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3049;
            parameters[3] = 158;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }


        /// <summary>
        /// Sets the Auto-Create Folder checkbox from the "autocreatefolder" key.
        /// </summary>
        public void @__DataBindingCreateFolderChkBox(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.CheckBox target;
            target = ((System.Web.UI.WebControls.CheckBox)(sender));
            System.Web.UI.Control Container;
            Container = ((System.Web.UI.Control)(target.BindingContainer));
            target.Checked = this.GetBooleanProperty("autocreatefolder");
        }

        /// <summary>
        /// Closes the Auto-Create Folder row and adds its help row; the following server-side row
        /// is then added right after it in the panel.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control11()
        {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                </td>\r\n            </tr>\r\n            <tr>\r\n                <td colspan=\"2\">\r\n                    <span class=\"formhelp\">Create the destination folder if it does not exist.</span>\r\n                </td>\r\n            </tr>\r\n            ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3207;
            parameters[3] = 253;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// Label text for the first cell of the CheckFileControls row.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control14()
        {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                    <span class=\"inputname\">Check Existing File For Contents</span>\r\n                ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3524;
            parameters[3] = 103;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// Builds the first server-side cell of the CheckFileControls row, holding only the label
        /// literal.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.HtmlControls.HtmlTableCell __BuildControl__control13()
        {
            System.Web.UI.HtmlControls.HtmlTableCell @__ctrl;
            // The "td" tag name makes the cell render as a regular table data cell.
            @__ctrl = new System.Web.UI.HtmlControls.HtmlTableCell("td");
            System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = this.__BuildControl__control14();
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // Adding the literal through the parser interface makes it the cell's child in the
            // same way markup content would be added.
            @__parser.AddParsedSubObject(__ctrl1);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3520;
            parameters[3] = 112;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// Leading whitespace inside the second cell, ahead of the CheckContentsChkBox.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control16()
        {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3654;
            parameters[3] = 22;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// Creates the Check Existing File For Contents checkbox, bound to the "checkcontents" key.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.CheckBox __BuildControlCheckContentsChkBox()
        {
            System.Web.UI.WebControls.CheckBox @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((System.Web.UI.WebControls.CheckBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.CheckBox))));
            }
            else
            {
                @__ctrl = new System.Web.UI.WebControls.CheckBox();
            }
            this.CheckContentsChkBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CheckContentsChkBox";
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingCheckContentsChkBox);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3676;
            parameters[3] = 109;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }


        /// <summary>
        /// Sets the Check Existing File For Contents checkbox from the "checkcontents" key.
        /// </summary>
        public void @__DataBindingCheckContentsChkBox(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.CheckBox target;
            target = ((System.Web.UI.WebControls.CheckBox)(sender));
            System.Web.UI.Control Container;
            Container = ((System.Web.UI.Control)(target.BindingContainer));
            target.Checked = this.GetBooleanProperty("checkcontents");
        }

        /// <summary>
        /// Trailing whitespace inside the second cell, after the checkbox.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control17()
        {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n                ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3785;
            parameters[3] = 18;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// Builds the second cell of the CheckFileControls row from whitespace, the
        /// CheckContentsChkBox, and more whitespace, in that order.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.HtmlControls.HtmlTableCell __BuildControl__control15()
        {
            System.Web.UI.HtmlControls.HtmlTableCell @__ctrl;
            @__ctrl = new System.Web.UI.HtmlControls.HtmlTableCell("td");
            System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = this.__BuildControl__control16();
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl1);
            System.Web.UI.WebControls.CheckBox __ctrl2;
            __ctrl2 = this.__BuildControlCheckContentsChkBox();
            // The checkbox is added between the two whitespace literals; reordering these calls
            // changes the cell's rendered content.
            @__parser.AddParsedSubObject(__ctrl2);
            System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = this.__BuildControl__control17();
            @__parser.AddParsedSubObject(__ctrl3);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3650;
            parameters[3] = 158;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// Fills a row's cell collection with the label cell and then the checkbox cell; the order
        /// of the two Add calls sets their left-to-right order.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control12(System.Web.UI.HtmlControls.HtmlTableCellCollection @__ctrl)
        {
            System.Web.UI.HtmlControls.HtmlTableCell __ctrl1;
            __ctrl1 = this.__BuildControl__control13();
            @__ctrl.Add(__ctrl1);
            System.Web.UI.HtmlControls.HtmlTableCell __ctrl2;
            __ctrl2 = this.__BuildControl__control15();
            @__ctrl.Add(__ctrl2);
        }

        /// <summary>
        /// Creates CheckFileControls as a server-side table row with its own ID and member, so code
        /// can reach or hide this row apart from the rest of the table.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.HtmlControls.HtmlTableRow __BuildControlCheckFileControls()
        {
            System.Web.UI.HtmlControls.HtmlTableRow @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((System.Web.UI.HtmlControls.HtmlTableRow)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.HtmlControls.HtmlTableRow))));
            }
            else
            {
                @__ctrl = new System.Web.UI.HtmlControls.HtmlTableRow();
            }
            // Assigned before the cells are built, so the member refers to the row while its cells
            // are still being added.
            this.CheckFileControls = @__ctrl;
            @__ctrl.ID = "CheckFileControls";
            // Cells go through the row's Cells collection instead of the parser interface, so the
            // row's children are only HtmlTableCell objects.
            this.@__BuildControl__control12(@__ctrl.Cells);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3460;
            parameters[3] = 367;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// Adds the help row for the contents check and closes the fieldtable; it must be the
        /// panel's last child so that the table opened by the first literal is closed inside the
        /// panel.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control18()
        {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n            <tr>\r\n                <td colspan=\"2\">\r\n                    <span class=\"formhelp\">When selected if an existing file is found the contents of the\r\n                        file will be checked against the data being written.<br />\r\n                        If the data is the same the file will not be generated.</span>\r\n                </td>\r\n            </tr>\r\n        </table>\r\n    ");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 3827;
            parameters[3] = 397;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// Creates WriteOnlyControlPanel and fills it with the fieldtable: three checkbox rows, the
        /// CheckFileControls row and the closing literal, in render order, then hooks the handler
        /// that sets its visibility.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Panel __BuildControlWriteOnlyControlPanel()
        {
            System.Web.UI.WebControls.Panel @__ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null))
            {
                @__ctrl = ((System.Web.UI.WebControls.Panel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Panel))));
            }
            else
            {
                @__ctrl = new System.Web.UI.WebControls.Panel();
            }
            this.WriteOnlyControlPanel = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "WriteOnlyControlPanel";
            System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = this.__BuildControl__control8();
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // Children are appended in this exact sequence because the literals hold partial tags:
            // each literal closes the row opened before the preceding checkbox and opens the next,
            // so moving any call breaks the table markup.
            @__parser.AddParsedSubObject(__ctrl1);
            System.Web.UI.WebControls.CheckBox __ctrl2;
            __ctrl2 = this.__BuildControlEvalFileChkBox();
            @__parser.AddParsedSubObject(__ctrl2);
            System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = this.__BuildControl__control9();
            @__parser.AddParsedSubObject(__ctrl3);
            System.Web.UI.WebControls.CheckBox __ctrl4;
            __ctrl4 = this.__BuildControlOverwriteChkBox();
            @__parser.AddParsedSubObject(__ctrl4);
            System.Web.UI.LiteralControl __ctrl5;
            __ctrl5 = this.__BuildControl__control10();
            @__parser.AddParsedSubObject(__ctrl5);
            System.Web.UI.WebControls.CheckBox __ctrl6;
            __ctrl6 = this.__BuildControlCreateFolderChkBox();
            @__parser.AddParsedSubObject(__ctrl6);
            System.Web.UI.LiteralControl __ctrl7;
            __ctrl7 = this.__BuildControl__control11();
            @__parser.AddParsedSubObject(__ctrl7);
            System.Web.UI.HtmlControls.HtmlTableRow __ctrl8;
            __ctrl8 = this.__BuildControlCheckFileControls();
            @__parser.AddParsedSubObject(__ctrl8);
            System.Web.UI.LiteralControl __ctrl9;
            __ctrl9 = this.__BuildControl__control18();
            @__parser.AddParsedSubObject(__ctrl9);
            // The handler is hooked after all children are added; it only sets the panel's
            // visibility and leaves the children alone.
            @__ctrl.DataBinding += new System.EventHandler(this.@__DataBindingWriteOnlyControlPanel);
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1621;
            parameters[3] = 2615;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }


        /// <summary>
        /// Shows or hides the whole write-only panel from ShowWriteControls().
        /// </summary>
        public void @__DataBindingWriteOnlyControlPanel(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.Panel target;
            target = ((System.Web.UI.WebControls.Panel)(sender));
            System.Web.UI.Control Container;
            Container = ((System.Web.UI.Control)(target.BindingContainer));
            // A hidden panel renders none of its children, so all four checkboxes and the
            // CheckFileControls row disappear together, and the table tags stay balanced because
            // both ends live inside the panel.
            target.Visible = this.ShowWriteControls();
        }

        /// <summary>
        /// Final literal that closes the outer div opened by the first literal.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control19()
        {
            System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new System.Web.UI.LiteralControl("\r\n</div>");
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 4236;
            parameters[3] = 8;
            parameters[4] = true;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }

        /// <summary>
        /// Assembles this control's children from the builders in render order: path box and
        /// validator, name box and validator, encoding control, write-only panel, and the closing
        /// literal.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControlTree(fileiocontroller_ascx @__ctrl)
        {
            System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = this.__BuildControl__control2();
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // Each child is appended through the parser interface, so the control's collection
            // ends up in the same order as the calls below.
            @__parser.AddParsedSubObject(__ctrl1);
            System.Web.UI.WebControls.TextBox __ctrl2;
            __ctrl2 = this.__BuildControlFilePath();
            @__parser.AddParsedSubObject(__ctrl2);
            System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = this.__BuildControl__control3();
            @__parser.AddParsedSubObject(__ctrl3);
            System.Web.UI.WebControls.RequiredFieldValidator __ctrl4;
            __ctrl4 = this.__BuildControlFilePathFldValidator();
            @__parser.AddParsedSubObject(__ctrl4);
            System.Web.UI.LiteralControl __ctrl5;
            __ctrl5 = this.__BuildControl__control4();
            @__parser.AddParsedSubObject(__ctrl5);
            System.Web.UI.WebControls.TextBox __ctrl6;
            __ctrl6 = this.__BuildControlFileName();
            @__parser.AddParsedSubObject(__ctrl6);
            System.Web.UI.LiteralControl __ctrl7;
            __ctrl7 = this.__BuildControl__control5();
            @__parser.AddParsedSubObject(__ctrl7);
            System.Web.UI.WebControls.RequiredFieldValidator __ctrl8;
            __ctrl8 = this.__BuildControlFileNameFldValidator();
            @__parser.AddParsedSubObject(__ctrl8);
            System.Web.UI.LiteralControl __ctrl9;
            __ctrl9 = this.__BuildControl__control6();
            @__parser.AddParsedSubObject(__ctrl9);
            encodingmethod_ascx __ctrl10;
            __ctrl10 = this.__BuildControlEncodingMethod();
            @__parser.AddParsedSubObject(__ctrl10);
            System.Web.UI.LiteralControl __ctrl11;
            __ctrl11 = this.__BuildControl__control7();
            @__parser.AddParsedSubObject(__ctrl11);
            System.Web.UI.WebControls.Panel __ctrl12;
            __ctrl12 = this.__BuildControlWriteOnlyControlPanel();
            @__parser.AddParsedSubObject(__ctrl12);
            System.Web.UI.LiteralControl __ctrl13;
            __ctrl13 = this.__BuildControl__control19();
            @__parser.AddParsedSubObject(__ctrl13);
        }

        /// <summary>
        /// Builds the full child tree during framework initialization, so every member above is set
        /// before Init and Load handlers run.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize()
        {
            // The base initialization runs first so its setup is in place before the tree is built
            // on top of it.
            base.FrameworkInitialize();
            // Passes this instance as the root, so every built child becomes a direct or nested
            // child of this control.
            this.__BuildControlTree(this);
        }
        /// <summary>
        /// Loaded once when the class is initialized and shared by every instance; null when the
        /// tracing helper type or its SetTraceData method is not found, which turns each trace call
        /// into a no-op.
        /// </summary>
        private static System.Reflection.MethodInfo @__PageInspector_SetTraceDataMethod = @__PageInspector_LoadHelper("SetTraceData");
    }

    #endregion
}
