/*
 * Folds the script task load and save actions into the editor entry of one transform, found by its
 * hash. Every reducer goes through Change, which takes the entry's ScriptTask, or
 * ScriptTaskEntry.Empty when there is none, makes a with-copy and writes it back through
 * Reducers.WithEntry. Loading and saving have separate flags, each raised by its start action and
 * lowered by its success or failure; a start clears ErrorMessage and a failure sets it.
 */
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

namespace Pelrobex.IManWebUI.Blazor.Store.ScriptTaskUseCase;

/// <summary>The script task editor's entry in the transform's editor state: loaded, saving, saved or failed.</summary>
public static class ScriptTaskReducers
{
    /// <summary>
    /// Starting from Empty lets the first action for a hash build a complete entry instead of
    /// reading fields off null.
    /// </summary>
    private static JobDefinitionEditorState Change(JobDefinitionEditorState state, string hash, System.Func<ScriptTaskEntry, ScriptTaskEntry> change) =>
        Reducers.WithEntry(state, hash, e => e with { ScriptTask = change(e.ScriptTask ?? ScriptTaskEntry.Empty) });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoad(JobDefinitionEditorState state, LoadScriptTaskAction action) =>
        Change(state, action.TransformHash, t => t with { IsLoading = true, ErrorMessage = null });

    /// <summary>
    /// Success leaves ErrorMessage untouched, relying on OnLoad to have cleared it.
    /// </summary>
    [ReducerMethod]
    public static JobDefinitionEditorState OnLoaded(JobDefinitionEditorState state, LoadScriptTaskSuccessAction action) =>
        Change(state, action.TransformHash, t => t with { IsLoading = false, ScriptTask = action.ScriptTask });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoadFailed(JobDefinitionEditorState state, LoadScriptTaskFailureAction action) =>
        Change(state, action.TransformHash, t => t with { IsLoading = false, ErrorMessage = action.ErrorMessage });

    [ReducerMethod]
    public static JobDefinitionEditorState OnSave(JobDefinitionEditorState state, UpdateScriptTaskAction action) =>
        Change(state, action.TransformHash, t => t with { IsSaving = true, ErrorMessage = null });

    [ReducerMethod]
    public static JobDefinitionEditorState OnSaved(JobDefinitionEditorState state, ScriptTaskUpdatedAction action) =>
        Change(state, action.TransformHash, t => t with { IsSaving = false, ScriptTask = action.ScriptTask });

    [ReducerMethod]
    public static JobDefinitionEditorState OnSaveFailed(JobDefinitionEditorState state, ScriptTaskSaveFailureAction action) =>
        Change(state, action.TransformHash, t => t with { IsSaving = false, ErrorMessage = action.ErrorMessage });
}
