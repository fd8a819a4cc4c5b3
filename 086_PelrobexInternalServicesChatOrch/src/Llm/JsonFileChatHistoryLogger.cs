using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Pelrobex.InternalServices.ChatOrchestrator.Llm
{
    /// <summary>
    /// File-backed <see cref="IChatHistoryLogger"/>. Each conversation gets one JSON file
    /// in the configured directory, named <c>{conversationId}.json</c>, holding an array of
    /// turns. Turns are appended after the assistant has finished its turn.
    /// </summary>
    /// <remarks>
    /// <b>Threading:</b> the orchestrator can hypothetically run multiple turns concurrently
    /// against the same conversation id (UI fires two requests in parallel). We hold a
    /// per-file <see cref="SemaphoreSlim"/> to serialise writes within a process.
    /// </remarks>
    public class JsonFileChatHistoryLogger : IChatHistoryLogger
    {
        /// <summary>Used as <see cref="ChatTurnRecord.UserId"/> when no principal is on the request.</summary>
        private const string UNKNOWN_USER = "unknown";

        /// <summary>Filename stem used when the conversation id is empty.</summary>
        private const string FALLBACK_FILENAME = "unknown";

        private readonly string _directory;
        /// <summary>
        /// Keyed by full path, case-insensitively, so ids that sanitise to the same file name share
        /// one lock. Entries are never removed, so one semaphore stays per path for the process
        /// lifetime, and it serialises writers only within this process.
        /// </summary>
        private readonly ConcurrentDictionary<string, SemaphoreSlim> _fileLocks = new(StringComparer.OrdinalIgnoreCase);
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly ILogger<JsonFileChatHistoryLogger> _logger;

        public JsonFileChatHistoryLogger(string directory, IHttpContextAccessor httpContextAccessor, ILogger<JsonFileChatHistoryLogger> logger)
        {
            if (string.IsNullOrWhiteSpace(directory))
                throw new ArgumentException("Directory must be non-empty.", nameof(directory));
            _directory = directory;
            _httpContextAccessor = httpContextAccessor;
            _logger = logger;
        }

        /// <inheritdoc />
        public async Task LogTurnAsync(ChatMessageRequest request, ChatMessageResponse response, AgentMode mode, CancellationToken ct)
        {
            // A null request or response writes nothing and raises no error.
            if (request is null || response is null)
                return;

            var path = BuildPath(request.ConversationId);
            var record = new ChatTurnRecord(
                Timestamp: DateTime.UtcNow,
                ConversationId: request.ConversationId,
                UserMessage: request.UserMessage,
                AssistantText: response.AssistantText,
                ToolInvocations: response.ToolInvocations,
                UserId: ResolveUserId())
            {
                Mode = mode.ToString(),
            };

            // The same gate as LogRatingAsync, so an append and a rating never interleave their
            // read-modify-write on one file.
            var gate = _fileLocks.GetOrAdd(path, _ => new SemaphoreSlim(1, 1));
            await gate.WaitAsync(ct).ConfigureAwait(false);
            try
            {
                // Runs on every write and does nothing when the directory already exists, so the
                // directory may be deleted between turns.
                Directory.CreateDirectory(_directory);
                // Read the existing file, append the new record, and rewrite the whole file,
                // keeping a single JSON-array shape. LogTurnAsync and LogRatingAsync share the
                // same write-back shape: turns append to the end, ratings mutate in place.
                var existing = await ReadExistingAsync(path, ct).ConfigureAwait(false);
                // A turn's position in this array is the turnIndex LogRatingAsync expects: the
                // first logged turn is 0.
                existing.Add(record);
                var json = JsonSerializer.Serialize(existing, SerializerOptions);
                // The whole file is rewritten each time, so the cost of a write grows with the
                // number of turns in the conversation.
                await File.WriteAllTextAsync(path, json, ct).ConfigureAwait(false);
            }
            finally
            {
                gate.Release();
            }
        }

        /// <inheritdoc />
        public async Task LogRatingAsync(string conversationId, int turnIndex, int rating, CancellationToken ct)
        {
            if (string.IsNullOrWhiteSpace(conversationId))
                return;
            // Checked before taking the lock, so an out-of-range rating never reads or touches the
            // file.
            if (rating < 1 || rating > 5)
            {
                _logger.LogWarning(
                    "Ignoring rating outside 1-5 range. ConversationId={ConversationId} Rating={Rating}",
                    conversationId,
                    rating);
                return;
            }

            var path = BuildPath(conversationId);
            var gate = _fileLocks.GetOrAdd(path, _ => new SemaphoreSlim(1, 1));
            await gate.WaitAsync(ct).ConfigureAwait(false);
            try
            {
                // A rating for a conversation with no file is dropped, and no file is created for
                // it.
                if (!File.Exists(path))
                {
                    _logger.LogWarning(
                        "Cannot rate turn: history file missing. ConversationId={ConversationId} Path={Path}",
                        conversationId,
                        path);
                    return;
                }
                var existing = await ReadExistingAsync(path, ct).ConfigureAwait(false);
                // Zero-based: with 3 records, valid indexes are 0 to 2.
                if (turnIndex < 0 || turnIndex >= existing.Count)
                {
                    _logger.LogWarning(
                        "Cannot rate turn: index out of range. ConversationId={ConversationId} TurnIndex={TurnIndex} RecordCount={RecordCount}",
                        conversationId,
                        turnIndex,
                        existing.Count);
                    return;
                }
                // Records are immutable; `with` returns a fresh record with the rating set.
                existing[turnIndex] = existing[turnIndex] with { Rating = rating };
                var json = JsonSerializer.Serialize(existing, SerializerOptions);
                await File.WriteAllTextAsync(path, json, ct).ConfigureAwait(false);
            }
            finally
            {
                gate.Release();
            }
        }

        /// <summary>
        /// Read the existing records file as a list, returning an empty list if the file does
        /// not exist or is empty so writes can pretend the file was there all along.
        /// </summary>
        private static async Task<List<ChatTurnRecord>> ReadExistingAsync(string path, CancellationToken ct)
        {
            if (!File.Exists(path))
                return new List<ChatTurnRecord>();
            var text = await File.ReadAllTextAsync(path, ct).ConfigureAwait(false);
            if (string.IsNullOrWhiteSpace(text))
                return new List<ChatTurnRecord>();
            // Malformed JSON throws JsonException out of both callers, and the finally blocks
            // still release the gate. Reading with default options matches the default naming used
            // when writing.
            var records = JsonSerializer.Deserialize<List<ChatTurnRecord>>(text);
            return records ?? new List<ChatTurnRecord>();
        }

        /// <summary>
        /// Build the per-conversation file path. Conversation ids are sanitised against invalid filename chars to prevent path traversal.
        /// </summary>
        private string BuildPath(string conversationId)
        {
            // Each invalid character becomes '_'; on systems where '/' is invalid, "a/b" maps to
            // "a_b.json". Every empty or whitespace id maps to "unknown.json".
            var safe = SanitizeFileName(conversationId) + ".json";
            return Path.Combine(_directory, safe);
        }

        /// <summary>
        /// Best-effort "who is this turn from?" for the training pipeline. Pulls the <c>sub</c>,
        /// <c>nameidentifier</c> or <c>oid</c> claim, in that order, falling back to
        /// <c>Identity.Name</c>, then to <see cref="UNKNOWN_USER"/>.
        /// </summary>
        private string ResolveUserId()
        {
            // Null when called outside an HTTP request, which yields UNKNOWN_USER.
            var principal = _httpContextAccessor?.HttpContext?.User;
            if (principal == null)
                return UNKNOWN_USER;
            // Prefer the OIDC-style claims (`sub`, `nameidentifier`, `oid`) and only fall back
            // to Identity.Name.
            var fromClaim = principal.FindFirst("sub")?.Value
                          ?? principal.FindFirst("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier")?.Value
                          ?? principal.FindFirst("oid")?.Value
                          ?? principal.Identity?.Name;
            // A claim that is present but blank also falls back to UNKNOWN_USER rather than being
            // stored empty.
            return string.IsNullOrWhiteSpace(fromClaim) ? UNKNOWN_USER : fromClaim;
        }

        /// <summary>
        /// Replace any character in <paramref name="name"/> that isn't legal in a filesystem
        /// component with an underscore. Conversation ids are user-supplied, so an attacker
        /// could otherwise try to traverse out of the directory using <c>..</c> or absolute
        /// paths.
        /// </summary>
        private static string SanitizeFileName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return FALLBACK_FILENAME;
            var invalid = Path.GetInvalidFileNameChars();
            var chars = name.ToCharArray();
            for (var i = 0; i < chars.Length; i++)
            {
                if (Array.IndexOf(invalid, chars[i]) >= 0)
                    chars[i] = '_';
            }
            return new string(chars);
        }

        private static readonly JsonSerializerOptions SerializerOptions = new()
        {
            // Indented for readability.
            WriteIndented = true,
        };
    }
}
