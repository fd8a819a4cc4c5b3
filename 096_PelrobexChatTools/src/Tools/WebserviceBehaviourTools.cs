using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Resources;

namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// Manages WebserviceBehaviours (REST/SOAP/DataSet connector targets) via IEntityPersistenceWebserviceClient
/// for listing, reading, creating, setting authentication, and setting non-secret headers.
/// </summary>
public class WebserviceBehaviourTools
{
    private const string AUTH_TYPE_NONE     = "none";
    private const string AUTH_TYPE_BASIC    = "basicauth";
    private const string AUTH_TYPE_OAUTH    = "oauth";

    /// <summary>
    /// Written in place of every secret-bearing header value; the user fills in the real value in
    /// Setup. Changing it changes what SetWebserviceHeaders reports back to the model.
    /// </summary>
    private const string PLACEHOLDER_VALUE  = "REPLACE_ME";

    // Header-name fragments that mark a header as secret-bearing. Such headers are
    // written as a placeholder, never a real value: WebBehaviourDto.Headers is
    // serialised in full by the account DataService and even echoed in GET responses,
    // so no generated value is ever sent to the DataService.
    private static readonly string[] SECRET_HEADER_FRAGMENTS =
        { "secret", "password", "token", "authorization", "assertion", "key", "bearer" };

    // Single source of truth for the authentication types this tool can set. Keyed by the
    // case-insensitive token accepted in the authType argument.
    private static readonly Dictionary<string, AuthScheme> AUTH_SCHEMES = new()
    {
        [AUTH_TYPE_NONE]  = new AuthScheme(AUTH_TYPE_NONE,   HttpAuthenticationType.eNone,       null,        null),
        [AUTH_TYPE_BASIC] = new AuthScheme("basicAuth",      HttpAuthenticationType.eBasicAuthentication,   "basicAuth", "Basic auth credential"),
        [AUTH_TYPE_OAUTH] = new AuthScheme(AUTH_TYPE_OAUTH,  HttpAuthenticationType.eOAuth20,       AUTH_TYPE_OAUTH, "OAuth credential"),
    };

    /// <summary>How an authentication type is applied: the stored enum type and the setup-related type persisted in AuthenticationId.</summary>
    private sealed record AuthScheme(string ReportedName, HttpAuthenticationType AuthenticationType, string? SetupType, string? CredentialKind);

    private readonly IEntityPersistenceWebserviceClient _client;
    private readonly IEntityPersistenceBasicAuthClient  _basicAuthClient;
    private readonly IEntityPersistenceOAuthClient      _oauthClient;

    public WebserviceBehaviourTools(
        IEntityPersistenceWebserviceClient client,
        IEntityPersistenceBasicAuthClient  basicAuthClient,
        IEntityPersistenceOAuthClient      oauthClient)
    {
        _client          = client;
        _basicAuthClient = basicAuthClient;
        _oauthClient     = oauthClient;
    }

    /// <summary>
    /// Lists all WebserviceBehaviours in the account as JSON. Header values are redacted as they may contain secrets.
    /// </summary>
    public async Task<string> ListWebserviceBehaviours()
    {
        // Each returned DTO's Headers is overwritten in place before serialising. Only redacted
        // values ever leave this method.
        var behaviours = await _client.ListAsync();

        // Redact header values before serialising - headers may contain secrets.
        foreach (var b in behaviours)
        {
            b.Headers = HeaderRedactor.RedactValues(b.Headers);
        }

        return System.Text.Json.JsonSerializer.Serialize(behaviours);
    }

    /// <summary>
    /// Gets a single WebserviceBehaviour by id. Returns an error payload if it does not exist. Header values are redacted as they may contain secrets.
    /// </summary>
    public async Task<string> GetWebserviceBehaviour(string behaviourId)
    {
        if (string.IsNullOrWhiteSpace(behaviourId))
        {
            return ToolError.Json("behaviourId must be non-empty.");
        }

        Pelrobex.Data.Model.WebBehaviours.WebBehaviourDto? behaviour;
        try
        {
            behaviour = await _client.GetAsync(behaviourId);
        }
        catch (Exception ex)
        {
            // Any client failure becomes an error payload rather than an exception, so the chat
            // tool call always gets a JSON answer.
            return ToolError.Json($"Could not retrieve webservice behaviour '{behaviourId}': {ex.Message}");
        }

        if (behaviour is null)
        {
            return ToolError.Json($"Webservice behaviour not found: {behaviourId}");
        }

        // Redact header values before serialising - headers may contain secrets.
        behaviour.Headers = HeaderRedactor.RedactValues(behaviour.Headers);

        return System.Text.Json.JsonSerializer.Serialize(behaviour);
    }

    /// <summary>
    /// Creates a new WebserviceBehaviour with default settings (no authentication, no secrets, trace off). Returns an error payload if the behaviourId already exists.
    /// </summary>
    public async Task<string> CreateWebserviceBehaviour(string behaviourId, string? description, string baseUrl, string? testUrl)
    {
        if (string.IsNullOrWhiteSpace(behaviourId))
        {
            return ToolError.Json("behaviourId must be non-empty.");
        }

        // The identifier is checked before the description and the first issue wins. Only one
        // problem is reported per call.
        var identifierIssue = SetupIdPolicy.Check(behaviourId, "behaviourId")
            ?? SetupIdPolicy.CheckDescription(description);
        if (identifierIssue is not null)
        {
            return identifierIssue;
        }

        if (string.IsNullOrWhiteSpace(baseUrl))
        {
            return ToolError.Json("baseUrl must be non-empty.");
        }

        // New behaviours start with no authentication, paging or throttling and with trace off.
        // Authentication and headers are set afterwards through SetWebserviceAuth and
        // SetWebserviceHeaders.
        var dto = new Pelrobex.Data.Model.WebBehaviours.WebBehaviourDto
        {
            BehaviourId        = behaviourId,
            Description        = description ?? string.Empty,
            BaseUrl            = baseUrl,
            TestUrl            = testUrl ?? string.Empty,
            AuthenticationType = HttpAuthenticationType.eNone,
            PagingType         = Paging.eNone,
            HttpThrottleType   = HttpThrottle.eNone,
            Trace              = false,
        };

        try
        {
            if (await _client.GetAsync(behaviourId) is not null)
            {
                return ToolError.Json($"Webservice behaviour already exists: {behaviourId}");
            }
        }
        catch (Exception ex) when (ex.Message.Contains("NoMatchingEntityException"))
        {
            // No behaviour with this id exists yet, so creation goes ahead.
        }
        catch (Exception ex)
        {
            return ToolError.Json($"Could not retrieve webservice behaviour '{behaviourId}': {ex.Message}");
        }

        try
        {
            var created = await _client.CreateOrUpdateAsync(dto);

            // Redact header values before serialising - headers may contain secrets.
            created.Headers = HeaderRedactor.RedactValues(created.Headers);

            return System.Text.Json.JsonSerializer.Serialize(created);
        }
        catch (Exception ex)
        {
            return ToolError.Json(ex.Message);
        }
    }

    /// <summary>
    /// Sets the authentication type for a WebserviceBehaviour, optionally pointing it at a BasicAuth or OAuth setup item by id.
    /// </summary>
    public async Task<string> SetWebserviceAuth(string behaviourId, string authType, string? authId = null)
    {
        if (string.IsNullOrWhiteSpace(behaviourId))
        {
            return ToolError.Json("behaviourId must be non-empty.");
        }

        // Null, padding and case are all tolerated: " BasicAuth " trims and lowercases to
        // "basicauth" and hits the dictionary key. ReportedName keeps the mixed-case "basicAuth"
        // for messages and output.
        if (!AUTH_SCHEMES.TryGetValue((authType ?? string.Empty).Trim().ToLowerInvariant(), out var scheme))
        {
            return ToolError.Json($"Invalid authType '{authType}'. Valid values: none, basicAuth, oauth.");
        }

        // Only "none" has no SetupType. The other schemes must name an existing setup item before
        // the behaviour is touched, so a bad authId never gets persisted.
        if (scheme.SetupType is not null)
        {
            // Resolve the authId against the setup entity it names.
            if (string.IsNullOrWhiteSpace(authId))
            {
                return ToolError.Json($"authId must be non-empty when authType is {scheme.ReportedName}. Use ListSetupItems('{scheme.SetupType}') to find one.");
            }

            object? credential;

            try
            {
                // Anything other than HttpBasic goes to the OAuth client. A new scheme added to
                // AUTH_SCHEMES needs its own arm here, or it is looked up as OAuth.
                credential = scheme.AuthenticationType switch
                {
                    HttpAuthenticationType.eBasicAuthentication => await _basicAuthClient.GetAsync(authId),
                    _                                => await _oauthClient.GetAsync(authId),
                };
            }
            catch (Exception ex) when (ex.Message.Contains("NoMatchingEntityException"))
            {
                // A lookup that throws NoMatchingEntityException counts the same as a null result.
                // Both end in the "not found" message below, and other failures are reported as
                // retrieval errors.
                credential = null;
            }
            catch (Exception ex)
            {
                // CredentialKind is non-null here because every scheme with a SetupType also sets
                // a CredentialKind in AUTH_SCHEMES.
                return ToolError.Json($"Could not retrieve {scheme.CredentialKind!.ToLowerInvariant()} '{authId}': {ex.Message}");
            }

            if (credential is null)
            {
                return ToolError.Json($"{scheme.CredentialKind} not found: {authId}. Use ListSetupItems('{scheme.SetupType}') to find one.");
            }
        }

        Pelrobex.Data.Model.WebBehaviours.WebBehaviourDto? behaviour;
        try
        {
            behaviour = await _client.GetAsync(behaviourId);
        }
        catch (Exception ex)
        {
            return ToolError.Json($"Could not retrieve webservice behaviour '{behaviourId}': {ex.Message}");
        }

        if (behaviour is null)
        {
            return ToolError.Json($"Webservice behaviour not found: {behaviourId}");
        }

        behaviour.AuthenticationType = scheme.AuthenticationType;
        // Switching to "none" clears any previous AuthenticationId, so no stale link to a setup
        // item is left. Otherwise the trimmed authId is stored, matching what was just looked up.
        behaviour.AuthenticationId   = scheme.SetupType is null ? string.Empty : authId!.Trim();

        try
        {
            await _client.CreateOrUpdateAsync(behaviour);
        }
        catch (Exception ex)
        {
            return ToolError.Json(ex.Message);
        }

        return System.Text.Json.JsonSerializer.Serialize(new
        {
            behaviourId,
            authenticationType = scheme.ReportedName,
            authenticationId   = behaviour.AuthenticationId,
            success            = true,
        });
    }

    /// <summary>
    /// Sets the HTTP headers on an existing WebserviceBehaviour. Secret-bearing header values are replaced with REPLACE_ME.
    /// </summary>
    public async Task<string> SetWebserviceHeaders(string behaviourId, string headersJson)
    {
        if (string.IsNullOrWhiteSpace(behaviourId))
        {
            return ToolError.Json("behaviourId must be non-empty.");
        }

        if (string.IsNullOrWhiteSpace(headersJson))
        {
            return ToolError.Json("headersJson must be a JSON object of header name to value, with at least one entry.");
        }

        System.Collections.Generic.Dictionary<string, string>? requested;
        try
        {
            // Non-string JSON values, such as numbers, throw JsonException and are reported below.
            // A JSON null value gets through and is stored as an empty string.
            requested = System.Text.Json.JsonSerializer.Deserialize<System.Collections.Generic.Dictionary<string, string>>(headersJson);
        }
        catch (System.Text.Json.JsonException ex)
        {
            return ToolError.Json($"headersJson is not a valid JSON object of string->string entries: {ex.Message}");
        }

        if (requested is null || requested.Count == 0)
        {
            return ToolError.Json("headersJson must contain at least one header.");
        }

        // Names are trimmed before use, so "Accept" and " Accept " write the same header. The
        // later entry in iteration order wins.
        if (requested.Keys.Any(string.IsNullOrWhiteSpace))
        {
            return ToolError.Json("A header name must be non-empty.");
        }

        Pelrobex.Data.Model.WebBehaviours.WebBehaviourDto? behaviour;
        try
        {
            behaviour = await _client.GetAsync(behaviourId);
        }
        catch (Exception ex)
        {
            return ToolError.Json($"Could not retrieve webservice behaviour '{behaviourId}': {ex.Message}");
        }

        if (behaviour is null)
        {
            return ToolError.Json($"Webservice behaviour not found: {behaviourId}");
        }

        // Merge rather than replace: any existing header not named in this call stays intact.
        behaviour.Headers ??= new Dictionary<string, string>();

        var stubbed = new List<string>();
        foreach (var (name, givenValue) in requested)
        {
            // Matching on fragments is broad: "X-Api-Key", "Keyword" and "Monkey" all contain
            // "key" and are all stubbed.
            var key = name.Trim();

            // Secret-bearing header: never set a real value. WebBehaviourDto.Headers is
            // serialised in full by the account DataService and even echoed in GET responses, so a
            // generated value here would be a credential reaching the model.
            if (IsSecretHeaderName(key))
            {
                behaviour.Headers[key] = PLACEHOLDER_VALUE;
                stubbed.Add(key);
            }
            else
            {
                behaviour.Headers[key] = givenValue ?? string.Empty;
            }
        }

        Pelrobex.Data.Model.WebBehaviours.WebBehaviourDto? saved;
        try
        {
            // Send the whole behaviour - WebBehaviourDto is submitted in full by the web UI.
            saved = await _client.CreateOrUpdateAsync(behaviour);
        }
        catch (Exception ex)
        {
            return ToolError.Json(ex.Message);
        }

        // If the client returns null, the locally merged behaviour is echoed instead. Either way
        // the values are redacted.
        var outHeaders = HeaderRedactor.RedactValues((saved ?? behaviour).Headers);

        // The note lists exactly the headers that were stubbed, so the model can tell the user
        // which ones need completing in Setup.
        var note = stubbed.Count == 0
            ? "Headers set."
            : $"Secret-bearing headers ({string.Join(", ", stubbed)}) were set to the placeholder '{PLACEHOLDER_VALUE}'. The user MUST complete them in Setup > WebserviceBehaviour before the call will authenticate. Never ask for a secret in chat.";

        return System.Text.Json.JsonSerializer.Serialize(new
        {
            behaviourId,
            headers = outHeaders,
            stubbedHeaders = stubbed,
            success = true,
            note,
        });
    }

    /// <summary>
    /// True when the header name appears to carry a secret, so its value must be stubbed rather than set.
    /// </summary>
    private static bool IsSecretHeaderName(string name)
    {
        // A case-insensitive substring test against every fragment. Any single hit marks the
        // header as secret.
        return SECRET_HEADER_FRAGMENTS.Any(fragment => name.Contains(fragment, StringComparison.OrdinalIgnoreCase));
    }
}
