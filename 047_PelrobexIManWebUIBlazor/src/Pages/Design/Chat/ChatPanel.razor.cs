namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Chat;

using System.Text.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.IManWebUI.Blazor.Store;
using JobDefinitionEditorUseCase = Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;
using Pelrobex.JobDefinition.Model;

/// <summary>
/// Collapsible chat panel for the design editor. Sends the conversation transcript and the new message to the chat
/// service and streams the assistant's reply.
///
/// Progress UI: while a send is in flight, the assistant turn shows each tool call as a nested panel with a
/// status indicator (running → spinner, complete → check, failed → warning), argument body and result body.
/// The turn footer also carries a spinner + working label so users see the agent is still working even when
/// only intermediate tool calls have arrived.
///
/// History UI: a History button in the header toggles the message area into a list of previous conversations;
/// selecting one loads its full transcript into the panel, and new messages continue that same conversation.
/// </summary>
public partial class ChatPanel : ComponentBase, IAsyncDisposable
{
    /// <summary>
    /// The chat tool that creates an integration. Its successful completion dispatches AddIntegrationCompleteAction
    /// followed by RefreshDesignPaletteAction, so the separate RefreshDesignPaletteAction for mutating tools is skipped
    /// when it ran, to avoid a double-refresh.
    /// </summary>
    private const string CREATE_INTEGRATION_TOOL = "CreateIntegration";

    /// <summary>
    /// Chat tools other than <see cref="CREATE_INTEGRATION_TOOL"/> that change the tenant's maps: when such a tool
    /// succeeds, RefreshDesignPaletteAction is dispatched so the live editor re-pulls the maps and the new lookups /
    /// mappings / target types appear without the user having to navigate away and back.
    /// </summary>
    private static readonly HashSet<string> _integrationMutatingTools = new(StringComparer.OrdinalIgnoreCase)
    {
        "CreateLookupMapFromLiteral",
        "CreateLookupMapFromJson",
        "CreateTimeZoneLookup",
        "UpdateLookupMapCaptions",
        "AddEntryToLookupMap",
        "UpdateEntryInLookupMap",
        "RemoveEntryFromLookupMap",
        "CreateTargetType",
        "UpdateTargetTypeCaption",
        "CreateMapping",
    };

    private const string STREAM_TYPE_TEXT = "text";
    private const string STREAM_TYPE_TOOL_START = "toolStart";
    private const string STREAM_TYPE_TOOL_RESULT = "toolResult";
    private const string STREAM_TYPE_ROUTER_RESULT = "routerResult";
    private const string STREAM_TYPE_DONE = "done";
    private const string STREAM_TYPE_ERROR = "error";

    /// <summary>
    /// Fixed user-facing text for assistant failures, so internal error detail is not shown.
    /// </summary>
    private const string GENERIC_ERROR_MESSAGE = "The assistant ran into a problem. Please try again.";

    private static readonly JsonSerializerOptions _toolResultSerializerOptions;

    [Parameter]
    public bool IsOpen { get; set; }

    [Parameter]
    public EventCallback<bool> IsOpenChanged { get; set; }

    [Inject]
    public IChatService ChatService { get; set; } = default!;

    [Inject]
    public IJSRuntime JSRuntime { get; set; } = default!;

    /// <summary>
    /// Fluxor dispatcher, used to dispatch editor actions after chat tools complete.
    /// </summary>
    [Inject]
    public IDispatcher Dispatcher { get; set; } = default!;

    /// <summary>
    /// Inspects the finalised tool-invocation records after a send completes. A successful CreateIntegration
    /// dispatches AddIntegrationCompleteAction (and a palette refresh); any other successful mutating tool
    /// dispatches RefreshDesignPaletteAction on its own. The integrationId / messages come from the CreateIntegration
    /// result JSON — { integrationId, messages } on success, { error } on a handled failure.
    /// </summary>
    private void DispatchPostToolActions(IReadOnlyList<ToolInvocationRecord>? invocations)
    {
        if (invocations is null)
        {
            return;
        }

        bool addIntegrationHandled = false;
        bool integrationMutated = false;

        foreach (ToolInvocationRecord record in invocations)
        {
            // Failed invocations neither add an integration nor count as a mutation, so a send
            // made only of failed tools dispatches nothing.
            if (record.IsError)
            {
                continue;
            }

            if (record.ToolName == CREATE_INTEGRATION_TOOL)
            {
                // Uses |= so that, with several CreateIntegration records in one send, one
                // successful dispatch is not cleared by a later failed one. The non-short-circuit
                // form still calls DispatchAddIntegrationComplete for every record, so each
                // created integration gets its own AddIntegrationCompleteAction.
                addIntegrationHandled |= DispatchAddIntegrationComplete(record.ResultJson);
            }
            else if (_integrationMutatingTools.Contains(record.ToolName))
            {
                integrationMutated = true;
            }
        }

        // DispatchAddIntegrationComplete already dispatched a palette refresh, so another here
        // would reload twice. Otherwise a single refresh covers any number of mutating tools in
        // the send.
        if (integrationMutated && !addIntegrationHandled)
        {
            Dispatcher.Dispatch(new JobDefinitionEditorUseCase.RefreshDesignPaletteAction());
        }
    }

    private bool DispatchAddIntegrationComplete(string? resultJson)
    {
        if (string.IsNullOrWhiteSpace(resultJson))
        {
            return false;
        }

        string? integrationId;
        List<string> messages = new();
        try
        {
            using JsonDocument doc = JsonDocument.Parse(resultJson);
            // A result carrying an "error" property is treated as a failure even if it also has an
            // integrationId. A non-object root such as an array or bare string is also rejected.
            if (doc.RootElement.ValueKind != JsonValueKind.Object
                || doc.RootElement.TryGetProperty("error", out _)
                || !doc.RootElement.TryGetProperty("integrationId", out JsonElement idEl))
            {
                // Nothing got created (a handled failure).
                return false;
            }

            integrationId = idEl.GetString();

            if (doc.RootElement.TryGetProperty("messages", out JsonElement messagesEl) && messagesEl.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement m in messagesEl.EnumerateArray())
                {
                    if (m.ValueKind == JsonValueKind.String)
                    {
                        // Non-string entries in "messages" are skipped, so the list holds only the
                        // string items in their original order.
                        messages.Add(m.GetString() ?? string.Empty);
                    }
                }
            }
        }
        catch (JsonException)
        {
            // Malformed result JSON is treated like a handled failure rather than surfacing an
            // error in the chat.
            return false;
        }

        // A missing, JSON null, empty or whitespace id dispatches nothing and returns false. The
        // caller can then still fall back to a plain refresh if other mutating tools succeeded.
        if (string.IsNullOrWhiteSpace(integrationId))
        {
            return false;
        }

        JobDefinitionModel model = new() { IntegrationId = integrationId };
        // The integration is announced before the palette refresh, in that order, with only the id
        // filled in on the model.
        Dispatcher.Dispatch(new JobDefinitionEditorUseCase.AddIntegrationCompleteAction(model, messages));
        Dispatcher.Dispatch(new JobDefinitionEditorUseCase.RefreshDesignPaletteAction());
        return true;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals, one per source position, so the renderer can diff
        // reliably. Reused numbers inside loops are expected; renumbering by runtime values would
        // break the diff.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "chat-panel " + (IsOpen ? "chat-panel--open" : "chat-panel--closed"));

        // Header: title, history toggle and collapse toggle.
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "chat-panel__header");
        if (IsOpen)
        {
            builder.AddMarkupContent(4, "<span class=\"chat-panel__title\">IMan Assistant</span>\r\n            ");
            builder.OpenElement(5, "button");
            builder.AddAttribute(6, "class", "chat-panel__history-toggle");
            builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleHistoryAsync));
            builder.AddAttribute(8, "title", _showHistory ? "Back to the conversation" : "Previous conversations");
            // History is locked while sending, so the turns cannot be swapped under the live
            // stream.
            builder.AddAttribute(9, "disabled", _isSending);
            builder.AddContent(10, _showHistory ? "Back" : "History");
            builder.CloseElement();
        }

        builder.OpenElement(11, "button");
        builder.AddAttribute(12, "class", "chat-panel__toggle");
        builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleAsync));
        builder.AddAttribute(14, "title", IsOpen ? "Collapse chat" : "Expand chat");
        builder.AddContent(15, IsOpen ? "›" : "‹");
        builder.CloseElement();
        builder.CloseElement();

        if (IsOpen && _showHistory)
        {
            // History view: the list of previous conversations.
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "chat-panel__messages chat-history");

            builder.OpenElement(18, "button");
            builder.AddAttribute(19, "class", "chat-history__new");
            builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StartNewConversation));
            builder.AddContent(21, "Start a new conversation");
            builder.CloseElement();

            if (!string.IsNullOrEmpty(_errorMessage))
            {
                builder.OpenElement(22, "div");
                builder.AddAttribute(23, "class", "chat-panel__empty chat-history__error");
                builder.AddContent(24, _errorMessage);
                builder.CloseElement();
            }

            if (_isLoadingHistory)
            {
                builder.AddMarkupContent(25, "<div class=\"chat-panel__empty\">Loading conversations…</div>");
            }
            else if (_conversations is null || _conversations.Count == 0)
            {
                builder.AddMarkupContent(26, "<div class=\"chat-panel__empty\">No previous conversations.</div>");
            }
            else
            {
                foreach (ChatConversationSummary conversation in _conversations)
                {
                    builder.OpenElement(27, "button");
                    builder.AddAttribute(28, "class", "chat-history__item");
                    builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenConversationAsync(conversation.ConversationId)));
                    builder.AddAttribute(30, "disabled", _isSending);

                    builder.OpenElement(31, "span");
                    builder.AddAttribute(32, "class", "chat-history__title");
                    builder.AddContent(33, conversation.Title);
                    builder.CloseElement();

                    builder.AddMarkupContent(34, "\r\n                        ");

                    builder.OpenElement(35, "span");
                    builder.AddAttribute(36, "class", "chat-history__meta");
                    builder.AddContent(37, conversation.LastActivity.ToLocalTime().ToString("dd MMM HH:mm"));
                    builder.AddMarkupContent(38, " · ");
                    builder.AddContent(39, conversation.TurnCount);
                    builder.AddContent(40, " ");
                    builder.AddContent(41, conversation.TurnCount == 1 ? "turn" : "turns");
                    builder.CloseElement();

                    builder.CloseElement();
                }
            }

            builder.CloseElement();
        }
        else if (IsOpen)
        {
            // Message view: the turns of the current conversation.
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "chat-panel__messages");
            // The captured reference is what ScrollToBottomAsync passes to the JS module. It
            // exists only in the message view.
            builder.AddElementReferenceCapture(44, reference => _messagesRef = reference);

            if (_turns.Count == 0 && !_isSending)
            {
                builder.AddMarkupContent(45, "<div class=\"chat-panel__empty\">\r\n                    Ask about lookups, target types, VBScript, or a JSON sample.\r\n                </div>");
            }

            for (int index = 0; index < _turns.Count; index++)
            {
                // Copied to a local so each Retry and Rate closure keeps its own turn index.
                // Capturing the for variable would give every closure the final index.
                int turnIndex = index;
                ChatTurn turn = _turns[index];

                builder.OpenElement(46, "div");
                builder.AddAttribute(47, "class", "chat-turn chat-turn--" + turn.Role.ToString().ToLowerInvariant());

                if (turn.Role == ChatAuthorRole.Assistant && !string.IsNullOrEmpty(turn.Mode))
                {
                    builder.OpenElement(48, "div");
                    builder.AddAttribute(49, "class", "chat-turn__mode-badge");
                    builder.AddAttribute(50, "title", "Routed agent mode");
                    builder.AddContent(51, turn.Mode);
                    builder.CloseElement();
                }

                // The loading dots show only before the first text or tool call arrives. After
                // that, the working footer below takes over.
                if (turn.IsStreaming && string.IsNullOrEmpty(turn.Content) && turn.Invocations.Count == 0)
                {
                    builder.AddMarkupContent(52, "<div class=\"chat-turn__bubble chat-turn__bubble--loading\"><span class=\"dot\"></span><span class=\"dot\"></span><span class=\"dot\"></span></div>");
                }
                else if (!string.IsNullOrEmpty(turn.Content))
                {
                    builder.OpenElement(53, "div");
                    builder.AddAttribute(54, "class", "chat-turn__bubble");
                    builder.AddContent(55, turn.Content);
                    builder.CloseElement();
                }

                if (!string.IsNullOrEmpty(turn.ErrorMessage))
                {
                    builder.OpenElement(56, "div");
                    builder.AddAttribute(57, "class", "chat-turn__bubble chat-turn__bubble--error");

                    builder.OpenElement(58, "div");
                    builder.AddAttribute(59, "class", "chat-turn__error-row");
                    builder.AddMarkupContent(60, "<span class=\"e-icons e-warning chat-turn__error-icon\" aria-hidden=\"true\"></span>\r\n                                ");
                    builder.OpenElement(61, "span");
                    builder.AddAttribute(62, "class", "chat-turn__error-text");
                    builder.AddContent(63, turn.ErrorMessage);
                    builder.CloseElement();
                    builder.CloseElement();

                    if (turn.Retryable)
                    {
                        builder.OpenElement(64, "div");
                        builder.AddAttribute(65, "class", "chat-turn__error-actions");
                        builder.OpenElement(66, "button");
                        builder.AddAttribute(67, "type", "button");
                        builder.AddAttribute(68, "class", "chat-turn__retry");
                        builder.AddAttribute(69, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RetryAsync(turnIndex)));
                        builder.AddAttribute(70, "disabled", _isSending || turn.RetryCountdown > 0);
                        builder.AddContent(71, turn.RetryCountdown > 0 ? $"Retry in {turn.RetryCountdown}s" : "Retry");
                        builder.CloseElement();
                        builder.CloseElement();
                    }

                    builder.CloseElement();
                }

                if (turn.Invocations.Count > 0)
                {
                    builder.OpenElement(72, "div");
                    builder.AddAttribute(73, "class", "chat-turn__tools");

                    builder.OpenElement(74, "div");
                    builder.AddAttribute(75, "class", "chat-turn__tools-summary");
                    builder.AddContent(76, ToolRunSummary(turn));
                    builder.CloseElement();

                    foreach (LiveToolInvocation invocation in turn.Invocations)
                    {
                        builder.OpenElement(77, "details");
                        builder.AddAttribute(78, "class", "tool-invocation " + (invocation.IsError ? "tool-invocation--error" : "") + " " + (invocation.IsPending ? "tool-invocation--pending" : ""));

                        builder.OpenElement(79, "summary");
                        builder.AddMarkupContent(80, "<span class=\"tool-invocation__chev\" aria-hidden=\"true\">▸</span>\r\n                                        ");
                        builder.OpenElement(81, "span");
                        builder.AddAttribute(82, "class", "tool-invocation__name");
                        builder.AddContent(83, invocation.ToolName);
                        builder.CloseElement();

                        if (invocation.IsPending)
                        {
                            builder.AddMarkupContent(84, "<span class=\"tool-invocation__spinner\" aria-hidden=\"true\"></span>\r\n                                            ");
                            builder.AddMarkupContent(85, "<span class=\"tool-invocation__status tool-invocation__status--running\">running</span>");
                        }
                        else if (invocation.IsError)
                        {
                            builder.AddMarkupContent(86, "<span class=\"tool-invocation__status tool-invocation__status--error\" title=\"Failed\">⚠</span>");
                        }
                        else
                        {
                            builder.AddMarkupContent(87, "<span class=\"tool-invocation__status tool-invocation__status--ok\" title=\"Completed\">✓</span>");
                        }

                        builder.CloseElement();
                        builder.AddMarkupContent(88, "\r\n                                    ");

                        builder.OpenElement(89, "div");
                        builder.AddAttribute(90, "class", "tool-invocation__body");

                        builder.OpenElement(91, "div");
                        builder.AddAttribute(92, "class", "tool-invocation__section");
                        builder.AddMarkupContent(93, "<div class=\"tool-invocation__label\">Arguments</div>\r\n                                            ");
                        builder.OpenElement(94, "pre");
                        builder.AddContent(95, invocation.ArgumentsJson);
                        builder.CloseElement();
                        builder.CloseElement();

                        // The result section is hidden while the tool is still running.
                        if (!invocation.IsPending)
                        {
                            builder.OpenElement(96, "div");
                            builder.AddAttribute(97, "class", "tool-invocation__section");
                            builder.AddMarkupContent(98, "<div class=\"tool-invocation__label\">Result</div>\r\n                                                ");
                            builder.OpenElement(99, "pre");
                            builder.AddContent(100, invocation.ResultJson);
                            builder.CloseElement();
                            builder.CloseElement();
                        }

                        if (!string.IsNullOrEmpty(invocation.ErrorMessage))
                        {
                            builder.OpenElement(101, "div");
                            builder.AddAttribute(102, "class", "tool-invocation__section");
                            builder.AddMarkupContent(103, "<div class=\"tool-invocation__label\">Error</div>\r\n                                                ");
                            builder.OpenElement(104, "pre");
                            builder.AddContent(105, invocation.ErrorMessage);
                            builder.CloseElement();
                            builder.CloseElement();
                        }

                        builder.CloseElement();
                        builder.CloseElement();
                    }

                    builder.CloseElement();
                }

                // Footer spinner while streaming once anything has arrived, so users see work
                // continuing between tool calls.
                if (turn.IsStreaming && (turn.Invocations.Count > 0 || !string.IsNullOrEmpty(turn.Content)))
                {
                    builder.OpenElement(106, "div");
                    builder.AddAttribute(107, "class", "chat-turn__working");
                    builder.AddMarkupContent(108, "<span class=\"chat-turn__working-spinner\" aria-hidden=\"true\"></span>\r\n                            ");
                    builder.OpenElement(109, "span");
                    builder.AddAttribute(110, "class", "chat-turn__working-text");
                    builder.AddContent(111, WorkingLabel(turn));
                    builder.CloseElement();
                    builder.CloseElement();
                }

                // Ratings are offered only on finished assistant turns without an error, including
                // reloaded ones.
                if (turn.Role == ChatAuthorRole.Assistant && !turn.IsStreaming && string.IsNullOrEmpty(turn.ErrorMessage))
                {
                    builder.OpenElement(112, "div");
                    builder.AddAttribute(113, "class", "chat-rating");
                    builder.AddMarkupContent(114, "<div class=\"chat-rating__scale\"><span class=\"chat-rating__scale-end\">Poor</span>\r\n                                <span class=\"chat-rating__scale-end\">Excellent</span></div>\r\n                            ");

                    builder.OpenElement(115, "div");
                    builder.AddAttribute(116, "class", "chat-rating__buttons");
                    for (int value = 1; value <= 5; value++)
                    {
                        // Per-button copy for the closure, for the same reason as turnIndex.
                        int rating = value;

                        builder.OpenElement(117, "button");
                        builder.AddAttribute(118, "type", "button");
                        builder.AddAttribute(119, "class", "chat-rating__btn " + (turn.Rating == rating ? "chat-rating__btn--selected" : ""));
                        builder.AddAttribute(120, "title", RatingTooltip(rating));
                        // All five buttons disable once a rating exists, allowing only one rating
                        // per turn.
                        builder.AddAttribute(121, "disabled", turn.Rating.HasValue);
                        builder.AddAttribute(122, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RateAsync(turnIndex, rating)));
                        builder.AddContent(123, rating);
                        builder.CloseElement();
                    }
                    builder.CloseElement();

                    builder.CloseElement();
                }

                builder.CloseElement();
            }

            if (!string.IsNullOrEmpty(_errorMessage))
            {
                builder.OpenElement(124, "div");
                builder.AddAttribute(125, "class", "chat-turn chat-turn--error");
                builder.OpenElement(126, "div");
                builder.AddAttribute(127, "class", "chat-turn__bubble");
                builder.AddContent(128, _errorMessage);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();

            // Input row: text box plus Send or Stop.
            builder.OpenElement(129, "div");
            builder.AddAttribute(130, "class", "chat-panel__input");

            builder.OpenElement(131, "input");
            builder.AddAttribute(132, "type", "text");
            builder.AddAttribute(133, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, HandleKeyDownAsync));
            builder.AddAttribute(134, "placeholder", "Ask the assistant...");
            // The input is locked during a send, so Stop is the only action available.
            builder.AddAttribute(135, "disabled", _isSending);
            // The value attribute and the oninput binder together form a two-way binding.
            // SetUpdatesAttributeName stops the renderer overwriting what the user is typing.
            builder.AddAttribute(136, "value", BindConverter.FormatValue(_userInput));
            builder.AddAttribute(137, "oninput", EventCallback.Factory.CreateBinder(this, text => _userInput = text, _userInput));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();

            if (_isSending)
            {
                builder.OpenElement(138, "button");
                builder.AddAttribute(139, "class", "chat-panel__stop");
                builder.AddAttribute(140, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StopRun));
                builder.AddAttribute(141, "title", "Stop the current run");
                builder.AddMarkupContent(142, "<span class=\"chat-panel__stop-square\" aria-hidden=\"true\"></span> Stop\r\n                ");
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(143, "button");
                builder.AddAttribute(144, "class", "chat-panel__send");
                builder.AddAttribute(145, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SendAsync));
                // Send stays disabled for blank or whitespace-only input, matching the check in
                // SendAsync.
                builder.AddAttribute(146, "disabled", string.IsNullOrWhiteSpace(_userInput));
                builder.AddMarkupContent(147, "\r\n                    Send\r\n                ");
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private class ChatTurn
    {
        public ChatAuthorRole Role { get; init; }
        public string? Content { get; set; }
        public List<LiveToolInvocation> Invocations { get; } = new();
        public bool IsStreaming { get; set; }
        public string? Mode { get; set; }
        public int? Rating { get; set; }
        public string? ErrorMessage { get; set; }
        public bool Retryable { get; set; }
        public int RetryCountdown { get; set; }
    }

    private class LiveToolInvocation
    {
        public string? ToolName { get; set; }
        public string? ArgumentsJson { get; set; }
        public string? ResultJson { get; set; }
        public bool IsError { get; set; }
        public string? ErrorMessage { get; set; }
        public bool IsPending { get; set; }
    }

    private readonly List<ChatTurn> _turns = new();

    /// <summary>Id used to group this panel's messages server-side.</summary>
    private string _conversationId = Guid.NewGuid().ToString();

    private string? _userInput;
    private bool _isSending;
    private string? _errorMessage;
    private ElementReference _messagesRef;
    private IJSObjectReference? _chatPanelJs;
    private CancellationTokenSource? _cts;
    private DateTime _lastTextRenderUtc = DateTime.MinValue;

    // The text shown on a reloaded assistant turn that recorded an error and produced no text.
    private const string RESUMED_ERROR_MESSAGE = "This turn failed when it originally ran.";

    // --- History (previous conversations) -------------------------------------

    /// <summary>True while the History view is shown in place of the message area.</summary>
    private bool _showHistory;

    private bool _isLoadingHistory;

    private IReadOnlyList<ChatConversationSummary>? _conversations;

    /// <summary>Minimum interval between StateHasChanged calls during streaming, to keep the UI responsive.</summary>
    private const int TEXT_RENDER_THROTTLE_MS = 50;

    /// <summary>
    /// Handles a user send action: takes the trimmed input, clears the input box and hands the message to
    /// SendCoreAsync.
    /// </summary>
    private async Task SendAsync()
    {
        // Guards against a second send while one is running, for example Enter pressed while the
        // Send click is still being handled.
        if (_isSending || string.IsNullOrWhiteSpace(_userInput))
        {
            return;
        }

        string userMessage = _userInput.Trim();
        // Clear the box before awaiting, so the text cannot be sent twice and the user sees it was
        // taken.
        _userInput = string.Empty;

        await SendCoreAsync(userMessage);
    }

    /// <summary>
    /// Retries a failed assistant turn: re-sends the preceding user message. The failed assistant turn and its
    /// paired user message are dropped first so the bubble count stays consistent with the transcript.
    /// </summary>
    private async Task RetryAsync(int errorTurnIndex)
    {
        // Index 0 can never be a failed assistant turn with a preceding user message, so the lower
        // bound is 1. This relies on turns alternating user then assistant, which SendCoreAsync
        // and OpenConversationAsync both keep by always adding them in pairs.
        if (_isSending || errorTurnIndex < 1 || errorTurnIndex >= _turns.Count)
        {
            return;
        }

        string userMessage = _turns[errorTurnIndex - 1].Content!;

        // Remove the assistant turn first, at the higher index, so the user turn's index is still
        // valid for the second removal. Removing the user turn first would shift the assistant
        // turn down and delete the wrong entry.
        _turns.RemoveAt(errorTurnIndex); // drop the failed assistant turn
        _turns.RemoveAt(errorTurnIndex - 1); // drop the paired user bubble — SendCoreAsync re-adds it

        await SendCoreAsync(userMessage);
    }

    /// <summary>
    /// Transcript-build + streaming core shared by SendAsync and RetryAsync. Builds the transcript from the turns
    /// already present, appends the user bubble and a live assistant bubble, streams the reply into the live turn,
    /// and finally resets the running flag.
    /// </summary>
    private async Task SendCoreAsync(string userMessage)
    {
        _errorMessage = null;
        _isSending = true;

        // The transcript is built from earlier turns only. The new user message travels separately
        // in the request, so it must be read before the new user and assistant turns are appended
        // below.
        List<ChatTranscriptEntry> transcript = new(_turns.Count);

        foreach (ChatTurn turn in _turns)
        {
            transcript.Add(new ChatTranscriptEntry(turn.Role, turn.Content!));
        }

        _turns.Add(new ChatTurn { Role = ChatAuthorRole.User, Content = userMessage });
        ChatTurn liveTurn = new ChatTurn { Role = ChatAuthorRole.Assistant, IsStreaming = true };
        _turns.Add(liveTurn);

        // Render the new bubbles before the stream starts, so the loading dots show while waiting
        // for the first update.
        StateHasChanged();
        await ScrollToBottomAsync();

        ChatMessageRequest request = new(
            _conversationId,
            transcript,
            userMessage,
            null,
            LastKnownMode());

        // One source per send; it is disposed and cleared in the finally block. DisposeAsync
        // cancels it if the component goes away mid-stream.
        _cts = new CancellationTokenSource();
        // MinValue makes the first text update after a send pass the throttle check immediately.
        _lastTextRenderUtc = DateTime.MinValue;

        try
        {
            await using System.Collections.Generic.IAsyncEnumerator<ChatStreamUpdate> enumerator =
                ChatService.SendMessageStreamingAsync(request, _cts.Token).GetAsyncEnumerator();

            while (await enumerator.MoveNextAsync())
            {
                ChatStreamUpdate update = enumerator.Current;
                HandleStreamUpdate(update, liveTurn);
            }
        }
        catch (OperationCanceledException)
        {
            // User cancelled the run — not an error
        }
        catch (Exception e)
        {
            // A transport failure is shown as a panel-level error below the turns, not on the live
            // turn, and the turn is not marked retryable here.
            _errorMessage = $"Chat request failed: {e.Message}";
        }
        finally
        {
            // Always clear streaming and sending, even after a failure or cancel. Otherwise the
            // input and History stay disabled and the Stop button never turns back into Send.
            liveTurn.IsStreaming = false;
            _isSending = false;
            _cts?.Dispose();
            _cts = null;
            StateHasChanged();

            await ScrollToBottomAsync();
        }
    }

    /// <summary>
    /// Counts the turn's retry delay down one second at a time, re-rendering after each tick.
    /// </summary>
    private async Task RetryWithCountdown(ChatTurn turn, int seconds)
    {
        // Re-rendering goes through InvokeAsync because the loop resumes after Task.Delay.
        // ObjectDisposedException ends the countdown once the component is gone. The Retry button
        // stays disabled while the countdown is above 0.
        turn.RetryCountdown = seconds;
        while (turn.RetryCountdown > 0)
        {
            try { await Task.Delay(1000); }
            catch (TaskCanceledException) { break; }
            turn.RetryCountdown--;
            try { await InvokeAsync(StateHasChanged); }
            catch (ObjectDisposedException) { break; }
        }
    }

    /// <summary>
    /// Posts a 1–5 rating for the assistant turn at <paramref name="turnIndex"/>. The server identifies the turn by
    /// its position among the conversation's assistant turns (0-based). The rating renders optimistically on the
    /// bubble.
    /// </summary>
    private async Task RateAsync(int turnIndex, int rating)
    {
        if (turnIndex < 0 || turnIndex >= _turns.Count)
        {
            return;
        }

        ChatTurn turn = _turns[turnIndex];
        if (turn.Role != ChatAuthorRole.Assistant || turn.Rating is not null)
        {
            return; // not an assistant turn, or already rated — only one rating per turn
        }

        // The server counts only assistant turns, from 0. Example: turns [User, Assistant, User,
        // Assistant] with turnIndex 3 gives assistantTurnIndex 1.
        int assistantTurnIndex = -1;

        for (int i = 0; i <= turnIndex; i++)
        {
            if (_turns[i].Role == ChatAuthorRole.Assistant)
            {
                assistantTurnIndex++;
            }
        }

        // Set before the post, so the buttons disable at once and a second click is rejected by
        // the Rating check above. The value stays set even if the post fails.
        turn.Rating = rating;
        StateHasChanged();

        try
        {
            await ChatService.RateMessageAsync(new ChatRatingRequest(_conversationId, assistantTurnIndex, rating));
        }
        catch
        {
            // best-effort — the optimistic rating stays displayed but may be lost on the server if the post fails
        }
    }

    /// <summary>
    /// Shows the previous conversations, or returns to the current conversation. The list is loaded each time the
    /// view opens so it stays current.
    /// </summary>
    private async Task ToggleHistoryAsync()
    {
        if (_isSending)
        {
            return;
        }

        // Closing the history view needs no reload; opening it always fetches a fresh list.
        _showHistory = !_showHistory;

        if (!_showHistory)
        {
            return;
        }

        _isLoadingHistory = true;
        StateHasChanged();

        try
        {
            _conversations = await ChatService.GetConversationsAsync();
        }
        catch (Exception e)
        {
            _errorMessage = $"Could not load conversations: {e.Message}";
            // On failure the panel returns to the message view, where _errorMessage is shown below
            // the turns.
            _showHistory = false;
        }
        finally
        {
            _isLoadingHistory = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Loads a previous conversation's full transcript into the panel, renders its turns (user bubbles, assistant
    /// turns with their tool-invocation panels, and an error note for a turn that failed), and switches back to
    /// the message view. The id becomes this panel's conversation id, so subsequent sends extend that conversation.
    /// </summary>
    private async Task OpenConversationAsync(string conversationId)
    {
        if (_isSending)
        {
            return;
        }

        IReadOnlyList<ChatTurnRecord>? turns;

        try
        {
            turns = await ChatService.GetConversationAsync(conversationId);
        }
        catch (Exception e)
        {
            _errorMessage = $"Could not load the conversation: {e.Message}";
            return;
        }

        // Null means the server no longer has this conversation, as distinct from a request
        // failure.
        if (turns is null)
        {
            _errorMessage = "That conversation is no longer available.";
            return;
        }

        // The current turns are replaced only after a successful load, so a failed or missing
        // conversation leaves the open conversation untouched.
        _turns.Clear();
        // From here on, sends and ratings go to the reopened conversation.
        _conversationId = conversationId;

        foreach (ChatTurnRecord turn in turns)
        {
            // Each stored record becomes a user turn followed by an assistant turn. This keeps the
            // alternation that RetryAsync and the rating index depend on.
            _turns.Add(new ChatTurn { Role = ChatAuthorRole.User, Content = turn.UserMessage });

            ChatTurn other = new ChatTurn
            {
                Role = ChatAuthorRole.Assistant,
                Content = turn.AssistantText,
                Mode = turn.Mode,
                Rating = turn.Rating,
            };

            // The generic failure note is shown only when the turn produced no text. A turn with
            // text and an error shows just its text.
            if (turn.Error is not null && string.IsNullOrEmpty(turn.AssistantText))
            {
                other.ErrorMessage = RESUMED_ERROR_MESSAGE;
            }

            if (turn.ToolInvocations is not null)
            {
                foreach (ToolInvocationRecord invocation in turn.ToolInvocations)
                {
                    // Reloaded invocations are never pending, so they render with their final
                    // status and result.
                    other.Invocations.Add(new LiveToolInvocation
                    {
                        ToolName = invocation.ToolName,
                        ArgumentsJson = invocation.ArgumentsJson,
                        ResultJson = invocation.ResultJson,
                        IsError = invocation.IsError,
                        ErrorMessage = invocation.ErrorMessage,
                        IsPending = false,
                    });
                }
            }

            _turns.Add(other);
        }

        // Clears any error left from the history list or an earlier failed load.
        _errorMessage = null;
        _showHistory = false;
        StateHasChanged();

        await ScrollToBottomAsync();
    }

    /// <summary>Toggles the side panel open / closed. Mutates the bound property and notifies the parent.</summary>
    private async Task ToggleAsync()
    {
        // Updates the local copy for an immediate re-render and notifies the parent for two-way
        // binding.
        IsOpen = !IsOpen;
        await IsOpenChanged.InvokeAsync(IsOpen);
    }

    /// <summary>Submits on Enter.</summary>
    private async Task HandleKeyDownAsync(KeyboardEventArgs e)
    {
        if (e.Key == "Enter")
        {
            await SendAsync();
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // The module is imported once after the first render. Until then ScrollToBottomAsync
            // does nothing.
            _chatPanelJs = await JSRuntime.InvokeAsync<IJSObjectReference>("import", "./js/chat-panel.js");
        }
    }

    private async Task ScrollToBottomAsync()
    {
        if (_chatPanelJs is null)
        {
            return;
        }

        try
        {
            await _chatPanelJs.InvokeVoidAsync("scrollToBottom", _messagesRef);
        }
        catch
        {
            // JS element may be gone if panel collapsed mid-flight — not fatal.
        }
    }

    /// <summary>
    /// Cancels any in-flight stream and disposes the JS module reference so the browser can
    /// release its memory. Called automatically when the component is removed from the render tree.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        // Stops any running stream before the JS module is released.
        _cts?.Cancel();
        _cts?.Dispose();

        if (_chatPanelJs is not null)
        {
            try
            {
                await _chatPanelJs.DisposeAsync();
            }
            catch
            {
                // JS realm may already be disposed — not fatal.
            }

            _chatPanelJs = null;
        }
    }
}
