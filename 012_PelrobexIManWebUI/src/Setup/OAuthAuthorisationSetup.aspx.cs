/*
 * Starts a configurable OAuth connector authorisation. The "InitiateAuthorisation" postback
 * registers a request with the auth proxy under a fresh id and keeps the request id in session. It
 * then sends the connector's settings as authorise parameters and redirects the browser.
 * OAuthAuthorisationResult finishes the flow.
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
    public partial class OAuthAuthorisationSetup : Page
    {
        private const int MAX_ADDITIONAL_FLD_COUNT = 15;
        private const string RESULT_URL = "/Setup/OAuthAuthorisationResult.aspx";
        private const string SCOPE_LIST_SEPARATOR = ",";

        /// <summary>
        /// Reads the session model and its OAuth record. If either is null when this is evaluated,
        /// a NullReferenceException is thrown.
        /// </summary>
        protected string HeaderText => 
            string.Format(IManAdmin.CONNECTOR_AUTH_TITLE_FMT, OAuthAuthorisationModel.Instance.OAuth.OAuthId,
            OAuthAuthorisationModel.Instance.OAuth.Description);

        protected override void OnInit(EventArgs e)
        {
            // On this postback base.OnInit is not called; Response.Redirect then ends the
            // response, so no later page stage runs.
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
            // A new GUID is passed as the API id, so each initialise call gets its own id.
            string apiId = Guid.NewGuid().ToString();

            InitiateRequestResult requestResult = ConnectorAuthRequester.Initialise("Configurable", apiId, ResultPage, null);

            OAuthAuthorisationModel.Instance.RequestId = requestResult.RequestId;

            string viewStateModel = OAuthHelper.ParameteriseOAuth(OAuthAuthorisationModel.Instance.OAuth);

            // Scope is passed empty, and the connector settings go as the parameter string.
            string authoriseUrl = ConnectorAuthRequester.AuthoriseUrl(requestResult.RequestId.ToString(), string.Empty, viewStateModel, ConfigurationServices);
            
            Response.Redirect(authoriseUrl);
        }

        private void RegisterScript()
        {
            ControlHelperFunctions.AddCSS(this.Page, "~/css/IntManWebSite.css");
        }

        /// <summary>
        /// Builds the absolute callback address from three parts: the request's scheme and server,
        /// the application path with its trailing slash removed, and RESULT_URL.
        /// </summary>
        private string ResultPage => Request.Url.GetComponents(UriComponents.SchemeAndServer, UriFormat.Unescaped).TrimEnd('/') 
            + HttpContext.Current.Request.ApplicationPath.TrimEnd('/') + RESULT_URL;
    }
}
