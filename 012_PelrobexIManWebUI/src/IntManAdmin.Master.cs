using Autofac;
using Autofac.Integration.Web;
using Pelrobex.Connectors;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.Models;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Services;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI
{
    public partial class IntManAdmin : MasterPage
    {
        private const string VIEWSTATE_VAR_CURRENTLY_SELECTED_PAGE = "selectedpage";

        public JobDefinitionLoader JobDefinitionLoader { get; set; }

        public event MasterPageEventHandler MasterPageEvent;

        public ConfigurationServices ConfigurationServices { get; set; }

        /// <summary>
        /// Properties such as JobDefinitionLoader and ConfigurationServices are injected from the
        /// request lifetime. This happens in OnInit so they are set before Load.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            ((IContainerProviderAccessor)HttpContext.Current.ApplicationInstance).ContainerProvider.RequestLifetime.InjectProperties(this);

            CheckVersion();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            //To Render child markup, must retrigger the datobiing of header placehodler on master page

            Page.Header.DataBind();
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            RegisterScript();


        }

        protected bool EnableAutoLogout
        {
            get { return true; }
        }

        /// <summary>
        /// Carries out a menu event that a page held back (Cancel) until its own prompt was answered.
        /// </summary>
        public void InvokeEventCallback(MasterPageEventArgs e)
        {
            switch (e?.EventType)
            {
                case MasterPageEventEnum.UserSetupClicked:
                    RedirectUserSetup();
                    break;
                case MasterPageEventEnum.Logout:
                    Session.Abandon();
                    System.Web.Security.FormsAuthentication.SignOut();
                    System.Web.Security.FormsAuthentication.RedirectToLoginPage();
                    break;
            }
        }

        /// <summary>
        /// This master's layout has no tab strip (see its markup), so there is no tab to select.
        /// </summary>
        public void SetSelectedPageIndex(int index)
        {
        }

        private void RedirectUserSetup()
        {
            Response.Redirect("~/UserProfile");

        }

        private void CheckVersion()
        {
        }

        private void SetLicenseLabel(string text, string cssClass)
        {
            LicenseStatusLabel.Text = text;
            LicenseStatusLabel.Visible = true;
            LicenseStatusLabel.CssClass = "license-status " + cssClass;
        }

        private void RegisterScript()
        {
            ControlHelperFunctions.AddCSS(Page, "/css/IntManWebSite.css");
        }
    }
}
