/*
 * Fetches an OAuth token for an OAuth definition and can describe, as HTML, the token request it
 * would send. GetToken builds a RestSharp client and request through OAuthHelper, executes the
 * request, parses the token from the response and keeps it in an instance field, so later calls on
 * the same instance reuse it. Describe builds the same request without sending it and renders
 * three parts in turn: the request line, the header parameters and the body parameters.
 */
namespace Pelrobex.Data.Transform
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using RestSharp;
    using RestSharp.Authenticators;
    using RestSharp.Authenticators.OAuth;
    using RestSharp.Deserializers;
    using RestSharp.Extensions;
    using Pelrobex.Data.Transform.OAuth2;
    using Pelrobex.Utils;
    using Pelrobex.Utils.Entities;

    /// <summary>
    /// Handler for token retrieval to be made available via the OAuthTokenRequestHandler class.
    /// </summary>
    public class OAuthTokenRequestHandler : IOAuthTokenRequest
    {
        private const string MIME_TYPE_JSON = "application/json";
        private const string MIME_TYPE_XML = "application/xml";
        private const string ACCEPT_HEADER = "Accept";
        /// <summary>
        /// Shared by every GetToken call on this instance; once it is filled, the cached value is
        /// returned whatever OAuth definition is passed later.
        /// </summary>
        private string _token = null;

        /// <summary>
        /// Method that will return a token.
        /// </summary>
        /// <param name="auth">The OAuth definition.</param>
        /// <returns>string</returns>
        /// <remarks>
        /// Token is stored between calls and this will be the same for the duration of the class instance.
        /// </remarks>
        public string GetToken(OAuth auth)
        {
            ExceptionExtensions.Check<ArgumentNullException>(auth != null, "auth parameter null.");
            // The token request is sent only when no token is held yet; null and empty are both
            // treated as "not fetched".
            if (this._token == null || this._token == string.Empty)
            {
                var client = OAuthHelper.GetClient(auth);
                var request = OAuthHelper.GetHttpRequest(client, auth);

                var result = client.Execute(request);
                // Only ResponseStatus.Error raises here; other non-completed statuses such as
                // TimedOut or Aborted go on to ParseResponse.
                if (result.ResponseStatus == ResponseStatus.Error)
                {
                    var ex = result.ErrorException;
                    // The message is formatted from a resource string with the underlying error
                    // message and the definition's OAuthId, and the original exception is kept as
                    // the inner exception.
                    throw new OAuthAuthenticationException(string.Format(TransformRsrc.OAUTH_EXCEPTION_MESSAGE, ex.Message, auth.OAuthId), ex);
                }

                this._token = OAuthHelper.ParseResponse(result, auth);
            }

            // This block runs on every call, including when the token came from the cache. The
            // token is encrypted, stored on the definition and saved through Update whenever
            // PersistToken is set or a refresh token is present.
            if (auth.PersistToken || !string.IsNullOrEmpty(auth.RefreshToken))
            {
                auth.PersistentToken = Encryption.EncryptString(this._token);
                auth.Update();
            }

            return this._token;
        }

        /// <summary>
        /// Describe the request used to generate an Oauth Token.
        /// </summary>
        /// <param name="auth">The OAuth definition.</param>
        /// <returns>string</returns>
        public string Describe(OAuth auth)
        {
            if (auth == null)
            {
                throw new ArgumentNullException("auth");
            }

            var client = OAuthHelper.GetClient(auth);
            var request = OAuthHelper.GetHttpRequest(client, auth);

            // Nothing is executed; the description is built only from the request's parameters and
            // the definition's TokenURL.
            return DescribeRequest(request, auth);
        }

        #region "Private Methods"

        private static string DescribeRequest(RestRequest request, OAuth auth)
        {
            // The order is fixed: request line, then header lines, then the body section. A part
            // with nothing to show contributes an empty string.
            return string.Empty + DescribeMethod(request, auth) + DescribeHeaders(request) + DescribeBody(request);
        }

        private static string DescribeMethod(RestRequest request, OAuth auth)
        {
            var method = request.Method.ToString();
            // The path comes from auth.TokenURL rather than from the request, so a TokenURL that
            // is not an absolute URI makes the Uri constructor throw.
            string describeString = new Uri(auth.TokenURL).PathAndQuery;

            List<string> queryStringStrList = new List<string>();
            foreach (var parameter in request.Parameters)
            {
                if (parameter.Type == ParameterType.QueryString)
                {
                    // Names and values are joined as they stand, with no URL encoding.
                    queryStringStrList.Add(parameter.Name + "=" + parameter.Value);
                }
            }

            if (queryStringStrList.Count > 0)
            {
                describeString += "?";
                describeString += string.Join("&", queryStringStrList.ToArray());
            }

            // Example: a POST with query parameter a=1 to a TokenURL whose path is /token gives
            // "<b>POST</b>&nbsp;/token?a=1&nbsp;HTTP/1.1<br>".
            describeString = string.Empty + "<b>" + method + "</b>&nbsp;" + describeString + "&nbsp;" + "HTTP/1.1" + "<br>";
            return describeString;
        }

        /// <summary>
        /// Each HttpHeader parameter becomes one line of the form
        /// "&lt;b&gt;Name:&amp;nbsp;&lt;/b&gt;Value&lt;br&gt;", in the order the request holds
        /// them.
        /// </summary>
        private static string DescribeHeaders(RestRequest request)
        {
            var describeString = string.Empty;
            foreach (var parameter in request.Parameters)
            {
                if (parameter.Type == ParameterType.HttpHeader)
                {
                    describeString += "<b>" + parameter.Name + ":&nbsp;</b>" + parameter.Value + "<br>";
                }
            }

            return describeString;
        }

        /// <summary>
        /// Lists the request's RequestBody parameters in the same name/value line format used for
        /// headers. They appear under a "Request Headers" heading, and the heading is left out when
        /// there are no such parameters.
        /// </summary>
        private static string DescribeBody(RestRequest request)
        {
            var bodyString = string.Empty;

            //Build a string of the request body parameters (ParameterType == RequestBody).
            var requestHeaders = string.Empty;
            foreach (var parameter in request.Parameters)
            {
                if (parameter.Type == ParameterType.RequestBody)
                {
                    requestHeaders += "<b>" + parameter.Name + ":&nbsp;</b>" + parameter.Value + "<br>";
                }
            }

            if (!string.IsNullOrEmpty(requestHeaders))
            {
                bodyString += "<b>Request Headers</b><br>";
                bodyString += requestHeaders;
            }

            return bodyString;
        }

        #endregion

    }
}
