namespace Pelrobex.InternalServices.ChatOrchestrator.Llm;

/// <summary>
/// Read-side access to the chat transcript stream, for surfacing a conversation's prior
/// turns when it is reopened (047b).
/// </summary>
public interface IChatHistoryReader
{
    /// <summary>The most recently updated conversations for the user, newest first, capped at <paramref name="limit"/>.</summary>
    System.Threading.Tasks.Task<System.Collections.Generic.IReadOnlyList<ChatConversationSummary>> ListConversationsAsync(int limit, System.Threading.CancellationToken ct);

    /// <summary>
    /// The conversation's stored turns in the stream's order — oldest first.
    /// </summary>
    System.Threading.Tasks.Task<System.Collections.Generic.IReadOnlyList<ChatTurnRecord>> GetConversationAsync(string conversationId, System.Threading.CancellationToken ct);
}
