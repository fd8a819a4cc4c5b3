using System.Text.Json;
using Pelrobex.Chat.Tools.Clients;

using Pelrobex.JobDefinition.Model;
using ScriptEvaluator = Pelrobex.JobDefinition.Model.ScriptEvaluator;

namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// Agent-callable access to the VBScript function surface authors use when writing
/// transform source expressions, plus syntax validation of such expressions.
/// </summary>
public class VBScriptFunctionTools
{
    private readonly IJobDefinitionClient _client;

    /// <summary>Creates a VBScript function provider bound to a job definition client.</summary>
    public VBScriptFunctionTools(IJobDefinitionClient client)
    {
        _client = client ?? throw new ArgumentNullException(nameof(client));
    }

    /// <summary>
    /// Returns all available VBScript functions grouped by category with
    /// name, summary, and return-type for quick domain scanning and keyword lookup.
    /// Call this first when you need to discover which functions exist.
    /// </summary>
    [ChatTool(
        "List all VBScript functions grouped by category with name, summary, and return type. Start here to discover available functions.",
        ChatToolTracing.Verbose)]
    public string ListVBScriptFunctions()
    {
        return VBScriptFunctionMetadataProvider.GetIndexJson();
    }

    /// <summary>
    /// Returns detailed function metadata for specific functions by comma-separated names
    /// without the <c>lang.vb.functions.</c> prefix — e.g.
    /// <c>get_sheet_cell_value, get_amount_in_base_currency</c>.
    /// Each entry includes signature, description, parameter table, and return type.
    /// Use after ListVBScriptFunctions to get argument details.
    /// </summary>
    [ChatTool(
        "Details for one or more functions by name (comma-separated, short names without lang.vb.functions. prefix). Includes signature, description, parameters, and return type.",
        ChatToolTracing.Verbose)]
    public string GetVBScriptFunction(
        [ChatToolArg("Comma-separated function names without the lang.vb.functions. prefix — e.g. get_sheet_cell_value, get_amount_in_base_currency")]
        string names
    )
    {
        if (string.IsNullOrWhiteSpace(names))
        {
            // An empty or blank name list is passed through as an empty key array, leaving the
            // reply to the metadata provider rather than returning an error here.
            return VBScriptFunctionMetadataProvider.GetDetailsJson(Array.Empty<string>());
        }

        // Trimming and dropping empties lets "a, b,,c ," resolve to the three keys a, b and c.
        var keys = names.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);
        return VBScriptFunctionMetadataProvider.GetDetailsJson(keys);
    }

    /// <summary>
    /// Checks a VBScript source expression's syntax and name resolution and reports any
    /// problems. Two scopes, chosen by <paramref name="transformHash"/>:
    /// <para>
    /// **With transformHash**: validates the expression against one of that transform's
    /// records, chosen by <paramref name="recordId"/>; omit it and the first record is used.
    /// A hash that doesn't resolve to a transform, a transform without records, or a
    /// recordId that isn't one of the transform's records is reported as an error
    /// (the last one listing the available records).
    /// </para>
    /// <para>
    /// **Without transformHash**: standalone syntax check.
    /// </para>
    /// </summary>
    /// <param name="expression">The source expression or code block to check.</param>
    /// <param name="transformHash">
    /// The transform to check the expression in. Omit only when standalone syntax
    /// validation is what's wanted.
    /// </param>
    /// <param name="recordId">
    /// Which of the transform's records to check against. Omitted → the first record.
    /// Not allowed without transformHash.
    /// </param>
    [ChatTool(
        "Compile a VBScript source expression and report syntax/name errors. With transformHash, validates in that transform's real import context (upstream locals visible; <%field> resolves against recordId or the first record). Without it, standalone check accepts upstream references blindly — see check_transform_source docs.",
        ChatToolTracing.Verbose)]
    public async Task<string> ValidateVBScript(
        [ChatToolArg("Source expression or code block to check")]
        string expression
        , [ChatToolArg("Optional — the transform to check the expression in (see transform_hash from list_transforms), scoping the check to that transform's import context. Omit only for standalone syntax validation.")]
        string? transformHash = null
        , [ChatToolArg("Optional — which record resolves <%field> references, using the official descriptor's recordId value (e.g. schedule, next_payment_due, unit.28) — shown in the record dropdown and matching the recordId of an entry from get_transform_fields. Omitted → the first record. Ignored without transformHash.")]
        string? recordId = null
    )
    {
        if (string.IsNullOrWhiteSpace(expression))
        {
            return ToolError.Json("expression must be non-empty.");
        }

        // Blank or whitespace-only arguments count as omitted, so an agent passing "" behaves the
        // same as passing nothing.
        var trimmedHash = string.IsNullOrWhiteSpace(transformHash) ? null : transformHash.Trim();
        var trimmedRecordId = string.IsNullOrWhiteSpace(recordId) ? null : recordId.Trim();
        // Rejected before any server call: a record can only be chosen within a transform, and
        // silently ignoring it would run a standalone check the caller did not ask for.
        if (trimmedHash is null && trimmedRecordId is not null)
        {
            return ToolError.Json(
                "recordId requires transformHash: pass the transform's hash to resolve %field references against a record.");
        }

        try
        {
            ScriptEvaluator.ScriptResult? result;
            if (trimmedHash is null)
            {
                result = await _client.CheckSyntaxStandaloneAsync(expression);
            }
            else
            {
                // Existence is checked first so an unknown hash gets a specific message instead of
                // whatever the fields lookup would report.
                if (!await _client.NodeExistsAsync(trimmedHash))
                {
                    return ToolError.Json($"transformHash '{trimmedHash}' does not resolve to a transform in the loaded integration.");
                }

                // A null fields reply is treated the same as a transform with no records.
                var records = (await _client.GetTransformFieldsAsync(trimmedHash))?.Records ?? new List<TransformFieldsRecordDto>();
                if (records.Count == 0)
                {
                    return ToolError.Json($"Transform '{trimmedHash}' has no records.");
                }

                // Null recordId → first record; otherwise the record whose recordId matches.
                var record = trimmedRecordId is null
                    ? records[0]
                    : records.FirstOrDefault(r => string.Equals(r.RecordId, trimmedRecordId, StringComparison.OrdinalIgnoreCase));
                if (record is null)
                {
                    // Listing every record id lets the agent retry with a valid choice in one
                    // step.
                    var available = string.Join(", ", records.Select(r => $"'{r.RecordId}'"));
                    return ToolError.Json($"recordId '{trimmedRecordId}' is not a record of this transform. Available: {available}.");
                }

                result = await _client.CheckSyntaxAsync(trimmedHash, record.RecordId, expression);
            }

            // Null means no result came back at all, which differs from a failed check; both
            // branches above can yield it.
            if (result is null)
            {
                return ToolError.Json("The server did not return a validation result.");
            }

            if (result.OK)
            {
                return JsonSerializer.Serialize(new { ok = true });
            }

            // Only a failing check carries line, column and message; the success reply is
            // deliberately just { ok = true }.
            return JsonSerializer.Serialize(new
            {
                ok = false,
                line = result.Line,
                column = result.Column,
                message = result.Message,
            });
        }
        catch (Exception ex)
        {
            return ToolError.Json(ex.Message);
        }
    }
}
