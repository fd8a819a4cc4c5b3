/*
 * Mediates OAuth for SMTP connectors in the same way as the POP3 mediator. AuthoriseUrl looks up a
 * scope from the entity's Type through SmtpServerFactory and passes the Azure credentials to
 * AzureMailOAuthHelper. MergeEntity writes the decrypted tokens back onto the SmtpDto.
 */
using Pelrobex.Data.Model.Smtp;
using Pelrobex.InternalServices.OAuthBff.Model;
using Pelrobex.Data.Transform.Webservices.OAuth2;
using Pelrobex.Services.AuthenticationProxy.Model;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Mail;
using Pelrobex.Utils.Services;

namespace Pelrobex.InternalServices.OAuthBff.Mediators
{

    /// <summary>
    /// mediates OAuth connector actions
    /// </summary>
    public class SmtpOAuthMediator: IOAuthMediator<SmtpDto, SmtpRegistrationRequest>
    {


        public string AuthoriseUrl(Guid requestId, SmtpRegistrationRequest request, ConfigurationServices configurationServices)
        {
            string requestScope = SmtpServerFactory.OAuthRequestScope(request.Entity.Type);
            string clientId = request.Entity.ClientId;
            // Password doubles as the OAuth client secret.
            string clientSecret = request.Entity.Password;
            string azureTenantId = request.Entity.AzureTenantId;
            return AzureMailOAuthHelper.AuthoriseUrl(configurationServices, requestId, requestScope, clientId, clientSecret, azureTenantId);
        }

        public SmtpDto MergeEntity(Guid requestId, SmtpDto entity, AuthorisationResult authorisationResult, IEncryptProvider encryptProvider)
        {
            // Tokens come back encrypted and are decrypted before being stored on the DTO.
            entity.AccessToken = encryptProvider.DecryptString(authorisationResult.AuthToken);
            entity.RefreshToken = encryptProvider.DecryptString(authorisationResult.RefreshToken);
            // The sortable "s" format keeps the expiry text independent of culture.
            entity.TokenExpiry = authorisationResult.ExpiresAt.ToString("s");
            return entity;
        }
    }
}
