using Microsoft.AspNetCore.Http;
using Pelrobex.Chat.Tools.Artifacts;

namespace Pelrobex.InternalServices.ChatOrchestrator.Llm
{
    /// <summary>
    /// Reads <c>conversationId</c> from <c>HttpContext.Items</c> (set by the stream endpoint before
    /// invoking <see cref="ChatService.StreamReply"/>). Returns <c>null</c> when there is no
    /// current request or the item is absent.
    /// </summary>
    public class HttpContextConversationContext : IConversationContext
    {
        private readonly IHttpContextAccessor _httpContextAccessor;

        public HttpContextConversationContext(IHttpContextAccessor httpContextAccessor)
        {
            _httpContextAccessor = httpContextAccessor;
        }

        public string ConversationId
        {
            get
            {
                // HttpContext is null outside a request, for example on a background thread, and
                // this returns null rather than throwing.
                var httpContext = _httpContextAccessor.HttpContext;
                if (httpContext is not null && httpContext.Items.TryGetValue("ConversationId", out var value))
                {
                    // A non-string item under "ConversationId" also yields null instead of
                    // throwing.
                    return value as string;
                }
                return null;
            }
        }
    }
}
