using Microsoft.AspNetCore.Components;

namespace Pelrobex.IManWebUI.Blazor.Components;

/// <summary>
/// Suppresses a subtree's re-render until the supplied <see cref="Signature"/> changes.
/// The signature must capture every field the gated content actually renders from.
/// </summary>
public sealed partial class RenderGate : ComponentBase
{
    /// <summary>
    /// Holds the signature of the last render; a render is only allowed when the incoming Signature
    /// differs from it.
    /// </summary>
    private string? _renderedSignature;

    [Parameter]
    public string? Signature { get; set; }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }
}
