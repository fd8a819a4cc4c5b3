/*
 * Turns an OAuth configuration into a RestSharp client and token request, and then reads the token
 * out of the server's reply. Callers build the client with GetClient, the request with
 * GetHttpRequest, and pass the executed response to ParseResponse. Header and settings templates
 * are filled in by ReplaceSpecialTokens before use. ParseResponse also changes the passed OAuth
 * object: it stores the encrypted refresh token, sets the expiry in UTC and may switch
 * PersistToken on. Values are read from the reply by the JSON or XML reader, chosen by
 * ResponseMimeType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Mime;

using RestSharp;
using RestSharp.Extensions;

using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using GlobalResources = Pelrobex.Resources;

namespace Pelrobex.Data.Transform.OAuth2
{
    internal static class OAuthHelper
    {
        /// <summary>
        /// Compared against ContentType.MediaType, which drops parameters, so "application/json;
        /// charset=utf-8" still matches.
        /// </summary>
        const string MIME_TYPE_JSON = "application/json";
        const string MIME_TYPE_XML = "application/xml";
        const string ACCEPT_HEADER = "Accept";
        /// <summary>
        /// Passed as the name of a RequestBody parameter, which RestSharp uses as the body's
        /// content type.
        /// </summary>
        const string URL_FORM_ENCODED_HEADER = "application/x-www-form-urlencoded";
        
        internal static RestClient GetClient(OAuth auth)
        {
            ExceptionExtensions.Check<ArgumentNullException>(!string.IsNullOrEmpty(auth.TokenURL), "Token URL is required.");
            var client = new RestClient(auth.TokenURL);
            // ConnectionTimeout is in seconds and RestClient.Timeout is in milliseconds, so a
            // setting of 30 becomes 30000.
            client.Timeout = auth.ConnectionTimeout * 1000;
            // The user agent is replaced only when one is configured; otherwise the client's
            // default is kept.
            if(!string.IsNullOrEmpty(auth.TokenRequestUserAgent))
            {
                client.UserAgent = auth.TokenRequestUserAgent;
            }
            return client;
        }
        internal static RestRequest GetHttpRequest(RestClient client, OAuth auth)
        {
            // The method comes first, then the Accept and custom headers, then the credentials and
            // body that SetContent adds.
            var request = new RestRequest(GetHttpRequestMethod(auth));
            SetHeaders(request, auth);
            SetContent(client, request, auth);
            return request;
        }
        private static Method GetHttpRequestMethod(OAuth auth)
        {
            try
            {
                // A value that Converter cannot turn into a RestSharp Method is rethrown as a
                // configuration error that names the bad value; the original exception is not
                // kept.
                return Converter.ConvertTo<Method>(auth.HttpRequestType);
            }
            catch (Exception)
            {
                throw new OAuthInvalidConfigException(string.Format(OAuthRsrc.REQUEST_METHOD_INVALID, auth.HttpRequestType));
            }
        }
        private static void SetHeaders(RestRequest request, OAuth auth)
        {
            var contentType = GetContentType(auth);
            // No Accept header is sent when ResponseMimeType is unset.
            if (contentType != null)
            {
                SetHeader(request, ACCEPT_HEADER, contentType.MediaType);
            }
            if(!string.IsNullOrEmpty(auth.TokenRequestHeaders))
            {
                // The templated header string is split by ConnectionStringParser into name/value
                // pairs, and each pair becomes one request header.
                var headers = ConnectionStringParser.ParseStringIntoTokens(ReplaceSpecialTokens(auth, auth.TokenRequestHeaders));
                
                foreach(string key in headers.Keys)
                {
                    SetHeader(request, key, headers[key]);
                }
            }
        }
        private static void SetHeader(RestRequest request, string name, string value)
        {
            request.AddHeader(name, value);
        }
        internal static ContentType GetContentType(OAuth auth)
        {
            // System.Net.Mime.ContentType throws FormatException on a malformed media type string,
            // so a bad ResponseMimeType fails here.
            if (!string.IsNullOrEmpty(auth.ResponseMimeType))
            {
                return new ContentType(auth.ResponseMimeType);
            }
            return null;
        }
        private static void SetContent(RestClient client, RestRequest request, OAuth auth)
        {
            // Basic credentials are added whatever the TokenRequestType is, even when
            // TokenRequestSettings is empty.
            AddSecrets(client, request, auth);

            if (!string.IsNullOrEmpty(auth.TokenRequestSettings))
            {
                var requestSettings = ReplaceSpecialTokens(auth, auth.TokenRequestSettings);

                // Any TokenRequestType other than these three cases adds no content.
                switch (auth.TokenRequestType)
                {
                    case Resources.OAuthTokenRequestType.Body:
                        AddBody(request, auth, requestSettings);
                        break;
                    case Resources.OAuthTokenRequestType.Header: 
                        // In header mode the substituted settings string is sent as-is as the
                        // Authorization value.
                        SetHeader(request, "Authorization", requestSettings);
                        break;
                    case Resources.OAuthTokenRequestType.UrlEncoded:
                        AddUrlEncodedBody(request, requestSettings);
                        break;
                }
            }
        }
        private static void AddUrlEncodedBody(RestRequest request, string settings)
        {
            // Only the values are URL-encoded, not the keys; the pairs a and b become
            // "a=...&b=..." once joined.
            string[] tokenArray = ConnectionStringParser.ParseStringIntoTokens(settings)
                .Select(pair => string.Format("{0}={1}", pair.Key, pair.Value.UrlEncode())).ToArray();

            var body = String.Join("&", tokenArray);
            
            request.AddParameter(URL_FORM_ENCODED_HEADER, body, ParameterType.RequestBody);
        }
        private static void AddSecrets(RestClient client, RestRequest request, OAuth auth)
        {
            // Each flag writes an Authorization header, so setting both is rejected before
            // anything is added.
            if (auth.UserAsBasic && auth.ConsumerAsBasic)
            {
                throw new OAuthInvalidConfigException(OAuthRsrc.USER_AND_CONSUMER_BASIC_BOTH_SET);
            }

            if (auth.ConsumerAsBasic)
            {
                SetBasicAuth(request, auth.ConsumerKey, auth.ConsumerSecret);
            }
            else if (auth.UserAsBasic)
            {
                SetBasicAuth(request, auth.UserName, auth.Password);
            }
        }
        private static void SetBasicAuth(RestRequest request, string username, string password)
        {
            // The header value is "Basic " plus base64 of "name:password" using the decrypted
            // password. ASCII encoding turns any non-ASCII character into '?'.
            var authValue = "Basic " + Convert.ToBase64String(ASCIIEncoding.ASCII.GetBytes(username + ":" + Encryption.DecryptString(password, "Password")));
            request.AddHeader("Authorization", authValue);
        }
        private static void AddBody(RestRequest request, OAuth auth, string body)
        {
            if (!string.IsNullOrEmpty(auth.ResponseMimeType))
            {
                var contentType = GetContentType(auth);
                // Only JSON and XML set a RequestFormat; any other media type throws.
                switch (contentType.MediaType)
                {
                    case MIME_TYPE_JSON:
                        request.RequestFormat = DataFormat.Json;
                        break;
                    case MIME_TYPE_XML:
                        request.RequestFormat = DataFormat.Xml;
                        break;
                    default:
                        throw new ArgumentException(string.Format(TransformRsrc.CONTENT_TYPE_INVALID_EXCEPTION, auth.ResponseMimeType), "auth.ResponseMimeType");
                }
                // The body string is added as a raw request body, with the media type as its
                // content type.
                request.AddParameter(contentType.MediaType, body, ParameterType.RequestBody);
            }
            else
            {
                throw new ArgumentNullException("Mimetype is required when RequestType is set to body.");
            }
        }
        internal static string ReplaceSpecialTokens(OAuth auth, string value)
        {
            // Every value is computed on each call, even ones the template does not use, so each
            // call decrypts the secrets and draws fresh random values. The utc entry uses
            // TransformRsrc.UTC_FORMAT, while timestamp uses local time in the default format.
            // random_base64 and random_string come from separate draws, so they never encode the
            // same string.
            var replacementFields = new Dictionary<string, string>
            {
                {"timestamp", DateTime.Now.ToString()},
                {"utc", DateTime.Now.ToUniversalTime().ToString(TransformRsrc.UTC_FORMAT)},
                {"user_name", auth.UserName},
                {"password", Encryption.DecryptString(auth.Password, null)},
                {"client_id", auth.ConsumerKey},
                {"client_secret", Encryption.DecryptString(auth.ConsumerSecret, null)},
                {"refresh_token", Encryption.DecryptString(auth.RefreshToken, null)},
                {"random_smallint", RandomUtils.RandomInteger(0, UInt16.MaxValue).ToString()},
                {"random_int", RandomUtils.RandomInteger(0, Int32.MaxValue).ToString()},
                {"random_base64", StringUtils.Base64Encode(RandomUtils.RandomString(12, true))},
                {"random_string", RandomUtils.RandomString(12, true)},
                {"guid", Guid.NewGuid().ToString()},
                {"token_url", auth.TokenURL},
                {"token_headers", auth.TokenRequestHeaders},
                {"token_path", auth.TokenPath},
                {"refresh_path", auth.RefreshPath},
                {"expiry_path", auth.ExpiryPath},
                {"error_path", auth.ErrorPath}
            };

            // Each entry becomes a custom replacement keyed by its placeholder name, and
            // TransformTaskListGenerator.TransformString performs the substitution.
            var replacementList = replacementFields.Select(i => new TransformTaskFieldReplacement() { IsCustomReplacement = true, FieldId = i.Key, Value = i.Value }).ToList();

            return TransformTaskListGenerator.TransformString(value, null, replacementList);
        }
        internal static string ParseResponse(IRestResponse response, OAuth auth)
        {
            // Both 200 and 201 count as success. Refresh and expiry are stored before the token is
            // read, so a bad refresh or expiry path aborts the call before any token is returned.
            if (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.Created)
            {
                SetRefreshTokenSettings(response, auth);
                return GetTokenValue(response, auth);
            }
            else if (response.StatusCode == HttpStatusCode.NotFound)
            {
                // A 404 is treated as a wrong token URL and reported with the URI that was
                // actually requested.
                throw new OAuthInvalidConfigException(string.Format(OAuthRsrc.INVALID_TOKEN_URL, response.ResponseUri));
            }
            else
            {
                // Any other status is reported with the text read from ErrorPath.
                throw new OAuthAuthenticationException(GetErrorFromResponse(response, auth));
            }
        }
        public static void SetRefreshTokenSettings(IRestResponse response, OAuth auth)
        {
            var hasRefreshToken = !string.IsNullOrEmpty(auth.RefreshPath);
            var hasExpiry = !string.IsNullOrEmpty(auth.ExpiryPath);
            // A refresh token without an expiry is rejected, but an expiry without a refresh token
            // is allowed.
            if (hasRefreshToken && !hasExpiry)
            {
                throw new OAuthInvalidConfigException(OAuthRsrc.REFRESH_TOKEN_WITHOUT_EXPIRY);
            }
            if (hasRefreshToken)
            {
                var refreshToken = GetValue(response, auth, auth.RefreshPath);
                // The refresh token is stored encrypted; ReplaceSpecialTokens decrypts it again to
                // fill refresh_token.
                auth.RefreshToken = Encryption.EncryptString(refreshToken);
            }
            if (hasExpiry)
            {
                //Automatically persist the token to keep the expiry, as its needed to refresh the token
                if(!auth.PersistToken)
                    auth.PersistToken = true;
                
                var expiry = GetValue(response, auth, auth.ExpiryPath);
                
                // An empty expiry clears any stored expiry instead of trying to parse it.
                if(string.IsNullOrEmpty(expiry))
                {
                    auth.TokenExpiry = string.Empty;
                    return;
                }
                
                // The expiry is stored as a UTC string in TransformRsrc.UTC_FORMAT.
                auth.TokenExpiry = ParseDateTime(expiry, auth);
            }
        }
        private static string GetTokenValue(IRestResponse response, OAuth auth)
        {

            return GetValue(response, auth, auth.TokenPath);
        }
        private static string GetValue(IRestResponse response, OAuth auth, string path)
        {
            ExceptionExtensions.Check<ArgumentNullException>(!string.IsNullOrEmpty(auth.ResponseMimeType), "OAuth.ResponseMimeType cannot be null.");
            // An empty body fails here before any parsing, including the error-path lookup.
            ExceptionExtensions.Check<ArgumentNullException>(!string.IsNullOrEmpty(response.Content), "IRestRepsonse.Content is empty.");

            var contentType = new ContentType(auth.ResponseMimeType);

            // A new reader is created for each lookup, chosen by the media type without
            // parameters.
            switch (contentType.MediaType)
            {
                case MIME_TYPE_JSON:
                    return new JSONOAuthResponse().GetTokenValue(response.Content, path);
                case MIME_TYPE_XML:
                    return new XmlOAuthResponse().GetTokenValue(response.Content, path);
                default:
                    throw new ArgumentException(string.Format(TransformRsrc.CONTENT_TYPE_INVALID_EXCEPTION, auth.ResponseMimeType), "auth.ResponseMimeType");
            }
        }
        private static string GetErrorFromResponse(IRestResponse response, OAuth auth)
        {
            try
            {
                return string.Format(OAuthRsrc.OAUTH_RESPONSE_ERROR, Environment.NewLine, GetValue(response, auth, auth.ErrorPath));
            }
            catch (Exception)
            {
                // Any failure while reading the error value, such as an empty body, an unset or
                // wrong ErrorPath, or an unparsable reply, is reported as a bad ErrorPath instead
                // of the server error.
                throw new OAuthInvalidConfigException(string.Format(OAuthRsrc.OAUTH_RESPONSE_ERROR_PATH_INVALID, auth.ErrorPath));
            }
        }
        internal static string ParseDateTime(string dateTime, OAuth auth)
        {
            if (!string.IsNullOrEmpty(auth.CultureInfo))
            {
                // The culture is built with user overrides enabled, so machine-level settings for
                // that culture affect parsing.
                System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo(auth.CultureInfo, true);
                // A value with no zone is read as local time and shifted by the machine's UTC
                // offset; a value with "Z" or an offset keeps its instant.
                var result = Convert.ToDateTime(dateTime, cultureInfo).ToUniversalTime();
                return result.ToString(TransformRsrc.UTC_FORMAT);
            }
            else
            {
                // With no culture configured, the current thread culture decides how the date is
                // parsed.
                var result = Convert.ToDateTime(dateTime).ToUniversalTime();
                return result.ToString(TransformRsrc.UTC_FORMAT);
            }
        }
    }
}
