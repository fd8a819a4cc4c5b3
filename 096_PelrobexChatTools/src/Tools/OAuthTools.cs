using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Data.Model.OAuth;

namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// OAuth setup partition. Creates and updates <c>OAuthViewModelDto</c> credentials
/// without ever carrying a secret. Secret-carrying fields are seeded with a placeholder
/// that the user completes in Setup > OAuth, and output never shows a stored secret.
/// </summary>
public class OAuthTools
{
    /// <summary>
    /// Placeholder for a value the user has not filled in yet.
    /// </summary>
    public const string PLACEHOLDER_VALUE = "REPLACE_ME";

    /// <summary>The client_credentials grant type, used by CreateOAuthCredential().</summary>
    public const string GRANT_TYPE_CLIENT_CREDENTIALS = "client_credentials";

    private const string BODY_GRANT_TYPE = "grant_type";
    private const string BODY_CLIENT_ID = "client_id";
    private const string BODY_CLIENT_SECRET = "client_secret";
    private const string BODY_REFRESH_TOKEN = "refresh_token";
    private const string GRANT_TYPE_REFRESH_TOKEN = "refresh_token";
    private const string BODY_CODE = "code";
    private const string BODY_REDIRECT_URI = "redirect_uri";
    private const string CODE_TOKEN = "%[code]";
    private const string REDIRECT_URI_TOKEN = "%[redirect_uri]";
    private const string CLIENT_ID_TOKEN = "%[client_id]";
    private const string CLIENT_SECRET_TOKEN = "%[client_secret]";
    private const string REFRESH_TOKEN_TOKEN = "%[refresh_token]";
    private const string AUTHORIZATION_HEADER = "Authorization";

    /// <summary>
    /// Basic auth header built from the placeholder client id and secret, used when
    /// credentialsInHeader moves client auth into the Authorization header.
    /// </summary>
    public static readonly string PLACEHOLDER_BASIC_HEADER =
        "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("REPLACE_ME:REPLACE_ME"));

    /// <summary>Value shown in place of a set secret - the value itself never leaves the server.</summary>
    private const string REDACTED = "REDACTED";

    /// <summary>Option prefix that sets one client_credentials body parameter.</summary>
    private const string BODY_PREFIX = "body.";

    /// <summary>Option prefix that sets one token-request header.</summary>
    private const string HEADER_PREFIX = "header.";

    /// <summary>Option key for the "credentials in header" toggle.</summary>
    private const string OPTION_CREDENTIALS_IN_HEADER = "credentialsInHeader";

    // A key carrying one of these is assumed to hold a secret. Such values are
    // redacted in output, and the option-setting surface refuses the same keys.
    private static readonly string[] SECRET_KEY_FRAGMENTS =
        { "secret", "password", "token", "authorization", "assertion" };

    private readonly IEntityPersistenceOAuthClient _client;

    public OAuthTools(IEntityPersistenceOAuthClient client)
    {
        _client = client;
    }

    /// <summary>
    /// Creates an OAuth 2.0 client-credentials credential with its secret still
    /// unset. The user completes it in Setup > OAuth rather than in chat.
    /// </summary>
    /// <param name="id">Unique credential id (the OAuthId).</param>
    /// <param name="description">Human-readable description.</param>
    /// <param name="tokenUrl">Absolute http(s) URL of the token endpoint.</param>
    /// <param name="testUrl">Absolute http(s) URL of a request that succeeds once a token is held.</param>
    /// <param name="clientId">The client id. Left as the placeholder when omitted.</param>
    /// <param name="optionsJson">Optional JSON object of flow options - see ApplyOptions for the vocabulary.</param>
    public async Task<string> CreateOAuthCredential(
        string id, string description, string tokenUrl, string testUrl,
        string clientId = null, string optionsJson = null)
    {
        if (string.IsNullOrWhiteSpace(id))
        {
            return ToolError.Json("id must be non-empty.");
        }

        var idError = SetupIdPolicy.Check(id, "id") ?? SetupIdPolicy.CheckDescription(description);
        if (idError != null)
        {
            return idError;
        }

        if (!IsAbsoluteHttpUrl(tokenUrl))
        {
            return ToolError.Json("tokenUrl must be an absolute http(s) URL - the endpoint that issues the access token.");
        }

        if (!IsAbsoluteHttpUrl(testUrl))
        {
            return ToolError.Json("testUrl must be an absolute http(s) URL - a request that succeeds once a token is held, used by TestConnection('oauth', id).");
        }

        var dto = new OAuthViewModelDto
        {
            OAuthId = id.Trim(),
            Description = description ?? string.Empty,
            FlowType = OAuthFlowType.ClientCredentials,
            TokenURL = tokenUrl.Trim(),
            TestUrl = testUrl.Trim(),
            HttpRequestType = "POST",
            IsFormUrl = true,
            Body = new Dictionary<string, string>
            {
                { BODY_GRANT_TYPE, GRANT_TYPE_CLIENT_CREDENTIALS },
                { BODY_CLIENT_ID, string.IsNullOrWhiteSpace(clientId) ? PLACEHOLDER_VALUE : clientId.Trim() },
                { BODY_CLIENT_SECRET, PLACEHOLDER_VALUE }
            }
        };

        var optionsError = ApplyOptions(dto, optionsJson);
        if (optionsError != null)
        {
            return optionsError;
        }

        try
        {
            var saved = await _client.CreateOrUpdateAsync(dto);
            // "supplied" only chooses the message wording. The DTO already holds either the
            // trimmed client id or the placeholder.
            var supplied = !string.IsNullOrWhiteSpace(clientId);

            return JsonSerializer.Serialize(new
            {
                result = Project(saved ?? dto),
                success = true,
                message = $"Client credentials flow with {(supplied ? BODY_CLIENT_SECRET : "client_id and client_secret")} set to '{PLACEHOLDER_VALUE}'. The user MUST complete {(supplied ? "it" : "them")} in Setup > OAuth before TestConnection('oauth', '{dto.OAuthId}') can pass. Never ask for the secret in chat."
            });
        }
        catch (System.Exception ex)
        {
            return ToolError.Json(ex.Message);
        }
    }

    /// <summary>
    /// Updates one or more fields of an existing OAuth credential.
    ///
    /// optionsJson is a JSON object of string→string entries:
    ///   httpRequestType           - "GET" or "POST"
    ///   isFormUrl                 - boolean, body is form-encoded
    ///   tokenPath, refreshPath,
    ///   expiryPath, errorPath     - JPath expressions into the token response
    ///   responseMimeType          - MIME type of the token response
    ///   connectionTimeout         - positive whole number, milliseconds
    ///   credentialsInHeader       - boolean; true moves client auth into an Authorization header
    ///   body.&lt;field&gt;              - sets one body parameter
    ///   header.&lt;name&gt;             - sets one token-request header
    ///
    /// Keys that select a three-legged flow (authoriseUrl, flowType) are refused.
    /// Secret-carrying keys (client_secret, refresh_token, header.Authorization) cannot be
    /// set from chat; they are redacted in output. An unknown key fails the whole call.
    /// </summary>
    public async Task<string> UpdateOAuthCredential(string id, string optionsJson)
    {
        if (string.IsNullOrWhiteSpace(id))
        {
            return ToolError.Json("id must be non-empty.");
        }

        if (string.IsNullOrWhiteSpace(optionsJson))
        {
            return ToolError.Json("optionsJson must contain at least one option. Valid keys: " + ValidOptionKeys() + ".");
        }

        try
        {
            OAuthViewModelDto dto;
            try
            {
                dto = await _client.GetAsync(id.Trim());
            }
            catch (System.Exception ex) when (ex.Message.Contains("NoMatchingEntityException"))
            {
                dto = null;
            }

            if (dto == null)
            {
                return ToolError.Json($"OAuth credential '{id}' not found. Use ListSetupItems('oauth') to find one.");
            }

            var optionsError = ApplyOptions(dto, optionsJson);
            if (optionsError != null)
            {
                return optionsError;
            }

            var saved = await _client.CreateOrUpdateAsync(dto);

            // Only the projection is returned, so an update never echoes a secret back, even one
            // already stored.
            return JsonSerializer.Serialize(new { result = Project(saved ?? dto), success = true });
        }
        catch (System.Exception ex)
        {
            return ToolError.Json(ex.Message);
        }
    }

    private static readonly Dictionary<string, System.Action<OAuthViewModelDto, string>> SCALAR_OPTIONS =
        new Dictionary<string, System.Action<OAuthViewModelDto, string>>(System.StringComparer.OrdinalIgnoreCase)
        {
            { "httpRequestType", (dto, v) => dto.HttpRequestType = v },
            { "isFormUrl", (dto, v) => dto.IsFormUrl = ParseBool(v, "isFormUrl") },
            { "tokenPath", (dto, v) => dto.TokenPath = v },
            { "refreshPath", (dto, v) => dto.RefreshPath = v },
            { "expiryPath", (dto, v) => dto.ExpiryPath = v },
            { "errorPath", (dto, v) => dto.ErrorPath = v },
            { "responseMimeType", (dto, v) => dto.ResponseMimeType = v },
            { "connectionTimeout", (dto, v) => dto.ConnectionTimeout = ParseInt(v, "connectionTimeout") }
        };

    /// <summary>
    /// Applies an optionsJson object onto dto. Returns null on success, otherwise a
    /// ToolError JSON string.
    /// </summary>
    private static string ApplyOptions(OAuthViewModelDto dto, string optionsJson)
    {
        if (string.IsNullOrWhiteSpace(optionsJson))
        {
            return null;
        }

        Dictionary<string, string> options;
        try
        {
            options = JsonSerializer.Deserialize<Dictionary<string, string>>(optionsJson);
        }
        catch (JsonException jsonEx)
        {
            return ToolError.Json("optionsJson is not a valid JSON object of string→string entries: " + jsonEx.Message);
        }

        // Make sure both maps exist before any body./header. entry is written.
        dto.Body ??= new Dictionary<string, string>();
        dto.TokenRequestHeaders ??= new Dictionary<string, string>();

        var errors = new List<string>();
        var makeCredentialsInHeader = false;

        try
        {
            // Deserializing the literal JSON null yields a null map rather than an exception, so
            // it is treated as an empty set of options and nothing changes.
            foreach (var option in options ?? new Dictionary<string, string>())
            {
                var value = option.Value ?? string.Empty;

                // This check comes before the prefix and scalar lookups, so "authoriseUrl" or
                // "flowType" always gets the three-legged message instead of the generic "not an
                // option" one.
                if (THREE_LEGGED_KEYS.Contains(option.Key, System.StringComparer.OrdinalIgnoreCase))
                {
                    errors.Add($"'{option.Key}' selects a three-legged flow and cannot be set through options - use CreateThreeLeggedCredential to scaffold an authorization-code credential.");
                    continue;
                }

                // The toggle is only recorded here and acted on after every key has been checked.
                // An error anywhere else in the object therefore leaves Body and
                // TokenRequestHeaders as they were.
                if (string.Equals(option.Key, OPTION_CREDENTIALS_IN_HEADER, System.StringComparison.OrdinalIgnoreCase))
                {
                    makeCredentialsInHeader = ParseBool(value, OPTION_CREDENTIALS_IN_HEADER);
                    continue;
                }

                // Prefix matching ignores case, so "Body.scope" and "body.scope" both write the
                // key "scope". The text after the prefix is kept with its original case.
                if (option.Key.StartsWith(BODY_PREFIX, System.StringComparison.OrdinalIgnoreCase))
                {
                    SetEntry(dto.Body, option.Key[BODY_PREFIX.Length..], value, errors);
                    continue;
                }

                if (option.Key.StartsWith(HEADER_PREFIX, System.StringComparison.OrdinalIgnoreCase))
                {
                    SetEntry(dto.TokenRequestHeaders, option.Key[HEADER_PREFIX.Length..], value, errors);
                    continue;
                }

                // SCALAR_OPTIONS is built with OrdinalIgnoreCase, so "TokenPath" and "tokenpath"
                // reach the same setter.
                if (SCALAR_OPTIONS.TryGetValue(option.Key, out var assign))
                {
                    assign(dto, value);
                    continue;
                }

                errors.Add($"'{option.Key}' is not an option.");
            }
        }
        catch (System.FormatException fmtEx)
        {
            errors.Add(fmtEx.Message);
        }

        // All collected errors are reported together with the full key list. On any error dto is
        // not switched to header mode and not converted to BodyJson.
        if (errors.Count > 0)
        {
            return ToolError.Json(string.Join(" ", errors) + " Valid keys: " + ValidOptionKeys() + ".");
        }

        // Only true acts. Passing false does not put client_id or client_secret back into Body.
        // Once these are removed, the Authorization header holds the Basic placeholder that Redact
        // recognises.
        if (makeCredentialsInHeader)
        {
            dto.Body.Remove(BODY_CLIENT_ID);
            dto.Body.Remove(BODY_CLIENT_SECRET);
            dto.TokenRequestHeaders[AUTHORIZATION_HEADER] = PLACEHOLDER_BASIC_HEADER;
        }

        // This runs on every ApplyOptions call with content, including updates. With IsFormUrl
        // false, the current Body entries are copied into BodyJson and Body is emptied. Example:
        // Body {grant_type: client_credentials, client_id: REPLACE_ME} becomes BodyJson
        // {"grant_type":"client_credentials","client_id":"REPLACE_ME"}. Because Body ends up
        // empty, BodyEntries then reads BodyJson for output.
        if (!dto.IsFormUrl)
        {
            // A JSON token request is sent from BodyJson, so serialise Body into it.
            var bodyJson = ExistingBodyJson(dto.BodyJson);
            if (makeCredentialsInHeader)
            {
                bodyJson.Remove(BODY_CLIENT_ID);
                bodyJson.Remove(BODY_CLIENT_SECRET);
            }
            foreach (var pair in dto.Body)
            {
                bodyJson[pair.Key] = pair.Value;
            }
            // Body entries are merged over any earlier BodyJson object, so content not present in
            // Body is kept.
            dto.BodyJson = bodyJson.ToJsonString();
            dto.Body = new Dictionary<string, string>();
        }

        return null;
    }

    /// <summary>The stored BodyJson as an object, or an empty object when it is absent or not an object.</summary>
    private static JsonObject ExistingBodyJson(string bodyJson)
    {
        try
        {
            return (string.IsNullOrWhiteSpace(bodyJson) ? null : JsonNode.Parse(bodyJson) as JsonObject) ?? new JsonObject();
        }
        catch (JsonException)
        {
            return new JsonObject();
        }
    }

    /// <summary>Writes one body./header. entry, refusing secret-carrying names.</summary>
    private static void SetEntry(Dictionary<string, string> target, string key, string value, List<string> errors)
    {
        // A key of just "body." or "header." leaves an empty name after the prefix and is refused
        // here rather than written as an empty key.
        if (string.IsNullOrWhiteSpace(key))
        {
            errors.Add("A body./header. option needs a name after the prefix.");
            return;
        }

        // This uses the same fragment test as Redact, so any name that output would hide is also
        // one chat cannot set. Example: "header.X-Api-Token" is refused because it contains
        // "token".
        if (IsSecretKey(key))
        {
            errors.Add($"'{key}' carries a secret and cannot be set from chat - the user completes it in Setup > OAuth.");
            return;
        }

        // This overwrites by exact key. Body has default comparison, so "Scope" and "scope" can
        // end up as two entries.
        target[key] = value;
    }

    /// <summary>Comma-separated list of every option key, surfaced in validation errors.</summary>
    private static string ValidOptionKeys()
    {
        // The keys are sorted ordinally so the list in error messages is stable from call to call.
        return string.Join(", ", SCALAR_OPTIONS.Keys.OrderBy(k => k, System.StringComparer.Ordinal))
            + ", credentialsInHeader, body.<field>, header.<name>";
    }

    /// <summary>
    /// Creates a refresh-token credential that <b>assumes</b> the refresh token already
    /// exists, so nothing on this surface removes the need to obtain one.
    ///
    /// Every secret-carrying body field (<c>client_secret</c>, <c>refresh_token</c>, and
    /// <c>client_id</c> when not supplied) is seeded with the REPLACE_ME placeholder. The user
    /// must complete them in Setup &gt; OAuth, which keeps the secret out of chat.
    /// </summary>
    /// <param name="id">Unique credential id (the OAuthId).</param>
    /// <param name="description">Human-readable description.</param>
    /// <param name="tokenUrl">Absolute http(s) URL that exchanges the refresh token for an access token.</param>
    /// <param name="testUrl">Absolute http(s) URL of a request that succeeds once a token is held.</param>
    /// <param name="clientId">The client id. Left as the placeholder when omitted.</param>
    /// <param name="optionsJson">Optional JSON object of flow options - see ApplyOptions for the vocabulary.</param>
    public async Task<string> CreateSeededRefreshCredential(
        string id, string description, string tokenUrl, string testUrl,
        string clientId = null, string optionsJson = null)
    {
        if (string.IsNullOrWhiteSpace(id))
        {
            return ToolError.Json("id must be non-empty.");
        }

        var idError = SetupIdPolicy.Check(id, "id") ?? SetupIdPolicy.CheckDescription(description);
        if (idError != null)
        {
            return idError;
        }

        if (!IsAbsoluteHttpUrl(tokenUrl))
        {
            return ToolError.Json("tokenUrl must be an absolute http(s) URL - the endpoint that exchanges the refresh token for an access token.");
        }

        if (!IsAbsoluteHttpUrl(testUrl))
        {
            return ToolError.Json("testUrl must be an absolute http(s) URL - a request that succeeds once a token is held, used by TestConnection('oauth', id).");
        }

        var dto = new OAuthViewModelDto
        {
            OAuthId = id.Trim(),
            Description = description ?? string.Empty,
            FlowType = OAuthFlowType.ClientCredentials,
            TokenURL = tokenUrl.Trim(),
            TestUrl = testUrl.Trim(),
            HttpRequestType = "POST",
            IsFormUrl = true,
            // Every secret-carrying body field is seeded, so the user fills them in in
            // Setup > OAuth rather than in chat.
            Body = new Dictionary<string, string>
            {
                { BODY_GRANT_TYPE, GRANT_TYPE_REFRESH_TOKEN },
                { BODY_CLIENT_ID, string.IsNullOrWhiteSpace(clientId) ? PLACEHOLDER_VALUE : clientId.Trim() },
                { BODY_CLIENT_SECRET, PLACEHOLDER_VALUE },
                { BODY_REFRESH_TOKEN, PLACEHOLDER_VALUE }
            }
        };

        var optionsError = ApplyOptions(dto, optionsJson);
        if (optionsError != null)
        {
            return optionsError;
        }

        try
        {
            var saved = await _client.CreateOrUpdateAsync(dto);
            var supplied = !string.IsNullOrWhiteSpace(clientId);

            return JsonSerializer.Serialize(new
            {
                result = Project(saved ?? dto),
                success = true,
                message = $"Refresh-token flow. client_secret and refresh_token{(supplied ? string.Empty : " and client_id")} are set to '{PLACEHOLDER_VALUE}'. The user MUST complete them in Setup > OAuth (Token Request Body Parameters) before TestConnection('oauth', '{dto.OAuthId}') can pass. Never ask for the secret or refresh token in chat."
            });
        }
        catch (System.Exception ex)
        {
            return ToolError.Json(ex.Message);
        }
    }

    /// <summary>
    /// Creates a three-legged OAuth 2.0 credential - the Authorization Code flow (RFC 6749),
    /// optionally with PKCE (RFC 7636).
    ///
    /// The client_secret (and client_id when not supplied) is seeded with the REPLACE_ME
    /// placeholder. The token request body carries client_id, client_secret, code and
    /// redirect_uri; the refresh request body carries client_id, client_secret,
    /// refresh_token and grant_type. The user enters the secret and authorises the
    /// credential in Setup &gt; OAuth, signing in at the provider.
    /// </summary>
    /// <param name="id">Unique credential id (the OAuthId).</param>
    /// <param name="description">Human-readable description.</param>
    /// <param name="authoriseUrl">Absolute http(s) URL of the provider's authorize endpoint.</param>
    /// <param name="tokenUrl">Absolute http(s) URL that exchanges the authorization code for tokens.</param>
    /// <param name="testUrl">Absolute http(s) URL of a request that succeeds once a token is held.</param>
    /// <param name="clientId">The client id. Left as the placeholder when omitted.</param>
    /// <param name="scopes">Space-delimited scopes, appended to authoriseUrl as its scope query parameter.</param>
    /// <param name="usePkce">Adds PKCE (RFC 7636) when true.</param>
    /// <param name="optionsJson">Optional JSON object of flow options - see ApplyOptions for the vocabulary.</param>
    public async Task<string> CreateThreeLeggedCredential(
        string id, string description, string authoriseUrl, string tokenUrl, string testUrl,
        string clientId = null, string scopes = null, bool usePkce = false,
        string optionsJson = null)
    {
        if (string.IsNullOrWhiteSpace(id))
        {
            return ToolError.Json("id must be non-empty.");
        }

        var idError = SetupIdPolicy.Check(id, "id") ?? SetupIdPolicy.CheckDescription(description);
        if (idError != null)
        {
            return idError;
        }

        if (!IsAbsoluteHttpUrl(authoriseUrl))
        {
            return ToolError.Json("authoriseUrl must be an absolute http(s) URL - the provider's authorize endpoint the user signs in at.");
        }

        if (!IsAbsoluteHttpUrl(tokenUrl))
        {
            return ToolError.Json("tokenUrl must be an absolute http(s) URL - the endpoint that exchanges the authorization code for tokens.");
        }

        if (!IsAbsoluteHttpUrl(testUrl))
        {
            return ToolError.Json("testUrl must be an absolute http(s) URL - a request that succeeds once a token is held, used by TestConnection('oauth', id).");
        }

        var authorize = authoriseUrl.Trim();
        if (!string.IsNullOrWhiteSpace(scopes))
        {
            var separator = authorize.Contains('?') ? "&" : "?";
            authorize = authorize + separator + "scope=" + System.Uri.EscapeDataString(scopes.Trim());
        }

        var dto = new OAuthViewModelDto
        {
            OAuthId = id.Trim(),
            Description = description ?? string.Empty,
            FlowType = OAuthFlowType.AuthCode,
            AuthoriseURL = authorize,
            TokenURL = tokenUrl.Trim(),
            TestUrl = testUrl.Trim(),
            HttpRequestType = "POST",
            IsFormUrl = true,
            Body = new Dictionary<string, string>
            {
                { BODY_CLIENT_ID, string.IsNullOrWhiteSpace(clientId) ? PLACEHOLDER_VALUE : clientId.Trim() },
                { BODY_CLIENT_SECRET, PLACEHOLDER_VALUE },
                { BODY_CODE, CODE_TOKEN },
                { BODY_REDIRECT_URI, REDIRECT_URI_TOKEN }
            },
            RefreshRequestBody = new Dictionary<string, string>
            {
                { BODY_CLIENT_ID, CLIENT_ID_TOKEN },
                { BODY_CLIENT_SECRET, CLIENT_SECRET_TOKEN },
                { BODY_REFRESH_TOKEN, REFRESH_TOKEN_TOKEN },
                { BODY_GRANT_TYPE, GRANT_TYPE_REFRESH_TOKEN }
            }
        };

        // Options are applied after the body is seeded, so "body." entries can add to or overwrite
        // the seeded non-secret fields. The secret ones stay protected by SetEntry.
        var optionsError = ApplyOptions(dto, optionsJson);
        if (optionsError != null)
        {
            return optionsError;
        }

        try
        {
            var saved = await _client.CreateOrUpdateAsync(dto);
            var supplied = !string.IsNullOrWhiteSpace(clientId);

            return JsonSerializer.Serialize(new
            {
                result = Project(saved ?? dto),
                success = true,
                message = $"Three-legged (authorization-code) flow. client_secret{(supplied ? string.Empty : " and client_id")} set to '{PLACEHOLDER_VALUE}'. This flow needs the USER to finish it in Setup > OAuth: enter the client secret, then click Authorise - a browser POPUP opens for them to sign in at the provider and grant access. The credential is NOT usable until they complete that sign-in, and TestConnection('oauth', '{dto.OAuthId}') only passes afterwards. Tell the user to expect the popup. Never ask for the secret in chat."
            });
        }
        catch (System.Exception ex)
        {
            return ToolError.Json(ex.Message);
        }
    }

    /// <summary>
    /// Keys that request a three-legged flow. Rejected through the option surface rather
    /// than honoured; CreateThreeLeggedCredential scaffolds such a credential instead.
    /// </summary>
    private static readonly string[] THREE_LEGGED_KEYS = { "authoriseUrl", "authoriseURL", "flowType" };

    /// <summary>Projects an OAuthViewModelDto without a single secret value.</summary>
    public static object Project(OAuthViewModelDto dto)
    {
        // The output lists tokenPath and expiryPath but not refreshPath, errorPath,
        // responseMimeType or connectionTimeout. RefreshRequestBody is not included either.
        return new
        {
            oauthId = dto.OAuthId,
            description = dto.Description,
            flowType = dto.FlowType.ToString(),
            tokenUrl = dto.TokenURL,
            authoriseUrl = dto.AuthoriseURL,
            httpRequestType = dto.HttpRequestType,
            isFormUrl = dto.IsFormUrl,
            tokenPath = dto.TokenPath,
            expiryPath = dto.ExpiryPath,
            testUrl = dto.TestUrl,
            // Keys and shape only - secret values are redacted.
            body = Redact(BodyEntries(dto)),
            tokenRequestHeaders = Redact(dto.TokenRequestHeaders),
            authRequestHeaders = Redact(dto.AuthRequestHeaders),
            // Presence flags only - stored token material never leaves the server.
            hasPersistentToken = !string.IsNullOrEmpty(dto.PersistentToken),
            hasRefreshToken = !string.IsNullOrEmpty(dto.RefreshToken)
        };
    }

    /// <summary>
    /// The token-request body as name/value pairs: <c>Body</c> when it is populated or
    /// there is no <c>BodyJson</c>, otherwise the top-level entries of <c>BodyJson</c>.
    /// </summary>
    private static Dictionary<string, string> BodyEntries(OAuthViewModelDto dto)
    {
        // A populated Body wins over BodyJson. BodyJson is read only when Body is null or empty
        // and BodyJson has text.
        if ((dto.Body != null && dto.Body.Count > 0) || string.IsNullOrWhiteSpace(dto.BodyJson))
        {
            return dto.Body ?? new Dictionary<string, string>();
        }

        var entries = new Dictionary<string, string>();
        try
        {
            // A JSON array or scalar is not an object and leaves the map empty. Nested values are
            // returned as their JSON text.
            if (JsonNode.Parse(dto.BodyJson) is JsonObject obj)
            {
                foreach (var pair in obj)
                {
                    entries[pair.Key] = pair.Value?.ToString() ?? string.Empty;
                }
            }
        }
        catch (JsonException)
        {
            // Not an object we can read as name/value pairs - surface that there is
            // something there without guessing at its contents.
            entries["(json)"] = REDACTED;
        }
        return entries;
    }

    /// <summary>
    /// Replaces the value of any set secret-carrying key with REDACTED. Keys are passed
    /// through unchanged so callers can still see which fields a credential defines;
    /// unset placeholders are shown as-is because they are not secret and are what the
    /// user is expected to find and fill in.
    /// </summary>
    private static Dictionary<string, string> Redact(Dictionary<string, string> values)
    {
        var redacted = new Dictionary<string, string>();
        foreach (var pair in values ?? new Dictionary<string, string>())
        {
            // This has to come before the secret-key test. Otherwise the "Authorization" key,
            // which contains "authorization", would turn the known placeholder header into
            // REDACTED.
            if (pair.Value == PLACEHOLDER_BASIC_HEADER)
            {
                // Not a secret on its own - just shows the map is in Basic mode.
                redacted[pair.Key] = "Basic REPLACE_ME:REPLACE_ME";
                continue;
            }

            var secret = IsSecretKey(pair.Key);
            // A value is hidden only if its key looks secret and the value is neither empty nor
            // exactly REPLACE_ME. Example: client_secret "REPLACE_ME" is shown, while
            // client_secret "abc" shows as REDACTED.
            redacted[pair.Key] = secret && !string.IsNullOrEmpty(pair.Value) && pair.Value != PLACEHOLDER_VALUE
                ? REDACTED
                : pair.Value;
        }
        return redacted;
    }

    private static bool IsSecretKey(string key)
    {
        // This is a case-insensitive substring match. "refresh_token", "X-Auth-Password" and
        // "ACCESS_TOKEN_URL" all count as secret.
        return SECRET_KEY_FRAGMENTS.Any(fragment => key.Contains(fragment, System.StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Parses an option value as a boolean.
    /// </summary>
    /// <exception cref="System.FormatException">value is not a valid boolean.</exception>
    private static bool ParseBool(string value, string option)
    {
        if (bool.TryParse(value, out var parsed))
        {
            return parsed;
        }
        throw new System.FormatException($"'{option}' must be true or false.");
    }

    /// <summary>
    /// Parses an option value as a positive connectionTimeout in milliseconds.
    /// </summary>
    /// <exception cref="System.FormatException">value is not a positive whole number.</exception>
    private static int ParseInt(string value, string option)
    {
        // Zero, negative numbers and values above int.MaxValue all fail. Example: "0", "-5" and
        // "3000000000" are rejected, and "30000" is accepted.
        if (int.TryParse(value, out var parsed) && parsed > 0)
        {
            return parsed;
        }
        throw new System.FormatException($"'{option}' must be a positive whole number of milliseconds.");
    }

    /// <summary>
    /// True when value parses as an absolute http/https URL - the only URL shape a token endpoint
    /// or a test request can usefully be.
    /// </summary>
    private static bool IsAbsoluteHttpUrl(string value)
    {
        // Surrounding whitespace is allowed here because the callers trim before storing. Null is
        // treated as empty and fails.
        return System.Uri.TryCreate((value ?? string.Empty).Trim(), System.UriKind.Absolute, out var parsed)
            && (parsed.Scheme == System.Uri.UriSchemeHttp || parsed.Scheme == System.Uri.UriSchemeHttps);
    }
}
