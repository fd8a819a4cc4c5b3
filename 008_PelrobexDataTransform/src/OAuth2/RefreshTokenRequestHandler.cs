/*
 * Gets a new OAuth token by refresh. It loads the entity named by auth.RefreshId, substitutes
 * values from auth into that entity's request settings, runs the request with RestSharp and parses
 * the token from the response. The token is encrypted and saved on auth, then returned in plain
 * form. An empty string means no request was made.
 */
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using RestSharp;
using System;

namespace Pelrobex.Data.Transform.OAuth2
{
    public class RefreshTokenRequestHandler : IOAuthTokenRequest
    {
        public string GetToken(OAuth auth)
        {
            // GetEntity throws ArgumentException for a null or empty RefreshId before the
            // RefreshToken check runs. A null entity or an empty RefreshToken leads to an empty
            // string.
            var refreshAuth = GetEntity<OAuth>(auth.RefreshId);
            if (!String.IsNullOrEmpty(auth.RefreshToken) && refreshAuth != null)
            {
                // Changes the loaded refreshAuth in place, so the client and request below are
                // built from the substituted values.
                ReplaceSpecialTokens(auth, refreshAuth);
                var client = OAuthHelper.GetClient(refreshAuth);
                var req = OAuthHelper.GetHttpRequest(client, refreshAuth);

                var res = client.Execute(req);

                // Only ResponseStatus.Error throws here. Other statuses, such as TimedOut or a
                // completed response with an HTTP error code, go on to ParseResponse.
                if (res.ResponseStatus == ResponseStatus.Error)
                {
                    Exception ex = res.ErrorException;
                    throw new OAuthAuthenticationException(string.Format(TransformRsrc.OAUTH_REFRESH_EXCEPTION_MESSAGE, ex.Message, auth.OAuthId),ex);
                }

                var ret = OAuthHelper.ParseResponse(res, refreshAuth);
                if (auth.PersistToken || !String.IsNullOrEmpty(auth.RefreshToken))
                {
                    // The token is stored encrypted before auth.Update is called.
                    auth.PersistentToken = Encryption.EncryptString(ret);
                    auth.Update();
                }

                return ret;
            }
            return String.Empty;
        }

        public string Describe(OAuth auth)
        {
            // Describing a refresh request is not supported, so callers get NotSupportedException.
            throw new NotSupportedException();
        }

        private void ReplaceSpecialTokens(OAuth auth, OAuth refreshAuth)
        {
            refreshAuth.TokenURL = OAuthHelper.ReplaceSpecialTokens(auth, refreshAuth.TokenURL);
            refreshAuth.TokenRequestHeaders = OAuthHelper.ReplaceSpecialTokens(auth, refreshAuth.TokenRequestHeaders);
            refreshAuth.TokenRequestHeaders = OAuthHelper.ReplaceSpecialTokens(auth, refreshAuth.TokenRequestHeaders);
            refreshAuth.TokenRequestSettings = OAuthHelper.ReplaceSpecialTokens(auth, refreshAuth.TokenRequestSettings);
            refreshAuth.TokenPath = OAuthHelper.ReplaceSpecialTokens(auth, refreshAuth.TokenPath);
            refreshAuth.RefreshPath = OAuthHelper.ReplaceSpecialTokens(auth, refreshAuth.RefreshPath);
            refreshAuth.ExpiryPath = OAuthHelper.ReplaceSpecialTokens(auth, refreshAuth.ExpiryPath);
            refreshAuth.ErrorPath = OAuthHelper.ReplaceSpecialTokens(auth, refreshAuth.ErrorPath);
            refreshAuth.UserName = OAuthHelper.ReplaceSpecialTokens(auth, refreshAuth.UserName);
            refreshAuth.Password = Encryption.EncryptString(OAuthHelper.ReplaceSpecialTokens(auth, refreshAuth.Password));
        }

        private T GetEntity<T>(string id)
        {
            if (String.IsNullOrEmpty(id))
            {
                throw new ArgumentException($"Parameter {nameof(id)} cannot be null or emtpy.");
            }
            return HibernateQuery.Retrieve<T>(SessionBuilderFactory.CurrentBuilder, id, false);
        }
    }
}
