/*
 * Declares the agent modes, the author roles and the two services the chat controller relies on:
 * one that runs a turn whole or as a stream of updates, and one that logs turns and ratings.
 */
namespace Pelrobex.InternalServices.ChatOrchestrator.Llm;

public enum AgentMode
{
    Plan,
    PreBuild,
    Build,
    Both
}

public enum ChatAuthorRole
{
    User,
    Assistant
}

public interface IChatOrchestratorService
{
    Task<ChatMessageResponse> RunTurnAsync(ChatMessageRequest request, CancellationToken ct);

    IAsyncEnumerable<ChatStreamUpdate> RunTurnStreamingAsync(ChatMessageRequest request, CancellationToken ct);
}

public interface IChatHistoryLogger
{
    Task LogTurnAsync(ChatMessageRequest request, ChatMessageResponse response, AgentMode mode, CancellationToken ct);

    /// <summary>Logs a user rating (1–5) for a turn.</summary>
    Task LogRatingAsync(string conversationId, int turnIndex, int rating, CancellationToken ct);
}
