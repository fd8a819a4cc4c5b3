namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring;

/// <summary>
/// Status of one integration run as shown in monitoring.
/// </summary>
public enum IntegrationRunStatus
{
    Running,
    Success,
    Errors,
    Empty,
    Failed,
    /// <summary>
    /// Overlay-only outcome: the run was cancelled by the user before it completed
    /// </summary>
    Cancelled
}
