using System.Collections.Generic;
using System.Threading.Tasks;
using Fluxor.Blazor.Web.Components;
using Syncfusion.Blazor.Navigations;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// Shared base for a transform's editors: the transform parameters, the
/// editor's state slot and debounced persistence.
/// </summary>
public abstract partial class TransformEditorBase : Pelrobex.IManWebUI.Blazor.Components.AsyncDisposableFluxorComponent
{
    protected const int PERSIST_DEBOUNCE_MS = 300;

    protected const string UPSTREAM_CHANGE_NOTIFICATION = "An upstream change updated this transform; the editor reloaded the latest definition.";

    // The content hash the editor's cached state was loaded for.
    private string? _loadedHash;

    // The persist debounce. Each request restarts the wait; only the save
    // whose generation is still current runs.
    private int _persistGen;
    private bool _persistPending;

    private bool _slotSelected;

    [Microsoft.AspNetCore.Components.Inject]
    protected Fluxor.IDispatcher Dispatcher { get; set; } = default!;

    [Microsoft.AspNetCore.Components.Inject]
    private Fluxor.IStateSelection<Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase.JobDefinitionEditorState, Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase.TransformEditorEntry> EditorStore { get; set; } = default!;

    [Microsoft.AspNetCore.Components.Parameter]
    public string? TransformHash { get; set; }

    [Microsoft.AspNetCore.Components.Parameter]
    public bool Enabled { get; set; } = true;

    [Microsoft.AspNetCore.Components.Parameter]
    public ContentLoad TabLoadOn { get; set; }

    protected bool PersistPending => this._persistPending;

    protected Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase.TransformEditorEntry? EditorSlot => this.EditorStore?.Value;

    protected abstract void DispatchLoadActions();

    /// <summary>
    /// Selects this transform's entry of the editor state and, whenever the editor is given another
    /// transform, dispatches its load actions.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        await base.OnParametersSetAsync();

        if (!this._slotSelected)
        {
            this.EditorStore.Select(state => state.Entries != null && this.TransformHash != null
                ? state.Entries.GetValueOrDefault(this.TransformHash)
                : null);
            this._slotSelected = true;
        }

        if (!string.IsNullOrEmpty(this.TransformHash) && this.TransformHash != this._loadedHash)
        {
            this._loadedHash = this.TransformHash;
            this.DispatchLoadActions();
            await this.OnPageReadyAsync();
        }
    }

    /// <summary>Runs once the load of a transform has been asked for.</summary>
    protected virtual Task OnPageReadyAsync() => Task.CompletedTask;

    /// <summary>Saves the edits that the debounce held back.</summary>
    protected virtual void PersistPendingChanges()
    {
    }

    protected async Task SchedulePersistAsync()
    {
        // Each call takes a new generation; a later call within the delay makes this one return
        // without saving.
        int generation = ++this._persistGen;
        this._persistPending = true;

        // For example, edits at 0 ms and 200 ms save once, around 500 ms.
        await Task.Delay(PERSIST_DEBOUNCE_MS);

        if (generation != this._persistGen)
            return;

        // The pending flag is cleared only by the save that still holds the current generation, so
        // it stays set through a burst of edits.
        this._persistPending = false;
        this.PersistPendingChanges();
    }
}
