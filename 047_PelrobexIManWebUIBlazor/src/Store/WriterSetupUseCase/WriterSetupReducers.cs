/*
 * Keeps the writer setup part of a transform's editor entry in step with the load and save
 * actions, keyed by transform hash. Every reducer goes through Change, which begins from
 * WriterSetupEntry.Empty when the entry has no writer setup. Only loading has a progress flag;
 * saves have none, so an update just replaces Setup and a failed save only records its message.
 */
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

namespace Pelrobex.IManWebUI.Blazor.Store.WriterSetupUseCase
{
    /// <summary>The writer setup's entry in the transform's editor state: loaded, saved or failed (was missing).</summary>
    public static class WriterSetupReducers
    {
        private static JobDefinitionEditorState Change(JobDefinitionEditorState state, string hash, System.Func<WriterSetupEntry, WriterSetupEntry> change) =>
            Reducers.WithEntry(state, hash, e => e with { WriterSetup = change(e.WriterSetup ?? WriterSetupEntry.Empty) });

        [ReducerMethod]
        public static JobDefinitionEditorState OnLoad(JobDefinitionEditorState state, LoadWriterSetupAction action) =>
            Change(state, action.TransformHash, w => w with { IsLoading = true, ErrorMessage = null });

        /// <summary>
        /// Also clears ErrorMessage, so an earlier save error is gone once a fresh setup has
        /// loaded.
        /// </summary>
        [ReducerMethod]
        public static JobDefinitionEditorState OnLoadSuccess(JobDefinitionEditorState state, LoadWriterSetupSuccessAction action) =>
            Change(state, action.TransformHash, w => w with { Setup = action.Setup, IsLoading = false, ErrorMessage = null });

        [ReducerMethod]
        public static JobDefinitionEditorState OnLoadFailure(JobDefinitionEditorState state, LoadWriterSetupFailureAction action) =>
            Change(state, action.TransformHash, w => w with { IsLoading = false, ErrorMessage = action.ErrorMessage });

        /// <summary>A save hands back the saved setup.</summary>
        [ReducerMethod]
        public static JobDefinitionEditorState OnUpdated(JobDefinitionEditorState state, WriterSetupUpdatedAction action) =>
            Change(state, action.TransformHash, w => w with { Setup = action.Setup, ErrorMessage = null });

        /// <summary>
        /// Setup is left as it was, so the editor keeps the last loaded or saved setup beside the
        /// error.
        /// </summary>
        [ReducerMethod]
        public static JobDefinitionEditorState OnSaveFailure(JobDefinitionEditorState state, WriterSetupSaveFailureAction action) =>
            Change(state, action.TransformHash, w => w with { ErrorMessage = action.ErrorMessage });
    }
}
