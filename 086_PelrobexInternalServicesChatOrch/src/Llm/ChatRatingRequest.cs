/*
 * Carries a conversation id, a turn index and an integer rating as one immutable value.
 */
namespace Pelrobex.InternalServices.ChatOrchestrator.Llm;

public record ChatRatingRequest(string ConversationId, int TurnIndex, int Rating);
