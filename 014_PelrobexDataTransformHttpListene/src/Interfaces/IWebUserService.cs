/*
 * Matches a web user to an endpoint and a token, then checks it: the Basic filter calls Authorize,
 * the Bearer filter AuthorizeOAuth2.
 */
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Data.Repository.WebUsers;

namespace Pelrobex.Data.Transform.HttpListener.Interfaces
{
    public interface IWebUserService
    {
        bool TryGetMatchingUser(HttpListenerEndpointDto endpoint, string userToken, out WebUser webUser);

        bool Authorize(WebUser webUser, string username, string password);
        bool AuthorizeOAuth2(WebUser webUser);
    }
}
