using System;
using System.Collections.Generic;
using Microsoft.Extensions.AI;

namespace Pelrobex.InternalServices.ChatOrchestrator.Llm
{
    /// <summary>
    /// One entry describing a single chat turn. Serialised after the assistant has finished and
    /// stored in the JSON array file <c>{conversationId}.json</c> of the history directory.
    /// </summary>
    /// <remarks>
    /// Why a record and not the existing DTOs?
    /// <list type="bullet">
    ///   <item><description>This is a <b>disk format</b>, not a wire shape — we want a stable, compact layout the training pipeline can parse with simple equality checks.</description></item>
    ///   <item><description><see cref="Rating"/> is populated after log creation by <see cref="IChatHistoryLogger.LogRatingAsync"/> — nullable so a turn is just as valid either way.</description></item>
    /// </list>
    /// </remarks>
    public record ChatTurnRecord(
        DateTime Timestamp,
        string ConversationId,
        string UserMessage,
        string AssistantText,
        IReadOnlyList<ToolInvocationRecord> ToolInvocations,
        string UserId)
    {
        /// <summary>
        /// Optional 1-5 user satisfaction score. <c>null</c> when the user has not rated this
        /// particular turn. Mutable on disk — the logger reads the file back, replaces the
        /// matching record, and rewrites it, so callers must not cache the file's contents.
        /// </summary>
        public int? Rating { get; init; }

        /// <summary>
        /// The <see cref="AgentMode"/> under which this turn ran, stored as its name.
        /// Stored as a string because it is a disk/training-format field, not a wire field.
        /// <c>null</c> for records written before the field existed.
        /// </summary>
        public string? Mode { get; init; }

        /// <summary>
        /// What went wrong when the turn failed; <c>null</c> for a turn that completed.
        /// </summary>
        public ChatTurnError? Error { get; init; }
    }
}
