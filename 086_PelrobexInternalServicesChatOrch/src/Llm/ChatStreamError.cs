namespace Pelrobex.InternalServices.ChatOrchestrator.Llm
{
    /// <summary>
    /// LLM-yield payload for the chat SSE stream's <c>error</c> event.
    /// Distinct from <see cref="ChatTurnError"/>, which carries raw exception data for
    /// the audit JSON; this type carries the *user-visible categorisation* a chat client
    /// needs to drive recovery UX (per-row Retry buttons, transient auto-retry windows).
    /// </summary>
    public record ChatStreamError(
        string Category,
        string Message,
        bool Retryable,
        int? RetryAfterSeconds);
}
