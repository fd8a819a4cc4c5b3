using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Extensions.AI;

namespace Pelrobex.InternalServices.ChatOrchestrator.Llm;

/// <summary>
/// Rebuilds the transcript for the LLM, attaching a compact note of the tools that
/// produced each prior reply.
/// </summary>
/// <remarks>
/// <para>
/// A past turn's tool invocations are not put back into the conversation as tool
/// messages. An assistant reply can nonetheless assert a fact it read from a tool, and on
/// the next turn the model has only its own text to go on, so the fact floats without an
/// observation behind it. The note names the calls behind each reply. It is built in code
/// rather than asked of the model, because generated prose cannot be trusted to be
/// complete or true.
/// </para>
/// <para>
/// Each turn is paired with its stored record rather than with a positional index: a
/// conversation's history is wider than the transcript shipped, so indices would drift as
/// soon as an old turn drops out of the transcript.
/// </para>
/// </remarks>
public static class PriorTurnToolNotes
{
    /// <summary>
    /// Opens every note, so a reader of the transcript can tell the appended account apart from the
    /// reply's own words.
    /// </summary>
    private const string NOTE_PREFIX = "[Tool calls behind this reply: ";
    /// <summary>
    /// Caps the listed calls; the rest collapse into a single "+N more" count, so a turn with 55
    /// calls lists 40 and ends "; +15 more".
    /// </summary>
    private const int MAX_NOTED_CALLS = 40;
    private const int MAX_NOTED_ARGUMENTS = 3;
    /// <summary>
    /// Scalar arguments longer than this are cut and end in "...", so a 60-character value shows as
    /// its first 40 characters plus the dots.
    /// </summary>
    private const int MAX_ARGUMENT_LENGTH = 40;

    private static readonly Regex WHITESPACE = new Regex(@"\s+");

    /// <summary>Converts the shipped transcript, attaching each turn's tool invocations.</summary>
    /// <param name="transcript">The prior turns the client shipped.</param>
    /// <param name="storedTurns">The conversation's stored turns, oldest first.</param>
    public static List<ChatMessage> TranscriptMessages(
        IReadOnlyList<ChatTranscriptEntry> transcript,
        IReadOnlyList<ChatTurnRecord> storedTurns)
    {
        var messages = new List<ChatMessage>();
        if (transcript == null)
        {
            return messages;
        }

        // A null store still lets the transcript through, with every assistant reply left without
        // a note.
        var stored = storedTurns ?? Array.Empty<ChatTurnRecord>();
        // Only moves forward, so two identical replies pair with two separate stored turns in
        // order, never the same one twice.
        var searchFrom = 0;
        foreach (var entry in transcript)
        {
            if (entry.Role == ChatAuthorRole.User)
            {
                messages.Add(new ChatMessage(ChatRole.User, entry.Content));
                continue;
            }

            var text = entry.Content;
            // A reply with no matching stored turn leaves searchFrom alone, so a later reply can
            // still match from the same point.
            var index = FindTurn(stored, searchFrom, text);
            if (index >= 0)
            {
                searchFrom = index + 1;
                var note = Note(stored[index].ToolInvocations);
                if (note != null)
                {
                    // The blank line keeps the note apart from the reply text it is attached to.
                    text = text + "\n\n" + note;
                }
            }

            messages.Add(new ChatMessage(ChatRole.Assistant, text));
        }

        return messages;
    }

    /// <summary>
    /// A short account of the tool calls behind a reply, or null when the turn ran none.
    /// </summary>
    /// <remarks>
    /// Enumerates the calls made and their outcome. It deliberately does not condense or
    /// narrate their results.
    /// </remarks>
    public static string Note(IReadOnlyList<ToolInvocationRecord> invocations)
    {
        // Null and empty lists both yield null, and the caller then appends nothing.
        if (invocations == null || invocations.Count == 0)
        {
            return null;
        }

        // Each call renders as name(args) ok or name(args) error, for example search(q=cats) ok.
        var parts = invocations.Take(MAX_NOTED_CALLS).Select(i => i.ToolName + "(" +
            Arguments(i.ArgumentsJson) + ") " + (i.IsError ? "error" : "ok"));
        var note = new StringBuilder(NOTE_PREFIX).Append(string.Join("; ", parts));
        if (invocations.Count > MAX_NOTED_CALLS)
        {
            note.Append("; +").Append(invocations.Count - MAX_NOTED_CALLS).Append(" more");
        }

        return note.Append(']').ToString();
    }

    /// <summary>
    /// The stored turn whose reply this assistant message carries, searching forward
    /// from <paramref name="from"/>, or -1 when no stored turn matches.
    /// </summary>
    /// <remarks>
    /// Matching is on whitespace-normalised reply text: a client re-serialising the
    /// transcript can change whitespace, and an unmatched turn flows through without a
    /// note. Turns that carry an error are skipped.
    /// </remarks>
    private static int FindTurn(
        IReadOnlyList<ChatTurnRecord> stored,
        int from,
        string assistantText)
    {
        var normalised = Normalise(assistantText);
        for (var i = from; i < stored.Count; i++)
        {
            // An errored turn is never matched, so its invocations never show up on a reply.
            if (stored[i].Error == null && Normalise(stored[i].AssistantText) == normalised)
            {
                return i;
            }
        }

        return -1;
    }

    private static string Normalise(string text)
    {
        // Any run of whitespace becomes one space and the ends are trimmed, so "a\n\n b " and "a
        // b" compare equal; null is treated as empty.
        return WHITESPACE.Replace(text ?? string.Empty, " ").Trim();
    }

    /// <summary>
    /// A few scalar arguments, shortened, for the note; empty when none are scalar.
    /// </summary>
    private static string Arguments(string argumentsJson)
    {
        if (string.IsNullOrWhiteSpace(argumentsJson))
        {
            return string.Empty;
        }

        try
        {
            using var document = System.Text.Json.JsonDocument.Parse(argumentsJson);
            // Arrays and bare scalars at the root give no named arguments, so they are shown as
            // empty brackets.
            if (document.RootElement.ValueKind != System.Text.Json.JsonValueKind.Object)
            {
                return string.Empty;
            }

            // Objects, arrays and nulls are dropped before the limit applies, so up to three
            // scalars still appear even when nested values come first.
            var parts = document.RootElement.EnumerateObject()
                .Where(p => p.Value.ValueKind == System.Text.Json.JsonValueKind.String ||
                    p.Value.ValueKind == System.Text.Json.JsonValueKind.Number ||
                    p.Value.ValueKind == System.Text.Json.JsonValueKind.True ||
                    p.Value.ValueKind == System.Text.Json.JsonValueKind.False)
                .Take(MAX_NOTED_ARGUMENTS)
                .Select(p => p.Name + "=" + Shorten(p.Value.ValueKind == System.Text.Json.JsonValueKind.String
                    ? p.Value.GetString()
                    : p.Value.GetRawText()));
            return string.Join(", ", parts);
        }
        catch (System.Text.Json.JsonException)
        {
            // Malformed argument JSON shows as empty brackets rather than failing the whole
            // transcript.
            return string.Empty;
        }
    }

    private static string Shorten(string value)
    {
        var text = Normalise(value);
        return text.Length > MAX_ARGUMENT_LENGTH ? text.Substring(0, MAX_ARGUMENT_LENGTH) + "..." : text;
    }
}
