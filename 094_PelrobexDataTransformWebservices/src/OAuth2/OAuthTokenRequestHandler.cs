/*
 * Fetches an OAuth2 token by POSTing to the profile's token URL. GetToken builds headers and body
 * through OAuthHelper and runs the request through a handler chain that is always error-checked
 * and optionally traced. OAuthHelper then parses the token out of the response. When the profile
 * asks to persist tokens or carries a refresh token, the encrypted token is saved back through
 * MediatR before the expiry is read. Every request uses one static behaviour with no
 * authentication and no throttling.
 */
using System;
using System.Collections.Generic;
using System.Net;
using MediatR;
using Newtonsoft.Json;
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Data.Repository.OAuth;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.Services;

namespace Pelrobex.Data.Transform.Webservices.OAuth2
{
    public class OAuthTokenRequestHandler : IOAuthTokenRequest
    {
        #region Fields
        private const string MIME_TYPE_JSON = "application/json";
        private const string MIME_TYPE_XML = "application/xml";
        private const string ACCEPT_HEADER = "Accept";

        /// <summary>
        /// Built once for the type and shared by every instance and every token request.
        /// </summary>
        private static WebBehaviourDto _fakeBehaviour = GetBehaviourDto();
        private readonly IMediator _mediator;
        private OAuthTokenResponse _tokenResponse;

        private ConfigurationServices _configurationServices;
        private readonly ITransformAuditController _auditController;
        private readonly IConnectorAuthRequestUrlProvider _authRequestUrlProvider;
        #endregion

        public OAuthTokenRequestHandler(IMediator mediator, ConfigurationServices configurationServices, ITransformAuditController auditController, IConnectorAuthRequestUrlProvider authRequestUrlProvider)
        {
            _mediator = mediator;
            _configurationServices = configurationServices;
            _auditController = auditController;
            _authRequestUrlProvider = authRequestUrlProvider;
        }
        #region IOAuthTokenRequest members
        public OAuthTokenResponse GetToken(OAuthDto auth, string transformId)
        {
            // The null check must run first because the second check reads auth.TokenURL; both
            // throw OAuthInvalidConfigException.
            ExceptionExtensions.Check<OAuthInvalidConfigException>(auth != null, "auth parameter null.");
            ExceptionExtensions.Check<OAuthInvalidConfigException>(!string.IsNullOrEmpty(auth.TokenURL), "Token URL is required.");

            var headers = OAuthHelper.GetHeaders(auth, _authRequestUrlProvider);
            var requestBody = OAuthHelper.GetContent(auth, _authRequestUrlProvider);

            IResponse<string> response = ExecuteTokenRequest(auth, headers, requestBody, transformId);

            string token = OAuthHelper.ParseResponse(response, auth, _configurationServices);
                        
            // The profile returned by the mediator replaces auth, so the TokenExpiry parsed below
            // comes from the saved result rather than the caller's copy.
            if (auth.PersistToken || !string.IsNullOrEmpty(auth.RefreshToken))
            {
                auth.PersistentToken = Encryption.EncryptString(token);
                auth = AsyncHelpers.RunSync(async () => await _mediator.Send(new AddUpdateCommand(auth)));
            }

            // An empty or unparsable TokenExpiry yields DateTime.MinValue instead of failing the
            // token request.
            if (!DateTime.TryParse(auth.TokenExpiry, out DateTime expiry))
                expiry = DateTime.MinValue;

            // The response is also kept in _tokenResponse, so each call overwrites the one before.
            _tokenResponse = new OAuthTokenResponse() { Token = token, CookieCollection = response.CookieCollection, Expiry = expiry };
            return _tokenResponse;
        }

        #endregion

        #region Private methods
        private IResponse<string> ExecuteTokenRequest(OAuthDto auth, Dictionary<string, string> headers, OAuth2RequestBody body, string transformId)
        {
            try
            {
                var request = HttpConnection.CreateHttpRequest(auth.TokenURL, _fakeBehaviour, HttpVerb.ePost, body.ContentType, auth.ResponseMimeType, headers);

                // The body is written only when there is content, so an empty body sends a POST
                // with no content.
                if (!string.IsNullOrEmpty(body.Content))
                    request.WriteContentToRequest(body.Content);

                IHttpExecuteHandler handler = null;
                // The chain runs TraceHandler (only when auth.Trace is set), then ErrorHandler,
                // then ConcreteHandler, each one reached through NextHandler.
                if (auth.Trace)
                    handler = new TraceHandler(_fakeBehaviour, _auditController) { NextHandler = new ErrorHandler(_fakeBehaviour) { NextHandler = new ConcreteHandler() } };
                else
                    handler = new ErrorHandler(_fakeBehaviour) { NextHandler = new ConcreteHandler() };

                return handler.OnRequest(request, transformId);
            }
            catch (WebserviceException<string> ex)
            {
                // Webservice failures are rewrapped with the OAuth id and the original message;
                // any other exception passes through unchanged.
                throw new OAuthAuthenticationException(string.Format(WebservicesRsrc.OAUTH_EXCEPTION_MESSAGE, auth.OAuthId, Environment.NewLine, ex.Message), ex);
            }
        }

        private static WebBehaviourDto GetBehaviourDto()
        {
            return new WebBehaviourDto() { BehaviourId = "OAuth2Behave", AuthenticationType = HttpAuthenticationType.eNone, BaseUrl = string.Empty, HttpThrottleType = HttpThrottle.eNone };
        }
        #endregion

        /// <summary>
        /// Rejects a null profile but otherwise returns an empty description.
        /// </summary>
        public string Describe(OAuthDto auth)
        {
            if (auth == null)
                throw new ArgumentNullException(nameof(auth));

            return string.Empty;
        }
    }
}
