/*
 * Wraps one OAuthDto; unlike OAuthMergeRequest, it carries no AuthenticationId.
 */
using Pelrobex.Data.Model.OAuth;

namespace Pelrobex.InternalServices.OAuthBff.Model
{
    public class OAuthRegistrationRequest
    {
        public OAuthDto Entity { get; set; }
    }
}
