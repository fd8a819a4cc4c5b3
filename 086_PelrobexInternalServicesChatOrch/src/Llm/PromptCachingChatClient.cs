using System.Globalization;
using Anthropic.SDK.Messaging;
using Microsoft.Extensions.AI;

namespace Pelrobex.InternalServices.ChatOrchestrator.Llm;

/// <summary>
/// Enables Anthropic provider-side prompt caching for the chat path (029c).
/// </summary>
/// <remarks>
/// The LLM provider is Anthropic via Anthropic.SDK, so the stable prefix, tools plus
/// system, gets cached when the SDK's MessageParameters.PromptCaching is set to
/// AutomaticToolsAndSystem. IChatClient has no cache concept, and
/// ChatOptions.RawRepresentationFactory is the hook the provider consults while building
/// the request.
///
/// Usage arrives on the responses as the additional counts CacheCreationInputTokens and
/// CacheReadInputTokens; when a debug log path is configured, they are appended to it
/// one line per request.
/// </remarks>
public sealed class PromptCachingChatClient : DelegatingChatClient
{   
    /// <summary>
    /// These keys must match the names the provider uses for its additional usage counts; a key
    /// that is missing is logged as 0.
    /// </summary>
    private const string CACHE_WRITE_KEY = "CacheCreationInputTokens";
    private const string CACHE_READ_KEY = "CacheReadInputTokens";
    /// <summary>
    /// Static, so every instance writing to the same file is serialised, not only calls on one
    /// client.
    /// </summary>
    private static readonly object DebugLogGate = new object();

    /// <summary>Key the per-turn AdditionalProperties carry the conversation id under.</summary>
    public const string CONVERSATION_ID_KEY = "ConversationId";

    private readonly string? _cacheDebugLogPath;
    private readonly Pelrobex.Utils.FileSystem.Model.IFileSystem? _fileSystem;

    /// <param name="innerClient">The client the caching flag is applied for.</param>
    /// <param name="cacheDebugLogPath">
    /// Path to a file that receives one line per request with the cache telemetry, or <c>null</c>
    /// to skip it. Diagnostic only; nothing reads it back.
    /// </param>
    /// <param name="fileSystem">
    /// File system abstraction used to append the debug log. When <c>null</c>, the debug log write
    /// is skipped.
    /// </param>
    public PromptCachingChatClient(
        IChatClient innerClient,
        string? cacheDebugLogPath = null,
        Pelrobex.Utils.FileSystem.Model.IFileSystem? fileSystem = null)
        : base(innerClient)
    {
        // A blank or whitespace path counts as no path and switches logging off.
        _cacheDebugLogPath = string.IsNullOrWhiteSpace(cacheDebugLogPath) ? null : cacheDebugLogPath;
        _fileSystem = fileSystem;
    }

    public override async Task<ChatResponse> GetResponseAsync(
        IEnumerable<ChatMessage> messages,
        ChatOptions? options = null,
        CancellationToken cancellationToken = default)
    {
        var response = await base.GetResponseAsync(
            messages,
            ApplyPromptCaching(options),
            cancellationToken).ConfigureAwait(false);

        // The conversation id is read from the caller's options, not from the clone sent to the
        // provider.
        LogCacheUsage(response.Usage, "non-streaming", response.ModelId, GetConversationId(options));
        return response;
    }
    
    public override async IAsyncEnumerable<ChatResponseUpdate> GetStreamingResponseAsync(
        IEnumerable<ChatMessage> messages,
        ChatOptions? options = null,
        [System.Runtime.CompilerServices.EnumeratorCancellation]CancellationToken cancellationToken = new CancellationToken())
    {
        // Applied once before streaming starts, so every update belongs to the one request the
        // flag was set on.
        var cachedOptions = ApplyPromptCaching(options);
        var conversationId = GetConversationId(options);

        await foreach (var update in base.GetStreamingResponseAsync(
                            messages, 
                            cachedOptions, 
                            cancellationToken).ConfigureAwait(false))
        {
            foreach (var content in update.Contents)
            {
                // Usage can arrive in any update; each usage item found writes its own log line.
                if (content is Microsoft.Extensions.AI.UsageContent usageContent)
                {
                    LogCacheUsage(usageContent.Details, "streaming", update.ModelId, conversationId);
                }
            }

            // Updates are passed on unchanged whether or not a log line was written.
            yield return update;
        }
    }

    /// <summary>
    /// Returns options with the Anthropic prompt-caching flag set in the provider-native
    /// parameters. Preserves any existing raw-representation factory the caller installed.
    /// </summary>
    public static ChatOptions ApplyPromptCaching(ChatOptions? options)
    {
        // Cloned so the caller's options are never changed; null options become fresh defaults.
        var cacheableOptions = options?.Clone() ?? new ChatOptions();
        var existingFactory = cacheableOptions.RawRepresentationFactory;
        cacheableOptions.RawRepresentationFactory = client =>
        {
            // A result from the earlier factory that is not MessageParameters is discarded and
            // replaced with fresh parameters, losing what it set.
            var parameters = existingFactory?.Invoke(client) as MessageParameters
                ?? new MessageParameters();
            // Set after the earlier factory runs, so this flag always overrides any caching choice
            // it made.
            parameters.PromptCaching = PromptCacheType.AutomaticToolsAndSystem;
            return parameters;
        };

        return cacheableOptions;
    }

    private void LogCacheUsage(UsageDetails? usage, string mode, string? modelId, string? conversationId)
    {
        if (_cacheDebugLogPath == null || usage == null)
        {
            return;
        }

        var cacheCreationInputTokens = GetAdditionalCount(usage, CACHE_WRITE_KEY);
        var cacheReadInputTokens = GetAdditionalCount(usage, CACHE_READ_KEY);
        var inputTokens = usage.InputTokenCount ?? 0;
        var outputTokens = usage.OutputTokenCount ?? 0;
        // Invariant culture and round-trip UTC timestamps keep the lines the same on every host
        // locale.
        var line = string.Format(
            CultureInfo.InvariantCulture,
            "{0:O} mode={1} input={2} cacheWrite={3} cacheRead={4} output={5} model={6} conversationId={7}",
            DateTime.UtcNow,
            mode,
            inputTokens,
            cacheCreationInputTokens,
            cacheReadInputTokens,
            outputTokens,
            modelId ?? string.Empty,
            conversationId ?? string.Empty);

        if (_fileSystem == null || String.IsNullOrEmpty(_cacheDebugLogPath))
        {
            return;
        }

        try
        {
            lock (DebugLogGate)
            {
                // Creates the folder on first write so a fresh path does not fail every request.
                var directory = _fileSystem.Path.GetDirectoryName(_cacheDebugLogPath);
                if (!String.IsNullOrEmpty(directory))
                {
                    _fileSystem.Directory.CreateDirectory(directory);
                }

                _fileSystem.File.AppendAllText(_cacheDebugLogPath, line + Environment.NewLine);
            }
        }
        catch
        {
            // Cache telemetry must never break the chat path.
        }
    }

    private static string? GetConversationId(ChatOptions? options)
    {
        if (options?.AdditionalProperties != null &&
            options.AdditionalProperties.TryGetValue(CONVERSATION_ID_KEY, out var conversationId))
        {
            // An id stored as anything but a string is logged as empty.
            return conversationId as string;
        }

        return null;
    }

    private static long GetAdditionalCount(UsageDetails usage, string key)
    {
        if (usage.AdditionalCounts != null &&
            usage.AdditionalCounts.TryGetValue(key, out var value))
        {
            return value;
        }

        return 0;
    }
}
