/*
 * Fetches recent connector load log entries from the ConnectorLoadLog endpoint and turns a failed
 * HTTP response into an ApiException that carries the server's response body.
 */
using Pelrobex.Data.Model.ConnectorLoadLog;
using Pelrobex.IManWebUI.Blazor.Model;
using System.Net.Http.Json;

namespace Pelrobex.IManWebUI.Blazor.Data;

public class ConnectorLoadLogDataManager : EntityPersistenceDataManager<ConnectorLoadLogDto>
{

	public ConnectorLoadLogDataManager(IHttpClientFactory httpClientFactory)
	    : base("ConnectorLoadLog", httpClientFactory)
	{
	}

	public const int DEFAULT_NUMBER_OF_RECORDS = 50;

	public async Task<IEnumerable<ConnectorLoadLogDto>> GetConnectorLoadLogRecords(int lastRecords)
	{
		// The row count goes in the query string, for example lastRecords=50 when a caller passes
		// DEFAULT_NUMBER_OF_RECORDS.
		var response = await GetHttpClient().GetAsync($"{_basePath}?lastRecords={lastRecords}");

		if (!response.IsSuccessStatusCode)
		{
			var errorMessage = await response.Content.ReadAsStringAsync();
			throw new ApiException("Failed to get connector load log records: " + errorMessage);
		}

		return await ProcessResponse<List<ConnectorLoadLogDto>>(response);
	}
}
