using Pelrobex.InternalServices.AuditLog.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformPreviewUseCase;

/// <summary>
/// The transient phase of the preview-run lifecycle, which the live status alone cannot express
/// </summary>
public enum PreviewRunPhase
{
    /// <summary>
    /// No preview is in flight
    /// </summary>
    Idle,

    /// <summary>
    /// The request has been made but the server has not yet reported <see cref="PreviewRunStatus.Started"/> —
    /// shows the cancel control before there is a run to cancel
    /// </summary>
    Requesting,

    /// <summary>
    /// The server reported <see cref="PreviewRunStatus.Started"/>
    /// </summary>
    Running,

    /// <summary>
    /// A cancel has been requested; the UI waits for the server to confirm before resetting
    /// </summary>
    Cancelling
}
