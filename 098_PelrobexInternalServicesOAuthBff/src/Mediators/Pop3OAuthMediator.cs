/*
 * Mediates OAuth for POP3 connectors. AuthoriseUrl reads the scope for the server's authentication
 * type and the entity's Azure credentials, then delegates to AzureMailOAuthHelper. Once the
 * provider responds, MergeEntity decrypts the returned tokens onto the PopDto.
 */
using Pelrobex.InternalServices.OAuthBff.Model;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Data.Transform.Webservices.OAuth2;
using Pelrobex.Services.AuthenticationProxy.Model;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Mail;

namespace Pelrobex.InternalServices.OAuthBff.Mediators
{

    /// <summary>
    /// mediates OAuth connector actions
    /// </summary>
    public class Pop3OAuthMediator: IOAuthMediator<PopDto, Pop3RegistrationRequest>
    {


        public string AuthoriseUrl(Guid requestId, Pop3RegistrationRequest request, ConfigurationServices configurationServices)
        {
            string requestScope = EmailServerControllerFactory.OAuthRequestScope(request.Entity.ServerAuthenticationType);
            string clientId = request.Entity.ClientId;
            // The connector's Password field serves as the OAuth client secret.
            string clientSecret = request.Entity.Password;
            string azureTenantId = request.Entity.AzureTenantId;
            return AzureMailOAuthHelper.AuthoriseUrl(configurationServices, requestId, requestScope, clientId, clientSecret, azureTenantId);
        }

        public PopDto MergeEntity(Guid requestId, PopDto entity, AuthorisationResult authorisationResult, IEncryptProvider encryptProvider)
        {
            // The result carries encrypted tokens; the DTO keeps them decrypted.
            entity.AccessToken = encryptProvider.DecryptString(authorisationResult.AuthToken);
            entity.RefreshToken = encryptProvider.DecryptString(authorisationResult.RefreshToken);
            // "s" is the sortable yyyy-MM-ddTHH:mm:ss pattern, which does not depend on culture.
            entity.TokenExpiry = authorisationResult.ExpiresAt.ToString("s");
            return entity;
        }
    }
}
