/*
 * Mediates generic OAuth registrations. AuthoriseUrl turns the request's entity into the state of
 * the authorisation URL, and MergeEntity later copies the returned tokens onto an OAuthDto.
 */
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Data.Transform.Webservices.OAuth2;
using Pelrobex.InternalServices.OAuthBff.Model;
using Pelrobex.Services.AuthenticationProxy.Model;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Services;

namespace Pelrobex.InternalServices.OAuthBff.Mediators
{
    public class OAuthOAuthMediator: IOAuthMediator<OAuthDto, OAuthRegistrationRequest>
    {
        public string AuthoriseUrl(Guid requestId, OAuthRegistrationRequest request, ConfigurationServices configurationServices)
        {
            string state = OAuthHelper.ParameteriseOAuth(request.Entity);
            // No scope is passed here, unlike the mail mediators, which look one up.
            return ConnectorAuthRequester.AuthoriseUrl(requestId.ToString(), string.Empty, state, configurationServices);
        }

        public OAuthDto MergeEntity(Guid requestId, 
            OAuthDto entity,
            AuthorisationResult authorisationResult, 
            IEncryptProvider encryptProvider)
        {
            // Tokens arrive encrypted in the result and are stored decrypted on the entity.
            entity.PersistentToken = encryptProvider.DecryptString(authorisationResult.AuthToken);
            entity.RefreshToken = encryptProvider.DecryptString(authorisationResult.RefreshToken);
            // No format is given, so the text follows the current culture, unlike the mail
            // mediators' "s" format.
            entity.TokenExpiry = authorisationResult.ExpiresAt.ToString();
            entity.ProxiedRequestId = requestId.ToString();
            return entity;
        }
    }
}
