using System;

namespace Pelrobex.InternalServices.ChatOrchestrator.Llm
{
    /// <summary>
    /// Sidebar-shaped summary of a conversation, served by <c>GET /api/chat/conversations</c>.
    /// One row per file (one file per conversation — see <c>ChatHistoryConventions</c>).
    /// The reader computes this from the JSON turn array on every list call.
    /// </summary>
    public record ChatConversationSummary(
        string ConversationId,
        DateTime Started,
        DateTime LastActivity,
        string Title,
        int TurnCount);
}
