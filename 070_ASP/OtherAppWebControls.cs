// The user-control classes of the site's other App_Web assemblies, which 070's generated classes create by name
// (`new ASP.savecallback_savecallbackcontrol_ascx()`, ...) and which the tree does not hold: their markup is missing or
// sits in 070 without its compiled class. Each derives from 012's code-behind and builds its control tree in code, as
// the generated classes do: one child control per control field the code-behind (or its designer file) declares
// protected, with the field's name as ID, in declaration order. precompiled/*.compiled maps each virtual path to it.
namespace ASP
{
    using System;
    using System.Reflection;
    using System.Web.UI;

    /// <summary>
    /// Fills a user control's still-empty control fields with new instances and adds each to its
    /// Controls collection, walking the code-behind classes from the most derived toward
    /// UserControl.
    /// </summary>
    static class CodeBehindControlTree
    {
        public static void Build(TemplateControl owner)
        {
            // Starts at the base type because the ASP.* classes below declare no fields of their
            // own. Stops before UserControl, so fields of System.Web's own classes are never
            // touched, and at null if the chain never reaches UserControl. With DeclaredOnly, each
            // field is seen once, at the class that declares it.
            for (Type t = owner.GetType().BaseType; t != typeof(UserControl) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ConstructorInfo ctor = f.FieldType.GetConstructor(Type.EmptyTypes);
                    // A field is kept only if it is protected (IsFamily is false for protected
                    // internal), holds a Control type with a public parameterless constructor, and
                    // is still null. For example, a protected TextBox field becomes a new TextBox,
                    // while a private Label, or a field the base already set, is skipped.
                    if (!f.IsFamily || !typeof(Control).IsAssignableFrom(f.FieldType) || ctor == null || f.GetValue(owner) != null)
                        continue;
                    Control ctl = (Control)ctor.Invoke(null);
                    // The control's ID is the field's name, so FindControl with that name returns
                    // the same object the field holds.
                    ctl.ID = f.Name;
                    // The field is set before the add, so code-behind that reads the field sees
                    // the same instance that sits in the tree.
                    f.SetValue(owner, ctl);
                    // Controls are added in visiting order, so the fields of the most derived
                    // code-behind class come first in Controls.
                    owner.Controls.Add(ctl);
                }
        }
    }

    public class savecallback_savecallbackcontrol_ascx : Pelrobex.IManWebUI.SaveCallBackControl
    {
        /// <summary>
        /// The app-relative path is the base for the ~ and relative URLs that the control and its
        /// children resolve.
        /// </summary>
        public savecallback_savecallbackcontrol_ascx() { AppRelativeVirtualPath = "~/SaveCallBack/SaveCallBackControl.ascx"; }
        /// <summary>
        /// base.FrameworkInitialize runs first; any control field it has already filled is non-null
        /// and so is left alone by Build.
        /// </summary>
        protected override void FrameworkInitialize() { base.FrameworkInitialize(); CodeBehindControlTree.Build(this); }
    }

    public class previewgrid_previewgridcontrol_ascx : Pelrobex.IManWebUI.PreviewGridControl
    {
        public previewgrid_previewgridcontrol_ascx() { AppRelativeVirtualPath = "~/PreviewGrid/PreviewGridControl.ascx"; }
        protected override void FrameworkInitialize() { base.FrameworkInitialize(); CodeBehindControlTree.Build(this); }
    }

    public class passwordctl_passwordfield_ascx : Pelrobex.IManWebUI.PasswordCtl.PasswordField
    {
        public passwordctl_passwordfield_ascx() { AppRelativeVirtualPath = "~/PasswordCtl/PasswordField.ascx"; }
        protected override void FrameworkInitialize() { base.FrameworkInitialize(); CodeBehindControlTree.Build(this); }
    }

    public class databaseconnectionselector_ascx : Pelrobex.IManWebUI.DatabaseConnectionSelector
    {
        public databaseconnectionselector_ascx() { AppRelativeVirtualPath = "~/DatabaseConnectionSelector.ascx"; }
        protected override void FrameworkInitialize() { base.FrameworkInitialize(); CodeBehindControlTree.Build(this); }
    }

    public class dynamicui_dynamicuictlsetup_ascx : Pelrobex.IManWebUI.DynamicUI.DynamicUICtlSetup
    {
        public dynamicui_dynamicuictlsetup_ascx() { AppRelativeVirtualPath = "~/DynamicUI/DynamicUICtlSetup.ascx"; }
        protected override void FrameworkInitialize() { base.FrameworkInitialize(); CodeBehindControlTree.Build(this); }
    }

    public class editablelistbox_ascx : Pelrobex.IManWebUI.EditableListBox
    {
        public editablelistbox_ascx() { AppRelativeVirtualPath = "~/EditableListBox.ascx"; }
        protected override void FrameworkInitialize() { base.FrameworkInitialize(); CodeBehindControlTree.Build(this); }
    }

    public class setup_lookuptablesecurity_ascx : Pelrobex.IManWebUI.Setup.LookupTableSecurity
    {
        public setup_lookuptablesecurity_ascx() { AppRelativeVirtualPath = "~/Setup/LookupTableSecurity.ascx"; }
        protected override void FrameworkInitialize() { base.FrameworkInitialize(); CodeBehindControlTree.Build(this); }
    }

    public class httpauthenticationselector_ascx : Pelrobex.IManWebUI.HttpAuthenticationSelector
    {
        public httpauthenticationselector_ascx() { AppRelativeVirtualPath = "~/HttpAuthenticationSelector.ascx"; }
        protected override void FrameworkInitialize() { base.FrameworkInitialize(); CodeBehindControlTree.Build(this); }
    }

    public class formurlwriterfieldcontrol_ascx : Pelrobex.IManWebUI.FormUrlWriterFieldControl
    {
        public formurlwriterfieldcontrol_ascx() { AppRelativeVirtualPath = "~/FormUrlWriterFieldControl.ascx"; }
        protected override void FrameworkInitialize() { base.FrameworkInitialize(); CodeBehindControlTree.Build(this); }
    }

    public class vbscriptevaluator_vbscriptevaluatorcontrol_ascx : Pelrobex.IManWebUI.VBScriptEvaluatorControl
    {
        public vbscriptevaluator_vbscriptevaluatorcontrol_ascx() { AppRelativeVirtualPath = "~/VBScriptEvaluator/VBScriptEvaluatorControl.ascx"; }
        protected override void FrameworkInitialize() { base.FrameworkInitialize(); CodeBehindControlTree.Build(this); }
    }

    public class writecommittransaction_ascx : Pelrobex.IManWebUI.WriteCommitTransaction
    {
        public writecommittransaction_ascx() { AppRelativeVirtualPath = "~/WriteCommitTransaction.ascx"; }
        protected override void FrameworkInitialize() { base.FrameworkInitialize(); CodeBehindControlTree.Build(this); }
    }

    /// <summary>
    /// Built like the classes above: the path lies under ~/Setup/, and the children come from the
    /// protected control fields of OAuthScriptCtl and its base classes.
    /// </summary>
    public class setup_oauthscriptctl_ascx : Pelrobex.IManWebUI.Setup.OAuthScriptCtl
    {
        public setup_oauthscriptctl_ascx() { AppRelativeVirtualPath = "~/Setup/OAuthScriptCtl.ascx"; }
        protected override void FrameworkInitialize() { base.FrameworkInitialize(); CodeBehindControlTree.Build(this); }
    }
}
