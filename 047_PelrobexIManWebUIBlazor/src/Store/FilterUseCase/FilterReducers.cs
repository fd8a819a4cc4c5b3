/*
 * Reducers that follow the filter editor's load and save requests for each transform, keyed by
 * transform hash. A request raises IsLoading or IsSaving and clears any earlier message. The
 * matching success or failure action lowers that flag and stores the returned filter or the error
 * text. All of them write through Change and Reducers.WithEntry, which copy rather than mutate.
 */
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

namespace Pelrobex.IManWebUI.Blazor.Store.FilterUseCase;

/// <summary>The filter editor's entry in the transform's editor state: loaded, saving, saved or failed.</summary>
public static class FilterReducers
{
    /// <summary>
    /// A null transform hash leaves the whole state unchanged, since WithEntry returns early. An
    /// entry with no filter yet starts from FilterEntry.Empty before the change is applied.
    /// </summary>
    private static JobDefinitionEditorState Change(JobDefinitionEditorState state, string hash, System.Func<FilterEntry, FilterEntry> change) =>
        Reducers.WithEntry(state, hash, e => e with { Filter = change(e.Filter ?? FilterEntry.Empty) });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoad(JobDefinitionEditorState state, LoadFilterAction action) =>
        Change(state, action.TransformHash, f => f with { IsLoading = true, ErrorMessage = null });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoaded(JobDefinitionEditorState state, LoadFilterSuccessAction action) =>
        Change(state, action.TransformHash, f => f with { IsLoading = false, Filter = action.Filter });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoadFailed(JobDefinitionEditorState state, LoadFilterFailureAction action) =>
        Change(state, action.TransformHash, f => f with { IsLoading = false, ErrorMessage = action.ErrorMessage });

    [ReducerMethod]
    public static JobDefinitionEditorState OnSave(JobDefinitionEditorState state, UpdateFilterAction action) =>
        Change(state, action.TransformHash, f => f with { IsSaving = true, ErrorMessage = null });

    [ReducerMethod]
    public static JobDefinitionEditorState OnSaved(JobDefinitionEditorState state, FilterUpdatedAction action) =>
        Change(state, action.TransformHash, f => f with { IsSaving = false, Filter = action.Filter });

    [ReducerMethod]
    public static JobDefinitionEditorState OnSaveFailed(JobDefinitionEditorState state, FilterSaveFailureAction action) =>
        Change(state, action.TransformHash, f => f with { IsSaving = false, ErrorMessage = action.ErrorMessage });
}
