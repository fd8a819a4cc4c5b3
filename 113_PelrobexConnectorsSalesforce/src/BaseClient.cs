/*
 * Sends authenticated JSON requests to the Salesforce REST API using a password-grant OAuth token.
 * The constructor applies process-wide ServicePointManager settings and fetches the token, whose
 * access_token GetHeaders reads on every call. The synchronous Get, Post, Patch and Delete run
 * through Retry, which refreshes the token after a 401 and tries once more, and turns error bodies
 * into SalesforceException. GetSince and the async methods make a single attempt. The async
 * methods send through one static HttpClient shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelrobex.Connectors.Salesforce.Model.OAuth;
using Pelrobex.Data;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;

// ReSharper disable once CheckNamespace
namespace Pelrobex.Connectors.Salesforce
{
    public class BaseClient
    {
        private readonly SystemConnectorDTO _system;
        public AuthToken AuthToken;

        public BaseClient(SystemConnectorDTO system)
        {
            Trace.Initialise(system);
            _system = system;
            SetServicePointSettings();
            if (AuthToken == null)
            {
                AuthToken = GetAuthToken();                
                // The service point for the token's instance URL gets a one-minute (60000 ms)
                // connection lease, so its pooled connections are recycled periodically.
                var sp = ServicePointManager.FindServicePoint(new Uri(AuthToken.instance_url));
                sp.ConnectionLeaseTimeout = Convert.ToInt32(TimeSpan.FromMinutes(1).TotalMilliseconds);
            }
        }

        /// <summary>
        /// Builds a new dictionary on each call, so callers can add headers freely; the token is
        /// read at call time, so a token replaced by Retry is picked up.
        /// </summary>
        public Dictionary<string, string> GetHeaders()
        {
            var headers = new Dictionary<string, string>();
            headers.Add("Authorization", string.Format("Bearer {0}", AuthToken.access_token));
            headers.Add("Accept", "application/json");
            return headers;
        }

        /// <summary>
        /// Keys and values are URL-encoded separately and joined with '&amp;'; for example {"a b":
        /// "x&amp;y"} becomes "a+b=x%26y", and an empty dictionary gives an empty string.
        /// </summary>
        public string GetFormURLEncodedContent(Dictionary<string, string> content)
        {
            var items = content.Select(pair =>
                string.Format("{0}={1}", System.Web.HttpUtility.UrlEncode(pair.Key),
                    System.Web.HttpUtility.UrlEncode(pair.Value)));
            return string.Join("&", items);
        }

        public string Get(string url)
        {
            return Retry(() =>
            {
                // Headers are built inside the retried lambda so that a second attempt after a 401
                // carries the refreshed token.
                var headers = GetHeaders();
                var httpResponse = HttpClient.Get(url, headers);
                return GetStringFromResponse(httpResponse);
            });
        }
     
        /// <summary>
        /// Shared by all BaseClient instances and threads, so the async methods reuse its
        /// connections.
        /// </summary>
        static readonly System.Net.Http.HttpClient _httpClient = new System.Net.Http.HttpClient();

        public async Task<string> PostAsync(string url, string body)
        {
            try
            {
                var headers = GetHeaders();
                var request = new HttpRequestMessage();
                request.RequestUri = new Uri(url);
                request.Method = HttpMethod.Post;
                // Headers go on the request rather than on the shared client, so concurrent
                // requests do not see each other's settings.
                request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", AuthToken.access_token);
                request.Headers.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                request.Content = new StringContent(body, Encoding.UTF8, "application/json");
                var response = await _httpClient.SendAsync(request).ConfigureAwait(false);

                // SendAsync does not throw on error statuses, so the body of a failed call comes
                // back as text, the same way a success does.
                return await response.Content.ReadAsStringAsync();
            }
            catch (Exception Ex)
            {
                var msg = Ex.Message;
                throw;
            }
           
        }
        public async Task<string> AsyncGet(string url)
        {
            try
            {
                var headers = GetHeaders();
                var request = new HttpRequestMessage();
                request.RequestUri = new Uri(url);
                request.Method = HttpMethod.Get;
                request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", AuthToken.access_token);
                request.Headers.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));                
                var response = await _httpClient.SendAsync(request).ConfigureAwait(false);

                return await response.Content.ReadAsStringAsync();
            }
            catch (Exception Ex)
            {
                var msg = Ex.Message;
                throw;
            }
        }


        protected string GetSince(string url, DateTime since)
        {
            var headers = GetHeaders();
            // The date is written in RFC 1123 form ("r"), the format the If-Modified-Since header
            // uses.
            headers.Add("If-Modified-Since", since.ToString("r"));
            HttpWebResponse httpResponse = null;
            try
            {
                httpResponse = HttpClient.Get(url, headers);
            }
            catch (WebException e)
            {
                if (e.Response != null)
                {
                    var response = (HttpWebResponse) e.Response;
                    // A 304 Not Modified arrives as a WebException and becomes an empty string;
                    // other failures are rethrown without a retry.
                    if (response.StatusCode == HttpStatusCode.NotModified)
                    {
                        return string.Empty;
                    }
                }
                throw;
            }
            return GetStringFromResponse(httpResponse);
        }

        protected string Post(string url, string content)
        {
            return Retry(() =>
            {
                var headers = GetHeaders();
                headers.Add("ContentType", "application/json");
             
                var httpResponse = HttpClient.Post(url, headers, content);
                return GetStringFromResponse(httpResponse);
            });
        }

        protected SuccessResponse Patch(string url, object content)
        {
            return Retry(() =>
            {
                // Null properties are left out of the payload, so only fields that are set get
                // sent.
                var payload = JsonConvert.SerializeObject(content, Formatting.None
                        , new JsonSerializerSettings {NullValueHandling = NullValueHandling.Ignore});

                var headers = GetHeaders();
                headers.Add("ContentType", "application/json");
                var httpResponse = HttpClient.Patch(url, headers, payload);
                var responsePayload = GetStringFromResponse(httpResponse);
                var result = JsonConvert.DeserializeObject<SuccessResponse>(responsePayload);
                // An empty response body deserializes to null, so a SuccessResponse carrying only
                // the HTTP status is returned in its place.
                if (result == null)
                {
                    result = new SuccessResponse();
                    result.httpStatus = httpResponse.StatusCode;
                }

                return result;
            });
        }

        protected bool Delete(string url)
        {
            return Retry(() =>
            {
                var headers = GetHeaders();
                var httpResponse = HttpClient.Delete(url);
                var payload = GetStringFromResponse(httpResponse);
                // True whenever no exception escapes; any failure reaches the caller as an
                // exception from Retry, never as false.
                return true;
            });
        }

        private static void SetServicePointSettings()
        {
            // These settings are process-wide and apply to every ServicePointManager-based
            // connection in the application: TLS 1.2 only, no Expect: 100-continue, up to 200
            // connections per endpoint, idle connections dropped after 2000 ms and TCP keep-alive
            // off.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.Expect100Continue = false;
            ServicePointManager.DefaultConnectionLimit = 200;
            ServicePointManager.MaxServicePointIdleTime = 2000;
            ServicePointManager.SetTcpKeepAlive(false, 0, 0);
        }

        private AuthToken GetAuthToken()
        {
            // Loads the OAuth record for this system, using the current session builder or, when
            // there is none, a thread-static one.
            var oauth = HibernateQuery.Retrieve<OAuth>(SessionBuilderFactory.CurrentBuilder ?? SessionBuilderFactory.GetBuilder(SessionBuilderType.ThreadStatic), _system.SystemId, true);

            var headers = new Dictionary<string, string>();
            headers.Add("ContentType", "application/x-www-form-urlencoded");

            var content = new Dictionary<string, string>();
            // The connection string arrives decrypted and is parsed into key/value tokens; the
            // security token must be present and non-blank.
            var tokens = ConnectionStringParser.ParseStringIntoTokens(_system.ConnectionString);
            string token = string.Empty;
            if (tokens.Keys.Contains(SalesforceRsrc.CONNECT_STR_SECURITY_TOKEN))
            {
                token = tokens[SalesforceRsrc.CONNECT_STR_SECURITY_TOKEN];
            }

            if (string.IsNullOrWhiteSpace(token))
            {
                throw new ArgumentNullException(string.Format(SalesforceRsrc.CONNECT_STR_MISSING_SETTING, SalesforceRsrc.CONNECT_STR_SECURITY_TOKEN));
            }

            var clientKey = oauth.ConsumerKey;
            var clientSecret = Encryption.DecryptString(oauth.ConsumerSecret, null);
            var userPassword = _system.Password;
            var userName = _system.UserId;
            var url = oauth.TokenURL;

            content.Add("grant_type", "password");
            content.Add("client_id", clientKey);
            content.Add("client_secret", clientSecret);
            content.Add("username", userName);
            // The password grant sends the account password with the security token appended
            // directly, with no separator.
            content.Add("password", userPassword + token);

            var payload = GetFormURLEncodedContent(content);
            System.Diagnostics.Trace.WriteLine(string.Format("Start Auth {0},{1}", Thread.CurrentThread.ManagedThreadId, DateTime.Now.ToString("ss.fff")));
   
            // The token request is sent once without Retry, so a failure propagates out of the
            // constructor or out of Retry's refresh.
            var httpResponse = HttpClient.Post(url, headers, payload);

            System.Diagnostics.Trace.WriteLine(string.Format("End Auth {0},{1}", Thread.CurrentThread.ManagedThreadId,DateTime.Now.ToString("ss.fff")));
            using (var stream = httpResponse.GetResponseStream())
            {
                using (var reader = new StreamReader((stream)))
                {
                    var responsePayload = reader.ReadToEnd();
                    // Only instance_url and access_token are kept; any other fields of the token
                    // response are ignored.
                    var json = JObject.Parse(responsePayload);
                    var authToken = new AuthToken();
                    authToken.instance_url = (string) json["instance_url"];
                    authToken.access_token = (string) json["access_token"];
                    return authToken;
                }
            }
        }

        /// <summary>
        /// Reads the whole body and disposes the stream, so a response can be read only once.
        /// </summary>
        private string GetStringFromResponse(HttpWebResponse response)
        {
            using (var stream = response.GetResponseStream())
            {
                using (var reader = new StreamReader((stream)))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Runs the call at most twice. A second 401 is rethrown. A WebException without a response
        /// is retried once. Another status that has a body is not retried and is wrapped in
        /// SalesforceException; with an empty body the original exception is rethrown. Exceptions
        /// other than WebException pass straight out.
        /// </summary>
        private T Retry<T>(Func<T> method)
        {
            T response = default(T);
            int maxAttempt = 0;
            do
            {
                try
                {
                    response = method();
                    break;
                }
                catch (WebException e)
                {
                    // A WebException with no response is retried; if the last attempt fails this
                    // way, or with 401, it is rethrown.
                    maxAttempt++;
                    if (e.Response != null)
                    {
                        var errorResponse = (HttpWebResponse) e.Response;
                        if (errorResponse.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            // Trace: the first 401 sets maxAttempt to 1 and refreshes the token; a
                            // second 401 sets it to 2 and is thrown.
                            if (maxAttempt >= 2)
                            {
                                throw;
                            }
                            AuthToken = GetAuthToken();
                        }
                        else
                        {
                            var errorPayload = GetStringFromResponse(errorResponse);
                            if (string.IsNullOrWhiteSpace(errorPayload))
                            {
                                throw;
                            }
                            throw new SalesforceException(errorPayload, e);
                        }
                    }
                    else if (maxAttempt >= 2)
                    {
                        throw;
                    }
                }

            } while (maxAttempt < 2);

            // Reached only after a successful call, since every failing path on the last attempt
            // throws.
            return response;
        }
    }
}
