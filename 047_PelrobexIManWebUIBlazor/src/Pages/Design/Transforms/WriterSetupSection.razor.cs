using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.JobDefinition.Model.WriterSetup;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// Collapsible wrapper section of the writer setup, with a caption and a content slot.
/// </summary>
public partial class WriterSetupSection
{
    /// <summary>
    /// The section starts collapsed on every render of a new instance.
    /// </summary>
    private bool _expanded = false;
    private bool _preventKeyScroll = false;

    /// <summary>
    /// Wrapper header caption.
    /// </summary>
    [Parameter]
    public string Title { get; set; } = "General";

    /// <summary>The section's content slot.</summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }
}
