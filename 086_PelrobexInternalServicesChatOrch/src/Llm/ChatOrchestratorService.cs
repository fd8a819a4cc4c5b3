/*
 * Runs a single chat turn: the router classifies the user message into a mode, and that mode picks
 * the system prompt and tool set. The stored transcript is replayed, the chat client is called,
 * and the assistant text plus one record per tool call are handed to the history logger.
 * RunTurnAsync awaits a whole response, while RunTurnStreamingAsync yields typed updates
 * ("routerResult", "text", "toolStart", "toolResult", "done") as contents arrive. Both paths pair
 * function calls with results by call id, keep first-seen call order, and share ClassifyResult and
 * SerializeSafely. An exception from the history logger is logged as a warning and never fails the
 * turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.AI;
using Microsoft.Extensions.Logging;

namespace Pelrobex.InternalServices.ChatOrchestrator.Llm
{
    /// <summary>
    /// Orchestrates one turn of a tool-enabled chat conversation against an LLM.
    /// Builds the system prompt for the selected mode, runs the model via
    /// <see cref="Microsoft.Extensions.AI.IChatClient"/>, intercepts every function
    /// call/result inside the response messages, and returns the assembled assistant
    /// text plus a structured audit record per tool invocation.
    /// </summary>
    public class ChatOrchestratorService : IChatOrchestratorService
    {
        /// <summary>
        /// Compact output keeps serialized arguments and results on one line; these options are
        /// used only by the general fallback in SerializeSafely.
        /// </summary>
        private static readonly JsonSerializerOptions SerializerOptions = new JsonSerializerOptions
        {
            WriteIndented = false
        };

        private readonly IChatClient _chatClient;
        private readonly ChatToolRegistry _toolRegistry;
        private readonly SystemPromptBuilder _systemPromptBuilder;
        private readonly RouterService _router;
        private readonly IChatHistoryLogger _historyLogger;
        private readonly ILogger<ChatOrchestratorService> _logger;
        /// <summary>
        /// Copied into ChatOptions.MaxOutputTokens on every request in both turn paths, just as
        /// _model becomes ChatOptions.ModelId.
        /// </summary>
        private readonly int _maxOutputTokens;
        private readonly string _model;

        /// <summary>
        /// Constructs the orchestrator.
        /// </summary>
        public ChatOrchestratorService(
            IChatClient chatClient,
            ChatToolRegistry toolRegistry,
            SystemPromptBuilder systemPromptBuilder,
            RouterService router,
            IChatHistoryLogger historyLogger,
            ILogger<ChatOrchestratorService> logger,
            int maxOutputTokens,
            string model)
        {
            // Dependencies are stored as given, and both turn methods read them on every call.
            _chatClient = chatClient;
            _toolRegistry = toolRegistry;
            _systemPromptBuilder = systemPromptBuilder;
            _router = router;
            _historyLogger = historyLogger;
            _logger = logger;
            _maxOutputTokens = maxOutputTokens;
            _model = model;
        }

        /// <inheritdoc/>
        public async Task<ChatMessageResponse> RunTurnAsync(ChatMessageRequest request, CancellationToken ct)
        {
            // Validation runs before the router call, so a null request or a blank message never
            // reaches the router or the model.
            if (request == null) throw new ArgumentNullException(nameof(request));
            if (string.IsNullOrWhiteSpace(request.UserMessage))
                throw new ArgumentException("UserMessage must be non-empty.", nameof(request));

            // Only the new user message is classified, not the transcript, so a turn's mode
            // depends on that message alone.
            AgentMode mode = await _router.ClassifyAsync(request.UserMessage, ct).ConfigureAwait(false);
            string systemPrompt = _systemPromptBuilder.Build(mode, request.SystemPromptOverride);
            IReadOnlyList<AITool> tools = _toolRegistry.GetToolsForMode(mode);

            // The system prompt must be the first message, ahead of any replayed history.
            List<ChatMessage> chatMessages = new List<ChatMessage>
            {
                new ChatMessage(ChatRole.System, systemPrompt)
            };

            if (request.Transcript != null)
            {
                foreach (ChatTranscriptEntry entry in request.Transcript)
                {
                    // Any role other than User is replayed as Assistant, so the transcript only
                    // distinguishes those two speakers.
                    ChatRole role = entry.Role == ChatAuthorRole.User ? ChatRole.User : ChatRole.Assistant;
                    chatMessages.Add(new ChatMessage(role, entry.Content));
                }
            }

            // The current message goes last so the model answers it after seeing the history.
            chatMessages.Add(new ChatMessage(ChatRole.User, request.UserMessage));

            // Auto lets the model decide whether to call any of the mode's tools; ToList hands the
            // options their own list instance.
            ChatOptions options = new ChatOptions
            {
                Tools = tools.ToList(),
                MaxOutputTokens = _maxOutputTokens,
                ToolMode = ChatToolMode.Auto,
                ModelId = _model
            };

            _logger.LogInformation(
                "Chat turn starting. ConversationId={ConversationId} Mode={Mode} ToolCount={ToolCount}",
                request.ConversationId, mode, tools.Count);

            // The response's Messages can hold function call and result contents next to text, and
            // both extractors below read from them.
            ChatResponse response = await _chatClient
                .GetResponseAsync(chatMessages, options, ct)
                .ConfigureAwait(false);

            List<ToolInvocationRecord> invocations = ExtractToolInvocations(response);
            string assistantText = ExtractAssistantText(response);

            _logger.LogInformation(
                "Chat turn complete. ConversationId={ConversationId} ToolInvocations={ToolInvocationCount} HasAssistantText={HasAssistantText}",
                request.ConversationId, invocations.Count, !string.IsNullOrEmpty(assistantText));

            // The response is built before persistence so the logger receives exactly what the
            // caller gets back.
            ChatMessageResponse chatResponse = new ChatMessageResponse(
                request.ConversationId, assistantText, invocations);

            // Persistence is best effort: any exception from the logger, cancellation included,
            // becomes a warning and the built response is still returned.
            try
            {
                await _historyLogger.LogTurnAsync(request, chatResponse, mode, ct)
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(
                    ex,
                    "Failed to persist chat history for ConversationId={ConversationId}",
                    request.ConversationId);
            }

            return chatResponse;
        }

        /// <inheritdoc/>
        public async IAsyncEnumerable<ChatStreamUpdate> RunTurnStreamingAsync(
            ChatMessageRequest request,
            [EnumeratorCancellation] CancellationToken ct)
        {
            // Because this is an async iterator, these checks run on the first MoveNextAsync
            // rather than when the method is called.
            if (request == null) throw new ArgumentNullException(nameof(request));
            if (string.IsNullOrWhiteSpace(request.UserMessage))
                throw new ArgumentException("UserMessage must be non-empty.", nameof(request));

            // (1) Router classify — runs once, emits a typed event so the frontend
            //     can render which mode the turn settled into.
            AgentMode mode = await _router.ClassifyAsync(request.UserMessage, ct).ConfigureAwait(false);
            // The mode is sent before any model output so a consumer knows the mode while text is
            // still streaming.
            yield return new ChatStreamUpdate
            {
                Type = "routerResult",
                Mode = mode.ToString()
            };

            // (2) Build the system prompt + assemble the message list with the
            //     same conversational-history rehydration as RunTurnAsync.
            string systemPrompt = _systemPromptBuilder.Build(mode, request.SystemPromptOverride);
            IReadOnlyList<AITool> tools = _toolRegistry.GetToolsForMode(mode);

            List<ChatMessage> chatMessages = new List<ChatMessage>
            {
                new ChatMessage(ChatRole.System, systemPrompt)
            };

            if (request.Transcript != null)
            {
                foreach (ChatTranscriptEntry entry in request.Transcript)
                {
                    ChatRole role = entry.Role == ChatAuthorRole.User ? ChatRole.User : ChatRole.Assistant;
                    chatMessages.Add(new ChatMessage(role, entry.Content));
                }
            }

            chatMessages.Add(new ChatMessage(ChatRole.User, request.UserMessage));

            ChatOptions options = new ChatOptions
            {
                Tools = tools.ToList(),
                MaxOutputTokens = _maxOutputTokens,
                ToolMode = ChatToolMode.Auto,
                ModelId = _model
            };

            _logger.LogInformation(
                "Streaming chat turn starting. ConversationId={ConversationId} Mode={Mode} ToolCount={ToolCount}",
                request.ConversationId, mode, tools.Count);

            // (3) Drive the streaming response, surfacing text and tool events
            //     in the order the underlying AIContents arrive. The accumulators
            //     are converted into a ToolInvocationRecord list afterwards so the
            //     audit history shape is identical to the synchronous path.
            StringBuilder textBuffer = new StringBuilder();
            // Keyed by CallId with ordinal comparison, so ids differing only in case are distinct
            // calls.
            Dictionary<string, FunctionCallContent> callsByCallId =
                new Dictionary<string, FunctionCallContent>(StringComparer.Ordinal);
            Dictionary<string, FunctionResultContent> resultsByCallId =
                new Dictionary<string, FunctionResultContent>(StringComparer.Ordinal);
            // Records the first-seen order of call ids; the records are built from this list
            // rather than from dictionary enumeration.
            List<string> callOrder = new List<string>();

            // Together these flags decide the paragraph break: text "Let me check", then a tool
            // call, then text "Found it" streams the second piece as "\n\nFound it". A tool call
            // before any text sets only interruptedByTool, so the first text gets no prefix.
            bool sawAnyContent = false;
            bool interruptedByTool = false;

            await foreach (ChatResponseUpdate update in _chatClient
                .GetStreamingResponseAsync(chatMessages, options, ct)
                .WithCancellation(ct)
                .ConfigureAwait(false))
            {
                foreach (AIContent content in update.Contents)
                {
                    switch (content)
                    {
                        // Empty text fragments match no case, so they neither emit an update nor
                        // clear interruptedByTool.
                        case TextContent text when !string.IsNullOrEmpty(text.Text):
                        {
                            // If the previous content was a tool boundary and we
                            // are now emitting fresh text, prepend a paragraph
                            // break so the consumer's roll-up doesn't run two
                            // sentences together without whitespace.
                            string delta = (sawAnyContent && interruptedByTool)
                                ? "\n\n" + text.Text
                                : text.Text;
                            // The buffer gets the same delta that is yielded, so the final
                            // assistant text equals the concatenation of all "text" updates,
                            // breaks included.
                            textBuffer.Append(delta);
                            yield return new ChatStreamUpdate { Type = "text", Text = delta };
                            sawAnyContent = true;
                            interruptedByTool = false;
                            break;
                        }

                        case FunctionCallContent call:
                        {
                            // A repeated call id produces no second "toolStart" and leaves the
                            // first call's name and arguments in place.
                            if (callsByCallId.ContainsKey(call.CallId))
                            {
                                // Keep the first dictionary entry; ignore the duplicate.
                                break;
                            }
                            callsByCallId[call.CallId] = call;
                            callOrder.Add(call.CallId);
                            interruptedByTool = true;

                            yield return new ChatStreamUpdate
                            {
                                Type = "toolStart",
                                ToolName = call.Name,
                                ArgumentsJson = SerializeSafely(call.Arguments)
                            };
                            break;
                        }

                        case FunctionResultContent result:
                        {
                            // A later result for the same id overwrites the earlier one for the
                            // records, yet every result is still yielded as its own update.
                            resultsByCallId[result.CallId] = result;
                            // A result whose call was never seen is still reported, with an empty
                            // tool name.
                            string matchedName = callsByCallId.TryGetValue(result.CallId, out FunctionCallContent matched)
                                ? matched.Name
                                : string.Empty;
                            // Serialized once and reused, so the yielded JSON and the error check
                            // see the same string.
                            string resultJsonForYield = SerializeSafely(result.Result);
                            (bool isError, string errorMessage) = ClassifyResult(result, resultJsonForYield);

                            yield return new ChatStreamUpdate
                            {
                                Type = "toolResult",
                                ToolName = matchedName,
                                ResultJson = resultJsonForYield,
                                IsError = isError,
                                ErrorMessage = errorMessage
                            };
                            break;
                        }
                    }
                }
            }

            // (4) Persist history using the same accumulators, shaped like the
            //     ExtractToolInvocations path of the synchronous turn.
            List<ToolInvocationRecord> invocations = BuildInvocationRecords(
                callsByCallId, resultsByCallId, callOrder);
            // Holds all streamed text, pieces from before and after tool calls alike, unlike the
            // synchronous path, which keeps only the last assistant message's text.
            string assistantText = textBuffer.ToString();

            _logger.LogInformation(
                "Streaming chat turn complete. ConversationId={ConversationId} ToolInvocations={ToolInvocationCount} HasAssistantText={HasAssistantText}",
                request.ConversationId, invocations.Count, !string.IsNullOrEmpty(assistantText));

            ChatMessageResponse chatResponse = new ChatMessageResponse(
                request.ConversationId, assistantText, invocations);

            // If the consumer stops enumerating before the stream ends, this persistence and the
            // "done" update are never reached.
            try
            {
                await _historyLogger.LogTurnAsync(request, chatResponse, mode, ct)
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(
                    ex,
                    "Failed to persist streaming chat history for ConversationId={ConversationId}",
                    request.ConversationId);
            }

            // (5) Terminal `done` event carrying the assembled turn.
            yield return new ChatStreamUpdate
            {
                Type = "done",
                AssistantText = assistantText,
                ToolInvocations = invocations,
                ConversationId = request.ConversationId
            };
        }

        /// <summary>
        /// Produces one record per id in callOrder; results whose id was never seen as a call are
        /// dropped.
        /// </summary>
        private static List<ToolInvocationRecord> BuildInvocationRecords(
            Dictionary<string, FunctionCallContent> calls,
            Dictionary<string, FunctionResultContent> results,
            List<string> callOrder)
        {
            List<ToolInvocationRecord> invocations = new List<ToolInvocationRecord>(callOrder.Count);
            foreach (string callId in callOrder)
            {
                // The indexer cannot miss, because an id only enters callOrder when it is added to
                // calls.
                FunctionCallContent call = calls[callId];
                results.TryGetValue(callId, out FunctionResultContent result);

                string argumentsJson = SerializeSafely(call.Arguments);
                // A call without a result is recorded with result "null", and ClassifyResult then
                // reports it as not an error because "null" does not start with '{'.
                string resultJson = result is null ? "null" : SerializeSafely(result.Result);
                (bool isError, string errorMessage) = ClassifyResult(result, resultJson);

                invocations.Add(new ToolInvocationRecord(
                    call.Name, argumentsJson, resultJson, isError, errorMessage));
            }
            return invocations;
        }

        /// <summary>
        /// Pairs calls and results across every message of the response by CallId: the first call
        /// with an id wins and the last result wins, matching the streaming accumulators.
        /// </summary>
        private static List<ToolInvocationRecord> ExtractToolInvocations(ChatResponse response)
        {
            Dictionary<string, FunctionCallContent> calls = new Dictionary<string, FunctionCallContent>(StringComparer.Ordinal);
            Dictionary<string, FunctionResultContent> results = new Dictionary<string, FunctionResultContent>(StringComparer.Ordinal);
            List<string> callOrder = new List<string>();

            foreach (ChatMessage message in response.Messages)
            {
                foreach (AIContent content in message.Contents)
                {
                    if (content is FunctionCallContent call)
                    {
                        if (!calls.ContainsKey(call.CallId))
                        {
                            calls[call.CallId] = call;
                            callOrder.Add(call.CallId);
                        }
                    }
                    else if (content is FunctionResultContent result)
                    {
                        results[result.CallId] = result;
                    }
                }
            }

            // Same record-building rule as BuildInvocationRecords, applied to the accumulators
            // filled above.
            List<ToolInvocationRecord> invocations = new List<ToolInvocationRecord>(callOrder.Count);
            foreach (string callId in callOrder)
            {
                FunctionCallContent call = calls[callId];
                results.TryGetValue(callId, out FunctionResultContent result);

                string argumentsJson = SerializeSafely(call.Arguments);
                string resultJson = result is null ? "null" : SerializeSafely(result.Result);
                (bool isError, string errorMessage) = ClassifyResult(result, resultJson);

                invocations.Add(new ToolInvocationRecord(
                    call.Name, argumentsJson, resultJson, isError, errorMessage));
            }

            return invocations;
        }

        /// <summary>
        /// Walks the messages from the end and returns the text of the last assistant message that
        /// has any. For example, ["Let me look", call, result, "Done"] yields only "Done". Text in
        /// earlier assistant messages is not included.
        /// </summary>
        private static string ExtractAssistantText(ChatResponse response)
        {
            for (int i = response.Messages.Count - 1; i >= 0; i--)
            {
                ChatMessage message = response.Messages[i];
                if (message.Role != ChatRole.Assistant) continue;

                // Only TextContent parts are joined, with no separator, so function call contents
                // in the same message add nothing.
                string text = string.Concat(message.Contents.OfType<TextContent>().Select(t => t.Text));
                if (!string.IsNullOrEmpty(text))
                {
                    return text;
                }
            }

            // Reached when no assistant message has text; an empty string keeps the response's
            // text non-null.
            return response.Text ?? string.Empty;
        }

        /// <summary>
        /// An exception on the result wins first. Otherwise only a string beginning with '{' is
        /// parsed, and a top-level "error" property marks a failure. {"error":"not found"} gives
        /// (true, "not found"), while {"error":{"code":5}} gives the raw text {"code":5}. A leading
        /// space, a top-level array or unparsable text all give (false, null).
        /// </summary>
        private static (bool IsError, string? ErrorMessage) ClassifyResult(FunctionResultContent? result, string resultJson)
        {
            if (result?.Exception != null)
            {
                return (true, result.Exception.Message);
            }

            // resultJson comes from SerializeSafely, so a tool that returns a JSON object as a
            // plain string is checked here too.
            if (string.IsNullOrEmpty(resultJson) || resultJson[0] != '{')
            {
                return (false, null);
            }

            try
            {
                using JsonDocument doc = JsonDocument.Parse(resultJson);
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                {
                    return (false, null);
                }
                if (!doc.RootElement.TryGetProperty("error", out JsonElement errorElement))
                {
                    return (false, null);
                }

                // A string error is unwrapped to its value, while any other kind keeps its raw
                // JSON; a JSON null string value becomes an empty message.
                string message = errorElement.ValueKind == JsonValueKind.String
                    ? errorElement.GetString() ?? string.Empty
                    : errorElement.GetRawText();
                return (true, message);
            }
            catch (JsonException)
            {
                return (false, null);
            }
        }

        /// <summary>
        /// Converts a tool's arguments or result to text. Null becomes "null", a JsonElement string
        /// gives its unquoted value, and other JsonElements give their raw JSON. A string passes
        /// through unquoted, and anything else goes through JsonSerializer. The output is therefore
        /// not always valid JSON.
        /// </summary>
        private static string SerializeSafely(object? value)
        {
            if (value is null) return "null";
            if (value is JsonElement element)
            {
                return element.ValueKind == JsonValueKind.String
                    ? element.GetString() ?? "null"
                    : element.GetRawText();
            }
            if (value is string str) return str;

            try
            {
                return JsonSerializer.Serialize(value, SerializerOptions);
            }
            catch (Exception ex)
            {
                // A serialization failure yields a quoted JSON string naming the exception type,
                // so building a record never throws here.
                return $"\"<unserialisable: {ex.GetType().Name}>\"";
            }
        }
    }
}
