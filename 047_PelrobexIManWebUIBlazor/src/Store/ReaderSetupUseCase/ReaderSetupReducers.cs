/*
 * Fluxor reducers that keep the reader setup slice of each transform's editor state, keyed by
 * transform hash. Loading follows a flag pattern: set IsLoading, then clear it on success or
 * failure. Unlike the file and process task slices, there is no saving flag. An update only
 * replaces the setup and clears the error, and a save failure only records the message.
 */
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.TransformDetails;

namespace Pelrobex.IManWebUI.Blazor.Store.ReaderSetupUseCase;

/// <summary>
/// Fluxor reducers for the reader setup state.
/// </summary>
/// <summary>The reader setup's entry in the transform's editor state: loaded, saved or failed.</summary>
public static class ReaderSetupReducers
{
    /// <summary>
    /// Edits ReaderSetup on the entry under hash through Reducers.WithEntry, starting from
    /// ReaderSetupEntry.Empty if none exists yet.
    /// </summary>
    private static JobDefinitionEditorState Change(JobDefinitionEditorState state, string hash, System.Func<ReaderSetupEntry, ReaderSetupEntry> change) =>
        Reducers.WithEntry(state, hash, e => e with { ReaderSetup = change(e.ReaderSetup ?? ReaderSetupEntry.Empty) });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoad(JobDefinitionEditorState state, LoadReaderSetupAction action) =>
        Change(state, action.TransformHash, r => r with { IsLoading = true, ErrorMessage = null });

    /// <summary>
    /// Success clears the error again, so a load after a failure leaves no stale message.
    /// </summary>
    [ReducerMethod]
    public static JobDefinitionEditorState OnLoadSuccess(JobDefinitionEditorState state, LoadReaderSetupSuccessAction action) =>
        Change(state, action.TransformHash, r => r with { Setup = action.Setup, IsLoading = false, ErrorMessage = null });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoadFailure(JobDefinitionEditorState state, LoadReaderSetupFailureAction action) =>
        Change(state, action.TransformHash, r => r with { IsLoading = false, ErrorMessage = action.ErrorMessage });

    /// <summary>An update hands back the saved setup.</summary>
    [ReducerMethod]
    public static JobDefinitionEditorState OnUpdated(JobDefinitionEditorState state, ReaderSetupUpdatedAction action) =>
        Change(state, action.TransformHash, r => r with { Setup = action.Setup, ErrorMessage = null });

    /// <summary>
    /// The setup is left as it was, so the form keeps the last saved or loaded values alongside the
    /// error.
    /// </summary>
    [ReducerMethod]
    public static JobDefinitionEditorState OnSaveFailure(JobDefinitionEditorState state, ReaderSetupSaveFailureAction action) =>
        Change(state, action.TransformHash, r => r with { ErrorMessage = action.ErrorMessage });
}
