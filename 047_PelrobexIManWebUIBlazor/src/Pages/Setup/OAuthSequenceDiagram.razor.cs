/*
 * Renders an OAuth sequence diagram and produces the text shown on it: the authorization URL, the
 * token request with its headers and body, and the headers of the authenticated API call. Secret
 * values are masked and long client ids are shortened before display. Parameter changes are
 * detected by comparing a hash of the relevant inputs. Once the Syncfusion diagram reports that it
 * has been created, each detected change starts a 500 ms one-shot timer that re-renders the
 * component. Colours come from a light or dark palette chosen by the injected theme service.
 */
namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

#nullable enable

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.WebUtilities;
using Pelrobex.Data.Model.OAuth;
using Pelrobex.IManWebUI.Blazor.Components.HttpHeader;
using Pelrobex.IManWebUI.Blazor.Helper;
using Pelrobex.IManWebUI.Blazor.Services;
using Syncfusion.Blazor.Diagram;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using static Microsoft.AspNetCore.Components.Web.RenderMode;

public partial class OAuthSequenceDiagram : ComponentBase, IDisposable
{
    [Parameter]
    public OAuthViewModelDto OAuthConfig { get; set; }
    [Parameter]
    public HttpHeaderList? BodyParameters { get; set; }
    [Parameter]
    public HttpHeaderList? RefreshParameters { get; set; }
    [Parameter]
    public Dictionary<string, string>? Headers { get; set; }
    [Parameter]
    public Dictionary<string, string>? AuthHeaders { get; set; }
    [Parameter]
    public OAuthFlowType FlowType { get; set; } = OAuthFlowType.ClientCredentials;
    [Inject]
    protected IThemeService ThemeService { get; set; } = default!;
    /// <summary>
    /// Any applied theme other than Dark falls back to the light palette.
    /// </summary>
    private DiagramPalette Palette => ThemeService.Applied == AppliedTheme.Dark ? DARK_PALETTE : LIGHT_PALETTE;
    private const string REDIRECT_URI = "https://auth.example/OAuthCallback";
    private SfDiagramComponent _diagram = null!;
    private DiagramObjectCollection<Node> _nodes = null!;
    private DiagramObjectCollection<Connector> _connectors = null!;
    private const int DEBOUNCE_DELAY_MS = 500;
    private bool _isDiagramInitialized = false;
    private System.Threading.Timer? _debounceTimer;
    const double INITIAL_Y = 110;
    const double PARTICIPANT_WIDTH = 160;
    const double PARTICIPANT_TOTAL_HEIGHT_PADDING = 18;
    const double PARTICIPANT_LINE_HEIGHT = 14;
    const int LIFELINE_Z_INDEX = 0;
    const int MESSAGE_Z_INDEX = 100;
    /// <summary>
    /// Builds an anonymous snapshot of every input that affects the drawing, serialises it to JSON,
    /// hashes it with SHA-1 and returns Base64. The 20-byte digest always yields a 28-character
    /// string.
    /// </summary>
    private string ComputeStateHash()
    {
        // Null inputs are replaced by fixed defaults, so a null OAuthConfig hashes the same as a
        // config that holds exactly those defaults, for example IsFormUrl true and TokenPath
        // "access_token".
        var relevantState = new
        {
            TokenUrl = OAuthConfig?.TokenURL ?? "",
            AuthorizationUrl = OAuthConfig?.AuthoriseURL ?? "",
            IsFormUrl = OAuthConfig?.IsFormUrl ?? true,
            TokenPath = OAuthConfig?.TokenPath ?? "access_token",
            UserAsBasic = OAuthConfig?.UserAsBasic ?? false,
            HeadersCount = Headers?.Select(h => new { h.Key, h.Value }).Cast<object>().ToList() ?? new List<object>(),
            BodyParamsCount = BodyParameters?.Select(p => new { p.HeaderName, p.HeaderValue }).Cast<object>().ToList() ?? new List<object>(),
            AuthHeadersCount = AuthHeaders?.Select(h => new { h.Key, h.Value }).Cast<object>().ToList() ?? new List<object>(),
            RefreshParamsCount = RefreshParameters?.Select(p => new { p.HeaderName, p.HeaderValue }).Cast<object>().ToList() ?? new List<object>(),
            TestUrl = OAuthConfig?.TestUrl ?? "",
            FlowType = FlowType.ToString(),
            ActualFlowType = OAuthConfig?.FlowType.ToString() ?? "",
            PersistToken = OAuthConfig?.PersistToken ?? false,
            UsePkce = OAuthConfig?.UsePkce ?? false,
        };

        var hash = System.Text.Json.JsonSerializer.Serialize(relevantState);
        using var sha1 = SHA1.Create();
        var hashBytes = sha1.ComputeHash(System.Text.Encoding.UTF8.GetBytes(hash));
        return Convert.ToBase64String(hashBytes);
    }

    /// <summary>
    /// Keeps the text before the first '?' as the base and parses only the text between the first
    /// and second '?' as the existing query. It then adds the state and redirect parameters, plus
    /// the PKCE pair when enabled. With an empty AuthoriseURL the base is empty, and the result is
    /// just the query string starting with '?'.
    /// </summary>
    internal string BuildAuthorizationUrl()
    {
        var parts = (OAuthConfig?.AuthoriseURL ?? string.Empty).Split('?');
        var existingQuery = QueryHelpers.ParseQuery(parts.Length > 1 ? parts[1] : string.Empty);

        AddQueryParameter(existingQuery, "state", "STATE_VALUE");
        AddQueryParameter(existingQuery, "redirect_uri", $"https://auth...uk/OAuthCallback");

        if (OAuthConfig?.UsePkce ?? false)
        {
            AddQueryParameter(existingQuery, "code_challenge", "CODE_CHALLENGE");
            AddQueryParameter(existingQuery, "code_challenge_method", "S256");
        }

        var sb = new StringBuilder();
        bool first = true;

        // Rebuilds the query string: the first pair gets '?' and each later pair gets '&'. Casting
        // StringValues to string joins repeated values with commas.
        foreach (var pair in existingQuery)
        {
            sb.Append(first ? '?' : '&');
            first = false;
            sb.Append(pair.Key);
            sb.Append('=');
            sb.Append((string)pair.Value);
        }

        return parts[0] + sb.ToString();
    }

    /// <summary>
    /// Produces display lines for a token request. Headers come first, followed by a blank
    /// separator line when any exist. The body follows, either as form pairs or as indented JSON,
    /// depending on IsFormUrl.
    /// </summary>
    private string[] BuildCompactTokenRequest(HttpHeaderList? parameters,
        Dictionary<string, string>? additionalParameters = null)
    {
        var lines = new List<string>();

        if (Headers != null && Headers.Any())
        {
            foreach (var header in Headers)
            {
                // Only Basic credentials are hidden here; any other Authorization scheme is shown
                // verbatim.
                if (header.Key.Equals("Authorization", StringComparison.OrdinalIgnoreCase) &&
                    header.Value.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                {
                    lines.Add("Authorization: Basic [credentials]");
                }
                else
                {
                    lines.Add($"{header.Key}: {header.Value}");
                }
            }
            lines.Add("");
        }

        // A null config is treated as form-encoded.
        if (OAuthConfig?.IsFormUrl ?? true)
        {
            if (additionalParameters != null)
            {
                foreach (var param in additionalParameters)
                {
                    lines.Add($"{param.Key}={param.Value}");
                }
            }

            if (parameters != null)
            {
                bool firstParam = true;
                // Parameters with blank values are dropped before formatting.
                var parameterList = parameters.Where(p => !string.IsNullOrWhiteSpace(p.HeaderValue)).ToList();
                foreach (var param in parameterList)
                {
                    var paramText = "";

                    if (param.HeaderName == "client_secret" || param.HeaderName == "password")
                    {
                        paramText = $"{param.HeaderName}=****";
                    }
                    else if (param.HeaderName == "client_id" && param.HeaderValue.Length > 25)
                    {
                        paramText = $"{param.HeaderName}={TruncateValue(param.HeaderValue, 25)}";
                    }
                    else
                    {
                        paramText = $"{param.HeaderName}={param.HeaderValue}";
                    }

                    // The '&' prefix tracks only the parameters list, so extra parameters and the
                    // first listed parameter have no prefix. Example: client_id=abc,
                    // client_secret=x, scope=read become "client_id=abc", "&client_secret=****"
                    // and "&scope=read".
                    if (!firstParam)
                        paramText = "&" + paramText;

                    lines.Add(paramText);
                    firstParam = false;
                }
            }
        }
        else
        {
            var allParams = new Dictionary<string, string>();

            if (additionalParameters != null)
            {
                foreach (var param in additionalParameters)
                {
                    allParams[param.Key] = param.Value;
                }
            }

            if (parameters != null)
            {
                var parameterList = parameters.Where(p => !string.IsNullOrWhiteSpace(p.HeaderValue)).ToList();
                foreach (var param in parameterList)
                {
                    // For masking, only the segment after the last '/' is examined.
                    // "auth/client_secret" is therefore masked to "****" but stored under its full
                    // name "auth/client_secret".
                    var key = param.HeaderName.Contains('/')
                        ? param.HeaderName.Substring(param.HeaderName.LastIndexOf('/') + 1)
                        : param.HeaderName;

                    var value = key == "client_secret" || key == "password"
                        ? "****"
                        : key == "client_id" && param.HeaderValue.Length > 25
                            ? TruncateValue(param.HeaderValue, 25)
                            : param.HeaderValue;

                    // A listed parameter overwrites an extra parameter that has the same name.
                    allParams[param.HeaderName] = value;
                }
            }

            if (allParams.Count == 0)
            {
                lines.Add("{");
                lines.Add("}");
            }
            else
            {
                string jsonBody;
                try
                {
                    // If Assemble throws InvalidOperationException, the header lines are kept and
                    // the body becomes a single marker line.
                    jsonBody = OAuthJsonBodyBuilder.Assemble(allParams);
                }
                catch (InvalidOperationException)
                {
                    lines.Add("{ invalid nested structure }");
                    return lines.ToArray();
                }

                try
                {
                    using var document = System.Text.Json.JsonDocument.Parse(jsonBody);
                    var element = document.RootElement;
                    var pretty = System.Text.Json.JsonSerializer.Serialize(
                        element,
                        new JsonSerializerOptions { WriteIndented = true });
                    // Normalise line endings and preserve leading whitespace
                    // via non-breaking spaces so HTML doesn't collapse it.
                    var prettyLines = pretty.Split('\n');
                    // Each leading space becomes a non-breaking space, so an indented line such as
                    // two spaces followed by "a": 1 keeps its two-character indent when rendered.
                    foreach (var rawLine in prettyLines)
                    {
                        var line = rawLine.TrimEnd('\r');
                        int leading = 0;
                        while (leading < line.Length && line[leading] == ' ') leading++;
                        lines.Add(new string('\u00A0', leading) + line.Substring(leading));
                    }
                }
                catch (JsonException)
                {
                    // Fallback – shouldn't happen, but keep the raw string if so.
                    lines.Add(jsonBody);
                }
            }
        }

        return lines.ToArray();
    }

    /// <summary>
    /// Returns one placeholder line when AuthHeaders is null or empty. Otherwise, any Authorization
    /// header is replaced by a bearer-token placeholder whatever its configured value, and other
    /// headers are shown as they are.
    /// </summary>
    private string[] BuildAuthenticatedRequestAnnotation()
    {
        if (AuthHeaders == null || !AuthHeaders.Any())
        {
            return new[] { "No headers configured" };
        }

        var lines = new List<string>();

        foreach (var header in AuthHeaders)
        {
            if (header.Key.Equals("Authorization", StringComparison.OrdinalIgnoreCase))
            {
                lines.Add($"Authorization: Bearer %[token]");
            }
            else
            {
                lines.Add($"{header.Key}: {header.Value}");
            }
        }

        return lines.ToArray();
    }

    /// <summary>
    /// Nothing is scheduled until the diagram has been created. Disposing the previous timer before
    /// creating a new one means a burst of parameter changes produces a single refresh, 500 ms
    /// after the last change.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        if (_isDiagramInitialized && HasStateChanged())
        {
            _debounceTimer?.Dispose();
            _debounceTimer = null;

            // The timer is one-shot because its period is Infinite. Its callback runs on a
            // thread-pool thread, so it goes through InvokeAsync to reach the renderer, and any
            // exception is logged to the console instead of escaping the timer.
            _debounceTimer = new System.Threading.Timer(async _ =>
            {
                try
                {
                    await InvokeAsync(async () => await RefreshDiagramSafely());
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Error in debounce timer: {ex.Message}");
                }
            }, null, DEBOUNCE_DELAY_MS, Timeout.Infinite);
        }

        await base.OnParametersSetAsync();
    }

    /// <summary>
    /// Skips the re-render if the diagram reference is unset or creation has not been signalled
    /// yet.
    /// </summary>
    private async Task RefreshDiagramSafely()
    {
        try
        {
            if (_diagram == null || !_isDiagramInitialized)
                return;
            await InvokeAsync(() =>
            {
                StateHasChanged();
            });
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error refreshing diagram: {ex.Message}");
        }
    }

    /// <summary>
    /// Sets the initialization flag before re-rendering, so later parameter changes can schedule
    /// debounced refreshes.
    /// </summary>
    private void OnDiagramCreated()
    {
        _isDiagramInitialized = true;
        try
        {
            if (_diagram != null)
            {
                StateHasChanged();
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error during diagram creation: {ex.Message}");
        }
    }

    private double _clientX, _tokenServerX, _apiX, _resourceServerX;
    private string _previousStateHash = "";
    private double _calculatedDiagramHeight = 0;

    // ---------------------------------------------------------------------
    // Theme-aware palette
    // ---------------------------------------------------------------------
    private sealed class DiagramPalette
    {
        public string ParticipantFill { get; init; } = null!;
        public string ParticipantStroke { get; init; } = null!;
        public string ParticipantText { get; init; } = null!;
        public string Lifeline { get; init; } = null!;
        public string InfoFill { get; init; } = null!;
        public string InfoStroke { get; init; } = null!;
        public string InfoText { get; init; } = null!;
        public string Request { get; init; } = null!;
        public string Response { get; init; } = null!;
        public string MessageText { get; init; } = null!;
        public string NoteFill { get; init; } = null!;
        public string NoteBorder { get; init; } = null!;
        public string NoteText { get; init; } = null!;
        public string SuccessFill { get; init; } = null!;
        public string SuccessBorder { get; init; } = null!;
        public string SuccessText { get; init; } = null!;
    }

    private static readonly DiagramPalette LIGHT_PALETTE = new()
    {
        ParticipantFill = "#f8fafc",
        ParticipantStroke = "#cbd5e1",
        ParticipantText = "#0f172a",
        Lifeline = "#cbd5e1",
        InfoFill = "#f1f5f9",
        InfoStroke = "#cbd5e1",
        InfoText = "#0f172a",
        Request = "#475569",
        Response = "#64748b",
        MessageText = "#1f2937",
        NoteFill = "#f8fafc",
        NoteBorder = "#e0e7ef",
        NoteText = "#0f172a",
        SuccessFill = "#f0fdf4",
        SuccessBorder = "#16a34a",
        SuccessText = "#16a34a",
    };

    private static readonly DiagramPalette DARK_PALETTE = new()
    {
        ParticipantFill = "#161b22",
        ParticipantStroke = "#30363d",
        ParticipantText = "#e6edf3",
        Lifeline = "#30363d",
        InfoFill = "#1f2937",
        InfoStroke = "#30363d",
        InfoText = "#e6edf3",
        Request = "#4b5563",
        Response = "#4b5563",
        MessageText = "#e6edf3",
        NoteFill = "#161b22",
        NoteBorder = "#30363d",
        NoteText = "#e6edf3",
        SuccessFill = "#0d1f18",
        SuccessBorder = "#4ade80",
        SuccessText = "#4ade80",
    };

    /// <summary>
    /// The default parameter value is ClientCredentials. ComputeStateHash includes both this value
    /// and the config's own FlowType, so a change to either one counts as a change.
    /// </summary>
    public enum OAuthFlowType
    {
        ClientCredentials,
        ResourceOwnerPassword,
        AuthorizationCode
    }

    private enum MessageType
    {
        Request,
        Response,
        Callback
    }
}
