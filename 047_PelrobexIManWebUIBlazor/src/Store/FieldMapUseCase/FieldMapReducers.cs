/*
 * Reducers that follow the field map editor through loading and saving for the transform named by
 * each action's hash. Change reads that transform's field map entry, starting from
 * FieldMapEntry.Empty when it has none. It applies the with-expression and stores the result
 * through Reducers.WithEntry, which builds a new entry dictionary rather than altering the old
 * one. Load and save requests raise IsLoading or IsSaving and clear the old error. Each outcome
 * lowers the same flag and keeps either the map from the action or its message.
 */
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

namespace Pelrobex.IManWebUI.Blazor.Store.FieldMapUseCase;

/// <summary>The field map's entry in the transform's editor state: loaded, saving, saved or failed.</summary>
public static class FieldMapReducers
{
    private static JobDefinitionEditorState Change(JobDefinitionEditorState state, string hash, System.Func<FieldMapEntry, FieldMapEntry> change) =>
        Reducers.WithEntry(state, hash, e => e with { FieldMap = change(e.FieldMap ?? FieldMapEntry.Empty) });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoad(JobDefinitionEditorState state, LoadFieldMapAction action) =>
        Change(state, action.TransformHash, f => f with { IsLoading = true, ErrorMessage = null });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoaded(JobDefinitionEditorState state, LoadFieldMapSuccessAction action) =>
        Change(state, action.TransformHash, f => f with { IsLoading = false, FieldMap = action.FieldMap });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoadFailed(JobDefinitionEditorState state, LoadFieldMapFailureAction action) =>
        Change(state, action.TransformHash, f => f with { IsLoading = false, ErrorMessage = action.ErrorMessage });

    [ReducerMethod]
    public static JobDefinitionEditorState OnSave(JobDefinitionEditorState state, UpdateFieldMapAction action) =>
        Change(state, action.TransformHash, f => f with { IsSaving = true, ErrorMessage = null });

    /// <summary>
    /// The map stored after a save is the one carried by the success action, not what the page
    /// sent, so the entry holds the server's answer.
    /// </summary>
    [ReducerMethod]
    public static JobDefinitionEditorState OnSaved(JobDefinitionEditorState state, FieldMapUpdatedAction action) =>
        Change(state, action.TransformHash, f => f with { IsSaving = false, FieldMap = action.FieldMap });

    [ReducerMethod]
    public static JobDefinitionEditorState OnSaveFailed(JobDefinitionEditorState state, FieldMapSaveFailureAction action) =>
        Change(state, action.TransformHash, f => f with { IsSaving = false, ErrorMessage = action.ErrorMessage });
}
