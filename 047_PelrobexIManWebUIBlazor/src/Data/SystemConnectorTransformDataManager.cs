/*
 * Fetches the fields a system connector transform needs from the server, with one GET per call
 * through the named "authorizedClient" HTTP client and the JSON reply parsed into a fields object.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Data;

public class SystemConnectorTransformDataManager
{
  private const string GET_FIELDS_URL = "integration/systemconnector/fields";

  private readonly IHttpClientFactory _httpClientFactory;

  public SystemConnectorTransformDataManager(IHttpClientFactory httpClientFactory)
  {
    _httpClientFactory = httpClientFactory;
  }

  public async Task<SystemConnectorFieldsDto> GetRequiredFields(string transformHash, string viewId)
  {
    HttpClient httpClient = _httpClientFactory.CreateClient("authorizedClient");
    // A null hash or view id is sent as an empty value, and escaping keeps characters such as & or
    // = inside their own parameter.
    return await httpClient.GetFromJsonAsync<SystemConnectorFieldsDto>($"{GET_FIELDS_URL}?transformHash={Uri.EscapeDataString(transformHash ?? string.Empty)}&viewId={Uri.EscapeDataString(viewId ?? string.Empty)}");
  }
}
