/*
 * Immutable per-transform setup record; its shared Empty instance has no id or comment, zero
 * priority and sibling count, no audit, and empty lists rather than null ones.
 */
using Fluxor;
using Pelrobex.JobDefinition.Model;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformSetupUseCase
{
    public record TransformSetupEntry
    {
        public static readonly TransformSetupEntry Empty = new();

        public string? TransformId { get; init; }
        public string? Comment { get; init; }
        public int Priority { get; init; }
        public int SiblingCount { get; init; }
        public AuditDefinitionDto? Audit { get; init; }
        public IReadOnlyList<ReportGroupModel> ReportGroups { get; init; } = [];
        public IReadOnlyList<string> AuditCounters { get; init; } = [];
        /// <summary>
        /// Defaults to true, so an id that was never checked counts as unique.
        /// </summary>
        public bool IsTransformIdUnique { get; init; } = true;
        public bool IsLoaded { get; init; } = false;
        public bool IsLoading { get; init; } = false;
        public bool IsSaving { get; init; } = false;
        public string? ErrorMessage { get; init; }
    }
}
