using MediatR;
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Resources;
using Pelrobex.Utils.Services;

namespace Pelrobex.Data.Transform.Webservices.OAuth2
{
    /// <summary>
    /// Factory for OAuth token request handlers
    /// </summary>
    public class OAuth2HandlerFactory : IOAuth2HandlerFactory
    {
        private readonly ConnectorAuthRequester _connectorAuthRequester;
        private readonly IMediator _mediator;
        private ConfigurationServices _configurationServices;
        private readonly ITransformAuditController _auditController;
        private readonly IConnectorAuthRequestUrlProvider _authRequestUrlProvider;

        public OAuth2HandlerFactory(ConnectorAuthRequester connectorAuthRequester, IMediator mediator,
            ConfigurationServices configurationServices, ITransformAuditController auditController, IConnectorAuthRequestUrlProvider authRequestUrlProvider)
        {
            _connectorAuthRequester = connectorAuthRequester;
            _mediator = mediator;
            _configurationServices = configurationServices;
            _auditController = auditController;
            _authRequestUrlProvider = authRequestUrlProvider;
        }

        /// <summary>
        /// Gets the token request handler for the specified authentication entity.
        /// </summary>
        /// <param name="authEntity">The authentication entity.</param>
        /// <returns>
        ///   The token request handler to use for the authentication entity.
        /// </returns>
        public IOAuthTokenRequest Get(OAuthDto authEntity)
        {
            // A stored token takes priority over every other source, but only when persistence is
            // on and the token is non-empty.
            if (authEntity.PersistToken && !string.IsNullOrEmpty(authEntity.PersistentToken))
            {
                return new DBTokenRequestHandler();
            }

            // A proxied flow is used for the Proxied type or whenever an authorise URL
            // is set. Otherwise the token endpoint is called directly.
            if (authEntity.TokenRequestType == OAuthTokenRequestType.Proxied ||
                !string.IsNullOrEmpty(authEntity.AuthoriseURL))
            {
                return new ProxiedTokenRequestHandler(_connectorAuthRequester, _mediator);
            }

            return new OAuthTokenRequestHandler(_mediator, _configurationServices, _auditController, _authRequestUrlProvider);
        }
    }
}
