using Fluxor;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformPreviewUseCase
{
    /// <summary>
    /// Runs are keyed by transform hash, so each transform has at most one entry.
    /// </summary>
    [FeatureState]
    public record TransformPreviewRunState
    {
        /// <summary>
        /// Starts as an empty map, so lookups need a fallback such as PreviewRunEntry.Empty.
        /// </summary>
        private readonly IReadOnlyDictionary<string, PreviewRunEntry> _runs =
            new Dictionary<string, PreviewRunEntry>();

        public IReadOnlyDictionary<string, PreviewRunEntry> Runs { get => _runs; init => _runs = value; }
    }

    public record PreviewRunEntry
    {
        /// <summary>
        /// Shared idle entry with no job; never mutate it.
        /// </summary>
        public static readonly PreviewRunEntry Empty = new();

        public PreviewRunPhase Phase { get; init; } = PreviewRunPhase.Idle;
        public string? JobId { get; init; }
    }
}
