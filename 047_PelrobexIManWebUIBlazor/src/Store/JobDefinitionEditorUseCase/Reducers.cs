/*
 * Opening a definition by load, add or delete goes through Opened, which also drops every
 * transform's editor entry. Job-level field edits go through Change, which copies the model before
 * applying a setter. Report group edits build new lists, so nothing the previous state holds is
 * modified. WithEntry is the shared path by which the feature reducers reach one transform's
 * editor entry.
 */
using Fluxor;
using Pelrobex.JobDefinition.Model;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

/// <summary>
/// Reducers of the job definition editor state: the loaded definition, the page's loading, diagram and
/// saving flags, and the job-level settings the Options and Audit tabs change before the effects save them.
/// </summary>
public static class Reducers
{
    /// <summary>
    /// The loading flag is cleared again by Opened (load, add or delete completion), by the two
    /// failure actions and by an exception.
    /// </summary>
    [ReducerMethod(typeof(IntegrationLoadingAction))]
    public static JobDefinitionEditorState OnLoading(JobDefinitionEditorState state) =>
        state with { IsLoadingIntegration = true };

    [ReducerMethod]
    public static JobDefinitionEditorState OnLoaded(JobDefinitionEditorState state, LoadIntegrationCompleteAction action) =>
        Opened(state, action.JobDefinitionModel);

    [ReducerMethod]
    public static JobDefinitionEditorState OnAdded(JobDefinitionEditorState state, AddIntegrationCompleteAction action) =>
        Opened(state, action.JobDefinitionModel);

    /// <summary>
    /// A failed load or add clears only the loading flag, and the model and entries already open
    /// are kept.
    /// </summary>
    [ReducerMethod]
    public static JobDefinitionEditorState OnLoadFailed(JobDefinitionEditorState state, LoadFailedWithAutosavedIntegrationAction action) =>
        state with { IsLoadingIntegration = false };

    [ReducerMethod]
    public static JobDefinitionEditorState OnAddFailed(JobDefinitionEditorState state, AddFailedWithAutosavedIntegrationAction action) =>
        state with { IsLoadingIntegration = false };

    /// <summary>
    /// An exception clears both flags, so neither the loading nor the saving indicator is left set
    /// after a failed call.
    /// </summary>
    [ReducerMethod]
    public static JobDefinitionEditorState OnException(JobDefinitionEditorState state, ExceptionOccuredAction action) =>
        state with { IsLoadingIntegration = false, IsSaving = false };

    /// <summary>The deleted definition leaves an empty one that keeps the palette.</summary>
    [ReducerMethod]
    public static JobDefinitionEditorState OnDeleted(JobDefinitionEditorState state, DeleteIntegrationCompleteAction action) =>
        Opened(state, new JobDefinitionModel
        {
            DiagramModel = new DiagramModel { PaletteModel = state.JobDefinitionModel?.DiagramModel?.PaletteModel }
        });

    /// <summary>
    /// Opened does not touch HasLoadedDiagram, so once set here it stays true across later loads.
    /// </summary>
    [ReducerMethod(typeof(LoadDiagramCompleteAction))]
    public static JobDefinitionEditorState OnDiagramLoaded(JobDefinitionEditorState state) =>
        state with { HasLoadedDiagram = true };

    /// <summary>
    /// The Save effect dispatches SaveIntegrationCompleteAction after its save call returns, and
    /// OnSaved clears the flag again.
    /// </summary>
    [ReducerMethod(typeof(SaveIntegrationDefinitionAction))]
    public static JobDefinitionEditorState OnSaving(JobDefinitionEditorState state) => state with { IsSaving = true };

    [ReducerMethod(typeof(SaveIntegrationCompleteAction))]
    public static JobDefinitionEditorState OnSaved(JobDefinitionEditorState state) => state with { IsSaving = false };

    [ReducerMethod]
    public static JobDefinitionEditorState OnEvict(JobDefinitionEditorState state, EvictTransformEditorStateAction action)
    {
        // With no dictionary or no entry for the hash, the same state instance is returned, so a
        // repeated evict changes nothing.
        if (state.Entries == null || !state.Entries.ContainsKey(action.TransformHash))
            return state;
        // The dictionary is copied before removal because the previous state still refers to the
        // old one.
        var entries = new Dictionary<string, TransformEditorEntry>(state.Entries);
        entries.Remove(action.TransformHash);
        return state with { Entries = entries };
    }

    /// <summary>
    /// These field reducers all go through Change, so with no model loaded the action is ignored.
    /// </summary>
    [ReducerMethod]
    public static JobDefinitionEditorState OnDescription(JobDefinitionEditorState state, UpdateJobDescriptionAction action) =>
        Change(state, m => m.Description = action.Description);

    [ReducerMethod]
    public static JobDefinitionEditorState OnComment(JobDefinitionEditorState state, UpdateJobCommentAction action) =>
        Change(state, m => m.Comment = action.Comment);

    [ReducerMethod]
    public static JobDefinitionEditorState OnContinueNoData(JobDefinitionEditorState state, UpdateContinueNoDataAction action) =>
        Change(state, m => m.ContinueNoData = action.ContinueNoData);

    [ReducerMethod]
    public static JobDefinitionEditorState OnWriteDebugData(JobDefinitionEditorState state, UpdateWriteDebugDataChange action) =>
        Change(state, m => m.WriteDebugData = action.WriteDebugData);

    [ReducerMethod]
    public static JobDefinitionEditorState OnTransformFailure(JobDefinitionEditorState state, UpdateTransformFailureChange action) =>
        Change(state, m => m.TransformFailure = action.TransformFailure);

    [ReducerMethod]
    public static JobDefinitionEditorState OnTransformErrorAction(JobDefinitionEditorState state, UpdateTransformErrorActionChange action) =>
        Change(state, m => m.DefaultTransformErrorAction = action.TransformErrorAction);

    [ReducerMethod]
    public static JobDefinitionEditorState OnAuditReport(JobDefinitionEditorState state, UpdateProduceAuditReportChange action) =>
        Change(state, m => m.SendAuditReport = action.ProduceAuditReport);

    [ReducerMethod]
    public static JobDefinitionEditorState OnAlertGroup(JobDefinitionEditorState state, UpdateAlertGroupAction action) =>
        Change(state, m => m.AlertGroup = action.AlertGroupId);

    [ReducerMethod]
    public static JobDefinitionEditorState OnSecurities(JobDefinitionEditorState state, UpdateIntegrationSecuritiesCompleteAction action) =>
        Change(state, m => m.IntegrationSecurities = action.IntegrationSecurities);

    [ReducerMethod]
    public static JobDefinitionEditorState OnReportGroupSelected(JobDefinitionEditorState state, UpdateReportGroupValueActionComplete action) =>
        state with { SelectedReportGroup = action.ReportGroupId };

    /// <summary>
    /// Only groups whose ReportGroupId matches are copied and changed. If two groups share the id,
    /// both get the new value.
    /// </summary>
    [ReducerMethod]
    public static JobDefinitionEditorState OnEmailSubject(JobDefinitionEditorState state, UpdateEmailSubjectAction action) =>
        ChangeGroup(state, action.ReportGroupId, g => g.EmailSubject = action.EmailSubject);

    [ReducerMethod]
    public static JobDefinitionEditorState OnEmailGroup(JobDefinitionEditorState state, UpdateEmailGroupAction action) =>
        ChangeGroup(state, action.ReportGroupId, g => g.EmailGroup = action.EmailGroup);

    /// <summary>
    /// A new list is built with the spread instead of adding to m.ReportGroups, because Change's
    /// copy still shares that list with the previous state. The with-expression runs after Change,
    /// so the new id is selected even when no model is loaded. Example: groups [A, B] plus C gives
    /// [A, B, C] with C selected.
    /// </summary>
    [ReducerMethod]
    public static JobDefinitionEditorState OnAddReportGroup(JobDefinitionEditorState state, AddReportGroupAction action) =>
        Change(state, m => m.ReportGroups = [.. m.ReportGroups ?? [], new ReportGroupModel
        {
            HashCode = action.NewReportGroupUuid, ReportGroupId = action.ReportGroupId,
            EmailGroup = action.EmailGroup, EmailSubject = action.EmailSubject
        }]) with { SelectedReportGroup = action.ReportGroupId };

    /// <summary>
    /// Every group with that id is removed, and the selection is cleared whichever group was
    /// selected.
    /// </summary>
    [ReducerMethod]
    public static JobDefinitionEditorState OnDeleteReportGroup(JobDefinitionEditorState state, DeleteReportGroupAction action) =>
        Change(state, m => m.ReportGroups = m.ReportGroups?.Where(g => g.ReportGroupId != action.ReportGroupId).ToList())
            with { SelectedReportGroup = null };

    /// <summary>The state with one transform's editor entry replaced (an empty entry when it has none yet).</summary>
    public static JobDefinitionEditorState WithEntry(JobDefinitionEditorState state, string transformHash,
                                                     System.Func<TransformEditorEntry, TransformEditorEntry> change)
    {
        // A null hash cannot be a dictionary key, so the state is returned unchanged.
        if (transformHash == null)
            return state;
        var entries = state.Entries == null
            ? new Dictionary<string, TransformEditorEntry>()
            : new Dictionary<string, TransformEditorEntry>(state.Entries);
        // A transform with no entry yet starts from TransformEditorEntry.Empty before the change
        // delegate runs.
        entries[transformHash] = change(entries.GetValueOrDefault(transformHash) ?? TransformEditorEntry.Empty);
        return state with { Entries = entries };
    }

    /// <summary>
    /// Replaces the model and clears both busy flags. It selects the first report group's id, or
    /// null when the model or its groups are null or empty. It also starts an empty entry
    /// dictionary, so editor entries of the previously open definition are dropped.
    /// </summary>
    private static JobDefinitionEditorState Opened(JobDefinitionEditorState state, JobDefinitionModel model) =>
        state with
        {
            JobDefinitionModel = model, IsLoadingIntegration = false, IsSaving = false,
            SelectedReportGroup = model?.ReportGroups?.FirstOrDefault()?.ReportGroupId,
            Entries = new Dictionary<string, TransformEditorEntry>()
        };

    /// <summary>A copy of the loaded model with one change, so the state is replaced, never mutated.</summary>
    private static JobDefinitionEditorState Change(JobDefinitionEditorState state, System.Action<JobDefinitionModel> change)
    {
        if (state.JobDefinitionModel == null)
            return state;
        var m = state.JobDefinitionModel;
        // The copy is shallow: ReportGroups, IntegrationSecurities and DiagramModel are the same
        // objects as before, so setters must replace them rather than change them in place. A
        // property added to JobDefinitionModel must also be listed here, or every change reducer
        // leaves it at a new model's value.
        var copy = new JobDefinitionModel
        {
            IntegrationId = m.IntegrationId, Description = m.Description, Comment = m.Comment,
            MaxInstances = m.MaxInstances, ReportGroups = m.ReportGroups, AlertGroup = m.AlertGroup,
            ContinueNoData = m.ContinueNoData, SendAuditReport = m.SendAuditReport,
            DefaultTransformErrorAction = m.DefaultTransformErrorAction, TransformFailure = m.TransformFailure,
            WriteDebugData = m.WriteDebugData, IntegrationSecurities = m.IntegrationSecurities, DiagramModel = m.DiagramModel
        };
        change(copy);
        return state with { JobDefinitionModel = copy };
    }

    /// <summary>
    /// Example: for groups [G1, G2], changing G2's subject yields a new list holding the same G1
    /// object and a fresh copy of G2 with the new subject. A null group list stays null.
    /// </summary>
    private static JobDefinitionEditorState ChangeGroup(JobDefinitionEditorState state, string reportGroupId, System.Action<ReportGroupModel> change) =>
        Change(state, m => m.ReportGroups = m.ReportGroups?.Select(g =>
        {
            if (g.ReportGroupId != reportGroupId) return g;
            var copy = new ReportGroupModel { HashCode = g.HashCode, ReportGroupId = g.ReportGroupId, EmailGroup = g.EmailGroup, EmailSubject = g.EmailSubject };
            change(copy);
            return copy;
        }).ToList());
}
