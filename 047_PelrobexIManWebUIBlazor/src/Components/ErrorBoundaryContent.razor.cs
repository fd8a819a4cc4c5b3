using Microsoft.AspNetCore.Components;

namespace Pelrobex.IManWebUI.Blazor.Components;

/// <summary>
/// Shared error display with Close button. Used by EditFormErrorBoundary to show the caught exception
/// and a button to dismiss.
/// </summary>
public partial class ErrorBoundaryContent : ComponentBase
{
    [Parameter] public Exception Exception { get; set; } = null!;
    [Parameter] public EventCallback OnClose { get; set; }
    /// <summary>
    /// Default label used when the caller does not pass ButtonText.
    /// </summary>
    [Parameter] public string ButtonText { get; set; } = "Close";
}
