/*
 * Completes a configurable OAuth connector authorisation. On success it decrypts the returned
 * authorisation code and exchanges it through the auth proxy, together with the connector settings
 * from session. It then stores the tokens, encrypted again, on the session's OAuth record and
 * saves that record through the mediator. Failures and exceptions show an HTML-encoded message
 * with a warning icon.
 */
using System;
using System.Threading.Tasks;
using System.Web;
using System.Web.UI;
using MediatR;
using Pelrobex.Data.Transform.Webservices.OAuth2;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.Services.AuthenticationProxy.Model;
using Pelrobex.Utils;
using Pelrobex.Utils.Cryptography;

namespace Pelrobex.IManWebUI.Setup
{
    public partial class OAuthAuthorisationResult : Page
    {
        public IMediator Mediator { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                RegisterScript();

                if (Request.Params["result"] == "success")
                {
                    // A missing authCode becomes an empty string before decryption.
                    string encUserAuth = Request.Params["authCode"] ?? string.Empty;

                    string userAuth = "authCode=" + HttpUtility.UrlEncode(RSAHelper.DecryptString(encUserAuth));

                    // The exchange parameters are the session connector's settings in query form,
                    // with the URL-encoded code appended as "authCode".
                    string oauthParams = OAuthHelper.ParameteriseOAuth(OAuthAuthorisationModel.Instance.OAuth)
                                         + "&" + userAuth;

                    // The request id is the one the setup page saved in session before it
                    // redirected.
                    AuthorisationResult authorisationResult = ConnectorAuthRequester.OAuthExchange(OAuthAuthorisationModel.Instance.RequestId.ToString(), oauthParams, null);

                    var oAuthDto = OAuthAuthorisationModel.Instance.OAuth;

                    oAuthDto.PersistentToken = Encryption.EncryptString(RSAHelper.DecryptString(authorisationResult.AuthToken));
                    oAuthDto.RefreshToken = Encryption.EncryptString(RSAHelper.DecryptString(authorisationResult.RefreshToken));
                    // ToString without a format uses the current culture's general date pattern.
                    oAuthDto.TokenExpiry = authorisationResult.ExpiresAt.ToString();
                    oAuthDto.ProxiedRequestId = OAuthAuthorisationModel.Instance.RequestId.ToString();

                    // Mediator.Send is asynchronous. Running it on the thread pool and blocking
                    // for the result keeps the synchronous Page_Load from going on before the save
                    // completes. A save failure falls into the catch below.
                    Task.Run(() => Mediator.Send(new Data.Repository.OAuth.AddUpdateCommand(oAuthDto))).GetAwaiter().GetResult();

                    this.UpdateSuccessFail(IManAdmin.CONNECTOR_AUTH_SUCCESS, true);
                }
                else
                {
                    string errorMessage = Request.Params["error"];
                    this.UpdateSuccessFail(string.Format(IManAdmin.CONNECTOR_AUTH_ERROR, HttpUtility.HtmlEncode(errorMessage)), false);
                }
            }
            catch (Exception exception)
            {
                this.UpdateSuccessFail(string.Format(IManAdmin.CONNECTOR_AUTH_GENERAL_ERR, HttpUtility.HtmlEncode(exception.Message)), false);
            }
        }

        public ConnectorAuthRequester ConnectorAuthRequester { get; set; }

        private void UpdateSuccessFail(string message, bool isSuccess)
        {
            string resultImage = isSuccess ? "success" : "exclamation-mark";

            ResultImage.ImageUrl = "~/images/" + resultImage + ".svg";
            ResultT.InnerHtml = message;
        }

        private void RegisterScript()
        {
            ControlHelperFunctions.AddCSS(this.Page, "~/css/IntManWebSite.css");
        }

        private AuthorisationResult GetAuthentication()
        {
            return this.ConnectorAuthRequester.GetResult(ConnectorAuthorisationModel.Instance.RequestId.ToString(), null);
        }
    }
}
