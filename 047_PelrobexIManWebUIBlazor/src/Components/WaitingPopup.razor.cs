using Microsoft.AspNetCore.Components;

namespace Pelrobex.IManWebUI.Blazor.Components;

/// <summary>
/// Waiting / in-flight spinner popup, shown while <see cref="Visible"/> is set.
/// </summary>
public partial class WaitingPopup : ComponentBase
{
    /// <summary>
    /// Shows the popup. Defaults to <see langword="false"/>.
    /// </summary>
    [Parameter] public bool Visible { get; set; } = false;
}
