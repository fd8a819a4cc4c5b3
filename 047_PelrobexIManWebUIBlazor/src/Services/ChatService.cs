/*
 * Calls the chat API under /chat-api/Chat/ through one named HttpClient. It can list
 * conversations, load one conversation, rate a message, and send a message either as a single
 * reply or as a stream of updates. Each method creates its client from the factory per call, so
 * the methods share no state beyond the constants and the serializer options. Any non-success
 * status throws through EnsureSuccessStatusCode, except a 404 when loading a single conversation.
 */
using System.Net;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using System.Text.Json;
using Microsoft.AspNetCore.Components.WebAssembly.Http;
using Pelrobex.IManWebUI.Blazor.Model;

namespace Pelrobex.IManWebUI.Blazor.Services;

/// <summary>
/// HTTP-backed implementation of <see cref="IChatService"/>.
/// The streaming endpoint is exposed as an <see cref="IAsyncEnumerable{T}"/> so the UI can
/// <c>await foreach</c> chunks as they arrive without buffering the full response.
/// </summary>
public partial class ChatService : IChatService
{
    /// <summary>
    /// Each path is built from "/chat-api/Chat/" plus one of these segments, e.g.
    /// "/chat-api/Chat/Message/Stream".
    /// </summary>
    private const string MESSAGE_ENDPOINT = "Message";
    private const string MESSAGE_STREAM_ENDPOINT = "Message/Stream";
    private const string RATE_ENDPOINT = "Message/Rate";
    private const string CONVERSATIONS_ENDPOINT = "Conversations";

    /// <summary>
    /// Held as a static so every streaming call reuses one options instance.
    /// </summary>
    private static readonly JsonSerializerOptions StreamDeserializerOptions = new()
    {
        WriteIndented = true
    };
    
    private readonly IHttpClientFactory _httpClientFactory;

    public ChatService(IHttpClientFactory httpClientFactory)
    {
        _httpClientFactory = httpClientFactory;
    }

    /// <summary>The chat orchestrator is reached through the proxy, signed in.</summary>
    private HttpClient ResolveClient()
    {
        return _httpClientFactory.CreateClient("authorizedClient");
    }
    
    public async Task<IReadOnlyList<ChatConversationSummary>> GetConversationsAsync(CancellationToken ct = default)
    {
        HttpClient client = ResolveClient();

        string path = $"/chat-api/Chat/{CONVERSATIONS_ENDPOINT}";
        HttpResponseMessage response = await client.GetAsync(path, ct);
        response.EnsureSuccessStatusCode();

        List<ChatConversationSummary>? payload =
            await response.Content.ReadFromJsonAsync<List<ChatConversationSummary>>(cancellationToken: ct);
        // A body that deserializes to null yields an empty list, so callers can enumerate the
        // result without a null check.
        return payload ?? new List<ChatConversationSummary>();
    }
    
    public async Task<IReadOnlyList<ChatTurnRecord>?> GetConversationAsync(string conversationId, CancellationToken ct = default)
    {
        HttpClient client = ResolveClient();
        
        // Escaping keeps the id inside one path segment; an id such as "a/b" is sent as "a%2Fb".
        string path = $"/chat-api/Chat/{CONVERSATIONS_ENDPOINT}/{Uri.EscapeDataString(conversationId)}";
        HttpResponseMessage response = await client.GetAsync(path, ct);

        // The 404 check comes before EnsureSuccessStatusCode so that an unknown id returns null
        // instead of throwing.
        if (response.StatusCode == HttpStatusCode.NotFound)
            return null;

        response.EnsureSuccessStatusCode();

        List<ChatTurnRecord>? payload =
            await response.Content.ReadFromJsonAsync<List<ChatTurnRecord>>(cancellationToken: ct);
        
        // This can still be null when the body itself is JSON null.
        return payload;
    }

    public async Task RateMessageAsync(ChatRatingRequest request, CancellationToken ct = default)
    {
        HttpResponseMessage response = await ResolveClient()
            .PostAsJsonAsync($"/chat-api/Chat/{RATE_ENDPOINT}", request, ct);

        // Nothing is read from the body; the call succeeds or throws.
        response.EnsureSuccessStatusCode();
    }
    
    public async Task<ChatMessageResponse> SendMessageAsync(ChatMessageRequest request, CancellationToken ct = default)
    {
        HttpResponseMessage response = await ResolveClient()
            .PostAsJsonAsync($"/chat-api/Chat/{MESSAGE_ENDPOINT}", request, ct);

        response.EnsureSuccessStatusCode();

        ChatMessageResponse? message =
            await response.Content.ReadFromJsonAsync<ChatMessageResponse>(cancellationToken: ct);
        
        // Unlike the list endpoints, a null body here is treated as an error, not as an empty
        // result.
        if (message is null)
            throw new InvalidOperationException("Chat API returned an empty response body.");

        return message;
    }

    public async IAsyncEnumerable<ChatStreamUpdate> SendMessageStreamingAsync(ChatMessageRequest request,
        [EnumeratorCancellation] CancellationToken ct = default)
    {
        HttpClient client = ResolveClient();
        // The request is built by hand so that it can carry the browser streaming flag and be sent
        // with ResponseHeadersRead.
        HttpRequestMessage httpRequest = new(HttpMethod.Post, $"/chat-api/Chat/{MESSAGE_STREAM_ENDPOINT}")
        {
            Content = JsonContent.Create(request)
        };

        // Enable WASM browser response streaming (no-op on server-side JIT runtimes).
        // Without this the browser fetch API buffers before yielding to .NET.
        httpRequest.SetBrowserResponseStreamingEnabled(true);

        // ResponseHeadersRead returns as soon as the headers arrive, leaving the body unread so it
        // can be consumed as it streams.
        HttpResponseMessage response = await client.SendAsync(httpRequest, HttpCompletionOption.ResponseHeadersRead, ct).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();

        Stream stream = await response.Content.ReadAsStreamAsync(ct).ConfigureAwait(false);

        // With topLevelValues set to true, the stream is read as a run of separate top-level JSON
        // values, not one array. Each update is yielded as soon as it is parsed, and the token
        // from WithCancellation reaches this loop through EnumeratorCancellation.
        await foreach (ChatStreamUpdate? update in JsonSerializer.DeserializeAsyncEnumerable<ChatStreamUpdate>(stream, true, StreamDeserializerOptions, ct).ConfigureAwait(false))
        {
            // Null values in the stream are skipped, so consumers only ever see non-null updates.
            if (update is not null)
                yield return update;
        }
    }
}
