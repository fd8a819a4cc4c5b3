/*
 * Receives the transform's type, sub-type, hash and window height as parameters;
 * UseBlazorComponent is fixed to true.
 */
using Microsoft.AspNetCore.Components;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design;

public partial class TransformSetup : ComponentBase
{
    [Parameter]
    public int TransformType { get; set; }

    [Parameter]
    public int TransformSubType { get; set; }

    [Parameter]
    public string? TransformHash { get; set; }

    [Parameter]
    public int WindowHeight { get; set; }

    protected bool UseBlazorComponent => true;
}
