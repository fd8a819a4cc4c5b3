/*
 * Holds a transform's priority selection, starting at 1 with a sibling count of zero. It reads the
 * selected editor state by transform hash and dispatches through the injected dispatcher.
 */
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Store;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Components;

public partial class TransformPriority : FluxorComponent
{
    private int _priority = 1;
    private int _siblingCount;
    /// <summary>
    /// Starts with only the default priority, so the initial value is always among the options.
    /// </summary>
    private List<int> _options = new() { 1 };

    [Inject] private IStateSelection<JobDefinitionEditorState, TransformEditorEntry> State { get; set; } = null!;
    [Inject] private IDispatcher Dispatcher { get; set; } = null!;

    [Parameter]
    public string TransformHash { get; set; } = string.Empty;

    [Parameter]
    public bool Enabled { get; set; }
}
