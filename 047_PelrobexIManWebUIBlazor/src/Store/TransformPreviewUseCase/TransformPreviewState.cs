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

        /// <summary>The transform's run, or the idle entry when it has none.</summary>
        public PreviewRunEntry EntryFor(string transformHash) =>
            _runs.TryGetValue(transformHash, out var entry) ? entry : PreviewRunEntry.Empty;

        /// <summary>True while a preview of the transform is requested, running or cancelling.</summary>
        public bool IsActive(string transformHash) => EntryFor(transformHash).Phase != PreviewRunPhase.Idle;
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
