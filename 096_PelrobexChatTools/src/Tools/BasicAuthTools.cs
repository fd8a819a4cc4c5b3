using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Chat.Tools.Tools;
using Pelrobex.Data.Model.BasicAuth;

namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// AI tools for basic-auth credentials. Header values leave these methods only after redaction, and
/// creation writes placeholders, never real secrets.
/// </summary>
public class BasicAuthTools
{
    private const string AUTHORIZATION_HEADER = "Authorization";
    private const string BEARER_PREFIX = "Bearer ";
    // Sentinel in every scheme's authorization-header token. Presence of this
    // exact token marks a credential that has not been set up yet.
    private const string PLACEHOLDER_VALUE = "REPLACE_ME";
    private const string SCHEME_BASIC = "basic";
    private const string SCHEME_BEARER = "bearer";
    private const string SCHEME_RAW = "raw";

    // Scheme -> placeholder header token plus a next-step note. 'basic' MUST
    // NOT be miscategorised as bearer: an 'Authorization: Bearer <base64>'
    // header against a service expecting Basic auth fails silently.
    // PLACEHOLDER_VALUE is required in every token so the user's setup-
    // required signal is preserved.
    private sealed record SchemePlaceholder(string Token, string Note);

    /// <summary>
    /// Keys use the default case-sensitive comparison, so lookups depend on authType being
    /// lower-cased first.
    /// </summary>
    private static readonly Dictionary<string, SchemePlaceholder> SCHEMES = new()
    {
        [SCHEME_BASIC] = new SchemePlaceholder(OAuthTools.PLACEHOLDER_BASIC_HEADER,
            $"Basic placeholder installed (username='{PLACEHOLDER_VALUE}', password='{PLACEHOLDER_VALUE}'). Open Setup > BasicAuthentication and replace them with the real username and password before testing. For an API-key-as-username service, put the key in the username and leave the password blank."),
        [SCHEME_BEARER] = new SchemePlaceholder($"Bearer {PLACEHOLDER_VALUE}",
            $"Bearer placeholder installed. Open Setup > BasicAuthentication and replace '{PLACEHOLDER_VALUE}' with the real token before testing."),
        [SCHEME_RAW] = new SchemePlaceholder(PLACEHOLDER_VALUE,
            $"Raw placeholder installed. Open Setup > BasicAuthentication and replace '{PLACEHOLDER_VALUE}' with the exact Authorization header value before testing."),
    };

    private readonly IEntityPersistenceBasicAuthClient _client;

    public BasicAuthTools(IEntityPersistenceBasicAuthClient client)
    {
        _client = client;
    }

    // Lists every saved basic-auth credential with its header values masked.
    public async Task<string> ListBasicAuthCredentials()
    {
        IReadOnlyList<BasicAuthDto> items = await _client.ListAsync();
        foreach (BasicAuthDto dto in items)
        {
            // The listed DTOs are masked in place, and this must happen before serialising.
            dto.Headers = HeaderRedactor.RedactValues(dto.Headers);
        }

        return JsonSerializer.Serialize(items);
    }

    // Creates a credential whose TestUrl is the given endpoint and whose
    // Authorization header holds a placeholder value for the user to replace -
    // never a real secret.
    public async Task<string> CreateBasicAuthCredential(
        string id,
        string description,
        string endpoint,
        string authType = SCHEME_BASIC)
    {
        if (string.IsNullOrWhiteSpace(id))
        {
            return ToolError.Json("id must be non-empty.");
        }

        // The chain stops at the first problem, so an id problem hides a description problem. Both
        // checks already return error JSON, which is passed back unchanged.
        string? idProblem = SetupIdPolicy.Check(id, "id")
            ?? SetupIdPolicy.CheckDescription(description);
        if (idProblem is not null)
        {
            return idProblem;
        }

        if (string.IsNullOrWhiteSpace(endpoint))
        {
            return ToolError.Json("endpoint must be non-empty.");
        }

        // A blank authType falls back to basic, and " Bearer " becomes "bearer".
        string normalisedType = string.IsNullOrWhiteSpace(authType)
            ? SCHEME_BASIC
            : authType.Trim().ToLowerInvariant();
        if (!SCHEMES.TryGetValue(normalisedType, out SchemePlaceholder? placeholder))
        {
            return ToolError.Json($"authType must be 'basic', 'bearer' or 'raw'.");
        }

        // Only an Authorization header is set, holding the scheme's placeholder token. A null
        // description is stored as empty.
        var dto = new BasicAuthDto
        {
            BasicAuthId = id,
            Description = description ?? string.Empty,
            TestUrl = endpoint,
            Headers = new Dictionary<string, string> { [AUTHORIZATION_HEADER] = placeholder.Token },
        };

        try
        {
            BasicAuthDto result = await _client.CreateOrUpdateAsync(dto);
            // The saved copy is masked as well, so the returned header values match the listing.
            result.Headers = HeaderRedactor.RedactValues(result.Headers);
            return JsonSerializer.Serialize(new { credential = result, nextStep = placeholder.Note });
        }
        catch (Exception ex)
        {
            // Client failures become an error payload instead of an exception reaching the caller.
            return ToolError.Json(ex.Message);
        }
    }
}
