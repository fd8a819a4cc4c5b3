/*
 * Each reducer rewrites only the CustomReader entry of the transform named by the action's hash,
 * through Reducers.WithEntry. A load sets IsLoading; the five change actions set IsBusy and clear
 * the error. A received setup or a failure clears both flags, storing the setup or the message. A
 * systems refresh replaces only the setup's systems list.
 */
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

namespace Pelrobex.IManWebUI.Blazor.Store.CustomReaderUseCase;

/// <summary>The custom reader's entry in the transform's editor state: loading, busy with a change, received or failed.</summary>
public static class CustomReaderReducers
{
    /// <summary>
    /// A missing entry starts as CustomReaderEntry.Empty, so any action can be the first one seen
    /// for a transform.
    /// </summary>
    private static JobDefinitionEditorState Change(JobDefinitionEditorState state, string hash, System.Func<CustomReaderEntry, CustomReaderEntry> change) =>
        Reducers.WithEntry(state, hash, e => e with { CustomReader = change(e.CustomReader ?? CustomReaderEntry.Empty) });

    private static JobDefinitionEditorState Busy(JobDefinitionEditorState state, string hash) =>
        Change(state, hash, c => c with { IsBusy = true, ErrorMessage = null });

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoad(JobDefinitionEditorState state, LoadCustomReaderSetupAction action) =>
        Change(state, action.TransformHash, c => c with { IsLoading = true, ErrorMessage = null });

    [ReducerMethod]
    public static JobDefinitionEditorState OnSetSystems(JobDefinitionEditorState state, SetCustomReaderSystemsAction action) => Busy(state, action.TransformHash);

    [ReducerMethod]
    public static JobDefinitionEditorState OnSetImport(JobDefinitionEditorState state, SetCustomReaderImportAction action) => Busy(state, action.TransformHash);

    [ReducerMethod]
    public static JobDefinitionEditorState OnRefresh(JobDefinitionEditorState state, RefreshCustomReaderMetadataAction action) => Busy(state, action.TransformHash);

    [ReducerMethod]
    public static JobDefinitionEditorState OnUpdateOptions(JobDefinitionEditorState state, UpdateCustomReaderOptionsAction action) => Busy(state, action.TransformHash);

    [ReducerMethod]
    public static JobDefinitionEditorState OnToggle(JobDefinitionEditorState state, ToggleCustomReaderRecordAction action) => Busy(state, action.TransformHash);

    [ReducerMethod]
    public static JobDefinitionEditorState OnReceived(JobDefinitionEditorState state, CustomReaderSetupReceivedAction action) =>
        Change(state, action.TransformHash, c => c with { IsLoading = false, IsBusy = false, Setup = action.Setup });

    /// <summary>
    /// The previous Setup is kept, so the editor still has data to show next to the error.
    /// </summary>
    [ReducerMethod]
    public static JobDefinitionEditorState OnFailed(JobDefinitionEditorState state, CustomReaderFailureAction action) =>
        Change(state, action.TransformHash, c => c with { IsLoading = false, IsBusy = false, ErrorMessage = action.ErrorMessage });

    /// <summary>
    /// Before any setup has been received, the refreshed systems are dropped and the entry stays as
    /// it was.
    /// </summary>
    [ReducerMethod]
    public static JobDefinitionEditorState OnSystemsRefreshed(JobDefinitionEditorState state, CustomReaderSystemsRefreshedAction action) =>
        Change(state, action.TransformHash, c => c.Setup == null ? c : c with { Setup = WithSystems(c.Setup, action.Systems) });

    /// <summary>
    /// Assigns the list to the setup object it is given and returns that same object, which the new
    /// entry then holds.
    /// </summary>
    private static Pelrobex.JobDefinition.Model.CustomReader.CustomReaderSetupDto WithSystems(
        Pelrobex.JobDefinition.Model.CustomReader.CustomReaderSetupDto setup, System.Collections.Generic.List<Pelrobex.JobDefinition.Model.CustomReader.CustomReaderSystemDto> systems)
    {
        setup.Systems = systems;
        return setup;
    }
}
