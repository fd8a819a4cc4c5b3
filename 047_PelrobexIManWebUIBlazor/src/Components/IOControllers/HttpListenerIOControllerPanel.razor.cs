namespace Pelrobex.IManWebUI.Blazor.Components.IOControllers;

/// <summary>
/// Designer-time panel for <c>HttpListenerIOController</c> — a
/// transformation's Original-source input listener. The listener is part
/// of transformation behaviour (not connection state), so it is owned by a
/// "Listeners" section in the transformation Designer tab, displayed before
/// the Source/Destination tables. The Description is displayed directly
/// from the controller record (read-only).
/// </summary>
public partial class HttpListenerIOControllerPanel
{
    /// <summary>
    /// Shown read-only; the panel has no callback, so nothing it displays is ever written back to
    /// the controller record.
    /// </summary>
    [Parameter] public string HttpListenerDescription { get; set; } = default!;
}
