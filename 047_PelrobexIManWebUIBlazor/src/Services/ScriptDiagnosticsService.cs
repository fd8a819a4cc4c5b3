using Pelrobex.IManWebUI.Blazor.Components.Editor;
using Pelrobex.JobDefinition.Model.ScriptEvaluator;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Services;

// Static syntax checking: sends the script to the server. With a record context it goes through the
// record-aware checkSyntax endpoint so record-dependent functions and field references are validated
// against the record's transform; without one it uses checkSyntaxStandalone (record-free syntax check only).
public partial class ScriptDiagnosticsService : IScriptDiagnosticsService
{
    private const string CHECK_SYNTAX_URI = "integration/scriptEvaluator/checkSyntax";
    private const string CHECK_SYNTAX_STANDALONE_URI = "integration/scriptEvaluator/checkSyntaxStandalone";

    private readonly IHttpClientFactory _httpClientFactory;

    public ScriptDiagnosticsService(IHttpClientFactory httpClientFactory)
    {
        _httpClientFactory = httpClientFactory;
    }

    private HttpClient GetHttpClient() => _httpClientFactory.CreateClient("authorizedClient");

    public async Task<ScriptResult> CheckSyntaxAsync(string code, ScriptValidationContext? context, bool wholeFunction = false)
    {
        HttpClient client = GetHttpClient();

        // Both the hash and the record id must be non-blank. A whitespace-only id, or a context
        // with only a hash, falls back to the standalone endpoint.
        bool hasRecordContext = context != null && !string.IsNullOrWhiteSpace(context.TransformHash) && !string.IsNullOrWhiteSpace(context.RecordId);
        // Context fields are filled in even when the standalone endpoint is chosen, so both
        // endpoints receive the same request shape.
        var request = new CheckSyntaxRequest
        {
            FunctionCode = code,
            TransformHash = context?.TransformHash,
            RecordId = context?.RecordId,
            ExistingField = context?.ExistingField,
            RenamedField = context?.RenamedField,
            WholeFunction = wholeFunction
        };

        string uri = hasRecordContext ? CHECK_SYNTAX_URI : CHECK_SYNTAX_STANDALONE_URI;
        HttpResponseMessage response = await client.PostAsJsonAsync(uri, request);
        // A server failure counts as passing, so a failed check never reports errors to the
        // caller.
        if (!response.IsSuccessStatusCode)
            return new ScriptResult { OK = true };

        ScriptResult result = await response.Content.ReadFromJsonAsync<ScriptResult>();
        return result ?? new ScriptResult { OK = true };
    }
}
