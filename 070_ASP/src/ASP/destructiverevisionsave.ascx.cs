/*
 * Sets up a user control built on DestructiveRevisionSave that holds a single save-callback child.
 * The constructor reads the control's string resource into a static field shared by all instances,
 * and FrameworkInitialize points the base class at that resource before building children. The
 * child is created, stored in the base field DestructiveChangesSaveCallBack, configured as a save
 * dialog, and wired so that its Save and Cancel events go to the base confirm handler. A
 * line-break literal is added after the child.
 */
namespace ASP{
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;

    public class destructiverevisionsave_ascx : Pelrobex.IManWebUI.DestructiveRevisionSave{
        private static bool initialized;
        private static object stringResource;

        public destructiverevisionsave_ascx() {
            base.AppRelativeVirtualPath = "~/DestructiveRevisionSave.ascx";
            // The flag is static, so only the first instance of this type reads the resource;
            // later instances reuse the stored object.
            if (!initialized) {
                stringResource = base.ReadStringResource();
                initialized = true;
            }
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

        private static T CreateControl<T>() where T : new() {
            IServiceProvider activator = HttpRuntime.WebObjectActivator;
            if (activator != null) {
                return (T)activator.GetService(typeof(T));
            }
            return new T();
        }

        private savecallback_savecallbackcontrol_ascx BuildDestructiveChangesSaveCallBack() {
            savecallback_savecallbackcontrol_ascx saveCallBack = CreateControl<savecallback_savecallbackcontrol_ascx>();
            DestructiveChangesSaveCallBack = saveCallBack;
            // Initializes the child as a user control of this page before any of its properties
            // are set.
            saveCallBack.InitializeAsUserControl(this.Page);
            saveCallBack.ID = "DestructiveChangesSaveCallBack";
            saveCallBack.ConfirmationTitle = "Changes Detected";
            saveCallBack.IsSaveDialog = true;
            // Removing the handler before adding it keeps it attached only once if this builder
            // runs again. Save and Cancel both call the same base handler.
            saveCallBack.Save -= new Pelrobex.IManWebUI.SaveEvalDelegate(base.DestructiveChangesSaveCallBack_Confirm);
            saveCallBack.Save += new Pelrobex.IManWebUI.SaveEvalDelegate(base.DestructiveChangesSaveCallBack_Confirm);
            saveCallBack.Cancel -= new Pelrobex.IManWebUI.SaveEvalDelegate(base.DestructiveChangesSaveCallBack_Confirm);
            saveCallBack.Cancel += new Pelrobex.IManWebUI.SaveEvalDelegate(base.DestructiveChangesSaveCallBack_Confirm);
            return saveCallBack;
        }

        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            base.SetStringResourcePointer(stringResource, 0);
            IParserAccessor accessor = this;
            accessor.AddParsedSubObject(BuildDestructiveChangesSaveCallBack());
            accessor.AddParsedSubObject(new LiteralControl("\r\n"));
        }
    }
}
