/*
 * Posts an object as JSON through the factory's default-named client and reads the reply back as a
 * T. A non-success status becomes an Exception whose message is the response body.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Options;

namespace Pelrobex.IManWebUI.Blazor.Utils
{
    public static class HttpClientExtensions
    {
        public static async Task<T> Post<T>(this IHttpClientFactory clientFactory, string uri, object request)
        {
            var client = clientFactory.CreateClient(Options.DefaultName);

            var response = await client.PostAsJsonAsync(uri, request);

            if (!response.IsSuccessStatusCode)
            {
                throw new Exception(await response.Content.ReadAsStringAsync());
            }

            // Case-insensitive matching lets camelCase JSON fill PascalCase properties.
            var options = new System.Text.Json.JsonSerializerOptions { PropertyNameCaseInsensitive = true };

            return System.Text.Json.JsonSerializer.Deserialize<T>(response.Content.ReadAsStream(), options);
        }
    }
}
