/*
 * Builds the parts of an OAuth token request and reads the token endpoint's reply. GetHeaders,
 * GetContentType and GetContent turn an OAuthDto into headers, a content type and a body. Before
 * that, ReplaceSpecialTokens fills placeholders in the templates, such as timestamps, random
 * values and stored credentials. ParseResponse accepts only 200 or 201 replies, writes the refresh
 * token and expiry back onto the same OAuthDto, and then extracts the token through the JSON or
 * XML reader chosen by ResponseMimeType. Other statuses become an OAuthAuthenticationException
 * built from ErrorPath. ParameteriseOAuth flattens the settings into a query-style string.
 */
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Xml;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Mime;
using System.Text;
using System.Web;
using Newtonsoft.Json.Linq;
using System.Runtime.CompilerServices;

namespace Pelrobex.Data.Transform.Webservices.OAuth2
{
    /// <summary>
    /// Static helper for OAuth
    /// </summary>
    public static class OAuthHelper
    {
        /// <summary>
        /// AddBody compares these with the raw ResponseMimeType string, but GetValue compares them
        /// with the parsed media type. So "application/json; charset=utf-8" is rejected as a body
        /// type yet accepted when reading a response.
        /// </summary>
        private const string MIME_TYPE_JSON = "application/json";
        private const string MIME_TYPE_XML = "application/xml";
        private const string URL_FORM_ENCODED_HEADER = "application/x-www-form-urlencoded";

        /// <summary>
        /// Entries are added in this order: user-agent, then the Basic Authorization header, then
        /// the parsed TokenRequestHeaders, merged with the Ignore duplicate option against those
        /// already present. The dictionary uses the default case-sensitive comparer, so
        /// "User-Agent" from the settings is a different key from "user-agent".
        /// </summary>
        internal static Dictionary<string, string> GetHeaders(OAuthDto auth, IConnectorAuthRequestUrlProvider authRequestUrlProvider)
        {
            var headers = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(auth.TokenRequestUserAgent))
            {
                headers.Add("user-agent", auth.TokenRequestUserAgent);
            }

            AddSecrets(headers, auth);

            if (!string.IsNullOrEmpty(auth.TokenRequestHeaders))
            {
                var headerInformation = ReplaceSpecialTokens(authRequestUrlProvider, auth, auth.TokenRequestHeaders);
                headers.AddRange(headerInformation.ParseStringIntoTokens(), DictionaryExtensions.DuplicateItemHandling.Ignore);
            }

            return headers;
        }


        /// <summary>
        /// Returns null when no ResponseMimeType is set. A malformed value throws from the
        /// ContentType constructor.
        /// </summary>
        internal static ContentType GetContentType(OAuthDto auth)
        {
            if (!string.IsNullOrEmpty(auth.ResponseMimeType))
            {
                return new ContentType(auth.ResponseMimeType);
            }
            return null;
        }

        /// <summary>
        /// Special tokens are replaced before the type switch, so every branch receives the
        /// filled-in settings. Types other than UrlEncoded and Body send the settings text
        /// unchanged, labelled with ResponseMimeType, which may be null.
        /// </summary>
        internal static OAuth2RequestBody GetContent(OAuthDto auth, IConnectorAuthRequestUrlProvider authRequestUrlProvider)
        {
            var settings = ReplaceSpecialTokens(authRequestUrlProvider, auth, auth.TokenRequestSettings);
            switch (auth.TokenRequestType)
            {
                case OAuthTokenRequestType.UrlEncoded:
                    return AddUrlEncodedBody(settings);
                case OAuthTokenRequestType.Body:
                    return AddBody(auth, settings);
            }
            return new OAuth2RequestBody(auth.ResponseMimeType, settings);
        }

        /// <summary>
        /// Add a URLEncoded mime type body to the request from OAuthDto
        /// </summary>
        /// <param name="settings"></param>
        private static OAuth2RequestBody AddUrlEncodedBody(string settings)
        {
            // Keys and values are each UrlEncoded, so the pairs grant_type=client_credentials and
            // scope "a b" become "grant_type=client_credentials&scope=a+b".
            var pairs = settings.ParseStringIntoTokens().Select(pair => $"{HttpUtility.UrlEncode(pair.Key)}={HttpUtility.UrlEncode(pair.Value)}").ToArray();
            var bodyContent = string.Join("&", pairs);
            return new OAuth2RequestBody(URL_FORM_ENCODED_HEADER, bodyContent);
        }

        /// <summary>
        /// Setting both flags is a configuration error, and with neither set no Authorization entry
        /// is added. At most one Basic header is added, and this runs before TokenRequestHeaders
        /// are merged, so the Add in SetBasicAuthHeader never meets a duplicate key.
        /// </summary>
        private static void AddSecrets(Dictionary<string, string> headers, OAuthDto auth)
        {
            if (auth.UserAsBasic && auth.ConsumerAsBasic)
            {
                throw new OAuthInvalidConfigException(OAuthRsrc.USER_AND_CONSUMER_BASIC_BOTH_SET);
            }

            if (auth.ConsumerAsBasic)
            {
                SetBasicAuthHeader(headers, auth.ConsumerKey, auth.ConsumerSecret);
            }
            else if (auth.UserAsBasic)
            {
                SetBasicAuthHeader(headers, auth.UserName, auth.Password);
            }
        }

        private static void SetBasicAuthHeader(Dictionary<string, string> headers, string username, string password)
        {
            // The password is decrypted before encoding, while the username is used as stored.
            var serializer = new HttpBasicAuthCredentialSerializer
            {
                User = username,
                Pass = password.DecryptString(nameof(OAuthDto.Password))
            };
            headers.Add("Authorization", serializer.EncodedToken);
        }

        /// <summary>
        /// Add the body content to the request from AuthSettings
        /// </summary>
        /// <param name="auth"></param>
        /// <param name="body"></param>
        private static OAuth2RequestBody AddBody(OAuthDto auth, string body)
        {
            // A Body request needs a mime type that exactly equals one of the two constants. A
            // missing type throws ArgumentNullException, and any other type throws
            // OAuthInvalidConfigException.
            if (string.IsNullOrEmpty(auth.ResponseMimeType))
            {
                throw new ArgumentNullException("Mimetype is required when RequestType is set to body.");
            }

            if(auth.ResponseMimeType != MIME_TYPE_JSON && auth.ResponseMimeType != MIME_TYPE_XML)
            {
                throw new OAuthInvalidConfigException(string.Format(WebservicesRsrc.CONTENT_TYPE_INVALID_EXCEPTION, auth.ResponseMimeType));
            }
            return new OAuth2RequestBody(auth.ResponseMimeType, body);
        }

        /// <summary>
        /// Paramaterises the o auth.
        /// </summary>
        /// <param name="oAuth">The o auth.</param>
        /// <returns></returns>
        public static string ParameteriseOAuth(this OAuthDto oAuth)
        {
            // Writes a fixed sequence of name=value pairs joined by "&". ConsumerSecret and
            // Password are decrypted first, so the output holds their decrypted values.
            var paramBuilder = new StringBuilder();
            AddParameter(paramBuilder, nameof(oAuth.OAuthId), oAuth.OAuthId);
            AddParameter(paramBuilder, nameof(oAuth.RefreshId), oAuth.RefreshId);
            AddParameter(paramBuilder, nameof(oAuth.Description), oAuth.Description);
            AddParameter(paramBuilder, nameof(oAuth.ConsumerAsBasic), oAuth.ConsumerAsBasic);
            AddParameter(paramBuilder, nameof(oAuth.ConsumerKey), oAuth.ConsumerKey);
            AddParameter(paramBuilder, nameof(oAuth.ConsumerSecret), oAuth.ConsumerSecret.DecryptString(string.Empty));
            AddParameter(paramBuilder, nameof(oAuth.UserAsBasic), oAuth.UserAsBasic);
            AddParameter(paramBuilder, nameof(oAuth.UserName), oAuth.UserName);
            AddParameter(paramBuilder, nameof(oAuth.Password), oAuth.Password.DecryptString(string.Empty));
            AddParameter(paramBuilder, nameof(oAuth.AuthoriseURL), oAuth.AuthoriseURL);
            AddParameter(paramBuilder, nameof(oAuth.TokenURL), oAuth.TokenURL);
            AddParameter(paramBuilder, nameof(oAuth.TokenPath), oAuth.TokenPath);
            AddParameter(paramBuilder, nameof(oAuth.RefreshPath), oAuth.RefreshPath);
            AddParameter(paramBuilder, nameof(oAuth.ExpiryPath), oAuth.ExpiryPath);
            AddParameter(paramBuilder, nameof(oAuth.ErrorPath), oAuth.ErrorPath);
            AddParameter(paramBuilder, nameof(oAuth.PersistToken), oAuth.PersistToken);
            AddParameter(paramBuilder, nameof(oAuth.RefreshToken), oAuth.RefreshToken);
            AddParameter(paramBuilder, nameof(oAuth.TokenExpiry), oAuth.TokenExpiry);
            AddParameter(paramBuilder, nameof(oAuth.HttpRequestType), oAuth.HttpRequestType);
            AddParameter(paramBuilder, nameof(oAuth.TokenRequestType), oAuth.TokenRequestType);
            AddParameter(paramBuilder, nameof(oAuth.TokenRequestHeaders), oAuth.TokenRequestHeaders);
            AddParameter(paramBuilder, nameof(oAuth.TokenRequestSettings), oAuth.TokenRequestSettings);
            AddParameter(paramBuilder, nameof(oAuth.RefreshRequestSettings), oAuth.RefreshRequestSettings);
            AddParameter(paramBuilder, nameof(oAuth.TokenRequestUserAgent), oAuth.TokenRequestUserAgent);
            AddParameter(paramBuilder, nameof(oAuth.AuthenticatedHeaders), oAuth.AuthenticatedHeaders);
            AddParameter(paramBuilder, nameof(oAuth.AuthHeaderToken), oAuth.AuthHeaderToken);
            AddParameter(paramBuilder, nameof(oAuth.AuthenticatedPrefix), oAuth.AuthenticatedPrefix);
            AddParameter(paramBuilder, nameof(oAuth.AuthHeaderToken), oAuth.AuthHeaderToken);
            AddParameter(paramBuilder, nameof(oAuth.ResponseMimeType), oAuth.ResponseMimeType);
            AddParameter(paramBuilder, nameof(oAuth.ConnectionTimeout), oAuth.ConnectionTimeout);
            AddParameter(paramBuilder, nameof(oAuth.CultureInfo), oAuth.CultureInfo);
            return paramBuilder.ToString();
        }

        private static void AddParameter(StringBuilder paramBuilder, string name, object value)
        {
            if (paramBuilder.Length > 0)
            {
                paramBuilder.Append("&");
            }
            // The name is appended unencoded and the value UrlEncoded, with null written as empty.
            // For example, a Description of "a&b" becomes "Description=a%26b", and a null
            // RefreshId becomes "RefreshId=".
            paramBuilder.Append(name + "=" + HttpUtility.UrlEncode(value?.ToString() ?? string.Empty));
        }

        /// <summary>
        /// Replaces the special tokens such as {timestamp}.
        /// </summary>
        /// <param name="auth">The authentication.</param>
        /// <param name="value">The value.</param>
        internal static string ReplaceSpecialTokens(IConnectorAuthRequestUrlProvider authRequestUrlProvider, OAuthDto auth, string value)
        {
            // The table is rebuilt on every call, so timestamps, random values and the guid differ
            // between calls, including between the headers and the body of one request. Password
            // and client_secret are inserted as stored, without the decryption the Basic header
            // gets. The token entry is the persisted token, not a freshly fetched one.
            var specialReplacements = new Dictionary<string, string>
            {
                {"timestamp", DateTime.Now.ToString()},
                {"timestamp_unix", DateTimeOffset.Now.ToUnixTimeSeconds().ToString()},
                {"utc", DateTime.Now.ToUniversalTime().ToString(WebservicesRsrc.UTC_FORMAT)},
                {"user_name", auth.UserName},
                {"password", auth.Password},
                {"client_id", auth.ConsumerKey},
                {"client_secret", auth.ConsumerSecret},
                {"refresh_token", auth.RefreshToken},
                {"random_smallint", RandomUtils.RandomInteger(0, 65535).ToString()},
                {"random_int", RandomUtils.RandomInteger(0, int.MaxValue).ToString()},
                {"random_base64", StringUtils.Base64Encode(RandomUtils.RandomString(12, true))},
                {"random_string", RandomUtils.RandomString(12, true)},
                {"guid", Guid.NewGuid().ToString()},
                {"token_url", auth.TokenURL},
                {"token_headers", auth.TokenRequestHeaders},
                {"token_path", auth.TokenPath},
                {"refresh_path", auth.RefreshPath},
                {"expiry_path", auth.ExpiryPath},
                {"error_path", auth.ErrorPath},
                {"token", auth.PersistentToken},
                {"redirect_uri", UriUtility.ConditionalURLBuild(authRequestUrlProvider.BaseUrl, "OAuthCallback" )},
            };

            // Every entry becomes a custom replacement keyed by its name, and TransformString is
            // then called with null for its second argument.
            var replacements = specialReplacements
                .Select(i => new TransformTaskFieldReplacement
                {
                    IsCustomReplacement = true,
                    FieldId = i.Key,
                    Value = i.Value
                })
                .ToList();

            return TransformTaskListGenerator.TransformString(value, null, replacements);
        }

        /// <summary>
        /// The refresh and expiry settings are written onto auth before the token is read, so they
        /// are updated even when the token path then fails.
        /// </summary>
        internal static string ParseResponse(IResponse<string> response, OAuthDto auth, ConfigurationServices configurationServices)
        {
            if (response.StatusCode == System.Net.HttpStatusCode.OK || response.StatusCode == System.Net.HttpStatusCode.Created)
            {
                SetRefreshTokenSettings(response, auth, configurationServices);
                return GetTokenValue(response, auth, configurationServices);
            }
            throw new OAuthAuthenticationException(GetErrorFromResponse(response, auth, configurationServices));
        }

        /// <summary>
        /// A refresh path without an expiry path is rejected before anything is read. The refresh
        /// token must be present and is stored encrypted. An empty expiry value clears TokenExpiry
        /// rather than failing.
        /// </summary>
        public static void SetRefreshTokenSettings(IResponse<string> response, OAuthDto auth, ConfigurationServices configurationServices)
        {
            var isRefreshPath = !string.IsNullOrEmpty(auth.RefreshPath);
            var isExpiryPath = !string.IsNullOrEmpty(auth.ExpiryPath);

            if (isRefreshPath && !isExpiryPath)
            {
                throw new OAuthInvalidConfigException(OAuthRsrc.REFRESH_TOKEN_WITHOUT_EXPIRY);
            }

            if (isRefreshPath)
            {
                var refreshToken = GetValue(response, auth, auth.RefreshPath, configurationServices);
                ExceptionExtensions.Check<OAuthResponseException>(!string.IsNullOrEmpty(refreshToken), string.Format(WebservicesRsrc.PATH_NOT_FOUND, auth.RefreshPath));
                auth.RefreshToken = refreshToken.EncryptString();
            }

            if (isExpiryPath)
            {
                var expiryValue = GetValue(response, auth, auth.ExpiryPath, configurationServices);
                if (string.IsNullOrEmpty(expiryValue))
                {
                    auth.TokenExpiry = string.Empty;
                    return;
                }
                auth.TokenExpiry = ParseExpiryDateTime(expiryValue, auth);
            }
        }

        /// <summary>
        /// An empty or missing token value throws OAuthResponseException naming TokenPath.
        /// </summary>
        private static string GetTokenValue(IResponse<string> response, OAuthDto auth, ConfigurationServices configurationServices)
        {
            var token = GetValue(response, auth, auth.TokenPath, configurationServices);
            ExceptionExtensions.Check<OAuthResponseException>(!string.IsNullOrEmpty(token), string.Format(WebservicesRsrc.PATH_NOT_FOUND, auth.TokenPath));
            return token;
        }

        /// <summary>
        /// Both the mime type and the response body must be non-empty. MediaType drops parameters,
        /// so "application/xml; charset=utf-8" goes to the XML reader, and any other type throws
        /// ArgumentException.
        /// </summary>
        private static string GetValue(IResponse<string> response, OAuthDto auth, string path, ConfigurationServices configurationServices)
        {
            ExceptionExtensions.Check<ArgumentNullException>(!string.IsNullOrEmpty(auth.ResponseMimeType), "OAuth.ResponseMimeType cannot be null.");
            ExceptionExtensions.Check<ArgumentNullException>(!string.IsNullOrEmpty(response.Value), "IRestRepsonse.Content is empty.");

            var contentType = new ContentType(auth.ResponseMimeType);
            switch (contentType.MediaType)
            {
                case MIME_TYPE_JSON:
                    return new JSONOAuthResponse(configurationServices).GetTokenValue(response.Value, path);

                case MIME_TYPE_XML:
                    return new XmlOAuthResponse(configurationServices).GetTokenValue(response.Value, path);

                default:
                    throw new ArgumentException(string.Format(WebservicesRsrc.CONTENT_TYPE_INVALID_EXCEPTION, auth.ResponseMimeType), "auth.ResponseMimeType");
            }
        }

        /// <summary>
        /// A missing error value and an OAuthResponseException from the reader both end as an
        /// OAuthInvalidConfigException naming ErrorPath. Other exceptions, such as one for an
        /// unsupported mime type, pass through unchanged.
        /// </summary>
        private static string GetErrorFromResponse(IResponse<string> response, OAuthDto auth, ConfigurationServices configurationServices)
        {
            try
            {
                var error = GetValue(response, auth, auth.ErrorPath, configurationServices);
                if (string.IsNullOrEmpty(error))
                {
                    throw new OAuthInvalidConfigException(string.Format(OAuthRsrc.OAUTH_RESPONSE_ERROR_PATH_INVALID, auth.ErrorPath));
                }
                return string.Format(OAuthRsrc.OAUTH_RESPONSE_ERROR, Environment.NewLine, error);
            }
            catch (OAuthResponseException)
            {
                throw new OAuthInvalidConfigException(string.Format(OAuthRsrc.OAUTH_RESPONSE_ERROR_PATH_INVALID, auth.ErrorPath));
            }
        }

        /// <summary>
        /// A value that parses as a number is taken as seconds from now: "3600" at 10:00 local time
        /// gives 11:00, converted to UTC in the resource format. Otherwise the value is read as a
        /// date, with the current culture or with the culture named in CultureInfo. Every failure,
        /// including an unknown culture name, is rethrown as OAuth2TokenException carrying the
        /// value and the original message.
        /// </summary>
        internal static string ParseExpiryDateTime(string expiryValue, OAuthDto auth)
        {
            string result;
            try
            {
                if (double.TryParse(expiryValue, out var seconds))
                {
                    result =
                        DateTime.Now.AddSeconds(seconds).ToUniversalTime().ToString(WebservicesRsrc.UTC_FORMAT);
                }
                else if (string.IsNullOrEmpty(auth.CultureInfo))
                {
                    result = Convert.ToDateTime(expiryValue).ToUniversalTime().ToString(WebservicesRsrc.UTC_FORMAT);
                }
                else
                {
                    // The true argument lets the culture pick up the user's overridden settings
                    // when it matches the current user culture.
                    var parseInfo = new CultureInfo(auth.CultureInfo, true);
                    result = Convert.ToDateTime(expiryValue, parseInfo).ToUniversalTime()
                        .ToString(WebservicesRsrc.UTC_FORMAT);
                }
            }
            catch (Exception ex)
            {
                throw new OAuth2TokenException(string.Format(WebservicesRsrc.OAUTH_INVALID_EXPIRY, expiryValue,
                    Environment.NewLine, ex.Message));
            }

            return result;
        }
    }
}
