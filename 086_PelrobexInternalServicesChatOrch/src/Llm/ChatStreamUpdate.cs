namespace Pelrobex.InternalServices.ChatOrchestrator.Llm;

/// <summary>
/// One envelope on the chat SSE stream, discriminated by <see cref="Type"/>.
/// </summary>
public class ChatStreamUpdate
{
    /// <summary>One of <c>textDelta</c>, <c>toolCallBegin</c>, <c>toolCallEnd</c>,
    /// <c>result</c>, <c>error</c>, <c>beginTurn</c>, ...</summary>
    public string Type { get; set; } = string.Empty;

    /// <summary>Populated on <c>textDelta</c> when the model streams prose.</summary>
    public string? Text { get; set; }

    // Populated on both toolCallBegin and toolCallEnd.
    public string? ToolName { get; set; }

    // Populated on toolCallBegin only.
    public string? ArgumentsJson { get; set; }

    // Populated on toolCallEnd only.
    public string? ResultJson { get; set; }
    /// <summary>
    /// Set with ResultJson on toolCallEnd; null elsewhere, so clients should treat null as "not
    /// reported" rather than false.
    /// </summary>
    public bool? IsError { get; set; }

    // Populated on error only.
    public string? ErrorMessage { get; set; }

    // Populated on result only.
    public string? Mode { get; set; }
    /// <summary>
    /// Final prose and tool calls for the turn, sent together on the result event so the client can
    /// reconcile the streamed deltas.
    /// </summary>
    public string? AssistantText { get; set; }
    public IReadOnlyList<ToolInvocationRecord>? ToolInvocations { get; set; }

    /// <summary>Correlation key echoed back to the client on every event.</summary>
    public string? ConversationId { get; set; }
}
