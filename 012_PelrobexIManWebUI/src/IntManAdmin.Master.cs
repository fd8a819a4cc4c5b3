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
