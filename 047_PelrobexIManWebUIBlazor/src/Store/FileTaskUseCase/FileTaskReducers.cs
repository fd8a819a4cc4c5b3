/*
 * Fluxor reducers for the file task slice of the job definition editor state, keyed by transform
 * hash. Every action pair follows one pattern. Load and save set their busy flag and clear the
 * error. Success clears the flag and stores the returned file task. Failure clears the flag and
 * records the message.
 */
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.JobDefinition.Model;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

namespace Pelrobex.IManWebUI.Blazor.Store.FileTaskUseCase;

public static class FileTaskReducers
{
    /// <summary>
    /// Passes the entry under hash to Reducers.WithEntry and rewrites its FileTask. It starts from
    /// FileTaskEntry.Empty when none exists yet, so the first action for a transform still yields a
    /// slice.
    /// </summary>
    private static JobDefinitionEditorState Change(JobDefinitionEditorState state, string hash, System.Func<FileTaskEntry, FileTaskEntry> change) =>
        Reducers.WithEntry(state, hash, e => e with { FileTask = change(e.FileTask ?? FileTaskEntry.Empty) });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoad(JobDefinitionEditorState state, LoadFileTaskAction action) =>
        Change(state, action.TransformHash, f => f with { IsLoading = true, ErrorMessage = null });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoaded(JobDefinitionEditorState state, LoadFileTaskSuccessAction action) =>
        Change(state, action.TransformHash, f => f with { IsLoading = false, FileTask = action.FileTask });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoadFailed(JobDefinitionEditorState state, LoadFileTaskFailureAction action) =>
        Change(state, action.TransformHash, f => f with { IsLoading = false, ErrorMessage = action.ErrorMessage });

    [ReducerMethod]
    public static JobDefinitionEditorState OnSave(JobDefinitionEditorState state, UpdateFileTaskAction action) =>
        Change(state, action.TransformHash, f => f with { IsSaving = true, ErrorMessage = null });

    [ReducerMethod]
    public static JobDefinitionEditorState OnSaved(JobDefinitionEditorState state, FileTaskUpdatedAction action) =>
        Change(state, action.TransformHash, f => f with { IsSaving = false, FileTask = action.FileTask });

    /// <summary>
    /// The previously stored file task is kept, so a failed save leaves the last loaded data in
    /// place.
    /// </summary>
    [ReducerMethod]
    public static JobDefinitionEditorState OnSaveFailed(JobDefinitionEditorState state, FileTaskSaveFailureAction action) =>
        Change(state, action.TransformHash, f => f with { IsSaving = false, ErrorMessage = action.ErrorMessage });
}
