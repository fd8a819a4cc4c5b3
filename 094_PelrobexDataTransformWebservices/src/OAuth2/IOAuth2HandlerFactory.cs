/*
 * Returns a token requester for a given OAuth profile.
 */
using Pelrobex.Data.Model.OAuth;

namespace Pelrobex.Data.Transform.Webservices.OAuth2
{
    public interface IOAuth2HandlerFactory
    {
        IOAuthTokenRequest Get(OAuthDto authEntity);
    }
}
