/*
 * Turns a conversation id into a JSON file path under a given directory, replacing characters the
 * file system rejects, and reduces the current request's principal to one user-id string. Both
 * methods fall back to the fixed value "unknown" instead of failing.
 */
using System;
using System.Security.Claims;

using Microsoft.AspNetCore.Http;

using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.InternalServices.ChatOrchestrator.Llm
{
    /// <summary>
    /// Path-shape and user-id resolution for the JSON file chat-history store, used by the
    /// readers (<c>JsonFileChatHistoryReader</c>) to locate conversation files and to match
    /// stored turns against the calling user.
    /// </summary>
    internal static class ChatHistoryConventions
    {
        /// <summary>
        /// Every caller without a principal or with only blank id claims resolves to this same
        /// value.
        /// </summary>
        public const string UNKNOWN_USER = "unknown";
        private const string FALLBACK_FILENAME = "unknown";

        public static string BuildPath(IFileSystem fileSystem, string directory, string conversationId)
        {
            // Example: id "a/b" becomes "a_b.json", because '/' is in the invalid file-name set on
            // common platforms.
            string fileName = SanitizeFileName(fileSystem, conversationId) + ".json";
            return fileSystem.Path.Combine(directory, fileName);
        }

        public static string ResolveUserId(IHttpContextAccessor httpContextAccessor)
        {
            var principal = httpContextAccessor?.HttpContext?.User;
            if (principal == null)
                return UNKNOWN_USER;

            // The first non-null claim wins. A "sub" claim that is present but empty still stops
            // the chain, so the result falls through to UNKNOWN_USER below even if a
            // NameIdentifier claim exists.
            var userId =
                principal.FindFirst("sub")?.Value
                ?? principal.FindFirst(ClaimTypes.NameIdentifier)?.Value
                ?? principal.FindFirst("oid")?.Value
                ?? principal.Identity?.Name;

            return string.IsNullOrWhiteSpace(userId) ? UNKNOWN_USER : userId;
        }

        private static string SanitizeFileName(IFileSystem fileSystem, string name)
        {
            // Every blank id maps to the same "unknown.json" file.
            if (string.IsNullOrWhiteSpace(name)) return FALLBACK_FILENAME;
            var invalid = fileSystem.Path.GetInvalidFileNameChars();
            var chars = name.ToCharArray();
            // Characters are replaced one for one, so length is kept. Ids that differ only in
            // invalid characters collide: where ':' and '?' are invalid, "a:b" and "a?b" both
            // become "a_b".
            for (int i = 0; i < chars.Length; i++)
                if (Array.IndexOf(invalid, chars[i]) >= 0) chars[i] = '_';
            return new string(chars);
        }
    }
}
