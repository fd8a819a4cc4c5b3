using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using Pelrobex.Chat.Tools.Artifacts;
using Pelrobex.Chat.Tools.Tools;

namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// Read-only AI tool over the active session's retained artifacts. The model
/// supplies only a file reference and a mode, never a path or command.
/// </summary>
public class ArtifactTools
{
    // Closed string-mode -> enum map; an unknown mode is rejected here.
    private static readonly Dictionary<string, InspectMode> INSPECT_MODES = new(StringComparer.Ordinal)
    {
        ["count"] = InspectMode.Count,
        ["find"] = InspectMode.Find,
        ["slice"] = InspectMode.Slice,
    };

    /// <summary>
    /// Supplies the inspector and the conversation id that every inspection is tied to.
    /// </summary>
    private readonly ChatToolContext _context;

    /// <summary>
    /// A null context falls back to a newly built default context.
    /// </summary>
    public ArtifactTools(ChatToolContext? context = null) =>
        _context = context ?? new ChatToolContext();

    /// <summary>
    /// Runs a fixed, read-only inspection (count, find or slice) against
    /// a file the conversation has retained in this session. fileRef is the
    /// reference for a retained file as printed in the conversation.
    /// mode selects the inspection: "count", "find" (lines matching an
    /// optional pattern) or "slice" (a line range). Returns {"ok":true,"exitCode":..,
    /// "truncated":..,"command":"..","stdout":".."} on success, otherwise an
    /// error payload.
    /// </summary>
    public async Task<string> InspectFile(
        string fileRef,
        string mode,
        string? pattern = null,
        int? fromLine = null,
        int? toLine = null,
        bool ignoreCase = false,
        int? contextLines = null)
    {
        if (string.IsNullOrWhiteSpace(fileRef))
        {
            return ToolError.Json("fileRef must be non-empty.");
        }

        // The mode is trimmed and lower-cased before lookup, so " Find " maps to Find. A null mode
        // becomes empty and is rejected.
        if (!INSPECT_MODES.TryGetValue((mode ?? string.Empty).Trim().ToLowerInvariant(), out var inspectMode))
        {
            return ToolError.Json("mode must be one of count, find, slice.");
        }

        var request = new InspectRequest
        {
            Mode = inspectMode,
            Pattern = pattern,
            FromLine = fromLine,
            ToLine = toLine,
            IgnoreCase = ignoreCase,
            ContextLines = contextLines,
        };

        // The conversation id goes with fileRef, so the reference is looked up within this session
        // rather than as a path.
        var outcome = await _context.Inspector
            .InspectAsync(_context.ConversationId, fileRef, request)
            .ConfigureAwait(false);

        if (!outcome.Ok)
        {
            // A failed outcome is expected to carry Error, and that text goes back to the model
            // unchanged.
            return ToolError.Json(outcome.Error!);
        }

        return JsonSerializer.Serialize(new
        {
            ok = true,
            exitCode = outcome.ExitCode,
            truncated = outcome.Truncated,
            command = outcome.Command,
            stdout = outcome.Stdout,
        });
    }
}
