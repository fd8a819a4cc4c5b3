/*
 * Reducers that follow the FTP task editor of the transform named by each action's hash through
 * loading and saving. Change takes that transform's FTP task entry, or FtpTaskEntry.Empty when it
 * has none. It applies the with-expression and stores the result through Reducers.WithEntry, which
 * copies the entry dictionary. Requests raise IsLoading or IsSaving and clear the message.
 * Outcomes lower the flag and keep the returned task or the error text.
 */
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

namespace Pelrobex.IManWebUI.Blazor.Store.FtpTaskUseCase;

/// <summary>The FTP task editor's entry in the transform's editor state: loaded, saving, saved or failed.</summary>
public static class FtpTaskReducers
{
    private static JobDefinitionEditorState Change(JobDefinitionEditorState state, string hash, System.Func<FtpTaskEntry, FtpTaskEntry> change) =>
        Reducers.WithEntry(state, hash, e => e with { FtpTask = change(e.FtpTask ?? FtpTaskEntry.Empty) });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoad(JobDefinitionEditorState state, LoadFtpTaskAction action) =>
        Change(state, action.TransformHash, f => f with { IsLoading = true, ErrorMessage = null });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoaded(JobDefinitionEditorState state, LoadFtpTaskSuccessAction action) =>
        Change(state, action.TransformHash, f => f with { IsLoading = false, FtpTask = action.FtpTask });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoadFailed(JobDefinitionEditorState state, LoadFtpTaskFailureAction action) =>
        Change(state, action.TransformHash, f => f with { IsLoading = false, ErrorMessage = action.ErrorMessage });

    [ReducerMethod]
    public static JobDefinitionEditorState OnSave(JobDefinitionEditorState state, UpdateFtpTaskAction action) =>
        Change(state, action.TransformHash, f => f with { IsSaving = true, ErrorMessage = null });

    [ReducerMethod]
    public static JobDefinitionEditorState OnSaved(JobDefinitionEditorState state, FtpTaskUpdatedAction action) =>
        Change(state, action.TransformHash, f => f with { IsSaving = false, FtpTask = action.FtpTask });

    /// <summary>
    /// A failed save keeps the entry's previous FtpTask, so the page still holds the last loaded or
    /// saved values alongside the message.
    /// </summary>
    [ReducerMethod]
    public static JobDefinitionEditorState OnSaveFailed(JobDefinitionEditorState state, FtpTaskSaveFailureAction action) =>
        Change(state, action.TransformHash, f => f with { IsSaving = false, ErrorMessage = action.ErrorMessage });
}
