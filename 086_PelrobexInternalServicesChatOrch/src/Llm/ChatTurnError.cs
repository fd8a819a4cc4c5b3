using System.Net.Http;
using System.Security.Authentication;
using Anthropic.SDK;

namespace Pelrobex.InternalServices.ChatOrchestrator.Llm
{
    /// <summary>
    /// Serialisable error payload persisted alongside a chat turn so the audit log captures what
    /// went wrong without losing the exception's standardised shape.
    /// </summary>
    public record ChatTurnError(
        string ExceptionType,
        string Message,
        string StackTrace,
        string ErrorCategory);
}
