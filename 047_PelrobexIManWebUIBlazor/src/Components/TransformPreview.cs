/*
 * Holds job id, JSON and error text for a transform preview, all starting empty. It has an
 * injected dispatcher and an id suffix derived from TransformHash.
 */
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Store;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

namespace Pelrobex.IManWebUI.Blazor.Components;

public partial class TransformPreview : FluxorComponent
{
    private string _jobId = string.Empty;
    private string _json = string.Empty;
    private string _error = string.Empty;

    [Inject] private IDispatcher Dispatcher { get; set; } = null!;

    [Parameter]
    public string TransformHash { get; set; } = string.Empty;

    /// <summary>
    /// A TransformHash of "a1b2" gives "-a1b2". An empty hash gives just "-".
    /// </summary>
    private string IdSuffix => $"-{TransformHash}";
}
