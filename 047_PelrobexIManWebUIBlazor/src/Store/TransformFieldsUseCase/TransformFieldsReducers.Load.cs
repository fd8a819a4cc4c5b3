/*
 * Reducers for the fields of one transform step, held in the editor state entry under its hash.
 * Load, success and failure update that entry through Change, which starts from
 * TransformFieldsEntry.Empty when the entry has no fields yet. An upstream model change is handed
 * to Invalidate together with the changed hash and its child hashes.
 */
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformFieldsUseCase
{
	/// <summary>
	/// The rest of TransformFieldsReducers (was missing): a step's fields loading, loaded or failed, and dropped when the
	/// step or one upstream of it changes.
	/// </summary>
	public static partial class TransformFieldsReducers
	{
		private static JobDefinitionEditorState Change(JobDefinitionEditorState state, string hash, System.Func<TransformFieldsEntry, TransformFieldsEntry> change) =>
			Reducers.WithEntry(state, hash, e => e with { TransformFields = change(e.TransformFields ?? TransformFieldsEntry.Empty) });

		/// <summary>
		/// Nulls TransformFields only when the hash already has an entry; for an unknown hash the
		/// state is returned as it is, so clearing never creates an entry. The == true test also
		/// covers a null Entries map.
		/// </summary>
		private static JobDefinitionEditorState ClearTransformFields(JobDefinitionEditorState state, string hash) =>
			state.Entries?.ContainsKey(hash) == true ? Reducers.WithEntry(state, hash, e => e with { TransformFields = null }) : state;

		[ReducerMethod]
		public static JobDefinitionEditorState OnLoad(JobDefinitionEditorState state, LoadTransformFieldsAction action) =>
			Change(state, action.TransformHash, f => f with { IsLoading = true, ErrorMessage = null });

		[ReducerMethod]
		public static JobDefinitionEditorState OnLoaded(JobDefinitionEditorState state, LoadTransformFieldsSuccessAction action) =>
			Change(state, action.TransformHash, f => f with { IsLoading = false, TransformFields = action.TransformFields });

		[ReducerMethod]
		public static JobDefinitionEditorState OnLoadFailed(JobDefinitionEditorState state, LoadTransformFieldsFailureAction action) =>
			Change(state, action.TransformHash, f => f with { IsLoading = false, ErrorMessage = action.ErrorMessage });

		/// <summary>
		/// Forwards the changed transform hash and all its child hashes to Invalidate within a
		/// single reduction.
		/// </summary>
		[ReducerMethod]
		public static JobDefinitionEditorState OnUpstreamChanged(JobDefinitionEditorState state, UpstreamModelChangedAction action) =>
			Invalidate(state, action.ChangedTransformHash, action.ChildTransformHashes);
	}
}
