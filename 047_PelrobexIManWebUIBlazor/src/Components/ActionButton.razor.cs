/*
 * Button component that forwards its Click handler to the parent's OnClick callback only while
 * Enabled is true; the remaining parameters feed text, icon, image and CSS to the markup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Pelrobex.IManWebUI.Blazor.Components;

public partial class ActionButton : ComponentBase
{
    [Parameter]
    public EventCallback OnClick { get; set; }

    [Parameter]
    public string ButtonText { get; set; }

    [Parameter]
    public string IconName { get; set; }

    /// <summary>Enabled unless the caller says otherwise (ApiExceptionRenderer, its one caller, passes none).</summary>
    [Parameter]
    public bool Enabled { get; set; } = true;

    [Parameter]
    public string CssClass { get; set; }

    [Parameter]
    public string ImagePath { get; set; }

    [Inject]
    private IJSRuntime JSRuntime { get; set; }

    private async Task Click()
    {
        // When disabled, the click is dropped, so OnClick never runs.
        if (Enabled)
        {
            await OnClick.InvokeAsync();
        }
    }
}
