using System;
using System.Collections.Generic;

namespace Pelrobex.InternalServices.ChatOrchestrator.Llm
{
    /// <summary>
    /// Named tool subsets the chat orchestrator's per-request MCP facade server can expose. Each
    /// entry is a flat list of tool names that pair 1:1 with methods on a chat-tools descriptor
    /// class.
    ///
    /// <para>The spec is expressed as a flat name list; downstream code matches tool names with
    /// an ordinal-equality predicate.</para>
    ///
    /// <para>Sets live here rather than as an argument on <c>POST /api/chat/message</c> —
    /// server-controlled and opaque to the client. Adding a new conversation pattern is one
    /// entry here plus the tool names it allows.</para>
    ///
    /// <para>Empty / unknown name → caller falls back to <c>FilteredDiscovery.BannedTools</c>
    /// semantics (every tool advertised, modulo the persistent ban list).</para>
    /// </summary>
    public static class PilotToolSets
    {
        // HashSet for ~O(1) membership in the publish loop's predicate.
        private static readonly IReadOnlyCollection<string> JsonHoist = new HashSet<string>(
            new[]
            {
                "ListIntegrations",
                "CreateIntegration",
                "LoadIntegration",
                "SaveIntegration",
                "AddTransform",
                "DeleteTransform",
                "DisconnectTransform",
                "ConnectTransform",
                "SearchAvailableTools",
                "GetIManVersion",
                "GetTransformProperties",
                "GetIOControllerProperties",
                "GetTransformFields",
                "GetReaderSchema",
                "ListReaderTypes",
                "SetReaderSource",
                "SetProperties",
                "RefreshReaderSchema",
                "GetReaderHoistOptions",
                "HoistReaderGroups",
                "AddField",
                "AddFields",
                "SetVbExpression",
                "SetFieldType",
                "GetHierarchySetup",
                "UpdateHierarchySetup",
                "AddHierarchyRecord",
                "SetHierarchyKeys",
                "ReparentHierarchyRecord",
                "SetFilterCondition",
                "SetWriterDestination",
                "SetWriterRecordOptions",
                "SelectWriterFields",
                "ValidateTransform",
                "SetIntegrationProperties",
            },
            StringComparer.Ordinal);

        /// <summary>
        /// Try to resolve a named tool set to its allow-list. Names match case-insensitively
        /// (ordinal); empty / unknown returns false and the caller falls back to the
        /// default <c>FilteredDiscovery.BannedTools</c>-only behaviour.
        /// </summary>
        public static bool TryResolve(string name, out IReadOnlyCollection<string> allowList)
        {
            // The name is trimmed and compared case-insensitively, so " JSONHOIST " resolves. Any
            // other name fails.
            if (!string.IsNullOrWhiteSpace(name) && string.Equals(name.Trim(), "jsonHoist", StringComparison.OrdinalIgnoreCase))
            {
                allowList = JsonHoist;
                return true;
            }
            // On failure the out value is an empty collection, never null, so callers may
            // enumerate it safely. Only the false return signals the fallback to ban-list
            // behaviour.
            allowList = Array.Empty<string>();
            return false;
        }
    }
}
