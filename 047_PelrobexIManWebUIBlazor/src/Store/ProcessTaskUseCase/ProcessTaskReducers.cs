using Fluxor;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.JobDefinition.Model;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

namespace Pelrobex.IManWebUI.Blazor.Store.ProcessTaskUseCase;

/// <summary>
/// Fluxor reducers for the process task slice of the job definition editor state, keyed by
/// transform hash. Starting a load or save raises IsLoading or IsSaving and clears the error. A
/// success lowers the flag and stores the returned process task. A failure lowers the flag and
/// keeps the error message, leaving the stored task untouched.
/// </summary>
public static class ProcessTaskReducers
{
    /// <summary>
    /// Rewrites ProcessTask on the entry under hash via Reducers.WithEntry, substituting
    /// ProcessTaskEntry.Empty when the entry has none, so the first action on a transform still
    /// creates a slice.
    /// </summary>
    private static JobDefinitionEditorState Change(JobDefinitionEditorState state, string hash, System.Func<ProcessTaskEntry, ProcessTaskEntry> change) =>
        Reducers.WithEntry(state, hash, e => e with { ProcessTask = change(e.ProcessTask ?? ProcessTaskEntry.Empty) });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoad(JobDefinitionEditorState state, LoadProcessTaskAction action) =>
        Change(state, action.TransformHash, p => p with { IsLoading = true, ErrorMessage = null });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoaded(JobDefinitionEditorState state, LoadProcessTaskSuccessAction action) =>
        Change(state, action.TransformHash, p => p with { IsLoading = false, ProcessTask = action.ProcessTask });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoadFailed(JobDefinitionEditorState state, LoadProcessTaskFailureAction action) =>
        Change(state, action.TransformHash, p => p with { IsLoading = false, ErrorMessage = action.ErrorMessage });

    [ReducerMethod]
    public static JobDefinitionEditorState OnSave(JobDefinitionEditorState state, UpdateProcessTaskAction action) =>
        Change(state, action.TransformHash, p => p with { IsSaving = true, ErrorMessage = null });

    [ReducerMethod]
    public static JobDefinitionEditorState OnSaved(JobDefinitionEditorState state, ProcessTaskUpdatedAction action) =>
        Change(state, action.TransformHash, p => p with { IsSaving = false, ProcessTask = action.ProcessTask });

    [ReducerMethod]
    public static JobDefinitionEditorState OnSaveFailed(JobDefinitionEditorState state, ProcessTaskSaveFailureAction action) =>
        Change(state, action.TransformHash, p => p with { IsSaving = false, ErrorMessage = action.ErrorMessage });
}
