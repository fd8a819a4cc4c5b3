/*
 * Reducers that track the flatten editor for one transform, keyed by the action's hash. The load
 * steps fill Setup. Two kinds of change request, the flatten-to target and the join type, each
 * raise IsSaving and clear the error. Their success actions only lower IsSaving, and their failure
 * actions lower it and record the message. Every step writes through Change, which starts a
 * missing flatten entry from FlattenEntry.Empty and replaces the state via Reducers.WithEntry.
 */
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

namespace Pelrobex.IManWebUI.Blazor.Store.FlattenUseCase;

/// <summary>The flatten editor's entry in the transform's editor state: loaded, saving a change, or failed.</summary>
public static class FlattenReducers
{
    private static JobDefinitionEditorState Change(JobDefinitionEditorState state, string hash, System.Func<FlattenEntry, FlattenEntry> change) =>
        Reducers.WithEntry(state, hash, e => e with { Flatten = change(e.Flatten ?? FlattenEntry.Empty) });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoad(JobDefinitionEditorState state, LoadFlattenSetupAction action) =>
        Change(state, action.TransformHash, f => f with { IsLoading = true, ErrorMessage = null });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoaded(JobDefinitionEditorState state, LoadFlattenSetupSuccessAction action) =>
        Change(state, action.TransformHash, f => f with { IsLoading = false, Setup = action.Setup });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoadFailed(JobDefinitionEditorState state, LoadFlattenSetupFailureAction action) =>
        Change(state, action.TransformHash, f => f with { IsLoading = false, ErrorMessage = action.ErrorMessage });

    /// <summary>
    /// Both change requests share the single IsSaving flag and ErrorMessage. If a flatten-to change
    /// and a join type change are in flight together, the first result to arrive clears IsSaving
    /// for both.
    /// </summary>
    [ReducerMethod]
    public static JobDefinitionEditorState OnChangeFlattenTo(JobDefinitionEditorState state, ChangeFlattenToAction action) =>
        Change(state, action.TransformHash, f => f with { IsSaving = true, ErrorMessage = null });

    /// <summary>
    /// Success only clears IsSaving, and Setup keeps the value from the last load. A changed
    /// flatten-to target or join type shows up in Setup only after the setup is loaded again.
    /// </summary>
    [ReducerMethod]
    public static JobDefinitionEditorState OnFlattenToChanged(JobDefinitionEditorState state, ChangeFlattenToSuccessAction action) =>
        Change(state, action.TransformHash, f => f with { IsSaving = false });

    [ReducerMethod]
    public static JobDefinitionEditorState OnFlattenToFailed(JobDefinitionEditorState state, ChangeFlattenToFailureAction action) =>
        Change(state, action.TransformHash, f => f with { IsSaving = false, ErrorMessage = action.ErrorMessage });

    [ReducerMethod]
    public static JobDefinitionEditorState OnChangeJoinType(JobDefinitionEditorState state, ChangeFlattenJoinTypeAction action) =>
        Change(state, action.TransformHash, f => f with { IsSaving = true, ErrorMessage = null });

    [ReducerMethod]
    public static JobDefinitionEditorState OnJoinTypeChanged(JobDefinitionEditorState state, ChangeFlattenJoinTypeSuccessAction action) =>
        Change(state, action.TransformHash, f => f with { IsSaving = false });

    [ReducerMethod]
    public static JobDefinitionEditorState OnJoinTypeFailed(JobDefinitionEditorState state, ChangeFlattenJoinTypeFailureAction action) =>
        Change(state, action.TransformHash, f => f with { IsSaving = false, ErrorMessage = action.ErrorMessage });
}
