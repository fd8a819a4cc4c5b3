/*
 * Fetches database-writer table and column metadata for a transform hash from an HTTP API and
 * posts reset requests for it, creating a named "authorizedClient" from the factory on each call.
 * Every method swallows any exception: the list methods then return an empty list and the reset
 * returns quietly, so callers cannot tell a failure from an empty result.
 */
using Pelrobex.JobDefinition.Model.WriterSetup;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Services
{
	public class DbWriterMetadataClient : IDbWriterMetadataClient
	{
		private const string TABLES_URI  = "integration/dbwriter/tables";
		private const string COLUMNS_URI = "integration/dbwriter/columns";
		private const string RESET_URI   = "integration/dbwriter/reset";

		private readonly IHttpClientFactory _httpClientFactory;

		public DbWriterMetadataClient(IHttpClientFactory httpClientFactory)
		{
		    _httpClientFactory = httpClientFactory;
		}

		public async Task<List<DbWriterTableDto>> GetTablesAsync (string transformHash)
		{
			try
			{
				var client = _httpClientFactory.CreateClient("authorizedClient");
				// A null hash is sent as an empty value, and escaping keeps characters such as '&'
				// or '=' inside the hash from splitting the query string.
				var url    = $"{TABLES_URI}?transformHash={Uri.EscapeDataString(transformHash ?? string.Empty)}";

				var response = await client.GetFromJsonAsync<DbWriterTablesResponse>(url);

				// A JSON "null" body or a response without a table list still gives an empty list.
				return response?.Tables ?? new List<DbWriterTableDto>();
			}
			catch
			{
				// GetFromJsonAsync throws on a non-success status or unparsable JSON, and both end
				// up here.
				return new List<DbWriterTableDto>();
			}
		}

		public async Task<List<DbWriterColumnDto>> GetColumnsAsync (string transformHash, string table)
		{
			try
			{
				var client = _httpClientFactory.CreateClient("authorizedClient");
				// Both values are escaped separately, so a table name such as "a&b" stays one
				// parameter.
				var url    = $"{COLUMNS_URI}?transformHash={Uri.EscapeDataString(transformHash ?? string.Empty)}&table={Uri.EscapeDataString(table ?? string.Empty)}";

				var response = await client.GetFromJsonAsync<DbWriterColumnsResponse>(url);

				return response?.Columns ?? new List<DbWriterColumnDto>();
			}
			catch
			{
				return new List<DbWriterColumnDto>();
			}
		}

		public async Task ResetAsync (string transformHash)
		{
			try
			{
				var client = _httpClientFactory.CreateClient("authorizedClient");

				// Only exceptions reach the catch below, because the status of the returned
				// response is never read.
				await client.PostAsJsonAsync(RESET_URI, new DbWriterResetRequest { TransformHash = transformHash });
			}
			catch
			{
			}
		}
	}
}
