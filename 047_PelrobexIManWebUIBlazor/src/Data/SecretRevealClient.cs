using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using Pelrobex.IManWebUI.Blazor.Model;

namespace Pelrobex.IManWebUI.Blazor.Data;

/// <summary>
/// Reveals a stored secret for one field of a workflow task or a job definition.
/// The server returns the plaintext value on demand.
/// </summary>
public partial class SecretRevealClient(IHttpClientFactory httpClientFactory) : ISecretRevealClient
{
    /// <summary>
    /// Workflow paths include the area segment; job paths drop it and use the separate controller
    /// below.
    /// </summary>
    private const string CONTROLLER_PATH = "SecretReveal";
    private const string JOB_CONTROLLER_PATH = "jobsecretreveal";

    /// <summary>
    /// The area segment that routes to the jobs-area (job definition) reveal
    /// endpoint rather than the workflow one.
    /// </summary>
    public const string JOB_AREA = "Job";

    /// <summary>
    /// These fixed messages replace any server text for permission and not-found failures.
    /// </summary>
    private const string NO_PERMISSION = "You do not have permission to reveal stored secrets.";
    private const string NOT_FOUND = "The stored secret could not be found.";
    private const string FAILED = "The stored secret could not be revealed.";

    private readonly IHttpClientFactory _httpClientFactory = httpClientFactory;

    public async Task<string> RevealSecretAsync(string area, string id, string field, string? key = null)
    {
        // The body is read for every status because both the success path and Failure need it.
        var response = await GetHttpClient().GetAsync(ServicePrefixFor(area) + PathFor(area, id, field, key));
        var body = await response.Content.ReadAsStringAsync();

        if (response.IsSuccessStatusCode)
        {
            // The media type is passed so ReadSecret can tell how the plaintext is encoded.
            return ReadSecret(body, response.Content.Headers.ContentType?.MediaType);
        }

        // 401 and 403 are reported together as a permission problem.
        if (response.StatusCode is HttpStatusCode.Forbidden or HttpStatusCode.Unauthorized)
        {
            throw new ApiException(NO_PERMISSION)
            {
                Title = NO_PERMISSION,
                Status = (int)response.StatusCode
            };
        }

        if (response.StatusCode == HttpStatusCode.NotFound)
        {
            throw new ApiException(NOT_FOUND)
            {
                Title = NOT_FOUND,
                Status = (int)response.StatusCode
            };
        }

        throw Failure(body, response.StatusCode);
    }

    /// <summary>
    /// Builds the GET path for a reveal, routing to the jobs-area endpoint when
    /// the area is the job-definition area and to the workflow endpoint otherwise.
    /// The optional <paramref name="key"/> names which stored secret to reveal
    /// for an id that keys several.
    /// </summary>
    /// <param name="area">The area, matched case-insensitively against "Job".</param>
    /// <param name="id">The id of the owning entity (task or job definition).</param>
    /// <param name="field">The field's identity.</param>
    /// <param name="key">The id of the secret to reveal in a multi-secret store.</param>
    /// <returns>The controller-relative path.</returns>
    public static string PathFor(string area, string id, string field, string? key = null)
    {
        // For area "job", id "7", field "pwd" this gives "jobsecretreveal/7/pwd"; for "Task" it
        // gives "SecretReveal/Task/7/pwd".
        var segments = JOB_AREA.Equals(area, StringComparison.OrdinalIgnoreCase)
            ? new[] { JOB_CONTROLLER_PATH, id, field }
            : new[] { CONTROLLER_PATH, area, id, field };

        // Each segment is escaped separately so a slash inside an id or field cannot add path
        // segments.
        var path = string.Join('/', segments.Select(Uri.EscapeDataString));

        // An empty key is treated like no key and adds no query string.
        return string.IsNullOrEmpty(key)
            ? path
            : path + "?key=" + Uri.EscapeDataString(key);
    }

    /// <summary>
    /// The proxy prefix of the service that holds the controller: the design service for the jobs area, entity
    /// persistence otherwise.
    /// </summary>
    private static string ServicePrefixFor(string area)
    {
        return JOB_AREA.Equals(area, StringComparison.OrdinalIgnoreCase) ? "integration/" : "entityPersistence/";
    }

    private HttpClient GetHttpClient()
    {
        return _httpClientFactory.CreateClient("authorizedClient");
    }

    /// <summary>
    /// The plaintext of a reveal response: a JSON string is unquoted, any other body is the value itself.
    /// </summary>
    private static string ReadSecret(string body, string? mediaType)
    {
        if (mediaType != null && mediaType.Contains("json", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(body))
        {
            return JsonSerializer.Deserialize<string>(body) ?? string.Empty;
        }
        return body ?? string.Empty;
    }

    /// <summary>
    /// Builds an <see cref="ApiException"/> from a failed reveal response body,
    /// falling back to a generic message when the body carries no
    /// ProblemDetails title.
    /// </summary>
    private static ApiException Failure(string? body, HttpStatusCode status)
    {
        ErrorResponse? response = null;
        try
        {
            // An empty body skips parsing and falls through to the generic message.
            response = string.IsNullOrEmpty(body)
                ? null
                : JsonSerializer.Deserialize<ErrorResponse>(body);
        }
        catch (JsonException)
        {
            // Not a structured error body; report the generic message below.
        }

        // Without a title the server's status is lost from the body, so the HTTP status is used
        // instead.
        if (response is null || string.IsNullOrEmpty(response.Title))
        {
            return new ApiException(FAILED)
            {
                Title = FAILED,
                Status = (int)status
            };
        }

        // Here the status comes from the body, not from the HTTP response.
        return new ApiException(response.Title)
        {
            Title = response.Title,
            Detail = response.Detail,
            Errors = response.Errors,
            Status = response.Status
        };
    }
}
