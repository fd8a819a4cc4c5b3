/*
 * Answers count, find and slice queries over a saved artifact with grep-style results.
 * InspectAsync checks the request shape, resolves the handle through the store, reads every line,
 * then dispatches on the mode. Failures in these steps come back as an InspectResult with Ok false
 * and an Error message rather than as exceptions. Count prints the number of matching lines; Find
 * and Slice pass their lines through Materialise, which caps the output and sets Truncated. All
 * work runs synchronously and is wrapped in a completed task.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Chat.Tools.Artifacts;

/// <summary>
/// Saved-artifact inspection helper.
/// </summary>
public class InProcessArtifactInspector : IArtifactInspector
{
    /// <summary>
    /// Output caps applied by Materialise: the line list is cut first, then the joined text is cut
    /// by characters.
    /// </summary>
    private const int MAX_OUTPUT_LINES = 200;
    private const int MAX_OUTPUT_CHARS = 64 * 1024;
    /// <summary>
    /// Applied to each regex evaluation; a timeout is turned into a failure asking for a narrower
    /// pattern.
    /// </summary>
    private static readonly TimeSpan MATCH_TIMEOUT = TimeSpan.FromSeconds(1);

    private readonly IChatArtifactStore _store;
    private readonly IFileSystem _fileSystem;

    public InProcessArtifactInspector(IChatArtifactStore store, IFileSystem fileSystem)
    {
        _store = store ?? throw new ArgumentNullException(nameof(store));
        _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
    }

    public Task<InspectResult> InspectAsync(string conversationId, string handle, InspectRequest request, CancellationToken ct = default)
    {
        if (request == null)
        {
            return Task.FromResult(Failure("An inspect request is required."));
        }

        // Shape errors are reported before the handle is resolved or the file is read, so they
        // come back the same whatever the conversation or handle.
        var invalid = Validate(request);
        if (invalid != null)
        {
            return Task.FromResult(Failure(invalid));
        }

        string path;
        try
        {
            // Invalid handles, paths outside the conversation folder and missing files all throw
            // here and become failures carrying the exception message.
            path = _store.ResolveForRead(conversationId, handle);
        }
        catch (Exception ex)
        {
            return Task.FromResult(Failure(ex.Message));
        }

        string[] lines;
        try
        {
            // The whole artifact is loaded, and every mode works on this array.
            lines = _fileSystem.File.ReadAllLines(path);
        }
        catch (Exception ex)
        {
            return Task.FromResult(Failure($"Failed to read '{handle}': {ex.Message}"));
        }

        switch (request.Mode)
        {
            case InspectMode.Count:
                return Task.FromResult(RunCount(request, lines));
            case InspectMode.Find:
                return Task.FromResult(RunFind(request, lines));
            case InspectMode.Slice:
                return Task.FromResult(RunSlice(request, lines));
            default:
                return Task.FromResult(Failure("Unknown inspect mode."));
        }
    }

    /// <summary>
    /// Shape checks, run on the request before reading the artifact, so its failures answer independently of the
    /// conversation.
    /// </summary>
    private static string Validate(InspectRequest request)
    {
        switch (request.Mode)
        {
            case InspectMode.Count:
            case InspectMode.Find:
                if (string.IsNullOrEmpty(request.Pattern))
                {
                    return $"{request.Mode.ToString().ToLowerInvariant()} requires a pattern.";
                }

                if (request.Mode == InspectMode.Find && request.ContextLines is { } context && context < 0)
                {
                    return "contextLines cannot be negative.";
                }

                return null;
            case InspectMode.Slice:
                if (!request.FromLine.HasValue || !request.ToLine.HasValue)
                {
                    return "slice requires fromLine and toLine.";
                }

                // ToLine may exceed the file length because RunSlice clamps it; FromLine 3 with
                // ToLine 2 is rejected.
                return request.FromLine.Value < 1 || request.ToLine.Value < request.FromLine.Value
                    ? "slice needs 1 <= fromLine <= toLine."
                    : null;
            default:
                return "Unknown inspect mode.";
        }
    }

    private static InspectResult RunCount(InspectRequest request, string[] lines)
    {
        Regex regex;
        try
        {
            regex = BuildRegex(request);
        }
        catch (Exception ex)
        {
            return Failure($"Invalid pattern: {ex.Message}");
        }

        var matched = 0;
        try
        {
            foreach (var line in lines)
            {
                // The count is of lines with at least one match, not of total matches.
                if (regex.IsMatch(line))
                {
                    matched++;
                }
            }
        }
        catch (RegexMatchTimeoutException)
        {
            return Failure("Pattern took too long to evaluate; narrow it.");
        }

        // Grep convention: exit 0 when anything matched, 1 when nothing did.
        return new InspectResult
        {
            Ok = true,
            ExitCode = matched > 0 ? 0 : 1,
            Truncated = false,
            Command = $"count \"{request.Pattern}\"{Flags(request)}",
            Stdout = matched.ToString(CultureInfo.InvariantCulture)
        };
    }

    private static InspectResult RunFind(InspectRequest request, string[] lines)
    {
        Regex regex;
        try
        {
            regex = BuildRegex(request);
        }
        catch (Exception ex)
        {
            return Failure($"Invalid pattern: {ex.Message}");
        }

        // A null context means only the matching lines are printed; Validate has already ruled out
        // negative values.
        var context = request.ContextLines ?? 0;
        var include = new bool[lines.Length];
        var matched = 0;
        try
        {
            for (var i = 0; i < lines.Length; i++)
            {
                if (!regex.IsMatch(lines[i]))
                {
                    continue;
                }

                matched++;
                // Overlapping windows just set the same flags, so each line prints once: with
                // context 1, matches at indexes 2 and 4 mark indexes 1 to 5.
                var start = Math.Max(0, i - context);
                var end = Math.Min(lines.Length - 1, i + context);
                for (var j = start; j <= end; j++)
                {
                    include[j] = true;
                }
            }
        }
        catch (RegexMatchTimeoutException)
        {
            return Failure("Pattern took too long to evaluate; narrow it.");
        }

        var outLines = new List<string>();
        for (var i = 0; i < lines.Length; i++)
        {
            if (include[i])
            {
                // Output keeps file order with 1-based numbers, so index 0 prints as "1:text".
                outLines.Add($"{i + 1}:{lines[i]}");
            }
        }

        var contextFlag = context > 0 ? $" context={context.ToString(CultureInfo.InvariantCulture)}" : string.Empty;
        // Grep convention, as count: a scan that matched nothing is exit 1, even though it printed nothing.
        return Materialise(outLines, matched > 0 ? 0 : 1, $"find \"{request.Pattern}\" with line numbers{contextFlag}{Flags(request)}");
    }

    private static InspectResult RunSlice(InspectRequest request, string[] lines)
    {
        var from = request.FromLine.Value;
        var to = request.ToLine.Value;
        var outLines = new List<string>();
        for (var i = from; i <= to && i <= lines.Length; i++)
        {
            outLines.Add(lines[i - 1]);
        }

        return Materialise(outLines, 0, $"slice lines {from.ToString(CultureInfo.InvariantCulture)}-{to.ToString(CultureInfo.InvariantCulture)}");
    }

    private static InspectResult Materialise(List<string> lines, int exitCode, string command)
    {
        var truncated = false;
        var selected = lines;
        if (selected.Count > MAX_OUTPUT_LINES)
        {
            selected = selected.GetRange(0, MAX_OUTPUT_LINES);
            truncated = true;
        }

        // Lines are joined with "\n" whatever the artifact's original line endings were.
        var stdout = string.Join("\n", selected);

        if (stdout.Length > MAX_OUTPUT_CHARS)
        {
            // The character cut can end in the middle of a line.
            stdout = stdout.Substring(0, MAX_OUTPUT_CHARS);
            truncated = true;
        }

        return new InspectResult
        {
            Ok = true,
            ExitCode = exitCode,
            Stdout = stdout,
            Truncated = truncated,
            Command = command
        };
    }

    private static Regex BuildRegex(InspectRequest request)
    {
        var options = RegexOptions.None;
        if (request.IgnoreCase)
        {
            options |= RegexOptions.IgnoreCase;
        }

        // IgnoreCase is the only option the request can turn on.
        return new Regex(request.Pattern, options, MATCH_TIMEOUT);
    }

    private static string Flags(InspectRequest request) => request.IgnoreCase ? " (ignore case)" : string.Empty;

    /// <summary>
    /// ExitCode keeps its default 0 here, so callers must test Ok, not the exit code, to detect a
    /// failure.
    /// </summary>
    private static InspectResult Failure(string error) => new() { Ok = false, Error = error };
}
