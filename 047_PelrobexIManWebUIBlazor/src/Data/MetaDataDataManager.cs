using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using Pelrobex.Connectors;
using Pelrobex.IManWebUI.Blazor.Model;

namespace Pelrobex.IManWebUI.Blazor.Data;

/// <summary>
/// Client for the MetaDataController, which provides metadata about plugins and
/// controls their loading/unloading.
/// </summary>
public partial class MetaDataDataManager(IHttpClientFactory httpClientFactory)
{
    /// <summary>
    /// Every Get and Post path is built under this prefix, so the method name becomes the next path
    /// segment.
    /// </summary>
    private const string META_DATA_URI_PATH = "metadata/MetaPresenter";

    private readonly IHttpClientFactory _httpClientFactory = httpClientFactory;

    // Cache for the connector factory instance to avoid repeated API calls
    private ConnectorFactoryInstance? _cachedConnectorFactoryInstance = null;

    private HttpClient GetHttpClient() => _httpClientFactory.CreateClient("authorizedClient");

    /// <summary>The problem details of a failed response as an ApiException; a body that is not JSON becomes the message.</summary>
    private static ApiException ThrowException(string responseString)
    {
        try
        {
            var error = JsonSerializer.Deserialize<ErrorResponse>(responseString);
            if (error != null && !string.IsNullOrEmpty(error.Title))
            {
                return new ApiException(error.Title) { Title = error.Title, Detail = error.Detail, Errors = error.Errors, Status = error.Status };
            }
        }
        catch (JsonException)
        {
        }
        return new ApiException(responseString);
    }

    private async Task<T> Get<T>(string method, string? additionalParam = null)
    {
        // Any failure, including the exception thrown for a non-success status, is rewrapped as an
        // ApiException carrying only the message.
        try
        {
            // Combine the base URI path with the method
            var uri = $"{META_DATA_URI_PATH}/{method}";
            // A null or empty parameter adds no trailing segment, so "GetLoadedInstance" with null
            // stays "metadata/MetaPresenter/GetLoadedInstance".
            if (!string.IsNullOrEmpty(additionalParam))
            {
                // The parameter is appended as given, without escaping; callers must escape any
                // slashes or reserved characters.
                uri += $"/{additionalParam}";
            }

            Console.WriteLine($"Fetching from URL: {uri}");

            // Get the HttpClient and fetch the response via handler
            var response = await GetHttpClient().GetAsync(uri);

            // The body is read before the status check so the error payload is available to
            // ThrowException.
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                var options = new JsonSerializerOptions
                {
                    PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                    PropertyNameCaseInsensitive = true,
                    IncludeFields = true
                };
                // The null-forgiving operator hides a literal "null" body, which deserializes to
                // null for reference types.
                return JsonSerializer.Deserialize<T>(content, options)!;
            }
            throw ThrowException(content);
        }
        catch (Exception ex)
        {
            // Handle other exceptions (network issues, firewall blocks, proxy denials, etc.)
            throw new ApiException(ex.Message);
        }
    }

    /// <summary>
    /// Gets the connector factory instance, either from cache or by loading it (if not cached)
    /// </summary>
    /// <param name="reload">If true, the connector factory instance will be reloaded from the server</param>
    /// <returns></returns>
    public async Task<ConnectorFactoryInstance> GetConnectorFactoryInstance(bool reload = false)
    {
        // Failures here never reach the caller; they get an empty instance instead, and the cache
        // is left unchanged.
        try
        {
            // Return cached instance if available and reload is not requested
            if (!reload && _cachedConnectorFactoryInstance != null)
            {
                // The cached instance is shared by reference, so callers see the same object until
                // it is invalidated.
                return _cachedConnectorFactoryInstance;
            }

            // Load connector factory instance from server

            Console.WriteLine("Loading connector factory instance from API...");
            // The cache is only written after a successful load, so a failed reload keeps no stale
            // or partial value.
            _cachedConnectorFactoryInstance = await Get<ConnectorFactoryInstance>("GetLoadedInstance");

            return _cachedConnectorFactoryInstance;
        }
        catch (Exception ex)
        {
            // The fallback instance is not cached, so the next call retries the server.
            Console.WriteLine($"Error getting connector instance: {ex.Message}");

            // Return empty instance as fallback to prevent application from breaking
            return new ConnectorFactoryInstance();
        }
    }

    /// <summary>
    /// Invalidates the cached connector factory instance
    /// </summary>
    /// <returns></returns>
    public async Task InvalidateConnectorCache(string assembly)
    {
        // Call server to invalidate its cache
        await Post($"InvalidateConnector/{Uri.EscapeDataString(assembly)}");

        // Clear local cache
        _cachedConnectorFactoryInstance = null;
    }

    /// <summary>
    /// Invalidates the cached connector factory instance
    /// </summary>
    /// <returns></returns>
    public async Task InvalidateConnectorCache()
    {
        // Call server to invalidate its cache
        await Post($"InvalidateConnectorCache");

        // Clear local cache
        _cachedConnectorFactoryInstance = null;
    }

    /// <summary>
    /// Posts with no body; only the status code matters.
    /// </summary>
    private async Task Post(string relativePath)
    {
        // ApiException from ThrowException is rethrown as is so its details survive; anything else
        // is wrapped.
        try
        {
            // We are hitting a sub‑path of MetaPresenter
            var uri = $"{META_DATA_URI_PATH}/{relativePath}";
            Console.WriteLine($"POSTing to URL: {uri}");

            // Get the HttpClient and fetch the response via handler
            var response = await GetHttpClient().PostAsync(uri, null);
            if (!response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                throw ThrowException(content);
            }
        }
        catch (ApiException)
        {
            throw;
        }
        catch (Exception ex)
        {
            throw new ApiException(ex.Message);
        }
    }
}
