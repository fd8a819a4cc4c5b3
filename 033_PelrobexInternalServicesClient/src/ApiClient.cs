/*
 * Wraps JSON calls to HTTP services that are authenticated with a bearer token. GET, POST and
 * DELETE each build a request inside a delegate using CreateRequestMessage and pass that delegate
 * to ProcessApiRequest. ProcessApiRequest sends the request, turns failure statuses into
 * ApiClientException through ProcessErrorResponse, and deserializes the body into the caller's
 * type. Transport errors and cancellations the caller did not request are also rethrown as the
 * client's own exception types.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Log.Model;

namespace Pelrobex.InternalServices.Client
{
    public class ApiClient
    {
        /// <summary>
        /// Its AuthorizationHeader value is read each time CreateRequestMessage builds a request
        /// and is not cached in this class.
        /// </summary>
        private readonly IClientAuthenticationHeaderProvider _clientAuthenticationHeaderProvider;
        private readonly IHttpClientFactory _httpClientFactory;

        public ApiClient(IClientAuthenticationHeaderProvider clientAuthenticationHeaderProvider, IHttpClientFactory httpClientFactory)
        {
            _clientAuthenticationHeaderProvider = clientAuthenticationHeaderProvider;
            _httpClientFactory = httpClientFactory; 
        }

        public async Task<T> Get<T>(string uri, JsonSerializerOptions jsonSerializerOptions = null, CancellationToken cancellationToken = default)
        {
            return await ProcessApiRequest<T>(uri, "GET", async token =>
            {
                HttpRequestMessage request = CreateRequestMessage(uri, HttpMethod.Get);

                return await _httpClientFactory.CreateClient().SendAsync(request, token);
            }, jsonSerializerOptions, cancellationToken);
        }

        public async Task<TResponse> Post<TRequest, TResponse>(string uri, TRequest request, JsonSerializerOptions jsonSerializerOptions = null, CancellationToken cancellationToken = default)
        {
            // The body is serialized once, outside the delegate, with default serializer settings;
            // jsonSerializerOptions only affects how the response is read.
            StringContent content = new StringContent(JsonSerializer.Serialize(request), Encoding.UTF8, "application/json");

            return await ProcessApiRequest<TResponse>(uri, "POST", async token =>
            {
                HttpRequestMessage requestMessage = CreateRequestMessage(uri, HttpMethod.Post);
                requestMessage.Content = content;
                return await _httpClientFactory.CreateClient().SendAsync(requestMessage, token);
            }, jsonSerializerOptions, cancellationToken);
        }

        public async Task<T> Delete<T>(string uri, JsonSerializerOptions jsonSerializerOptions = null, CancellationToken cancellationToken = default)
        {
            return await ProcessApiRequest<T>(uri, "DELETE", async token =>
            {
                HttpRequestMessage request = CreateRequestMessage(uri, HttpMethod.Delete);

                return await _httpClientFactory.CreateClient().SendAsync(request, token);
            }, jsonSerializerOptions, cancellationToken);
        }

        /// <summary>
        /// The Authorization header is "Bearer" followed by the provider's value. The uri must be
        /// absolute, because the Uri string constructor throws UriFormatException for a relative
        /// one.
        /// </summary>
        public HttpRequestMessage CreateRequestMessage(string uri, HttpMethod method)
        {
            HttpRequestMessage request = new HttpRequestMessage();

            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _clientAuthenticationHeaderProvider.AuthorizationHeader);
            request.RequestUri = new Uri(uri);
            request.Method = method;
            request.Headers.Add("Accept", "application/json");

            return request;
        }

        private static async Task<TResponse> ProcessApiRequest<TResponse>(string uri, string method, Func<CancellationToken, Task<HttpResponseMessage>> requestTask, JsonSerializerOptions jsonSerializerOptions, CancellationToken cancellationToken)
        {
            try
            {
                // The delegate receives the caller's token, so cancelling that token aborts the
                // send.
                HttpResponseMessage response = await requestTask.Invoke(cancellationToken);

                // ProcessErrorResponse always throws, so code after this block runs only for 2xx
                // responses.
                if (!response.IsSuccessStatusCode)
                {
                    await ProcessErrorResponse(uri, method, response);
                }

                string responseStr = await response.Content.ReadAsStringAsync();

                // An empty or whitespace body returns default(TResponse), such as null for a class
                // or 0 for int, instead of failing in the JSON parser.
                if (string.IsNullOrWhiteSpace(responseStr))
                {
                    return default;
                }

                // Options supplied by the caller replace the case-insensitive defaults; they are
                // not merged with them.
                return JsonSerializer.Deserialize<TResponse>(responseStr, jsonSerializerOptions ?? _jsonSerializerOptions);
            }
            catch (HttpRequestException ex)
            {
                // An empty string is passed in the status code slot because this failure carries
                // no response.
                throw new ApiClientException(string.Format(ApiClientRsrc.API_EXCEPTION, method, uri, Environment.NewLine, ex.GetType().Name, ex.Message, string.Empty), ex);
            }
            catch (OperationCanceledException ex) when (!cancellationToken.IsCancellationRequested)
            {
                // Runs only when the caller's token was not cancelled, for example when the
                // HttpClient timeout elapses; a cancellation the caller requested propagates
                // unchanged.
                throw new ApiClientTimeoutException(string.Format(ApiClientRsrc.API_TIMEOUT, method, uri), ex);
            }
        }

        private static async Task ProcessErrorResponse(string uri, string method, HttpResponseMessage response)
        {
            // The body is read as text once so it can be tried as structured JSON and, failing
            // that, used as a raw message.
            string errorResponseStr = await response.Content.ReadAsStringAsync();

            if (TryDeserializeErrorResponse(errorResponseStr, out ErrorResponse errorResponse))
            {
                // The message uses the status code from the body, while the exception carries the
                // real HTTP status from the response.
                throw new ApiClientException(string.Format(ApiClientRsrc.API_EXCEPTION, method, uri, Environment.NewLine, errorResponse.Type, errorResponse.Message, errorResponse.StatusCode), response.StatusCode);
            }
            else
            {
                // An empty body falls back to the reason phrase, for example "Not Found" for a
                // 404.
                errorResponseStr = string.IsNullOrWhiteSpace(errorResponseStr) ? response.ReasonPhrase : errorResponseStr;

                throw new ApiClientException(string.Format(ApiClientRsrc.API_EXCEPTION,method, uri, Environment.NewLine, "ApiException", errorResponseStr, response.StatusCode), response.StatusCode);
            }
        }

        #region Private Helper Methods

        private static readonly JsonSerializerOptions _jsonSerializerOptions = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true
        };

        /// <summary>
        /// Rejecting unknown properties means a body with any field that ErrorResponse lacks is
        /// treated as unstructured and follows the raw-text path.
        /// </summary>
        private static readonly JsonSerializerOptions _errorResponseJsonSerializerOptions = new JsonSerializerOptions
        {
            UnmappedMemberHandling = JsonUnmappedMemberHandling.Disallow
        };

        private static bool TryDeserializeErrorResponse(string errorResponseStr, out ErrorResponse errorResponse)
        {
            if (string.IsNullOrEmpty(errorResponseStr))
            {
                errorResponse = null;

                return false;
            }

            try
            {
                errorResponse = JsonSerializer.Deserialize<ErrorResponse>(errorResponseStr, _errorResponseJsonSerializerOptions);

                return true;
            }
            catch
            {
                // Any parse failure becomes false instead of an exception, so the caller falls
                // back to the raw body.
                errorResponse = null;

                return false;
            }
        }

        #endregion Private Helper Methods
    }
}
