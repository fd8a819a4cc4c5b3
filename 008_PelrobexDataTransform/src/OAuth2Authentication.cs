/*
 * Adds OAuth 2.0 authentication headers to outgoing HTTP requests as one link in a chain of
 * execute handlers. Initialise either loads the OAuth settings by id or takes them directly, and
 * then picks a token request handler. OnRequest fetches the token once per instance, writes the
 * configured headers and passes the request on to NextHandler. The token is held in _token, which
 * ReplaceToken reads, so headers only carry it after GetToken has run.
 */
using System;
using System.Linq;
using System.Net;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Pelrobex.Resources;
using Pelrobex.Log;
using Pelrobex.JobDefinition;
using Pelrobex.Data.Transform.OAuth2;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.Net;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Handles the OAuth 2.0 Authentication.  Simply sets the headers in the request.
    /// </summary>
    public class OAuth2Authentication : IHttpAuthorisation, IHttpExecuteHandler
    {
        private string TRACE_FILE = TransformRsrc.TRACE_FILE_OAUTH;
        private IOAuthTokenRequest _tokenRequest;
        private OAuth _authSettings;
        private string _token;

        /// <summary>
        /// Loads the settings from the database by id and throws ArgumentException for an empty id.
        /// One of the Initialise overloads must run before OnRequest or GetToken.
        /// </summary>
        public void Initialise(string authenticationId)
        {
            _authSettings = GetAuthorisationEntity(authenticationId);
            _tokenRequest = GetTokenRequestHandler(_authSettings);
        }

        public void Initialise(object authorisationObject)
        {
           // Anything that is not an OAuth object is rejected with ArgumentException.
           ExceptionExtensions.Check<ArgumentException>(authorisationObject is OAuth, TransformRsrc.OAUTH_NOT_OAUTH_OBJECT);
            _authSettings = authorisationObject as OAuth;
            _tokenRequest = GetTokenRequestHandler(_authSettings);
        }

        public bool IsCurrentAuthVersion
        {
            get
            {
                if (_authSettings is null)
                {
                    return true; // We are not yet initiailised, therefore we are by default the latest version.
                }
                // Compares the held settings' version with a fresh copy loaded from the database
                // by OAuthId; false means the stored settings changed after initialisation.
                return StreamUtil.AreEqual(_authSettings.Version, GetAuthorisationEntity(_authSettings.OAuthId).Version);
            }
        }

        public IHttpExecuteHandler NextHandler { get; set; }

        public IResponse<W> OnRequest<R, W>(ResettableHttpRequest<R, W> request)
        {
            // The token is fetched before headers are set because ReplaceToken reads _token. A
            // null NextHandler makes the call throw NullReferenceException.
            SetHeaders(request.Headers, GetToken());
            return NextHandler.OnRequest<R,W>(request);
        }

        private IOAuthTokenRequest GetTokenRequestHandler(OAuth auth)
        {
            // Expiry is checked first so that an expired persisted token is blanked and the DB
            // handler is not chosen. For example, PersistToken true with TokenExpiry an hour past
            // clears the token, so the proxied or standard handler is used.
            VerifyTokenExpiry(auth);
            if (auth.PersistToken && !string.IsNullOrEmpty(auth.PersistentToken))
            {
                return new DBTokenRequestHandler();
            }
            if (auth.TokenRequestType == OAuthTokenRequestType.Proxied)
            {
                return new ProxiedTokenRequestHandler();
            }
            return new OAuthTokenRequestHandler();

        }

        private void VerifyTokenExpiry(OAuth auth)
        {
            if (!string.IsNullOrEmpty(auth.TokenExpiry))
            {
                // Parsed with Convert.ToDateTime under the current culture and compared with the
                // current UTC time. Clearing changes only the in-memory settings; nothing is
                // saved.
                var tokenExpiry = Convert.ToDateTime(auth.TokenExpiry);
                if (DateTime.UtcNow > tokenExpiry)
                {
                    auth.PersistentToken = string.Empty;
                    auth.TokenExpiry = string.Empty;
                }
            }
        }

        private void ClearPersistentToken()
        {
            _authSettings.PersistentToken = string.Empty;
            _authSettings.Update();
        }

        public string GetToken()
        {
            // Requested once and reused for the lifetime of the instance; an empty result is
            // requested again on the next call.
            if (string.IsNullOrEmpty(_token))
            {
                _token = _tokenRequest.GetToken(_authSettings);
            }
            return _token;
        }

        /// <summary>
        /// Sets the authenticated headers in the request.
        /// </summary>
        /// <param name="headers">The headers of the request to set the authenticated headers on.</param>
        private void SetHeaders(WebHeaderCollection headers, string token)
        {
            // Configured headers first have special tokens replaced, then the token placeholder,
            // and are parsed into name-value pairs that are each added. After that, the header
            // named by AuthHeaderToken gets the prefix with the token substituted. Both read
            // _token rather than the token argument, and OnRequest makes the two the same.
            if(!string.IsNullOrEmpty(_authSettings.AuthenticatedHeaders))
            {
                var headersWithToken = OAuthHelper.ReplaceSpecialTokens(_authSettings, _authSettings.AuthenticatedHeaders);
                headersWithToken = ReplaceToken(_authSettings, headersWithToken);
                var tokens = ConnectionStringParser.ParseStringIntoTokens(headersWithToken);
                foreach (var key in tokens.Keys)
                {
                    AddHeader(headers, key, tokens[key]);
                }
            }
            var authPrefixWithToken = ReplaceToken(_authSettings, _authSettings.AuthenticatedPrefix);
            AddHeader(headers, _authSettings.AuthHeaderToken, authPrefixWithToken);
        }

        private void AddHeader(WebHeaderCollection headers, string key, string value)
        {
            // Headers already on the request, matched case-insensitively, are kept, so an earlier
            // value wins over a later one with the same name. An empty key throws
            // ArgumentNullException.
            ExceptionExtensions.Check<ArgumentNullException>(!string.IsNullOrEmpty(key), "Cannot add header with an empty key");
            if (!headers.AllKeys.Any(p => p.Equals(key, StringComparison.OrdinalIgnoreCase)))
            {
                headers.Add(key, value);
            }
        }



        private OAuth GetAuthorisationEntity(string authenticationId)
        {
            if (string.IsNullOrEmpty(authenticationId))
            {
                throw new ArgumentException("authenticationId id cannot be null or emtpy.");
            }
            return HibernateQuery.Retrieve<OAuth>(SessionBuilderFactory.CurrentBuilder, authenticationId, true);
        }

        private string ReplaceToken(OAuth auth, string value)
        {
            // Substitutes the cached token for the custom "token" field in the given text.
            var replacements = new List<TransformTaskFieldReplacement>
            {
                new TransformTaskFieldReplacement { IsCustomReplacement = true, FieldId = "token", Value = _token }
            };
            return TransformTaskListGenerator.TransformString(value, null, replacements);
        }

        private void Trace(string method, string message, int line)
        {
            // Writes only when settings are loaded and their tracing is enabled.
            if (_authSettings is object && _authSettings.Trace)
            {
                string formatted = string.Format("[CallerMemberName = {0}], [Class = {1}], [CallerLineNumber = {2}], {3}", method, typeof(OAuth2Authentication).Name, line, message);
                TraceUtility.WriteToTrace(TRACE_FILE, formatted);
            }
        }
    }
}
