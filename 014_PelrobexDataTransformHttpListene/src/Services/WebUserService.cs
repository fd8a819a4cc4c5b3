/*
 * Looks up and checks the web users allowed on listener endpoints. A user is found by token among
 * enabled users linked to the endpoint, and the two authorize methods then accept it only for the
 * matching authentication type.
 */
using System.Linq;
using NHibernate.Linq;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Data.Repository.WebUsers;
using Pelrobex.Data.Transform.HttpListener.Authentication.Basic;
using Pelrobex.Data.Transform.HttpListener.Interfaces;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Utils.Cryptography;

namespace Pelrobex.Data.Transform.HttpListener.Services
{
    public class WebUserService : IWebUserService
    {
        private readonly ISessionBuilder _builder;
        private readonly IEncryptProvider _encryptProvider;

        public WebUserService(ISessionBuilder builder, IEncryptProvider encryptProvider)
        {
            _builder = builder;
            _encryptProvider = encryptProvider;
        }

        public bool TryGetMatchingUser(HttpListenerEndpointDto endpoint, string userToken, out WebUser webUser)
        {
            // Each lookup opens and disposes its own session. Custom property values and their
            // properties are fetched in the same query, so they are loaded before the session
            // closes.
            using (var session = _builder.OpenSession())
            {
                // The token is compared as a string against the stored token's text. More than one
                // match makes SingleOrDefault throw, and no match gives null and false.
                webUser = session.Query<WebUser>()
                                 .FetchMany(x => x.CustomPropertyValues)
                                 .ThenFetch(x => x.CustomProperty)
                                 .Where(u =>
                                                u.UserToken.ToString() == userToken &&
                                                u.IsEnabled &&
                                                u.HttpListenerEndpoints.Any(e => e.HttpListenerEndpointId == endpoint.HttpListenerEndpointId))
                                 .SingleOrDefault();
                return webUser != null;
            }
        }

        public bool Authorize(WebUser webUser, string username, string password)
        {
            // Basic credentials are checked only for an enabled user set to basic authentication.
            // The stored credentials come from the mapper using the encrypt provider and are
            // compared by BasicAuthHelper.
            if (!webUser.IsEnabled || webUser.HttpAuthenticationType != Resources.HttpAuthenticationType.eBasicAuthentication)
            {
                return false;
            }

            var authenticationDto = WebUserMapper.Build(webUser, _encryptProvider);
            return BasicAuthHelper.IsCredentialMatch(username, password, authenticationDto.Username, authenticationDto.Password);
        }

        public bool AuthorizeOAuth2(WebUser webUser)
        {
            // Only the user's enabled state and authentication type are checked here, and no token
            // is examined.
            if (!webUser.IsEnabled || webUser.HttpAuthenticationType != Resources.HttpAuthenticationType.eOAuth20)
            {
                return false;
            }

            return true;
        }
    }
}
