namespace Pelrobex.IManWebUI.Blazor.Store.TransformPreviewUseCase;

/// <summary>
/// Preview run lifecycle status
/// </summary>
public enum PreviewRunStatus
{
    /// <summary>
    /// The explicit start marker
    /// </summary>
    Started,
    /// <summary>
    /// Reported outcomes. UpstreamProcessing, by contrast, is derived on the client.
    /// </summary>
    Completed,
    Error,
    Cancelled,
    /// <summary>
    /// Overlay-only state, derived by a live-progress tracker while a streamer still has unreleased batches
    /// in its pipeline
    /// </summary>
    UpstreamProcessing
}
