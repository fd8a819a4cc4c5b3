using System;
using MediatR;
using Pelrobex.Resources;
using Pelrobex.Services.AuthenticationProxy.Model;
using Pelrobex.Utils;
using Pelrobex.Data.Model.OAuth;

namespace Pelrobex.Data.Transform.Webservices.OAuth2
{
    /// <summary>
    /// Handles the token refraesh process n cleints using auth connectors
    /// </summary>
    public class ProxiedTokenRequestHandler : IOAuthTokenRequest
    {
        #region Fields
        private const int TOKEN_EXPIRY_MINUTES = 10;

        private const string MIME_TYPE_JSON = "application/json";
        private const string MIME_TYPE_XML = "application/xml";

        private readonly ConnectorAuthRequester _connectorAuthRequester;
        private readonly MediatR.IMediator _mediator; 
        
        private bool _hasRefreshed;
        #endregion

        public ProxiedTokenRequestHandler(ConnectorAuthRequester connectorAuthRequester, IMediator mediator)
        {
            _connectorAuthRequester = connectorAuthRequester;
            _mediator = mediator;
        }

        /// <summary>
        /// Requests a token from the connector authorisation service and returns the value as token response.
        /// </summary>
        /// <param name="auth">OAuth profile containing information on auth connector to request.</param>
        /// <param name="transformId">The given id for the current transform running.</param>
        /// <returns>The token response containing the token and secret information for further auth requests.</returns>
        public OAuthTokenResponse GetToken(OAuthDto auth, string transformId)
        {
            try
            {
                // After the first refresh this instance only returns the stored token, decrypted,
                // without an expiry, so later calls never reach the service again.
                if (_hasRefreshed)
                {
                    return new OAuthTokenResponse() { Token = Encryption.DecryptString(auth.PersistentToken, string.Empty) };
                }

                // a refresh token is presented with the job request
                string json = OAuthHelper.ParameteriseOAuth(auth);
                // The profile is changed in memory only; nothing here saves it.
                RefreshResult result = _connectorAuthRequester.GetRefreshToken(auth.ProxiedRequestId, json, transformId);

                // Access and refresh tokens are kept encrypted on the profile so the cached path
                // above can decrypt them.
                auth.PersistentToken = Encryption.EncryptString(result.AccessToken);
                auth.RefreshToken = Encryption.EncryptString(result.RefreshToken);
                auth.TokenExpiry = result.ExpiresAt.ToString();
                _hasRefreshed = true;

                return new OAuthTokenResponse() { Token = result.AccessToken, Expiry = result.ExpiresAt };
            }
            catch (Exception ex)
            {
                throw new OAuthAuthenticationException(string.Format(OAuthRsrc.PROXY_AUTH_ERROR, Environment.NewLine, ex.Message));
            }
        }

        #region IOAuthTokenRequest members

        public string Describe(OAuthDto auth)
        {
            return string.Empty;
        }

        #endregion

    }
}
