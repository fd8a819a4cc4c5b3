/*
 * Adds OAuth 2.0 credentials to outgoing webservice requests as one link in a chain of execute
 * handlers. One of the Initialise overloads must run first. It loads settings by id through the
 * mediator, or takes them from a passed object, and then has the factory pick the token source.
 * Each OnRequest gets or reuses a token, writes the configured headers and any token-response
 * cookies onto the request, and passes the request to NextHandler. A 401 while a token is cached
 * causes a single retry: the token is dropped, the persisted copy is cleared, a new source is
 * chosen and the request is reset. A second 401 reaches the caller.
 */
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Utils;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.Net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Repository.OAuth;
using OAuth = Pelrobex.Data.Repository.OAuth.OAuth;

namespace Pelrobex.Data.Transform.Webservices.OAuth2
{
    /// <summary>
    /// OAuth 2.0 IWebserviceAuthenticator handler
    /// </summary>
    public class OAuth2Authentication : IHttpAuthorisation, IHttpExecuteHandler
    {
        /// <summary>
        /// The expiry buffer time in minutes, so token is refreshed prior to it expiring
        /// </summary>
        private const int EXPIRY_DATE_TIME_OFFSET_MINUTES = -5;

        /// <summary>
        /// Set to true only by the id-based Initialise overload, and nothing in this class sets it
        /// back.
        /// </summary>
        private bool _initialiseById;

        private readonly IOAuth2HandlerFactory _handlerFactory;
        private readonly IMediator _mediator;
        private readonly IConnectorAuthRequestUrlProvider _authRequestUrlProvider;
        /// <summary>
        /// Token source that the factory chooses from _authSettings. It is replaced on each
        /// Initialise and again when a 401 forces a retry.
        /// </summary>
        private IOAuthTokenRequest _tokenRequest;
        /// <summary>
        /// Settings read by every header and token step. ClearPersistentToken may swap this object
        /// for the entity the mediator returns after saving.
        /// </summary>
        private OAuthDto _authSettings;
        /// <summary>
        /// Last token response. It is null until the first SetToken and is set back to null on a
        /// 401, so the retry fetches a new token instead of reusing the rejected one.
        /// </summary>
        private OAuthTokenResponse _tokenResponse;

        /// <summary>
        /// Initialises a new instance of the <see cref="OAuth2Authentication" /> class.
        /// </summary>
        /// <param name="handlerFactory"></param>
        /// <param name="mediator"></param>
        public OAuth2Authentication(IOAuth2HandlerFactory handlerFactory, IMediator mediator, IConnectorAuthRequestUrlProvider authRequestUrlProvider)
        {
            _handlerFactory = handlerFactory;
            _mediator = mediator;
            _authRequestUrlProvider = authRequestUrlProvider;
        }

        /// <summary>
        /// Initialises the Authenticator by OAuth Id
        /// </summary>
        /// <param name="authenticationId">OAuthId required for the Authenticator</param>
        public void Initialise(string authenticationId)
        {
            _initialiseById = true;
            // RunSync blocks the caller until the mediator lookup completes. An empty id throws
            // ArgumentException before anything is sent.
            _authSettings = AsyncHelpers.RunSync(async () => await GetAuthorisationEntity(authenticationId));
            // The handler is chosen from the settings as they are now. A persisted token
            // picks the database handler here, until a rejected token is cleared.
            _tokenRequest = _handlerFactory.Get(_authSettings);
        }

        /// <summary>
        /// Initialises the specified authorisation object.
        /// </summary>
        /// <param name="authorisationObject">Object that can be serialised into a IOAuthSettings</param>
        public void Initialise(object authorisationObject)
        {
            // A repository OAuth entity is mapped to the dto. Anything else must already be an
            // OAuthDto, or Check throws ArgumentException with the resource message.
            if (authorisationObject is OAuth auth)
            {
                _authSettings = OAuthMapper.Build(auth);
            }
            else
            {
                ExceptionExtensions.Check<ArgumentException>(authorisationObject is OAuthDto, WebservicesRsrc.OAUTH_NOT_OAUTH_OBJECT);
                _authSettings = authorisationObject as OAuthDto;
            }
            _tokenRequest = _handlerFactory.Get(_authSettings);
        }

        /// <summary>
        /// Gets a value indicating whether authentication headers/cookies are valid for the currently
        /// defined authentication version.
        /// </summary>
        public bool IsCurrentAuthVersion => _authSettings != null && _initialiseById || true;

        /// <summary>
        /// Gets or sets the next handler.
        /// </summary>
        /// <value>
        /// The next handler.
        /// </value>
        public IHttpExecuteHandler NextHandler { get; set; }

        /// <summary>
        /// Calls for an OAuth2 Token and handles the response
        /// </summary>
        /// <typeparam name="R"></typeparam>
        /// <typeparam name="W"></typeparam>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        public IResponse<W> OnRequest<R, W>(ResettableHttpRequest<R, W> request, string transformId)
        {
            // Order matters here: SetToken fills _tokenResponse, which both the header template
            // substitution and SetSessionCookie dereference.
            SetToken(transformId);
            SetHeaders(request.Headers);
            SetSessionCookie(request);
            try
            {
                // The filter below catches only a 401 that arrives while a token is cached. Other
                // errors, and a 401 from the retry inside the catch block, propagate to the
                // caller.
                return NextHandler.OnRequest(request, transformId);
            }
            catch (WebserviceException<W> ex) when (ex.Response?.StatusCode == HttpStatusCode.Unauthorized && _tokenResponse != null)
            {
                // Unauthorised - first time exception, retry request
                _tokenResponse = null;
                // Clearing the stored token before asking the factory again lets it pick a handler
                // that requests a fresh token, instead of the one that replays the persisted
                // token.
                ClearPersistentToken();
                _tokenRequest = _handlerFactory.Get(_authSettings);
                request.Reset();
                SetToken(transformId);
                // Reset copies the rejected token's header, and SetHeaders never overwrites one.
                if (!string.IsNullOrEmpty(_authSettings.AuthHeaderToken))
                    request.Headers.Remove(_authSettings.AuthHeaderToken);
                SetHeaders(request.Headers);
                SetSessionCookie(request);
                return NextHandler.OnRequest(request, transformId);
            }
        }

        private void VerifyTokenExpiry(OAuthDto auth)
        {
            if (!string.IsNullOrEmpty(auth.TokenExpiry))
            {
                var expiryDateTime = Convert.ToDateTime(auth.TokenExpiry);
                if (expiryDateTime != DateTime.MinValue && DateTime.UtcNow > expiryDateTime)
                {
                    auth.PersistentToken = string.Empty;         
                    auth.TokenExpiry = string.Empty;   
                }
            }
        }


        /// <summary>
        /// Mutates the shared settings in place, so the cleared token is visible to the factory
        /// call that follows in OnRequest.
        /// </summary>
        private void ClearPersistentToken()
        {
            _authSettings.PersistentToken = string.Empty;
            // Only a persisted token is stored, so only then is the cleared one saved.
            if (_authSettings.PersistToken)
                _authSettings = AsyncHelpers.RunSync(async () => await _mediator.Send(new AddUpdateCommand(_authSettings)));
        }

        /// <summary>
        /// Request the token
        /// </summary>
        /// <param name="transformId"></param>
        public void SetToken(string transformId)
        {
            // A cached token is reused while IsTokenExpiryStillValid holds. Otherwise the current
            // handler is asked for a new one, which can happen on every request.
            if (_tokenResponse == null || !IsTokenExpiryStillValid(_tokenResponse))
            {
                _tokenResponse = _tokenRequest.GetToken(_authSettings, transformId);
            }
        }

        /// <summary>
        /// Custom headers go in before the auth header, and AddHeader keeps the first value for a
        /// key. A header already on the request, or one named in AuthenticatedHeaders, therefore
        /// beats an auth header of the same name.
        /// </summary>
        private void SetHeaders(WebHeaderCollection headers)
        {
            if (!string.IsNullOrEmpty(_authSettings.AuthenticatedHeaders))
            {
                var customHeaders = GetHeaders();
                foreach (var key in customHeaders.Keys)
                {
                    AddHeader(headers, key, customHeaders[key]);
                }
            }

            if (!string.IsNullOrEmpty(_authSettings.AuthHeaderToken))
            {
                var authValue = GetAuthenticationHeader();
                AddHeader(headers, _authSettings.AuthHeaderToken, authValue);
            }
        }

        /// <summary>
        /// Needs _tokenResponse to be set. Does nothing when the token response carried no cookies,
        /// and creates a container only when the request has none.
        /// </summary>
        private void SetSessionCookie<R, W>(ResettableHttpRequest<R, W> request)
        {
            if (_tokenResponse.CookieCollection == null)
            {
                return;
            }

            if (request.CookieContainer == null)
            {
                request.CookieContainer = new CookieContainer();
            }

            request.CookieContainer.Add(_tokenResponse.CookieCollection);
        }

        /// <summary>
        /// Fills the special tokens first, then the fetched token, then parses the text into
        /// name/value pairs. Any failure is rethrown as OAuth2TokenException quoting the raw
        /// AuthenticatedHeaders setting, and the original exception is not kept as the inner
        /// exception.
        /// </summary>
        private Dictionary<string, string> GetHeaders()
        {
            try
            {
                var value = OAuthHelper.ReplaceSpecialTokens(_authRequestUrlProvider, _authSettings, _authSettings.AuthenticatedHeaders);
                value = ReplaceToken(value);
                return ConnectionStringParser.ParseStringIntoTokens(value);
            }
            catch (Exception)
            {
                throw new OAuth2TokenException(string.Format(OAuthRsrc.REQUEST_HDRS_TOKEN_EXCEPTION, Environment.NewLine, _authSettings.AuthenticatedHeaders));
            }
        }
        /// <summary>
        /// The header value is AuthenticatedPrefix with only the fetched token substituted. Special
        /// tokens are not replaced here, unlike in GetHeaders.
        /// </summary>
        private string GetAuthenticationHeader()
        {
            try
            {
                return ReplaceToken(_authSettings.AuthenticatedPrefix);
            }
            catch (Exception)
            {
                throw new OAuth2TokenException(string.Format(OAuthRsrc.REQUEST_AUTH_HDR_TOKEN_EXCEPTION, Environment.NewLine, _authSettings.AuthenticatedPrefix));
            }
        }

        /// <summary>
        /// An empty key throws ArgumentNullException. A key that matches an existing one in any
        /// letter case is skipped, so the earlier value stays.
        /// </summary>
        private void AddHeader(WebHeaderCollection headers, string key, string value)
        {
            ExceptionExtensions.Check<ArgumentNullException>(!string.IsNullOrEmpty(key), "Cannot add header with an empty key");
            if (!headers.AllKeys.Any(p => p.Equals(key, StringComparison.OrdinalIgnoreCase)))
            {
                headers.Add(key, value);
            }
        }

        private async Task<OAuthDto> GetAuthorisationEntity(string authenticationId)
        {
            if (string.IsNullOrEmpty(authenticationId))
            {
                throw new ArgumentException($"{nameof(authenticationId)} id cannot be null or emtpy.");
            }

            return await _mediator.Send(new GetOAuthByIdRequest(authenticationId));
        }

        /// <summary>
        /// Substitutes the single custom field "token" with the current token response value, so
        /// _tokenResponse must be set before this is called.
        /// </summary>
        private string ReplaceToken(string value)
        {
            var replacements = new List<TransformTaskFieldReplacement>{new TransformTaskFieldReplacement
                {
                    IsCustomReplacement = true,
                    FieldId = "token",
                    Value = _tokenResponse.Token
                }
            };

            return TransformTaskListGenerator.TransformString(value, null, replacements);
        }

        /// <summary>
        /// An expiry of DateTime.MinValue means the response gave none. The token is then kept
        /// indefinitely when no ExpiryPath is configured, but treated as expired on every call when
        /// one is.
        /// </summary>
        private bool IsTokenExpiryStillValid(OAuthTokenResponse tokenResponse)
        {
            if (tokenResponse.Expiry == DateTime.MinValue)
            {
                return string.IsNullOrEmpty(_authSettings.ExpiryPath);
            }
            // The offset is negative, so a token that expires at 12:00 local time counts as valid
            // only until 11:55 and is fetched again from then on.
            return tokenResponse.Expiry.AddMinutes(EXPIRY_DATE_TIME_OFFSET_MINUTES) > DateTime.Now;
        }
    }
}
