namespace Pelrobex.InternalServices.ChatOrchestrator.Llm;

/// <summary>One message of the conversation transcript.</summary>
public record ChatTranscriptEntry(ChatAuthorRole Role, string Content);

/// <summary>
/// The single user message to answer, together with the transcript of the conversation so far.
/// </summary>
public record ChatMessageRequest(
    string                            ConversationId,
    IReadOnlyList<ChatTranscriptEntry> Transcript,
    string                            UserMessage,
    string?                           SystemPromptOverride = null);

/// <summary>One tool invocation and its outcome.</summary>
public record ToolInvocationRecord(
    string  ToolName,
    string  ArgumentsJson,
    string  ResultJson,
    bool    IsError,
    string? ErrorMessage);

/// <summary>
/// The assistant's reply text, together with the tool invocations it performed.
/// </summary>
public record ChatMessageResponse(
    string                          ConversationId,
    string                          AssistantText,
    IReadOnlyList<ToolInvocationRecord> ToolInvocations);
