/*
 * Reducers that track the hierarchy editor for one transform, keyed by the action's transform
 * hash. Unlike the other editors, the hierarchy has one IsBusy flag for every request: load, add,
 * delete, reparent, rename and update all set it through Busy. Only two outcomes end it: a loaded
 * setup or a failure. Each step writes through Change, which starts a missing hierarchy entry from
 * HierarchyEntry.Empty and stores it via Reducers.WithEntry.
 */
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

namespace Pelrobex.IManWebUI.Blazor.Store.HierarchyUseCase
{
    /// <summary>The hierarchy's entry in the transform's editor state: busy while an edit is sent, then the setup or the failure.</summary>
    public static class HierarchyReducers
    {
        private static JobDefinitionEditorState Change(JobDefinitionEditorState state, string hash, System.Func<HierarchyEntry, HierarchyEntry> change) =>
            Reducers.WithEntry(state, hash, e => e with { Hierarchy = change(e.Hierarchy ?? HierarchyEntry.Empty) });

        /// <summary>
        /// Busy also clears the last error, so a new request never shows the message of an earlier
        /// failure. Because there is one flag, whichever result arrives first sets it back to false
        /// even if another request is still pending.
        /// </summary>
        private static JobDefinitionEditorState Busy(JobDefinitionEditorState state, string hash) =>
            Change(state, hash, h => h with { IsBusy = true, ErrorMessage = null });

        [ReducerMethod]
        public static JobDefinitionEditorState OnLoad(JobDefinitionEditorState state, LoadHierarchySetupAction action) => Busy(state, action.TransformHash);

        [ReducerMethod]
        public static JobDefinitionEditorState OnAdd(JobDefinitionEditorState state, AddHierarchyRecordAction action) => Busy(state, action.TransformHash);

        [ReducerMethod]
        public static JobDefinitionEditorState OnDelete(JobDefinitionEditorState state, DeleteHierarchyRecordAction action) => Busy(state, action.TransformHash);

        [ReducerMethod]
        public static JobDefinitionEditorState OnReparent(JobDefinitionEditorState state, ReparentHierarchyRecordAction action) => Busy(state, action.TransformHash);

        [ReducerMethod]
        public static JobDefinitionEditorState OnRename(JobDefinitionEditorState state, RenameHierarchyRecordAction action) => Busy(state, action.TransformHash);

        [ReducerMethod]
        public static JobDefinitionEditorState OnUpdate(JobDefinitionEditorState state, UpdateHierarchySetupAction action) => Busy(state, action.TransformHash);

        /// <summary>
        /// The loaded action replaces Setup outright. The failure action keeps the old Setup and
        /// stores only the message, so the last good hierarchy stays visible.
        /// </summary>
        [ReducerMethod]
        public static JobDefinitionEditorState OnLoaded(JobDefinitionEditorState state, HierarchySetupLoadedAction action) =>
            Change(state, action.TransformHash, h => h with { IsBusy = false, Setup = action.Setup });

        [ReducerMethod]
        public static JobDefinitionEditorState OnFailed(JobDefinitionEditorState state, HierarchySetupFailureAction action) =>
            Change(state, action.TransformHash, h => h with { IsBusy = false, ErrorMessage = action.ErrorMessage });
    }
}
