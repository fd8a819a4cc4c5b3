/*
 * Starts a mail OAuth authorisation. A postback whose event argument is "InitiateAuthorisation"
 * registers a request with the auth proxy and saves its id in the session model. It then builds
 * the authorise address from the session's client settings and redirects the browser there. The
 * result page later reads the same request id.
 */
using System;
using System.Web;
using System.Web.UI;
using Pelrobex.Data.Transform.Webservices.OAuth2;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.Services.AuthenticationProxy.Model;

namespace Pelrobex.IManWebUI.Setup
{
    public partial class MailOAuthSetup : Page
    {
        private string RESULT_URL = "/Setup/MailOAuthResult.aspx";

        protected string HeaderText => string.Format(IManAdmin.MAIL_AUTH_TITLE_FMT, MailOAuthModel.Instance.EmailId, MailOAuthModel.Instance.Description);

        protected override void OnInit(EventArgs e)
        {
            // postEventArgumentID is the page's __EVENTARGUMENT field. On this postback
            // base.OnInit is not called; Response.Redirect then ends the response, so no later
            // page stage runs.
            if (this.Page.IsPostBack && Request[postEventArgumentID] == "InitiateAuthorisation")
            {
                this.InitiateAuthorisation();
            }
            else
            {
                base.OnInit(e);
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            this.RegisterScript();

            if (!IsPostBack)
            {
                this.DataBind();
            }
        }

        public ConnectorAuthRequester ConnectorAuthRequester { get; set; }
        public Pelrobex.Utils.Services.ConfigurationServices ConfigurationServices { get; set; }

        private void InitiateAuthorisation()
        {
            InitiateRequestResult requestResult = ConnectorAuthRequester.Initialise("Azure", string.Empty, ResultPage, null);

            // This must be stored before the redirect, because the result page uses this id to
            // fetch the tokens.
            MailOAuthModel.Instance.RequestId = requestResult.RequestId;

            MailOAuthViewstateModel viewStateModel = MailOAuthModel.Instance;

            string authParams = "client_id=" + viewStateModel.ClientId +
                "&client_secret=" + viewStateModel.ClientSecret +
                "&tennant_id=" + viewStateModel.TennantId;

            string authoriseUrl = ConnectorAuthRequester.AuthoriseUrl(requestResult.RequestId.ToString(), viewStateModel.Scope, authParams, ConfigurationServices);

            Response.Redirect(authoriseUrl);
        }

        private void RegisterScript()
        {
            ControlHelperFunctions.AddCSS(this.Page, "~/css/IntManWebSite.css");
        }

        /// <summary>
        /// If ApplicationPath is "/", trimming leaves it empty, giving scheme and server plus
        /// "/Setup/MailOAuthResult.aspx". If it is "/App", the result is scheme and server plus
        /// "/App/Setup/MailOAuthResult.aspx".
        /// </summary>
        private string ResultPage => Request.Url.GetComponents(UriComponents.SchemeAndServer, UriFormat.Unescaped).TrimEnd('/') 
            + HttpContext.Current.Request.ApplicationPath.TrimEnd('/') + RESULT_URL;
    }
}
