/*
 * Builds the fixed child controls for a user control whose behaviour lives in the
 * CustomReaderOptions base class. During FrameworkInitialize it creates one Panel named
 * ControlsPanel, stores it in the base field of that name so base code can fill it, and adds it as
 * the control's only child.
 */
namespace ASP{
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;

    public class customreaderoptions_ascx : Pelrobex.IManWebUI.CustomReaderOptions{
        public customreaderoptions_ascx() {
            base.AppRelativeVirtualPath = "~/CustomReaderOptions.ascx";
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

        /// <summary>
        /// Uses the application's WebObjectActivator when one is registered, so dependency
        /// injection can supply the control; otherwise it falls back to the parameterless
        /// constructor.
        /// </summary>
        private static T CreateControl<T>() where T : new() {
            IServiceProvider activator = HttpRuntime.WebObjectActivator;
            if (activator != null) {
                return (T)activator.GetService(typeof(T));
            }
            return new T();
        }

        private Panel BuildControlsPanel() {
            Panel panel = CreateControl<Panel>();
            ControlsPanel = panel;
            panel.ApplyStyleSheetSkin(this.Page);
            panel.ID = "ControlsPanel";
            ((IParserAccessor)panel).AddParsedSubObject(new LiteralControl("\r\n\r\n"));
            return panel;
        }

        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            ((IParserAccessor)this).AddParsedSubObject(BuildControlsPanel());
        }
    }
}
