/*
 * A button component that forwards clicks to the parent's OnClick callback only while Enabled is
 * true. Its other parameters carry the tooltip text, icon name or image path, CSS class and button
 * type.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Pelrobex.IManWebUI.Blazor.Components;

/// <summary>
/// A button with tooltip
/// </summary>
public partial class IconButton : ComponentBase
{
    [Parameter]
    public EventCallback OnClick { get; set; }

    [Parameter]
    public string ToolTipText { get; set; }

    [Parameter]
    public string IconName { get; set; }

    [Parameter]
    public bool Enabled { get; set; }

    [Parameter]
    public string CssClass { get; set; }

    [Parameter]
    public string ImagePath { get; set; }

    [Parameter]
    public string ButtonType { get; set; }

    [Inject]
    private IJSRuntime JSRuntime { get; set; }

    private async Task OnClickHandler()
    {
       // Enabled defaults to false, so if a parent never sets it, clicking the button does
       // nothing.
       if (this.Enabled)
        {
            await this.OnClick.InvokeAsync();
        }
    }
}
