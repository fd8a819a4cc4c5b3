using System.Net.Http.Json;
using Pelrobex.JobDefinition.Model.PathValidator;

namespace Pelrobex.IManWebUI.Blazor.Services;

public partial class PathValidationService : IPathValidationService
{
    /// <summary>
    /// Generic error message surfaced when the service cannot be reached or
    /// returns an unexpected response. Deliberately does NOT include the
    /// internal URL or hostname of the underlying service so the UI can
    /// render it safely.
    /// </summary>
    public const string VALIDATION_UNAVAILABLE =
        "The path could not be validated: the validation service is unavailable.";

    private const string VALIDATE_JSON_URI = "integration/pathvalidator/validatejson";
    private const string VALIDATE_XML_URI = "integration/pathvalidator/validatexml";
    private const string VALIDATE_XML_NAMESPACED_URI = "integration/pathvalidator/validatexmlnamespaced";

    private readonly IHttpClientFactory _httpClientFactory;

    public PathValidationService(IHttpClientFactory httpClientFactory)
    {
        _httpClientFactory = httpClientFactory;
    }

    public async Task<ValidationResult> ValidateAsync(
        string path,
        PathValidationSyntax syntax,
        bool isRelative,
        IReadOnlyList<string> namespaces)
    {
        // Null path or namespaces become empty values, so the body always carries them and GetUri
        // sees an array.
        var request = new ValidatePathRequest
        {
            Path = path ?? string.Empty,
            IsRelative = isRelative,
            Namespaces = namespaces?.ToArray() ?? Array.Empty<string>()
        };

        try
        {
            var client = _httpClientFactory.CreateClient("authorizedClient");
            var response = await client.PostAsJsonAsync(GetUri(syntax, request), request);

            // Every non-success status maps to the same generic result, and the server's response
            // body is never shown.
            if (!response.IsSuccessStatusCode)
            {
                return Unavailable();
            }

            var result = await response.Content.ReadFromJsonAsync<ValidationResult>();
            // A JSON body of null also counts as unavailable.
            return result ?? Unavailable();
        }
        catch
        {
            // Network errors, timeouts and unreadable JSON all collapse into the generic message,
            // so no internal detail reaches the UI.
            return Unavailable();
        }
    }

    /// <summary>A failed check with the safe message, for an unreachable service or an unreadable answer.</summary>
    private static ValidationResult Unavailable() => new() { IsSuccess = false, Exception = VALIDATION_UNAVAILABLE };

    /// <summary>
    /// XML with no namespaces goes to the plain endpoint, and XML with at least one goes to the
    /// namespaced endpoint. JSON and any other syntax go to the JSON endpoint.
    /// </summary>
    private static string GetUri(PathValidationSyntax syntax, ValidatePathRequest request) => 
        syntax switch
    {
        PathValidationSyntax.JSON => $"{VALIDATE_JSON_URI}",
        PathValidationSyntax.Xml when request.Namespaces == null || request.Namespaces.Length == 0 =>
            $"{VALIDATE_XML_URI}",
        PathValidationSyntax.Xml => $"{VALIDATE_XML_NAMESPACED_URI}",
        _ => $"{VALIDATE_JSON_URI}"
    };
}
