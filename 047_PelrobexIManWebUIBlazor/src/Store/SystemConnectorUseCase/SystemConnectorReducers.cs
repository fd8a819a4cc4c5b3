/*
 * Tracks one transform's system connector setup in the editor state: loading it, saving a change
 * and refreshing its metadata. Every reducer goes through Change, which uses
 * SystemConnectorEntry.Empty when the entry has no connector yet and writes the result back
 * through Reducers.WithEntry under the transform hash. The four change actions (system, import,
 * view, operation) only mark the entry as saving; the new setup arrives later with
 * SystemConnectorSetupSavedAction, or an error with the failure action. A metadata refresh also
 * raises IsMetaDataPending, which both the saved and the failed reducers lower.
 */
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

namespace Pelrobex.IManWebUI.Blazor.Store.SystemConnectorUseCase
{
	/// <summary>The system connector's entry in the transform's editor state: loaded, saving a change (metadata pending on a refresh), saved or failed.</summary>
	public static class SystemConnectorReducers
	{
		private static JobDefinitionEditorState Change(JobDefinitionEditorState state, string hash, System.Func<SystemConnectorEntry, SystemConnectorEntry> change) =>
			Reducers.WithEntry(state, hash, e => e with { SystemConnector = change(e.SystemConnector ?? SystemConnectorEntry.Empty) });

		/// <summary>
		/// Shared by the four change actions: none of them alters Setup here; they only raise
		/// IsSaving and clear an earlier error.
		/// </summary>
		private static JobDefinitionEditorState Saving(JobDefinitionEditorState state, string hash) =>
			Change(state, hash, s => s with { IsSaving = true, ErrorMessage = null });

		[ReducerMethod]
		public static JobDefinitionEditorState OnLoad(JobDefinitionEditorState state, LoadSystemConnectorSetupAction action) =>
			Change(state, action.TransformHash, s => s with { IsLoading = true, ErrorMessage = null });

		[ReducerMethod]
		public static JobDefinitionEditorState OnLoaded(JobDefinitionEditorState state, LoadSystemConnectorSetupSuccessAction action) =>
			Change(state, action.TransformHash, s => s with { IsLoading = false, Setup = action.Setup });

		[ReducerMethod]
		public static JobDefinitionEditorState OnLoadFailed(JobDefinitionEditorState state, LoadSystemConnectorSetupFailureAction action) =>
			Change(state, action.TransformHash, s => s with { IsLoading = false, ErrorMessage = action.ErrorMessage });

		[ReducerMethod]
		public static JobDefinitionEditorState OnSetSystem(JobDefinitionEditorState state, SetSystemConnectorSystemAction action) => Saving(state, action.TransformHash);

		[ReducerMethod]
		public static JobDefinitionEditorState OnSetImport(JobDefinitionEditorState state, SetSystemConnectorImportAction action) => Saving(state, action.TransformHash);

		[ReducerMethod]
		public static JobDefinitionEditorState OnSetView(JobDefinitionEditorState state, SetSystemConnectorViewAction action) => Saving(state, action.TransformHash);

		[ReducerMethod]
		public static JobDefinitionEditorState OnUpdateOperation(JobDefinitionEditorState state, UpdateSystemConnectorOperationAction action) => Saving(state, action.TransformHash);

		/// <summary>
		/// Unlike the plain change actions this also sets IsMetaDataPending; OnSaved and
		/// OnSaveFailed both clear it, so it ends however the save completes.
		/// </summary>
		[ReducerMethod]
		public static JobDefinitionEditorState OnRefreshMetaData(JobDefinitionEditorState state, RefreshSystemConnectorMetaDataAction action) =>
			Change(state, action.TransformHash, s => s with { IsSaving = true, IsMetaDataPending = true, ErrorMessage = null });

		/// <summary>
		/// IsMetaDataPending is cleared whether or not a refresh was started, so any save
		/// completion ends a pending refresh.
		/// </summary>
		[ReducerMethod]
		public static JobDefinitionEditorState OnSaved(JobDefinitionEditorState state, SystemConnectorSetupSavedAction action) =>
			Change(state, action.TransformHash, s => s with { IsSaving = false, IsMetaDataPending = false, Setup = action.Setup });

		[ReducerMethod]
		public static JobDefinitionEditorState OnSaveFailed(JobDefinitionEditorState state, SystemConnectorSaveFailureAction action) =>
			Change(state, action.TransformHash, s => s with { IsSaving = false, IsMetaDataPending = false, ErrorMessage = action.ErrorMessage });

		/// <summary>
		/// When no setup has been loaded yet the entry comes back unchanged, so a systems list that
		/// arrives before the load is dropped.
		/// </summary>
		[ReducerMethod]
		public static JobDefinitionEditorState OnSystemsRefreshed(JobDefinitionEditorState state, SystemConnectorSystemsRefreshedAction action) =>
			Change(state, action.TransformHash, s => s.Setup == null ? s : s with { Setup = WithSystems(s.Setup, action.Systems) });

		/// <summary>
		/// Sets Systems on the setup instance it is given and returns that same instance, so the
		/// entry's Setup keeps its object reference with only Systems replaced.
		/// </summary>
		private static Pelrobex.JobDefinition.Model.SystemConnectorSetupDto WithSystems(Pelrobex.JobDefinition.Model.SystemConnectorSetupDto setup,
			System.Collections.Generic.List<Pelrobex.JobDefinition.Model.SystemConnectorOptionDto> systems)
		{
			setup.Systems = systems;
			return setup;
		}
	}
}
