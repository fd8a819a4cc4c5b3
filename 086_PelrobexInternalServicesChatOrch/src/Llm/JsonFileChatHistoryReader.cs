using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Http;

using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.InternalServices.ChatOrchestrator.Llm
{
    /// <summary>
    /// JSON-file backed implementation of <see cref="IChatHistoryReader"/>. Reads one JSON array
    /// per conversation under <c>{Directory}/{conversationId}.json</c>. A conversation is only
    /// returned to the caller whose user id (resolved from the JWT subject claim) matches the
    /// user id recorded on the conversation's first turn.
    /// </summary>
    public class JsonFileChatHistoryReader : IChatHistoryReader
    {
        private const int TITLE_MAX_LENGTH = 120;

        private readonly string _directory;
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IFileSystem _fileSystem;

        /// <param name="directory">Root directory of the history files.</param>
        /// <param name="httpContextAccessor">Used to resolve the JWT subject claim → userId, which filters conversations to the calling user.</param>
        public JsonFileChatHistoryReader(string directory, IHttpContextAccessor httpContextAccessor, IFileSystem fileSystem)
        {
            if (string.IsNullOrWhiteSpace(directory))
                throw new ArgumentException("Directory must be non-empty.", nameof(directory));
            _directory = directory;
            _httpContextAccessor = httpContextAccessor;
            _fileSystem = fileSystem ?? throw new System.ArgumentNullException(nameof(fileSystem));
        }

        public Task<IReadOnlyList<ChatConversationSummary>> ListConversationsAsync(int limit, CancellationToken ct)
        {
            var result = new List<ChatConversationSummary>();
            // A limit of zero or less, or a missing directory, returns an empty list and never
            // resolves the user.
            if (limit <= 0 || !_fileSystem.Directory.Exists(_directory))
                return Task.FromResult<IReadOnlyList<ChatConversationSummary>>(result);

            var userId = ChatHistoryConventions.ResolveUserId(_httpContextAccessor);
            var dir = _directory;
            var files = _fileSystem.Directory.GetFiles(dir, "*.json");
            // Files are sorted newest-first by last write time, so the limit keeps the most
            // recently active conversations. Each file costs two timestamp reads per comparison.
            Array.Sort(files, (a, b) => _fileSystem.File.GetLastWriteTimeUtc(b).CompareTo(_fileSystem.File.GetLastWriteTimeUtc(a)));

            foreach (var file in files)
            {
                ct.ThrowIfCancellationRequested();
                var turns = TryReadTurns(file);
                // Unreadable, empty or corrupt files are skipped silently, so one bad file does
                // not fail the whole list.
                if (turns is null || turns.Count == 0)
                    continue;

                var first = turns[0];
                // Ownership is decided by the first turn only. Callers resolved as "unknown" all
                // match each other's "unknown" conversations.
                if (first.UserId != userId)
                    continue;

                var last = turns[turns.Count - 1];
                result.Add(new ChatConversationSummary(
                    ConversationId: first.ConversationId,
                    Started: first.Timestamp,
                    LastActivity: last.Timestamp,
                    Title: BuildTitle(first.UserMessage),
                    TurnCount: turns.Count));

                // The limit counts only conversations kept after filtering, not files scanned.
                if (result.Count == limit)
                    break;
            }

            return Task.FromResult<IReadOnlyList<ChatConversationSummary>>(result);
        }

        /// <summary>
        /// Returns null, not an empty list, for a blank id, a missing or unreadable file, or
        /// another user's conversation. A caller cannot tell these cases apart.
        /// </summary>
        public Task<IReadOnlyList<ChatTurnRecord>> GetConversationAsync(string conversationId, CancellationToken ct)
        {
            if (string.IsNullOrWhiteSpace(conversationId))
                return Task.FromResult<IReadOnlyList<ChatTurnRecord>>(null);

            var filePath = ChatHistoryConventions.BuildPath(_fileSystem, _directory, conversationId);
            var turns = TryReadTurns(filePath);
            if (turns is null || turns.Count == 0)
                return Task.FromResult<IReadOnlyList<ChatTurnRecord>>(null);

            var userId = ChatHistoryConventions.ResolveUserId(_httpContextAccessor);
            if (turns[0].UserId != userId)
                return Task.FromResult<IReadOnlyList<ChatTurnRecord>>(null);
            return Task.FromResult<IReadOnlyList<ChatTurnRecord>>(turns);
        }

        /// <summary>
        /// Only JSON and IO failures map to null. Any other exception from the file system or the
        /// deserialiser propagates.
        /// </summary>
        private List<ChatTurnRecord> TryReadTurns(string path)
        {
            if (!_fileSystem.File.Exists(path))
                return null;
            try
            {
                var json = _fileSystem.File.ReadAllText(path);
                if (string.IsNullOrWhiteSpace(json))
                    return null;
                return JsonSerializer.Deserialize<List<ChatTurnRecord>>(json);
            }
            catch (JsonException)
            {
                return null;
            }
            catch (System.IO.IOException)
            {
                return null;
            }
        }

        private static string BuildTitle(string firstUserMessage)
        {
            if (string.IsNullOrWhiteSpace(firstUserMessage))
                return "(empty message)";
            // Single-line sidebar display: replace line breaks with spaces and truncate so titles
            // never blow out the row height. The reader owns this rather than the writer so
            // changing the rule doesn't invalidate stored records.
            var normalised = firstUserMessage.Replace('\r', ' ').Replace('\n', ' ').Trim();
            // Truncation is by UTF-16 code units, so the 120-character cut can split a surrogate
            // pair.
            return normalised.Length <= TITLE_MAX_LENGTH ? normalised : normalised.Substring(0, TITLE_MAX_LENGTH);
        }
    }
}
