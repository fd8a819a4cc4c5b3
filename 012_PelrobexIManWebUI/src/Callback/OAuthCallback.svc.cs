/*
 * Handles the return leg of an OAuth 2.0 authorization-code grant as a WCF service that must run
 * in ASP.NET compatibility mode. AuthCodeGrant stops on a reported error, loads the stored OAuth
 * record whose id is the returned state value, puts the received code into that record's token
 * request settings, and hands the record to a new token request handler that fetches the token.
 * The mediator, configuration, audit controller and URL provider given to the constructor are
 * passed on to that handler on every call.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using MediatR;
using Pelrobex.Data.Repository.OAuth;
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.Data.Transform.Webservices.OAuth2;
using Pelrobex.Utils.AsyncUtils;

namespace Pelrobex.IManWebUI.Callback
{
    /// <summary>
    /// With exception detail turned off, clients receive a generic fault instead of the message of
    /// any exception thrown here.
    /// </summary>
    [ServiceBehavior(IncludeExceptionDetailInFaults = false)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public class OAuthCallback : IOAuthCallback
    {
        private readonly HttpConnection _httpConnection;
        private readonly IMediator _mediator;
        private readonly Pelrobex.Utils.Services.ConfigurationServices _configurationServices;
        private readonly Pelrobex.Data.Transform.ITransformAuditController _auditController;
        private readonly IConnectorAuthRequestUrlProvider _authRequestUrlProvider;

        public OAuthCallback(HttpConnection httpConnection, IMediator mediator, Pelrobex.Utils.Services.ConfigurationServices configurationServices,
            Pelrobex.Data.Transform.ITransformAuditController auditController, IConnectorAuthRequestUrlProvider authRequestUrlProvider)
        {
            _httpConnection = httpConnection;
            _mediator = mediator;
            _configurationServices = configurationServices;
            _auditController = auditController;
            _authRequestUrlProvider = authRequestUrlProvider;
        }

        public void AuthCodeGrant(string code, string state, string error, string error_description)
        {
            // The authorization server reports a failure through error. Its description becomes
            // the exception message, and no lookup or token request takes place.
            if (!string.IsNullOrEmpty(error))
            {
                throw new InvalidOperationException(error_description);
            }

            //lookup the AuthorizationId and the client ID, ClientSecret and Tenant ID
            var authObject = GetAuthObject(state);

            //Request the token from the respective Directory org
            //Update the token stored in the ClientAuthentication object
            authObject.TokenRequestSettings = string.Format(authObject.TokenRequestSettings, code);
            // TokenRequestSettings is used as a format string, so the code fills its {0} slot. The
            // loaded object passed here carries the filled settings.
            new OAuthTokenRequestHandler(_mediator, _configurationServices, _auditController, _authRequestUrlProvider).GetToken(authObject, null);
        }

        private OAuthDto GetAuthObject(string state)
        {
            // A null or empty state cannot identify a stored record, so it is rejected before the
            // mediator is asked.
            if (string.IsNullOrEmpty(state))
            {
                throw new ArgumentException("Parameter state cannot be null or emtpy.");
            }
            // RunSync blocks this request thread until the mediator returns the record for the
            // state id.
            return AsyncHelpers.RunSync(async () => await _mediator.Send(new GetOAuthByIdRequest(state)));
        }
    }
}
