using System;
using System.Linq;
using System.Text;

using RestSharp;

using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.Xml;
using Newtonsoft.Json.Linq;


namespace Pelrobex.Data.Transform.OAuth2
{
    /// <summary>
    /// Gets a token from a proxy address built from the token URL and the consumer key.
    /// </summary>
    public class ProxiedTokenRequestHandler : IOAuthTokenRequest
    {
        //
        // Private Members
        //
        const string MIME_TYPE_JSON = "application/json";
        const string MIME_TYPE_XML = "application/xml";
        //
        // Public Methods
        //
        public string GetToken(OAuth auth)
        {
            // A record with no stored token, or a missing or past expiry, fetches a new token.
            // Otherwise the stored token is decrypted and returned.
            if (string.IsNullOrEmpty(auth.PersistentToken) || TokenExpired(auth))
            {
                return GetNewToken(auth);
            }
            return Encryption.DecryptString(auth.PersistentToken, null);
        }
        /// <summary>
        /// Performs an OAuth authentication request.
        /// </summary>
        /// <returns>The token provided by the OAuth server.</returns>
        public string GetNewToken(OAuth auth)
        {
            var client = GetClient(auth);
            var request = GetHttpRequest(auth);

            var httpResponse = client.Execute(request);

            if (httpResponse.ResponseStatus == ResponseStatus.Error)
            {
                var ex = httpResponse.ErrorException;
                throw new OAuthAuthenticationException(string.Format(TransformRsrc.OAUTH_EXCEPTION_MESSAGE, ex.Message, auth.OAuthId), ex);
            }

            // Errors come from status codes only. Transport failures have already thrown above.
            string result = ParseResponse(httpResponse, auth);

            if (auth.PersistToken)
            {
                auth.PersistentToken = Encryption.EncryptString(result);
                // The token is saved before refresh and expiry values are set. Those changes are
                // made on auth below but are not saved here.
                auth.Save();
            }

            OAuthHelper.SetRefreshTokenSettings(httpResponse, auth);

            return result;
        }
        /// <summary>
        /// Not used by this Class.
        /// </summary>
        /// <param name="auth"></param>
        /// <returns></returns>
        public string Describe(OAuth auth)
        {
            return string.Empty;
        }
        //
        // Private Methods
        //
        /// <summary>
        /// Creates the rest client.
        /// </summary>
        /// <param name="auth">The Auth object containing the OAuth request setting.</param>
        /// <returns>A new rest client.</returns>
        private RestClient GetClient(OAuth auth)
        {
            ExceptionExtensions.Check<ArgumentNullException>(!string.IsNullOrEmpty(auth.TokenURL), "TokenURL is required.");

            // The request address is TokenURL with ConsumerKey appended as a path segment.
            var client = new RestClient(FormatURL(auth));
            client.Timeout = auth.ConnectionTimeout * 1000;
            return client;
        }
        /// <summary>
        /// Creates a new request.
        /// </summary>
        /// <param name="auth">The Auth object containing the OAuth request setting.</param>
        /// <returns>A new rest request.</returns>
        private RestRequest GetHttpRequest(OAuth auth)
        {
            return new RestRequest(Method.GET);
            
        }
        /// <summary>
        /// Parses the returned JSON reponse and extracts the key/value pair which has the OAuth token.
        /// </summary>
        /// <param name="response">The Response from the OAuth Server.</param>
        /// <param name="auth">The Auth object containing the OAuth request setting.</param>
        /// <returns>The token as a string.</returns>
        private string ParseResponse(IRestResponse response, OAuth auth)
        {
            if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                throw new OAuthAuthenticationException(string.Format(TransformRsrc.OAUTH_EXCEPTION_MESSAGE, "Authentication Failed.", auth.OAuthId));
            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                throw new OAuthAuthenticationException("Malformed request.");

            // Outer square brackets are trimmed so that a one-element JSON array can be read as
            // its object.
            var json = System.Text.Encoding.UTF8.GetString(response.RawBytes).TrimStart(new[] { '[' }).TrimEnd(new[] { ']' });

            var token = JSONParser.GetToken(json, auth.TokenPath) as JProperty;
            
            ExceptionExtensions.Check<FormatException>(token != null, string.Format(TransformRsrc.PATH_NOT_FOUND, auth.TokenPath));

            // A value that is not a string, such as a number, gives an empty string.
            return JSONHelper.ValueFromProperty(token) as string ?? string.Empty;
        }
        private string FormatURL(OAuth auth)
        {
            var tokenUrl = auth.TokenURL.EndsWith("/") ? auth.TokenURL : auth.TokenURL + "/";

            var baseUri = new Uri(tokenUrl);

            var tokenKeyUri = new Uri(auth.ConsumerKey, UriKind.Relative);

            var combinedUri = new Uri (baseUri, tokenKeyUri);

            return combinedUri.AbsoluteUri;
        }
        private bool TokenExpired(OAuth auth)
        {
            if (!string.IsNullOrEmpty(auth.TokenExpiry))
            {
                // TokenExpiry is compared directly with UtcNow, which matches the UTC values
                // written by ParseDateTime.
                var expiry = Convert.ToDateTime(auth.TokenExpiry);

                if (DateTime.UtcNow > expiry)
                {
                    // An expired token and its expiry are cleared on auth, but this method does
                    // not save them.
                    auth.PersistentToken = string.Empty;
                    auth.TokenExpiry = string.Empty;
                    return true;
                }
            }
            else
            {
                return true;
            }
            return false;
        }
    }
}
