/*
 * Completes a connector authorisation after the external consent step redirects back here. On a
 * "success" result it fetches the token pair for the request id held in
 * ConnectorAuthorisationModel.Instance, re-encrypts both tokens and saves them on the system
 * connector. On any other result it shows the returned error. Any exception is caught and shown as
 * a general error, so the page always ends with a status icon and message.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Pelrobex.Data.Transform.Webservices.OAuth2;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.Services.AuthenticationProxy.Model;
using Pelrobex.Utils;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;


namespace Pelrobex.IManWebUI.Setup
{
    /// <summary>
    /// This page is the endpoint for raising an authorisation request to connect IMAN with external a third party.
    /// </summary>
    public class ConnectorAuthorisationResult : Page
    {
        private const string STYLE_SHEET_INTMAN = "~/css/IntManWebSite.css";

        protected HtmlForm form1;
        protected Image ResultImage;
        protected HtmlGenericControl ResultT;

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                RegisterScript();

                // success endpoint from oauth endpoint
                if (Request.Params["result"] == "success")
                {
                    // if concur don't record tokens.
                    if (!ConnectorAuthorisationModel.Instance.SystemConnector.CustomAssembly.Contains("Concur"))
                    {

                        // get token result and update system connection
                        AuthorisationResult authorisationResult = GetAuthentication();

                        // Re-reads the connector by id so the update applies to the stored record;
                        // the cached model copy is used when no record is found.
                        SystemConnector systemConnector = HibernateQuery.Retrieve<SystemConnector>(SessionBuilderFactory.CurrentBuilder, ConnectorAuthorisationModel.Instance.SystemConnector.Id) ?? ConnectorAuthorisationModel.Instance.SystemConnector;

                        // The tokens arrive RSA-encrypted; each is decrypted and then encrypted
                        // again with Encryption before being stored.
                        systemConnector.AuthToken    = Encryption.EncryptString(RSAHelper.DecryptString(authorisationResult.AuthToken));
                        systemConnector.RefreshToken = Encryption.EncryptString(RSAHelper.DecryptString(authorisationResult.RefreshToken));

                        // Records which request produced these tokens; the setup page passes this
                        // value back to Initialise on the next authorisation.
                        systemConnector.AuthorisationId = ConnectorAuthorisationModel.Instance.RequestId.ToString();
                        systemConnector.Update();
                    }


                    UpdateSuccessFail(IManAdmin.CONNECTOR_AUTH_SUCCESS, true);
                }
                else
                {
                    var errMessage = Request.Params["error"];
                    // The error text comes from the request and is placed in InnerHtml, so it is
                    // HTML-encoded to display as text rather than markup.
                    UpdateSuccessFail(string.Format(IManAdmin.CONNECTOR_AUTH_ERROR, Server.HtmlEncode(errMessage)), false);
                }
            }
            catch (System.Exception ex)
            {
                UpdateSuccessFail(string.Format(IManAdmin.CONNECTOR_AUTH_GENERAL_ERR, Server.HtmlEncode(ex.Message)), false);
            }
        }

        public ConnectorAuthRequester ConnectorAuthRequester { get; set; }

        private void UpdateSuccessFail(string message, bool isSuccess)
        {
            // Picks the icon file: success.svg or exclamation-mark.svg under ~/images.
            var imageFileName  = isSuccess ? "success" : "exclamation-mark";

            ResultImage.ImageUrl = "~/images/" + imageFileName + ".svg";
            ResultT.InnerHtml    = message;
        }

        private void RegisterScript()
        {
            ControlHelperFunctions.AddCSS(Page, STYLE_SHEET_INTMAN);
        }

        private AuthorisationResult GetAuthentication()
        {
            return ConnectorAuthRequester.GetResult(ConnectorAuthorisationModel.Instance.RequestId.ToString(), null);
        }
    }
}
