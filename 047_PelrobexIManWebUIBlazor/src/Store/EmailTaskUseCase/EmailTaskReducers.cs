/*
 * Reducers that track the e-mail task editor's load and save for one transform, picked by the
 * action's transform hash. Every reducer goes through Change. Change hands the transform's e-mail
 * task entry to a with-expression, or the empty entry when there is none yet. It writes the result
 * back through Reducers.WithEntry, so the state and its entry dictionary are replaced rather than
 * mutated. A request action sets its busy flag and clears the old error. Its success or failure
 * action clears the flag and stores either the returned task or the message.
 */
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

namespace Pelrobex.IManWebUI.Blazor.Store.EmailTaskUseCase;

/// <summary>The e-mail task editor's entry in the transform's editor state: loaded, saving, saved or failed.</summary>
public static class EmailTaskReducers
{
    private static JobDefinitionEditorState Change(JobDefinitionEditorState state, string hash, System.Func<EmailTaskEntry, EmailTaskEntry> change) =>
        Reducers.WithEntry(state, hash, e => e with { EmailTask = change(e.EmailTask ?? EmailTaskEntry.Empty) });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoad(JobDefinitionEditorState state, LoadEmailTaskAction action) =>
        Change(state, action.TransformHash, t => t with { IsLoading = true, ErrorMessage = null });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoaded(JobDefinitionEditorState state, LoadEmailTaskSuccessAction action) =>
        Change(state, action.TransformHash, t => t with { IsLoading = false, EmailTask = action.EmailTask });

    /// <summary>
    /// A failed load keeps whatever task the entry already held, so a task loaded earlier stays
    /// beside the new error message.
    /// </summary>
    [ReducerMethod]
    public static JobDefinitionEditorState OnLoadFailed(JobDefinitionEditorState state, LoadEmailTaskFailureAction action) =>
        Change(state, action.TransformHash, t => t with { IsLoading = false, ErrorMessage = action.ErrorMessage });

    [ReducerMethod]
    public static JobDefinitionEditorState OnSave(JobDefinitionEditorState state, UpdateEmailTaskAction action) =>
        Change(state, action.TransformHash, t => t with { IsSaving = true, ErrorMessage = null });

    [ReducerMethod]
    public static JobDefinitionEditorState OnSaved(JobDefinitionEditorState state, EmailTaskUpdatedAction action) =>
        Change(state, action.TransformHash, t => t with { IsSaving = false, EmailTask = action.EmailTask });

    [ReducerMethod]
    public static JobDefinitionEditorState OnSaveFailed(JobDefinitionEditorState state, EmailTaskSaveFailureAction action) =>
        Change(state, action.TransformHash, t => t with { IsSaving = false, ErrorMessage = action.ErrorMessage });
}
