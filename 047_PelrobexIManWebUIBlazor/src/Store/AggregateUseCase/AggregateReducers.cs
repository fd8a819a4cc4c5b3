/*
 * Each reducer rewrites only the Aggregate entry of the transform named by the action's hash,
 * through Reducers.WithEntry. A load sets IsLoading and clears the error. Create, update, delete
 * and set-delete-details all just set IsSaving. IsSaving stays set until AggregateUpdatedAction or
 * AggregateSaveFailureAction clears it.
 */
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

namespace Pelrobex.IManWebUI.Blazor.Store.AggregateUseCase
{
    /// <summary>The aggregate editor's entry in the transform's editor state: loaded, saving a change, updated or failed.</summary>
    public static class AggregateReducers
    {
        /// <summary>
        /// Starts from AggregateEntry.Empty when the transform has no aggregate yet, so a save or
        /// failure can arrive before any load; the `with` copies leave the previous state
        /// untouched.
        /// </summary>
        private static JobDefinitionEditorState Change(JobDefinitionEditorState state, string hash, System.Func<AggregateEntry, AggregateEntry> change) =>
            Reducers.WithEntry(state, hash, e => e with { Aggregate = change(e.Aggregate ?? AggregateEntry.Empty) });

        /// <summary>
        /// The old error is cleared so that a stale failure is not shown while a new save runs.
        /// </summary>
        private static JobDefinitionEditorState Saving(JobDefinitionEditorState state, string hash) =>
            Change(state, hash, a => a with { IsSaving = true, ErrorMessage = null });

        [ReducerMethod]
        public static JobDefinitionEditorState OnLoad(JobDefinitionEditorState state, LoadAggregateAction action) =>
            Change(state, action.TransformHash, a => a with { IsLoading = true, ErrorMessage = null });

        [ReducerMethod]
        public static JobDefinitionEditorState OnLoaded(JobDefinitionEditorState state, LoadAggregateSuccessAction action) =>
            Change(state, action.TransformHash, a => a with { IsLoading = false, Aggregate = action.Aggregate });

        [ReducerMethod]
        public static JobDefinitionEditorState OnLoadFailed(JobDefinitionEditorState state, LoadAggregateFailureAction action) =>
            Change(state, action.TransformHash, a => a with { IsLoading = false, ErrorMessage = action.ErrorMessage });

        [ReducerMethod]
        public static JobDefinitionEditorState OnCreate(JobDefinitionEditorState state, CreateCalcRecordAction action) => Saving(state, action.TransformHash);

        [ReducerMethod]
        public static JobDefinitionEditorState OnUpdate(JobDefinitionEditorState state, UpdateCalcRecordAction action) => Saving(state, action.TransformHash);

        [ReducerMethod]
        public static JobDefinitionEditorState OnDelete(JobDefinitionEditorState state, DeleteCalcRecordAction action) => Saving(state, action.TransformHash);

        [ReducerMethod]
        public static JobDefinitionEditorState OnSetDeleteDetails(JobDefinitionEditorState state, SetDeleteDetailsAction action) => Saving(state, action.TransformHash);

        /// <summary>
        /// Takes the returned aggregate and selects action.CalcRecordId, so the record just changed
        /// becomes the selected one.
        /// </summary>
        [ReducerMethod]
        public static JobDefinitionEditorState OnUpdated(JobDefinitionEditorState state, AggregateUpdatedAction action) =>
            Change(state, action.TransformHash, a => a with { IsSaving = false, Aggregate = action.Aggregate, SelectedCalcRecordId = action.CalcRecordId });

        /// <summary>
        /// The last loaded Aggregate is kept, so the editor still shows it alongside the error.
        /// </summary>
        [ReducerMethod]
        public static JobDefinitionEditorState OnSaveFailed(JobDefinitionEditorState state, AggregateSaveFailureAction action) =>
            Change(state, action.TransformHash, a => a with { IsSaving = false, ErrorMessage = action.ErrorMessage });
    }
}
