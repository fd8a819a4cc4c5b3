/*
 * Calls the Authorisation service's partner endpoint to create or delete an OAuth2 partner client
 * by clientId. Both public methods build an absolute URI from the configured base URL and send an
 * authenticated JSON request through SendAsync. Failures are turned into
 * HttpListenerPartnerClientException: transport errors carry no status code, and HTTP errors carry
 * the response status via EnsureSuccess.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Threading;
using Pelrobex.Authorization.Data.Models.Request;
using Pelrobex.Authorization.Data.Models.Responses;
using Pelrobex.InternalServices.Client;
using System.Text;
using System.Text.Json;

namespace Pelrobex.InternalServices.EntityPersistence.Services
{
	public class HttpListenerPartnerClient : IHttpListenerPartnerClient
	{
		/// <summary>
		/// Wire path for the Authorisation service's HttpListenerPartner controller.
		/// </summary>
		private const string PARTNER_PATH = "api/HttpListenerPartner";

		private readonly IHttpClientFactory _httpClientFactory;
		private readonly IClientAuthenticationHeaderProvider _authHeaderProvider;
		private readonly AuthorisationServiceUrlProvider _urlProvider;

		/// <summary>
		/// Case-insensitive so camelCase response properties still bind; it is used only for
		/// reading responses, since request bodies are serialized with default options.
		/// </summary>
		private static readonly JsonSerializerOptions _jsonOptions = new JsonSerializerOptions
		{
			PropertyNameCaseInsensitive = true,
		};

		public HttpListenerPartnerClient(
			IHttpClientFactory httpClientFactory,
			IClientAuthenticationHeaderProvider authHeaderProvider,
			AuthorisationServiceUrlProvider urlProvider)
		{
			_httpClientFactory = httpClientFactory;
			_authHeaderProvider = authHeaderProvider;
			_urlProvider = urlProvider;
		}

		public async Task<HttpListenerPartnerCredentialsResponse?> ProvisionPartner(string clientId, string displayName, CancellationToken cancellationToken)
		{
			var uri = BuildUri(PARTNER_PATH);
			var body = new CreateHttpListenerPartnerRequest(clientId, displayName);

			var response = await SendAsync(HttpMethod.Post, uri, body, cancellationToken).ConfigureAwait(false);
			// Checked before EnsureSuccess, which would otherwise throw for this non-success
			// status.
			if (response.StatusCode == System.Net.HttpStatusCode.Conflict)
			{
				// 409: the OpenIddict client for this clientId already exists. Return null so the
				// caller can distinguish "skip silently" from "failed".
				return null;
			}
			await EnsureSuccess(response, "POST", uri).ConfigureAwait(false);

			var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
			// Returns null if the response body is the JSON literal null.
			return JsonSerializer.Deserialize<HttpListenerPartnerCredentialsResponse>(json, _jsonOptions);
		}

		public async Task DeletePartner(string clientId, CancellationToken cancellationToken)
		{
			var uri = BuildUri($"{PARTNER_PATH}/{clientId}");
			// Passing a null body sends the DELETE with no content.
			var response = await SendAsync<object>(HttpMethod.Delete, uri, null, cancellationToken).ConfigureAwait(false);
			await EnsureSuccess(response, "DELETE", uri).ConfigureAwait(false);
		}

		private string BuildUri(string path)
		{
			var baseUrl = _urlProvider.BaseUrl ?? string.Empty;
			// Joins base and path with exactly one slash: base auth-svc and path /api/x give
			// auth-svc/api/x. A null base becomes empty and yields /api/x.
			var trimmedBase = baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/";
			var trimmedPath = path.StartsWith("/") ? path.Substring(1) : path;
			return $"{trimmedBase}{trimmedPath}";
		}

		private async Task<HttpResponseMessage> SendAsync<TBody>(HttpMethod method, string uri, TBody? body, CancellationToken cancellationToken)
			where TBody : class
		{
			var request = new HttpRequestMessage(method, uri);
			// The token is read from the header provider on every call rather than cached here.
			request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", _authHeaderProvider.AuthorizationHeader);
			request.Headers.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

			if (body is not null)
			{
				var json = JsonSerializer.Serialize(body);
				request.Content = new StringContent(json, Encoding.UTF8, "application/json");
			}

			try
			{
				// A client is created per request from the factory rather than held in a field.
				var client = _httpClientFactory.CreateClient();
				return await client.SendAsync(request, cancellationToken).ConfigureAwait(false);
			}
			catch (HttpRequestException ex)
			{
				// Only HttpRequestException is wrapped, with no status code; cancellation and
				// other exceptions propagate unchanged.
				throw new HttpListenerPartnerClientException(
					$"Network error calling Authorisation service at {uri}: {ex.Message}",
					ex);
			}
		}

		private static async Task EnsureSuccess(HttpResponseMessage response, string method, string uri)
		{
			if (response.IsSuccessStatusCode) return;

			var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
			// For example, a 403 with an empty body yields "DELETE uri failed with 403 Forbidden:
			// " followed by the reason phrase, or "(no body)" if that phrase is null.
			var message = $"{method} {uri} failed with {(int)response.StatusCode} {response.StatusCode}: " +
				(string.IsNullOrWhiteSpace(body) ? response.ReasonPhrase ?? "(no body)" : body);
			throw new HttpListenerPartnerClientException(message, response.StatusCode);
		}
	}
}
