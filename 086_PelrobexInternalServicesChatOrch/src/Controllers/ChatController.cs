/*
 * Exposes chat endpoints under orchestrator-api/Chat, passing each request to one of three
 * injected services. Conversation listing and lookup go to the history reader. A chat turn goes to
 * the orchestrator service, either as one JSON response or as newline-delimited JSON updates
 * written as they arrive. Ratings are checked here and then handed to the history logger.
 */
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.InternalServices.ChatOrchestrator.Llm;

namespace Pelrobex.InternalServices.ChatOrchestrator.Controllers;

[Route("orchestrator-api/[controller]")]
[ApiController]
public class ChatController : ControllerBase
{
    /// <summary>
    /// Web defaults give camelCase property names; the instance is static so its cached
    /// serialization metadata is reused across requests.
    /// </summary>
    private static readonly JsonSerializerOptions StreamSerializerOptions = new(JsonSerializerDefaults.Web);

    private const string NDJSON_CONTENT_TYPE = "application/x-ndjson";

    private readonly IChatOrchestratorService _chat;
    private readonly IChatHistoryLogger _historyLogger;
    private readonly IChatHistoryReader _historyReader;

    /// <summary>
    /// How many of the user's conversations the history list shows (the panel asks for no count).
    /// </summary>
    private const int CONVERSATION_LIST_LIMIT = 50;
    /// <summary>
    /// Written after each serialized update so every update sits on its own line, as NDJSON
    /// requires.
    /// </summary>
    private static readonly byte[] NewlineBytes = Encoding.UTF8.GetBytes("\n");

    public ChatController(IChatOrchestratorService chat, IChatHistoryLogger historyLogger, IChatHistoryReader historyReader)
    {
        _chat = chat;
        _historyLogger = historyLogger;
        _historyReader = historyReader;
    }

    /// <summary>The calling user's most recently active conversations, newest first.</summary>
    [HttpGet("Conversations")]
    public Task<IReadOnlyList<ChatConversationSummary>> Conversations(CancellationToken ct)
    {
        return _historyReader.ListConversationsAsync(CONVERSATION_LIST_LIMIT, ct);
    }

    /// <summary>One of the calling user's conversations, its turns oldest first; 404 when it has no such conversation.</summary>
    [HttpGet("Conversations/{conversationId}")]
    public async Task<ActionResult<IReadOnlyList<ChatTurnRecord>>> Conversation(string conversationId, CancellationToken ct)
    {
        var turns = await _historyReader.GetConversationAsync(conversationId, ct);
        // A null result means no such conversation and returns 404; an empty list still returns
        // 200.
        return turns is null ? NotFound() : Ok(turns);
    }

    [HttpPost("Message")]
    [Consumes("application/json")]
    public Task<ChatMessageResponse> Message([FromBody] ChatMessageRequest request, CancellationToken ct)
    {
        return _chat.RunTurnAsync(request, ct);
    }

    [HttpPost("Message/Stream")]
    [Consumes("application/json")]
    public async Task MessageStream([FromBody] ChatMessageRequest request, CancellationToken ct)
    {
        // Validation must come before anything is written, because the status code can no longer
        // change once the body has started.
        if (request == null || string.IsNullOrWhiteSpace(request.UserMessage))
        {
            Response.StatusCode = 400;
            await Response.WriteAsync("UserMessage must be non-empty.", ct);
            return;
        }

        Response.ContentType = NDJSON_CONTENT_TYPE;
        Response.Headers["Cache-Control"] = "no-cache";
        // Along with no-cache, this asks proxies that honour the header not to hold the stream
        // back in a buffer.
        Response.Headers["X-Accel-Buffering"] = "no";

        // WithCancellation also hands the token to the enumerator, so a client disconnect stops
        // the loop between updates.
        await foreach (ChatStreamUpdate update in _chat.RunTurnStreamingAsync(request, ct).WithCancellation(ct))
        {
            await JsonSerializer.SerializeAsync(Response.Body, update, StreamSerializerOptions, ct);
            await Response.Body.WriteAsync(NewlineBytes, ct);
            // Flushing per update pushes each line to the client right away instead of waiting for
            // the buffer to fill.
            await Response.Body.FlushAsync(ct);
        }
    }

    [HttpPost("Message/Rate")]
    [Consumes("application/json")]
    public async Task<IActionResult> Rate([FromBody] ChatRatingRequest request, CancellationToken ct)
    {
        if (request == null || string.IsNullOrWhiteSpace(request.ConversationId))
        {
            return BadRequest("ConversationId is required.");
        }

        // Both ends are inclusive: 1 and 5 pass, while 0 and 6 are rejected.
        if (request.Rating < 1 || request.Rating > 5)
        {
            return BadRequest("Rating must be between 1 and 5.");
        }

        // Zero is a valid index; no upper bound is checked here.
        if (request.TurnIndex < 0)
        {
            return BadRequest("TurnIndex must be non-negative.");
        }

        // Reached only after all three checks pass.
        await _historyLogger.LogRatingAsync(request.ConversationId, request.TurnIndex, request.Rating, ct);
        return Ok();
    }
}
