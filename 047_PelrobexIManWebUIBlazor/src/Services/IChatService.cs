using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.IManWebUI.Blazor.Model;

namespace Pelrobex.IManWebUI.Blazor.Services;

public interface IChatService
{
    /// <summary>
    /// Returns the whole reply at once. The streaming variant yields frames as they arrive.
    /// </summary>
    Task<ChatMessageResponse> SendMessageAsync(ChatMessageRequest request, CancellationToken ct = default);

    /// <summary>
    /// Sends a message to the streaming chat endpoint, yielding update frames as they arrive
    /// </summary>
    IAsyncEnumerable<ChatStreamUpdate> SendMessageStreamingAsync(ChatMessageRequest request, CancellationToken ct = default);

    Task RateMessageAsync(ChatRatingRequest request, CancellationToken ct = default);
    /// <summary>
    /// Summaries for a listing. GetConversationAsync fetches one conversation's turns by id.
    /// </summary>
    Task<IReadOnlyList<ChatConversationSummary>> GetConversationsAsync(CancellationToken ct = default);
    Task<IReadOnlyList<ChatTurnRecord>> GetConversationAsync(string conversationId, CancellationToken ct = default);
}
