using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Pelrobex.IManWebUI.Blazor.Shared;

/// <summary>
/// Layout of the pages that open in their own (popup) window: the page alone, without the
/// menu and header of MainLayout.
/// </summary>
public class EmptyLayout : LayoutComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddContent(0, Body);
    }
}
