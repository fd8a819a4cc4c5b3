using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Pelrobex.Utils.Net;

namespace Pelrobex.Utils.Mail
{
    /// <summary>
    /// Used to get a new bearer token from Azure. The Azure Bearer token lasts up to 60 mins. When we
    /// get the bearer token we also get a refresh token. The refresh token  can be used to get another
    /// new bearer token. A new bearer token is only requested when the stored token has expired or
    /// is about to expire.
    /// </summary>
    internal class AzureAuthRequester
    {
        private class AzureTokenResponse
        {
            public string token_type { get; set; }
            public string scope { get; set; }
            public int expires_in { get; set; }
            public int ext_expires_in { get; set; }
            public string access_token { get; set; }
            public string refresh_token { get; set; }
        }

        private class AzureAuthException
        {
            public string error { get; set; }
            public string error_description { get; set; }
        }

        /// <summary>
        /// A token within 300 seconds of expiry is treated as expired.
        /// </summary>
        private const int TIME_TO_EXPIRE_SECONDS = 300; // 5 minutes
        private const string SMTP_SCOPE = "https://outlook.office365.com/SMTP.Send";
        private const string POP_SCOPE = "https://outlook.office365.com/POP.AccessAsUser.All";
        public const string SERVICE_BASE_URI = @"https://login.microsoftonline.com";

        private readonly BaseUrlProvider _urlProvider;

        public AzureAuthRequester(BaseUrlProvider urlProvider)
        {
            _urlProvider = urlProvider;
        }

        /// <summary>
        /// Returns true only when a new token was fetched. An empty or unparsable TokenExpiry
        /// leaves the model as it is and returns false.
        /// </summary>
        public bool RefreshAuthToken(AzureAuthModel authModel, RequestType requestType)
        {
            var wasRegenerated = false;
            // If expiry is the minimum date or within TIME_TO_EXPIRE of expiry, get new token
            if (!string.IsNullOrEmpty(authModel.TokenExpiry)
                && System.DateTime.TryParse(authModel.TokenExpiry, out var expiryDate))
            {
                // For example, expiry 10:00:00 with the UTC time at 09:56 gives 09:55 < 09:56, so
                // a new token is fetched.
                if (expiryDate == System.DateTime.MinValue
                    || expiryDate.AddSeconds(-TIME_TO_EXPIRE_SECONDS) < System.DateTime.Now.ToUniversalTime())
                {
                    GetNewToken(authModel, requestType);
                    wasRegenerated = true;
                }
            }

            return wasRegenerated;
        }

        /// <summary>
        /// Trades the refresh token for new tokens. The access token, refresh token and expiry are
        /// all replaced. expires_in 3600 at 09:00:00 UTC gives an expiry of 10:00:00.
        /// </summary>
        private void GetNewToken(AzureAuthModel authModel, RequestType requestType)
        {
            // Any request type other than Smtp gets the POP scope.
            var scope = requestType == RequestType.Smtp ? SMTP_SCOPE : POP_SCOPE;
            var requestParameters = new Dictionary<string, string>
            {
                { "client_id", authModel.ClientId },
                {"scope", $"offline_access openid {scope}"},
                {"refresh_token", authModel.RefreshToken},
                {"grant_type", "refresh_token" },
                {"client_secret", authModel.ClientSecret}
            };
            var content = AddUrlEncodedBody(requestParameters);
            var url = MethodUrl(authModel);

            try
            {
                var res = SimpleHttpRequest.ExecutePostUrlEncodedRequest(MethodUrl(authModel), content);
                var tokenResponse = JsonConvert.DeserializeObject<AzureTokenResponse>(res.Value);
                authModel.AccessToken = tokenResponse.access_token;
                authModel.RefreshToken = tokenResponse.refresh_token;
                authModel.TokenExpiry = System.DateTime.Now.ToUniversalTime().AddSeconds(tokenResponse.expires_in).ToString("s");
            }
            catch (EmailServiceHttpException exHttp)
            {
                
                // Uses the service's error_description when a response body came back; otherwise
                // it uses the URL, web status and message.
                var errorTxt = exHttp?.Response != null
                    ? JsonConvert.DeserializeObject<AzureAuthException>(exHttp?.Response?.Value).error_description
                    : $"{url} - {exHttp.WebStatus} - {exHttp.Message}";
                // Only EmailServiceHttpException is turned into AzureTokenRefreshException; other
                // exceptions pass through unchanged.
                throw new AzureTokenRefreshException(string.Format(MailRsrc.AZURE_ACCESS_TOKEN_ERR,
                    errorTxt));
            }
        }

        /// <summary>
        /// The url to get a new auth token.
        /// </summary>
        /// <param name="authModel"></param>
        /// <returns></returns>
        private string MethodUrl(AzureAuthModel authModel)
        {
            // For example, the base URL and tenant give "{base}/{tenant}/oauth2/v2.0/token".
            return $"{_urlProvider.BaseUrl}/{authModel.TennantId}/oauth2/v2.0/token";
        }

        /// <summary>
        /// Builds a form-urlencoded body: each key and value is URL-encoded, and pairs are joined
        /// with '&amp;'. Spaces in the scope become '+'.
        /// </summary>
        private static string AddUrlEncodedBody(Dictionary<string, string> requestParameters)
        {

            var formEncodedPairs =
                requestParameters
                    .Select(pair => $"{System.Web.HttpUtility.UrlEncode(pair.Key)}={System.Web.HttpUtility.UrlEncode(pair.Value)}")
                    .ToArray();

            return String.Join("&", formEncodedPairs);
        }
    }
}
