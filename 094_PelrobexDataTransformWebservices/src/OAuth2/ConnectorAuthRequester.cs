/*
 * Talks to the authorisation proxy service over HTTP to start an OAuth request, fetch its result,
 * exchange a callback for a token and obtain access tokens. Each public call builds a relative
 * method URL from MethodUrl plus id and licence serial query parameters, optionally with a JSON
 * body, and passes it through ExecuteGetRequest or ExecutePostRequest into ExecuteHttpRequest.
 * That method runs the request through an ErrorHandler chain and deserialises the JSON reply into
 * the requested result type. Web service errors are turned into ConnectorAuthException. The static
 * AuthoriseUrl instead builds an absolute URL from the fixed base URI.
 */
using System;
using System.Net.Http;
using System.Text;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Resources;
using Pelrobex.Services.AuthenticationProxy.Model;
using Pelrobex.Utils;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Lic;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.Services;

namespace Pelrobex.Data.Transform.Webservices.OAuth2
{
    public class ConnectorAuthRequester
    {
        private const string CONTENT_TYPE = "application/json";
        /// <summary>
        /// Behaviour id set on every WebBehaviourDto this class builds for the proxy.
        /// </summary>
        private const string WS_BEHAVE_ID = "OAuthWebRequestZds67SQ";

        private readonly IConnectorAuthRequestUrlProvider _requestUrlProvider;
        private readonly IEncryptProvider _encryptProvider;
        private ConfigurationServices _configurationServices;

        public ConnectorAuthRequester(IConnectorAuthRequestUrlProvider requestUrlProvider,
                                      IEncryptProvider encryptProvider, ConfigurationServices configurationServices)
        {
            _requestUrlProvider = requestUrlProvider;
            _encryptProvider = encryptProvider;
            _configurationServices = configurationServices;
        }

        /// <summary>
        /// Sends the request type, licence serial, the encrypt provider's public key and the result
        /// page as a JSON POST to InitiateRequest, and deserialises the reply into an
        /// InitiateRequestResult; service errors surface as ConnectorAuthException.
        /// </summary>
        public InitiateRequestResult Initialise(string authoriseId, string imanAuthId, string resultPage, string transformId )
        {
            var oauthRequest = new OAuthRequest
            {
                OAuthRequestType = authoriseId,
                SerialNumber = SerialNumber(_configurationServices),
                EncryptionKey = _encryptProvider.PublicKey,
                ResultPageRedirect = resultPage,
            };

            // IManAuthId is optional and is set only for a non-empty id; new Guid throws
            // FormatException if the text is not a valid GUID.
            if (!String.IsNullOrEmpty(imanAuthId))
            {
                oauthRequest.IManAuthId = new Guid(imanAuthId);
            }

            var body = JsonConvert.SerializeObject(oauthRequest);
            var funcUrl = MethodUrl("InitiateRequest");

            return ExecutePostRequest<InitiateRequestResult>(funcUrl, body, transformId);
        }

        /// <summary>
        /// Static, so it reads the base URI constant directly. Values are concatenated without URL
        /// encoding. Example: requestId "r1", scopeList "read", serial "S1" gives base +
        /// "/RequestAuthorisation?code=…&amp;clientId=default&amp;id=r1&amp;ser=S1&amp;scope=read".
        /// A null scopeList leaves "scope=" empty, because string concatenation treats null as
        /// empty.
        /// </summary>
        public static string AuthoriseUrl(string requestId, [CanBeNull] string scopeList, [CanBeNull] string additionalParameters, ConfigurationServices configurationServices)
        {
            var funcUrl = AuthProxyServiceModel.AUTH_SVC_BASE_URI + "/" + MethodUrl("RequestAuthorisation") + "&id=" + requestId + "&ser=" + SerialNumber(configurationServices) + "&scope=" + scopeList;

            // When extra parameters are present, UriUtility.ConditionalURLBuild merges them in
            // rather than plain concatenation.
            if (string.IsNullOrEmpty(additionalParameters))
            {
                return funcUrl;
            }
            else
            {
                return UriUtility.ConditionalURLBuild(funcUrl, additionalParameters);
            }
        }

        /// <summary>
        /// Fetches the outcome of the request identified by requestId with a GET to
        /// GetAuthentication.
        /// </summary>
        public AuthorisationResult GetResult(string requestId, string transformId)
        {
            var funcUrl = MethodUrl("GetAuthentication") + "&id=" + requestId + "&ser=" + SerialNumber(_configurationServices);
            
            return ExecuteGetRequest<AuthorisationResult>(funcUrl, transformId);
        }

        public AuthorisationResult OAuthExchange(string requestId, string additionalParameters, string transformId)
        {
            var funcUrl = MethodUrl("OAuthCallbackExchangeForToken") + "&id=" + requestId + "&ser=" + SerialNumber(_configurationServices);
            // The additional parameters are appended as given after an "&", so callers must pass
            // them already formatted as key=value pairs; null or empty adds nothing.
            funcUrl += !string.IsNullOrEmpty(additionalParameters) ? "&" + additionalParameters : string.Empty;
            
            return ExecuteGetRequest<AuthorisationResult>(funcUrl, transformId);
        }

        /// <summary>
        /// Requests an access token for requestId with a POST to OAuthGetAccessToken. The JSON body
        /// carries the entity type, request id, serial number and the encrypt provider's private
        /// key, and the id and serial are also repeated in the query string.
        /// </summary>
        public RefreshResult GetRefreshToken(string requestId, string additionalParameters, string transformId)
        {
            var oauthRefreshRequest = new OAuthRefreshRequest
            {
                EntityType = "Configurable",
                RequestId = requestId,
                SerialNumber = SerialNumber(_configurationServices),
                PrivateKey = _encryptProvider.PrivateKey
            };

            var funcUrl = MethodUrl("OAuthGetAccessToken") + "&id=" + requestId + "&ser=" + SerialNumber(_configurationServices);
            funcUrl += !string.IsNullOrEmpty(additionalParameters) ? "&" + additionalParameters : string.Empty;

            var body = JsonConvert.SerializeObject(oauthRefreshRequest);
            return ExecutePostRequest<RefreshResult>(funcUrl, body, transformId);
        }

        /// <summary>
        /// Builds the same body, URL and result type as GetRefreshToken.
        /// </summary>
        public RefreshResult GetRefreshTokenForConnector(string requestId, string additionalParameters, string transformId)
        {
            var oauthRefreshRequest = new OAuthRefreshRequest
            {
                EntityType = "Configurable",
                RequestId = requestId,
                SerialNumber = SerialNumber(_configurationServices),
                PrivateKey = _encryptProvider.PrivateKey
            };

            var funcUrl = MethodUrl("OAuthGetAccessToken") + "&id=" + requestId + "&ser=" + SerialNumber(_configurationServices);
            funcUrl += !string.IsNullOrEmpty(additionalParameters) ? "&" + additionalParameters : string.Empty;

            var body = JsonConvert.SerializeObject(oauthRefreshRequest);
            return ExecutePostRequest<RefreshResult>(funcUrl, body, transformId);
        }

        #region http methods

        /// <summary>
        /// Sends a GET with a JSON content type and accept type. MethodUrl yields only a path and
        /// query, so the host comes from the behaviour passed here.
        /// </summary>
        private T ExecuteGetRequest<T>(string url, string transformId)
        {
            var request = HttpConnection.CreateHttpRequest(url, AuthorisationWebserviceBehaviour, HttpVerb.eGet, CONTENT_TYPE, CONTENT_TYPE, null);
            return ExecuteHttpRequest<T>(request, transformId);
        }

        private T ExecutePostRequest<T>(string url, string body, string transformId)
        {
            var request = HttpConnection.CreateHttpRequest(url, AuthorisationWebserviceBehaviour, HttpVerb.ePost, CONTENT_TYPE, CONTENT_TYPE, null);
            // The body must be written into the request before ExecuteHttpRequest sends it.
            request.WriteContentToRequest(body);
            return ExecuteHttpRequest<T>(request, transformId);
        }

        /// <summary>
        /// Chains an ErrorHandler to a ConcreteHandler and parses the handler's Value string as
        /// JSON into T. Only WebserviceException&lt;string&gt; is converted into
        /// ConnectorAuthException, with its message placed after a newline in the resource text.
        /// Other exceptions, including JSON parse errors, propagate unchanged.
        /// </summary>
        private T ExecuteHttpRequest<T>(ResettableStringHttpRequest request, string transformId)
        {
            try
            {
                var handler = new ErrorHandler(AuthorisationWebserviceBehaviour)
                                                { NextHandler = new ConcreteHandler() };

                return JsonConvert.DeserializeObject<T>(handler.OnRequest(request, transformId).Value);
            }
            catch (WebserviceException<string> ex)
            {
                throw new ConnectorAuthException(string.Format(OAuthRsrc.CONNECTOR_AUTH_SVC_ERROR, Environment.NewLine,
                    ex.Message));
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Returns the method name followed by the function code and clientId query string, so
        /// callers append further parameters with "&amp;".
        /// </summary>
        private static string MethodUrl(string method)
        {
            return (method + "?code=YOUR_FUNCTION_CODE&clientId=default");
        }

        private static string WebEncoding
        {
            get { return UTF8Encoding.UTF8.WebName; }
        }

        /// <summary>
        /// A new behaviour is built on each access. The proxy behaviour is marked leaky-bucket
        /// throttled.
        /// </summary>
        private WebBehaviourDto AuthorisationWebserviceBehaviour
        {
            get
            {
                return new WebBehaviourDto
                {
                    BehaviourId = WS_BEHAVE_ID,
                    AuthenticationType = HttpAuthenticationType.eNone,
                    BaseUrl = _requestUrlProvider.BaseUrl,
                    HttpThrottleType = HttpThrottle.eLeakyBucket
                };
            }
        }

        /// <summary>
        /// Returns the licence serial number, or an empty string when no licence information is
        /// found; every URL built here then carries an empty "ser=" parameter.
        /// </summary>
        public static string SerialNumber(ConfigurationServices configurationServices)
        {
            if (LicensingInfoProvider.TryLicenseInfo(configurationServices, out RegistrationInfo registrationInfo))
            {
                return registrationInfo.SerialNumber;
            }

            return string.Empty;
        }

        #endregion
    }
}
