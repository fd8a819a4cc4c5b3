using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Model;

/// <summary>
/// One prior turn in a chat conversation, used for Client Authentication mode where the
/// server does not own history.
/// </summary>
public record ChatTranscriptEntry
{
    /// <summary>Author role of the turn.</summary>
    public ChatAuthorRole Role { get; init; }

    /// <summary>
    /// Text of the turn exactly as it was shown, replayed to the server in order as part of the
    /// transcript.
    /// </summary>
    public string Content { get; init; }

    public ChatTranscriptEntry()
    {
    }

    public ChatTranscriptEntry(ChatAuthorRole role, string content)
    {
        Role = role;
        Content = content;
    }
}

/// <summary>Body for <c>POST /api/chat/message</c>.</summary>
public record ChatMessageRequest
{
    /// <summary>
    /// Optional client-supplied conversation correlation ID. In Cosmos Authentication
    /// mode the client cannot affect conversation identity — the server always derives
    /// the conversation ID as the user's OID + "-Conversation". The field is preserved
    /// in the request DTO shape for compatibility, but ignored. Kept nullable so existing
    /// clients that send a value continue to work without changes.
    /// </summary>
    public string ConversationId { get; init; }

    /// <summary>
    /// Prior turns, in order, formatted by the client. Required only when the server is
    /// running in Client Authentication mode (no Cosmos / no user sign-in). Empty or null
    /// in Cosmos Authentication mode where the server uses its own history.
    /// </summary>
    public IReadOnlyList<ChatTranscriptEntry> Transcript { get; init; }

    /// <summary>The user's new message for this turn.</summary>
    public string UserMessage { get; init; }

    /// <summary>
    /// Optional override of the server's default system prompt. Used for the
    /// mode-switch "(new mode switch in operation)" system note.
    /// </summary>
    public string SystemPromptOverride { get; init; }

    /// <summary>
    /// The display name of the authoring mode that produced the assistant turn
    /// immediately preceding this one in the conversation history — e.g. "Transformation"
    /// or "Execution". Sent by the client on every message so the backend knows the
    /// authoring mode of the last assistant turn even after the analyst has switched
    /// modes mid-conversation. The backend uses this to prefix every assistant turn in
    /// the conversation transcript with its mode name so the LLM can disambiguate
    /// language and instructions across mode boundaries. Null / empty when the
    /// conversation has no prior assistant turns.
    /// </summary>
    public string PreviousMode { get; init; }

    public ChatMessageRequest()
    {
    }

    public ChatMessageRequest(string conversationId, IReadOnlyList<ChatTranscriptEntry> transcript, string userMessage,
                              string systemPromptOverride, string previousMode)
    {
        ConversationId = conversationId;
        Transcript = transcript;
        UserMessage = userMessage;
        SystemPromptOverride = systemPromptOverride;
        PreviousMode = previousMode;
    }
}

/// <summary>
/// Trace of a tool invocation that occurred during a chat turn. Surfaced to the UI as a
/// collapsible "tools used" badge.
/// </summary>
public record ToolInvocationRecord
{
    /// <summary>
    /// Wire-name of the invoked tool: dotted segments containing only letters, digits,
    /// underscore, or hyphen, max length 64.
    /// </summary>
    public string ToolName { get; init; }

    /// <summary>JSON-encoded arguments the LLM passed to the tool.</summary>
    public string ArgumentsJson { get; init; }

    /// <summary>JSON-encoded result the tool returned (or error details).</summary>
    public string ResultJson { get; init; }

    /// <summary>True when the tool returned an error rather than success.</summary>
    public bool IsError { get; init; }

    /// <summary>Error message if <see cref="IsError"/> is true; null otherwise.</summary>
    public string ErrorMessage { get; init; }
}

/// <summary>
/// Body returned from <c>POST /api/chat/message</c>. The chat client renders the
/// <see cref="AssistantText"/> into the Markdig bubble and uses <see cref="ToolInvocations"/>
/// to populate the "tools used" badge.
/// </summary>
public record ChatMessageResponse
{
    /// <summary>Server-side conversation correlation ID (server-generated when omitted from the request).</summary>
    public string ConversationId { get; init; }

    /// <summary>The assistant's final response text for this turn.</summary>
    public string AssistantText { get; init; }

    /// <summary>Ordered list of tool calls the server made during this turn.</summary>
    public IReadOnlyList<ToolInvocationRecord> ToolInvocations { get; init; }
}

/// <summary>Per-turn rating, applied after a chat completes.</summary>
public record ChatRatingRequest
{
    /// <summary>
    /// Identifies the conversation holding the rated turn; together with TurnIndex it selects one
    /// turn.
    /// </summary>
    public string ConversationId { get; init; }
    /// <summary>Zero-based turn index.</summary>
    public int TurnIndex { get; init; }
    /// <summary>
    /// Rating value for the turn; ChatTurnRecord treats a missing rating as unrated.
    /// </summary>
    public int Rating { get; init; }

    public ChatRatingRequest()
    {
    }

    public ChatRatingRequest(string conversationId, int turnIndex, int rating)
    {
        ConversationId = conversationId;
        TurnIndex = turnIndex;
        Rating = rating;
    }
}

/// <summary>One row in the analyst sidebar's conversation list, with first/last
/// timestamps and a preview of the opening user message.</summary>
public record ChatConversationSummary
{
    /// <summary>
    /// Key used to reload this conversation's turns into the visible history.
    /// </summary>
    public string ConversationId { get; init; }
    /// <summary>
    /// Time of the first turn; LastActivity is the time of the most recent one.
    /// </summary>
    public System.DateTime Started { get; init; }
    public System.DateTime LastActivity { get; init; }
    /// <summary>First user message, trimmed for sidebar display.</summary>
    public string Title { get; init; }
    /// <summary>
    /// Number of completed turns, so the last zero-based TurnIndex is TurnCount minus one.
    /// </summary>
    public int TurnCount { get; init; }
}

/// <summary>
/// Captured exception information for a chat turn that ended in failure.
/// </summary>
public record ChatTurnErrorInfo
{
    /// <summary>
    /// Diagnostic fields for the failed turn; ErrorCategory uses the same categories as the stream
    /// error event.
    /// </summary>
    public string ExceptionType { get; init; }
    public string Message { get; init; }
    public string StackTrace { get; init; }
    public string ErrorCategory { get; init; }
}

/// <summary>One complete turn in a conversation — used to rebuild the visible chat
/// history.</summary>
public record ChatTurnRecord
{
    /// <summary>
    /// Time the turn was logged, used to order turns when rebuilding history.
    /// </summary>
    public System.DateTime Timestamp { get; init; }
    public string ConversationId { get; init; }
    public string UserMessage { get; init; }
    public string AssistantText { get; init; }
    /// <summary>
    /// Tool calls made during the turn, in invocation order, for the "tools used" badge.
    /// </summary>
    public System.Collections.Generic.List<ToolInvocationRecord> ToolInvocations { get; init; }
    /// <summary>OID of the signed-in user who triggered the turn. Null for
    /// turns logged before per-user attribution was added or in Client Auth mode.</summary>
    public string UserId { get; init; }
    /// <summary>Rating given to the turn; null = unrated.</summary>
    public int? Rating { get; init; }
    /// <summary>Display name of the authoring mode ("Transformation" or "Execution")
    /// that produced this assistant turn. May be null for older log entries.</summary>
    public string Mode { get; init; }
    /// <summary>Set when the turn ended in an exception rather than a normal completion.
    /// Null for successful turns.</summary>
    public ChatTurnErrorInfo Error { get; init; }
}

/// <summary>
/// One event emitted by the SSE chat endpoint — lets the UI append a tool-call badge
/// as soon as the LLM invokes the tool, rather than waiting for the full round-trip
/// to complete.
///
/// Event types:
///   - "chunk"      — incremental assistant text (Text field carries the delta)
///   - "tool_call"  — a tool was just invoked (ToolName + ArgumentsJson fields populated)
///   - "tool_result" — the tool returned (ToolName + ResultJson + IsError + ErrorMessage populated)
///   - "complete"    — terminal event; AssistantText + ToolInvocations + ConversationId populated
///   - "error"       — ErrorCategory picks the UI treatment, Message is user-friendly,
///     Retryable tells the UI whether to render a Retry button. RetryAfterSeconds is
///     non-null when a Retry-After header was captured from the server.
///
/// Wire format — one JSON object per SSE "data:" frame. Clients must tolerate
/// unknown event types.
/// </summary>
public class ChatStreamUpdate
{
    /// <summary>
    /// Selects which of the fields below are populated; unknown values must be ignored rather than
    /// rejected.
    /// </summary>
    public string Type { get; set; }
    public string Text { get; set; }                       // for "chunk"
    public string ToolName { get; set; }                   // for "tool_call" / "tool_result"
    public string ArgumentsJson { get; set; }              // for "tool_call"
    public string ResultJson { get; set; }                 // for "tool_result"
    /// <summary>
    /// Nullable so events other than "tool_result" leave it unset instead of reporting false.
    /// </summary>
    public bool? IsError { get; set; }                     // for "tool_result"
    public string ErrorMessage { get; set; }               // for "tool_result"
    /// <summary>
    /// Carried by a "mode_changed" event, which is not in the event list above, so it is another
    /// type the client must handle or tolerate.
    /// </summary>
    public string Mode { get; set; }                       // for "mode_changed"
    public string AssistantText { get; set; }              // for "complete"
    public System.Collections.Generic.IReadOnlyList<ToolInvocationRecord> ToolInvocations { get; set; }  // for "complete"
    /// <summary>
    /// The final conversation ID arrives only on the terminal "complete" event.
    /// </summary>
    public string ConversationId { get; set; }             // for "complete"

    // ---- Error-envelope fields (populated on type == "error") --------------

    /// <summary>One of <c>transient | rate_limit | auth | user_cancelled | internal | unknown</c>.</summary>
    public string ErrorCategory { get; set; }

    /// <summary>User-friendly message — never internals like exception class names.</summary>
    public string Message { get; set; }

    /// <summary>True when the UI should render a Retry button.</summary>
    public bool? Retryable { get; set; }

    /// <summary>When the server captured a Retry-After header, the suggested backoff
    /// in seconds. Null when no header was present or when the error category doesn't
    /// imply a delay.</summary>
    public int? RetryAfterSeconds { get; set; }
}

/// <summary>
/// JSON envelope returned for any non-2xx response from a chat endpoint. Defined
/// standalone on the client. Reads the four fields the server serialises.
/// </summary>
public class ErrorResponse
{
    /// <summary>Human-readable title from ProblemDetails (e.g. "Service Unavailable").</summary>
    public string Title { get; set; }

    /// <summary>HTTP status code as reported by the server.</summary>
    public int Status { get; set; }

    /// <summary>Longer detail; treated as a developer-facing field and may be empty.</summary>
    public string Detail { get; set; }

    /// <summary>ASP.NET Core style validation errors.</summary>
    public System.Collections.Generic.IReadOnlyDictionary<string, string[]> Errors { get; set; }
}
