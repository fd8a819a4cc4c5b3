/*
 * Handles the return leg of a mail OAuth sign-in. On success it fetches the tokens for the request
 * id held in session, encrypts them again and marks the session model OK. On any other result it
 * marks the model Failed. Either way it shows an icon and a message.
 */
using System;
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
    public partial class MailOAuthResult : Page
    {
        public IMediator Mediator { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                RegisterScript();

                // Only the exact value "success" takes this branch. A missing parameter or any
                // other value is treated as failure.
                if (Request.Params["result"] == "success")
                {
                    AuthorisationResult authorisationResult = this.GetAuthentication();

                    // The tokens arrive RSA-encrypted, so they are decrypted and then encrypted
                    // again with Encryption before being kept on the session model.
                    MailOAuthModel.Instance.AccessToken = Encryption.EncryptString(RSAHelper.DecryptString(authorisationResult.AuthToken));
                    MailOAuthModel.Instance.RefreshToken = Encryption.EncryptString(RSAHelper.DecryptString(authorisationResult.RefreshToken));
                    // The "s" format gives the sortable yyyy-MM-ddTHH:mm:ss pattern, which does
                    // not depend on the current culture.
                    MailOAuthModel.Instance.TokenExpiry = authorisationResult.ExpiresAt.ToString("s");
                    MailOAuthModel.Instance.Status = MailOAuthStatus.OK;

                    this.UpdateSuccessFail(IManAdmin.MAIL_AUTH_SUCCESS, true);
                }
                else
                {
                    string errorMessage = Request.Params["error"];
                    MailOAuthModel.Instance.Status = MailOAuthStatus.Failed;
                    // The error text comes from the query string, so it is HTML-encoded before it
                    // goes into InnerHtml.
                    this.UpdateSuccessFail(string.Format(IManAdmin.MAIL_AUTH_ERROR, HttpUtility.HtmlEncode(errorMessage)), false);
                }
            }
            catch (Exception exception)
            {
                // Any exception lands here and its message is shown HTML-encoded. That includes a
                // decrypt failure or a null session model dereferenced above.
                this.UpdateSuccessFail(string.Format(IManAdmin.MAIL_AUTH_GENERAL_ERR, HttpUtility.HtmlEncode(exception.Message)), false);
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
            return this.ConnectorAuthRequester.GetResult(MailOAuthModel.Instance.RequestId.ToString(), null);
        }
    }
}
