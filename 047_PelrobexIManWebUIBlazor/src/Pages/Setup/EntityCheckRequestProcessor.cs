/*
 * Posts a check request as JSON to a backend endpoint and reads back the outcome. The two-type
 * overload picks the HTTP client, builds the URI from the request type and check name, throws with
 * the response body on a non-success status, and deserializes the body case-insensitively. The
 * one-type overload reads that body as a TestResult and throws its ExceptionMessage when Ok is
 * false.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using Pelrobex.IManWebUI.Blazor;
using Pelrobex.InternalServices.EntityCheck.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
	/// <summary>
	/// Class that processes an API request that needs to carry out a test
	/// against a system resource (smtp, database etc)
	/// </summary>
	public class EntityCheckRequestProcessor : IEntityCheckRequestProcessor
	{
		private readonly IHttpClientFactory _httpClientFactory;

		public EntityCheckRequestProcessor(IHttpClientFactory httpClientFactory)
		{
		    _httpClientFactory = httpClientFactory;
		}
		
		public async Task Process<TRequest>(TRequest request, string checkUri)
		{
			var result = await Process<TRequest, TestResult>(request, checkUri);

			if (result.Ok) return;

			throw new Exception(result.ExceptionMessage);
		}
		
		public async Task<TResult> Process<TRequest, TResult>(TRequest request, string checkUri)
		{
			// Development uses the unnamed default client; every other environment uses the client
			// registered as authorizedClient.
			var client = (GlobalConfig.EnvironmentName == "Development") ? _httpClientFactory.CreateClient(Options.DefaultName) : _httpClientFactory.CreateClient("authorizedClient");
			
			string uri;
			// For example, the check name SimpleEmailGroupConnectionCheck with any type other than
			// SystemConnectorCheckRequest becomes
			// /entitycheck/ConnectionTester/SimpleEmailGroupConnectionCheck.
			if(typeof(TRequest) == typeof(SystemConnectorCheckRequest))
			{
                uri = $"entityCheck/SystemConnector/{checkUri}";
			}
            else
			{
				uri = $"/entitycheck/ConnectionTester/{checkUri}";
			}

            var response = await client.PostAsJsonAsync(uri, request);

            if (!response.IsSuccessStatusCode)
                throw new Exception (await response.Content.ReadAsStringAsync());

            string content = await response.Content.ReadAsStringAsync();

            return JsonSerializer.Deserialize<TResult>(content, new JsonSerializerOptions
            {
	            PropertyNameCaseInsensitive = true
            });
        }
	}
}
