/*
 * Builds the authorisation URL for a system connector and copies the result of that authorisation
 * back onto it. AuthoriseUrl joins the requested scopes with commas, turns any additional
 * parameters into a query string, and passes both with the request id to the static
 * ConnectorAuthRequester.AuthoriseUrl. MergeEntity runs the result's auth and refresh tokens
 * through DecryptString, stores them and the request id on the connector, and returns the same
 * instance it was given.
 */
using Microsoft.AspNetCore.Http.Extensions;
using Pelrobex.Data.Transform.Webservices.OAuth2;
using Pelrobex.InternalServices.OAuthBff.Model;
using Pelrobex.Services.AuthenticationProxy.Model;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Services;
using System;
using System.Linq;

namespace Pelrobex.InternalServices.OAuthBff.Mediators
{
    public class SystemConnectorOAuthMediator : IOAuthMediator<SystemConnectorDTO, SystemConnectorRegistrationRequest>
    {
        public string AuthoriseUrl(Guid requestId, SystemConnectorRegistrationRequest systemConnectorAuthRequest, ConfigurationServices configurationServices)
        {
            var additionalParameters = AdditionalParameters(systemConnectorAuthRequest);
            // Example: scopes ["read","write"] become "read,write"; null scopes give an empty
            // string rather than an exception.
            var scopes = systemConnectorAuthRequest.Scopes == null ? string.Empty : string.Join(',', systemConnectorAuthRequest.Scopes.ToArray());
            return ConnectorAuthRequester.AuthoriseUrl(requestId.ToString(), scopes, additionalParameters, configurationServices);
        }

        public SystemConnectorDTO MergeEntity(Guid requestId, SystemConnectorDTO entity, AuthorisationResult authorisationResult, IEncryptProvider encryptProvider)
        {
            entity.AuthToken = encryptProvider.DecryptString(authorisationResult.AuthToken);
            entity.RefreshToken = encryptProvider.DecryptString(authorisationResult.RefreshToken);
            // Records which authorisation request produced the stored tokens.
            entity.AuthorisationId = requestId.ToString();
            return entity;
        }

        string AdditionalParameters(SystemConnectorRegistrationRequest systemConnectorAuthRequest)
        {
            if (systemConnectorAuthRequest.AdditionalParameters != null)
            {
                // ToQueryString URL-encodes the pairs and adds a leading '?', for example {a=1,
                // b=2} becomes "?a=1&b=2".
                return new QueryBuilder(systemConnectorAuthRequest.AdditionalParameters).ToQueryString().ToString();
            }

            // With no additional parameters, an empty string is passed on instead of null.
            return string.Empty;
        }
    }
}
