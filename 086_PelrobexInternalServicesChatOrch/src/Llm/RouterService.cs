using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.AI;
using Microsoft.Extensions.Logging;

namespace Pelrobex.InternalServices.ChatOrchestrator.Llm;

/// <summary>
/// Cheap LLM classifier that decides between <see cref="AgentMode.Plan"/>,
/// <see cref="AgentMode.PreBuild"/> and <see cref="AgentMode.Build"/> for each user message.
///
/// <para><b>Why a separate LLM call:</b> the cost of running the full tool-using pipeline
/// (and shipping all tool definitions) for a request that's statistically likely to only
/// look at state is wasteful. A tiny <c>MaxOutputTokens=10</c> 'one-word answer' prompt
/// with no tools is dirt cheap and gives us a deterministic gate on whether build tools
/// are even on the table.</para>
///
/// <para><b>Fail-closed semantics:</b> any non-recognisable response (or any exception
/// from the provider) defaults to <see cref="AgentMode.Plan"/>. The Build tool set is the
/// more dangerous side effect, so the gate must be the side that closes on ambiguity.</para>
/// </summary>
public class RouterService
{
    /// <summary>
    /// System prompt for the one-word classification call. Kept inline because it's purely
    /// internal plumbing — it never appears in the UI.
    /// </summary>
    private const string ROUTER_SYSTEM_PROMPT =
        "Classify this user message as 'plan', 'prebuild', or 'build'. Reply with exactly " +
        "one word.\n\n" +
        "plan: the user wants to view, inspect, list, check, explore, " +
        "understand, show, describe, explain, test, detect, analyse, or plan something. " +
        "Any request for information is plan. Any request to help design or plan is plan.\n\n" +
        "prebuild: the user wants to set up, configure, or test connections, credentials, " +
        "webservice behaviours, or other prerequisites before building an integration. " +
        "Setting up auth, testing endpoints, creating connection records, or confirming " +
        "credentials work are all prebuild. Creating or configuring credentials, " +
        "authentication, webservice behaviours, or connection records is always prebuild, " +
        "even though it involves creation.\n\n" +
        "build: the user wants to create, add, delete, save, modify, update, " +
        "configure, or execute something. Only requests that change " +
        "state are build.\n\n" +
        "When a message contains both planning and building intent, classify " +
        "as build. The word 'create' always means build.\n\n" +
        "Examples:\n" +
        "\"What webservices are configured?\" -> plan\n" +
        "\"Show me the full details of JSONTEST\" -> plan\n" +
        "\"List the integrations\" -> plan\n" +
        "\"Detect the schema of that response\" -> plan\n" +
        "\"Help me plan an integration\" -> plan\n" +
        "\"What target types does IMan support?\" -> plan\n" +
        "\"Set up a basic auth credential for the Shopify API\" -> prebuild\n" +
        "\"Set up basic auth credentials for an API\" -> prebuild\n" +
        "\"Create a credential for the orders endpoint\" -> prebuild\n" +
        "\"I need to configure authentication for a new API\" -> prebuild\n" +
        "\"Test the JSONTEST connection\" -> prebuild\n" +
        "\"Create a webservice behaviour for the new endpoint\" -> prebuild\n" +
        "\"Check if the credentials work\" -> prebuild\n" +
        "\"Create a new integration called TEST\" -> build\n" +
        "\"Add a file task to it\" -> build\n" +
        "\"Delete MODETEST\" -> build\n" +
        "\"Save the integration\" -> build\n" +
        "\"Create an integration. First check what exists.\" -> build\n" +
        "\"Create BOTHTEST and add a copy file task\" -> build";
    /// <summary>
    /// Tight cap on the classification response. 10 tokens comfortably covers variation
    /// (<c>"Plan"</c>, <c>"Plan."</c>, <c>"prebuild"</c>, etc.) without inviting verbose
    /// mid-stream reasoning.
    /// </summary>
    private const int ROUTER_MAX_OUTPUT_TOKENS = 10;

    private readonly IChatClient _chatClient;
    private readonly ILogger<RouterService> _logger;
    private readonly string _model;

    /// <summary>
    /// Construct the service. The router doesn't need a different endpoint from the main turn
    /// loop, just a much smaller <see cref="ChatOptions"/>.
    /// </summary>
    public RouterService(IChatClient chatClient, ILogger<RouterService> logger, string model)
    {
        _chatClient = chatClient;
        _logger = logger;
        _model = model;
    }

    /// <summary>
    /// Classify the given user message into a <see cref="AgentMode"/>.
    /// </summary>
    /// <param name="userMessage">Raw text of the latest user turn.</param>
    /// <param name="ct">Cancellation token; tied to the surrounding chat request.</param>
    /// <returns>
    /// <see cref="AgentMode.PreBuild"/> when the model returns "prebuild", <see cref="AgentMode.Build"/>
    /// when it returns "build" (case-insensitively), otherwise <see cref="AgentMode.Plan"/>.
    /// </returns>
    /// <remarks>
    /// The classification result is needed before the final tool list can be assembled, so the
    /// call is awaited inline.
    /// </remarks>
    public async Task<AgentMode> ClassifyAsync(string userMessage, CancellationToken ct)
    {
        // Empty or whitespace input never reaches the model.
        if (string.IsNullOrWhiteSpace(userMessage))
            return AgentMode.Plan; // Nothing to classify — default to the safe mode.

        var messages = new List<ChatMessage>
        {
            new(ChatRole.System, ROUTER_SYSTEM_PROMPT),
            new(ChatRole.User, userMessage),
        };
        // A new options object per call, so these limits never leak into the main turn's options.
        var options = new ChatOptions
        {
            MaxOutputTokens = ROUTER_MAX_OUTPUT_TOKENS,
            ModelId = _model,
            Tools = new List<AITool>(),              // Empty + ChatToolMode.None guarantees no surprise tool calls
            ToolMode = ChatToolMode.None,
        };

        try
        {
            // Any exception, including OperationCanceledException from ct, is caught below, so a
            // cancelled classification yields Plan instead of propagating.
            var response = await _chatClient.GetResponseAsync(messages, options, ct).ConfigureAwait(false);

            var raw = ExtractText(response);
            var mode = ParseMode(raw);
            _logger.LogInformation("Router classified message. Mode={Mode} RawResponse={RawResponse}", mode, raw);
            return mode;
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Router classification failed; defaulting to Plan mode.");
            return AgentMode.Plan;
        }
    }

    /// <summary>
    /// Concatenate the text content of the last assistant message in the response. We only want
    /// the model's own one-word classification — never echo back prompt scaffolding or earlier
    /// messages — so we filter on <see cref="ChatRole.Assistant"/> and take the trailing block.
    /// </summary>
    private static string ExtractText(ChatResponse response)
    {
        // Walk from the end of the message list backwards and grab the first assistant turn
        // with non-empty text content.
        for (var i = response.Messages.Count - 1; i >= 0; i--)
        {
            var msg = response.Messages[i];
            // Non-assistant messages are skipped even if they carry text.
            if (msg.Role != ChatRole.Assistant) continue;

            var text = string.Concat(
                msg.Contents.OfType<TextContent>().Select(t => t.Text));
            // An assistant message with only non-text content is passed over, and the search moves
            // to earlier messages.
            if (!string.IsNullOrEmpty(text))
                return text;
        }

        // Fallback: the response-level Text accessor, if no explicit assistant block surfaced.
        return response.Text ?? string.Empty;
    }

    /// <summary>
    /// Pattern-match the model's raw output against our known labels. Case-insensitive and
    /// substring-based rather than equality so we tolerate the model adding a stray period,
    /// punctuation, or arbitrary explanatory text. "prebuild" is checked first because it
    /// contains "build".
    /// </summary>
    private static AgentMode ParseMode(string raw)
    {
        if (string.IsNullOrWhiteSpace(raw))
            return AgentMode.Plan;

        // Trimming before the checks changes nothing for Contains; only lowercasing affects the
        // match.
        var normalized = raw.Trim().ToLowerInvariant();
        // Must stay before the "build" check: "prebuild" contains "build" and would otherwise
        // route to Build. A hyphenated "pre-build" does not contain "prebuild" and matches Build
        // below.
        if (normalized.Contains("prebuild"))
            return AgentMode.PreBuild;
        // Any text containing "build", such as "rebuild" or "building", routes to Build.
        if (normalized.Contains("build"))
            return AgentMode.Build;

        return AgentMode.Plan;
    }
}
