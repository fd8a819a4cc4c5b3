using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json.Nodes;

namespace Pelrobex.InternalServices.ChatOrchestrator.Llm;

/// <summary>
/// Stamps a cache breakpoint on the request's tail transcript block, so the conversation
/// is cached alongside the stable prefix (029c).
/// </summary>
/// <remarks>
/// Anthropic allows at most four cache breakpoints. Automatic caching covers tools and
/// system; without a breakpoint on the tail of the transcript, every turn re-reads the
/// whole growing conversation at full price.
///
/// Only the last content block of the last message is marked. The stamp is idempotent,
/// so a retried request stamps once.
///
/// This handler works on the serialised body, so the breakpoint lands after every block
/// the request carries.
/// </remarks>
public sealed class TranscriptTailCacheHandler : DelegatingHandler
{
    public TranscriptTailCacheHandler(HttpMessageHandler innerHandler) : base(innerHandler) { }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        if (request.Content is not null)
        {
            // Reading the body here buffers it, which lets it be replaced before it is sent.
            var body = await request.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
            var stamped = StampTranscriptTail(body);
            // Reference equality detects the unchanged cases, which return the very same string,
            // so the content is only rebuilt when a stamp was added.
            if (!ReferenceEquals(stamped, body))
            {
                request.Content = new StringContent(stamped, Encoding.UTF8, "application/json");
            }
        }

        return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns the request body with a cache breakpoint on its last message's tail content
    /// block, or the body unchanged when there is nothing safe to stamp.
    /// </summary>
    public static string StampTranscriptTail(string requestBody)
    {
        if (string.IsNullOrEmpty(requestBody))
        {
            return requestBody;
        }

        JsonNode? root;
        try
        {
            // An unparseable body is passed on untouched rather than failing the request.
            root = JsonNode.Parse(requestBody);
        }
        catch
        {
            return requestBody;
        }

        // Only the layout messages[last].content[last] as an object is stamped; string content, an
        // empty array or a non-object block leaves the body as it is.
        if (root is not JsonObject body
            || body["messages"] is not JsonArray messages || messages.Count == 0
            || messages[messages.Count - 1] is not JsonObject lastMessage
            || lastMessage["content"] is not JsonArray blocks || blocks.Count == 0
            || blocks[blocks.Count - 1] is not JsonObject tail)
        {
            return requestBody;
        }

        // An existing breakpoint is kept, which keeps retries from adding a second one.
        if (tail["cache_control"] is not null)
        {
            return requestBody;
        }

        tail["cache_control"] = new JsonObject { ["type"] = "ephemeral" };
        return root.ToJsonString();
    }
}
