/*
 * Builds the authorisation handler for a web behaviour, choosing basic or OAuth 2.0 by its
 * AuthenticationType and caching the result so later calls with the same credentials reuse one
 * instance. GetHandler derives a key from the authentication id, falling back to the behaviour id.
 * It drops a cached entry that no longer reports the current auth version, then creates,
 * initialises and stores a fresh one. Inline credentials carried on the behaviour are used
 * directly; otherwise the handler is given the id so it can fetch them itself.
 */
using System.Collections.Concurrent;
using MediatR;
using Pelrobex.Data.Model.BasicAuth;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Data.Transform.Webservices.OAuth2;
using Pelrobex.Resources;

namespace Pelrobex.Data.Transform.Webservices
{
    public class AuthorisationFactory : IRequestHandlerFactory
    {
        private readonly IOAuth2HandlerFactory _oAuthHandlerFactory;
        private readonly IMediator _mediator;
        private readonly IConnectorAuthRequestUrlProvider _authRequestUrlProvider;

        /// <summary>
        /// Shared across calls and threads. Keys are the authentication id joined to the enum name
        /// of the type, so id "42" with basic auth gives "42eBasicAuthentication".
        /// </summary>
        private ConcurrentDictionary<string, IHttpAuthorisation>
            _authorisationCache = new ConcurrentDictionary<string, IHttpAuthorisation>();

        public AuthorisationFactory(IOAuth2HandlerFactory handlerFactory, IMediator mediator,
            IConnectorAuthRequestUrlProvider authRequestUrlProvider)
        {
            _oAuthHandlerFactory = handlerFactory;
            this._mediator = mediator;
            _authRequestUrlProvider = authRequestUrlProvider;
        }

        public IHttpExecuteHandler GetHandler(WebBehaviourDto webserviceBehaviour)
        {
            if (webserviceBehaviour == null)
                return null; 

            var canCache = true;
            var authenticationType = webserviceBehaviour.AuthenticationType;
            var authenticationId = webserviceBehaviour.AuthenticationId;
            // With no authentication id the behaviour id stands in for the key. With neither, the
            // connection exists only inline, so nothing is cached and a new handler is built on
            // every call.
            if (string.IsNullOrEmpty(authenticationId))
            {
                authenticationId = webserviceBehaviour.BehaviourId;
                if (string.IsNullOrEmpty(authenticationId))
                {
                    canCache = false; // Inline connection
                }
            }

            // Id contains numerics so only part way qual
            var cacheKey = authenticationId + authenticationType;

            if (canCache && _authorisationCache.ContainsKey(cacheKey))
            {
                // A stale entry is evicted here, rebuilt below and then re-added under the same
                // key.
                if (_authorisationCache[cacheKey].IsCurrentAuthVersion)
                {
                    return _authorisationCache[cacheKey];
                }

                _authorisationCache.TryRemove(cacheKey, out var reticence);
            }

            IHttpAuthorisation authorisation = null;
            // eNone and unknown types return null before anything is cached, so callers must
            // accept a null handler.
            switch (authenticationType)
            {
                case HttpAuthenticationType.eNone:
                {
                    return null;
                }
                case HttpAuthenticationType.eBasicAuthentication:
                {
                    authorisation = new HttpBasicAuthentication(_mediator);
                    break;
                }
                case HttpAuthenticationType.eOAuth20:
                {
                    authorisation = new OAuth2Authentication(_oAuthHandlerFactory, _mediator, _authRequestUrlProvider);
                    break;
                }
                default:
                {
                    return null;
                }
            }

            // Inline, webBehaviour had complete credentials
            if (webserviceBehaviour.AuthenticationObject != null)
            {
                authorisation.Initialise(webserviceBehaviour.AuthenticationObject);
            }
            else
            // Referenced, we need to retrieve credentials
            {
                // Receives the behaviour's own AuthenticationId, not the BehaviourId fallback used
                // for the cache key above.
                authorisation.Initialise(webserviceBehaviour.AuthenticationId);
            }

            if (canCache)
            {
                _authorisationCache.TryAdd(cacheKey, authorisation);
            }

            return authorisation;
        }
    }
}
