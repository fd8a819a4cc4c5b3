using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.IManWebUI.Blazor.Store.HierarchyUseCase;
using Pelrobex.IManWebUI.Blazor.Store.ReaderSetupUseCase;
using Pelrobex.JobDefinition.Model.ReaderSetup;
using Syncfusion.Blazor.Navigations;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// The rest of ReaderEditorBase (was missing): the setup taken from its store,
/// the editing status and an option's save.
/// </summary>
public abstract partial class ReaderEditorBase
{
    /// <summary>The editor's texts.</summary>
    private static readonly Dictionary<string, string> Loc = new()
    {
        ["schema_busy"] = "Working on the schema…",
    };

    protected enum EditingStatus
    {
        Loading,
        Editing
    }

    protected EditingStatus Status => ReaderSetupSlot.IsLoading || FieldMapSlot == null || FieldMapSlot.IsLoading
        ? EditingStatus.Loading
        : EditingStatus.Editing;

    protected bool HasSelectedTransform => !string.IsNullOrEmpty(TransformHash);

    /// <summary>The transform whose field map the editor holds.</summary>
    protected string LoadedTransformHash => FieldMap?.TransformHash;

    private List<ItemModel> BuildSchemaToolbarItems()
    {
        _ = SchemaToolbar;
        return [_schemaRefreshItem, _schemaReviewItem];
    }

    protected Task PersistPendingEditsAsync()
    {
        PersistFieldMap();
        return Task.CompletedTask;
    }

    protected override async Task OnParametersSetAsync()
    {
        await base.OnParametersSetAsync();
        TakeSetup();
        TakeHierarchy();
    }

    protected override bool ShouldRender()
    {
        TakeSetup();
        TakeHierarchy();
        return base.ShouldRender();
    }

    /// <summary>Takes this transform's setup each time the store holds a new one.</summary>
    private void TakeSetup()
    {
        ReaderSetupDto loaded = ReaderSetupSlot?.Setup;
        if (loaded is null || loaded.TransformHash != TransformHash || ReferenceEquals(loaded, Setup))
            return;
        Setup = loaded;
        Options = new Dictionary<string, string>(loaded.Options ?? new Dictionary<string, string>());
        SeedReaderOptions();
    }

    /// <summary>Takes the reader's hierarchy each time the store holds a new one.</summary>
    private void TakeHierarchy()
    {
        if (HierarchySlot.Setup is { } loaded && !ReferenceEquals(loaded, HierarchySetup))
            HierarchySetup = loaded;
    }

    private void OnHierarchyAddRequested(ReaderAddRecordRequest request) =>
        Dispatcher.Dispatch(new AddHierarchyRecordAction(TransformHash, request.RecordId, request.ParentRecordId));

    private void OnHierarchyDeleteRequested(string recordId) =>
        Dispatcher.Dispatch(new DeleteHierarchyRecordAction(TransformHash, recordId));

    private void OnHierarchyRenameRequested(HierarchyRenameRequest request) =>
        Dispatcher.Dispatch(new RenameHierarchyRecordAction(TransformHash, request.RecordId, request.NewRecordId));

    private void OnHierarchyReparentRequested(HierarchyReparentRequest request) =>
        Dispatcher.Dispatch(new ReparentHierarchyRecordAction(TransformHash, request.RecordId, request.NewParentId));

    /// <summary>The grid's row edit form; none (the grid's own) unless the reader has one.</summary>
    protected virtual Microsoft.AspNetCore.Components.RenderFragment<FieldMappingRow> EditFormTemplate => null;

    /// <summary>Readies the editor for its transform: its setup is taken afresh from the store.</summary>
    protected Task ResetForReaderEditorAsync()
    {
        Setup = null;
        Options = null;
        return Task.CompletedTask;
    }

    /// <summary>Another source type: the controller is re-typed; the service's setup, with the new type's values, comes back.</summary>
    protected void OnControllerTypeChanged(int controllerType) =>
        Dispatcher.Dispatch(new UpdateReaderIOControllerAction(TransformHash, controllerType, null, null));

    /// <summary>Switches the source's monitoring, its type and properties left as they are.</summary>
    protected void OnMonitorChanged(bool monitor) =>
        Dispatcher.Dispatch(new UpdateReaderIOControllerAction(TransformHash, Setup.IOController.Type, null, monitor));

    /// <summary>Moves the source's read position to now, or back to the start.</summary>
    protected void OnReadPositionReset(bool toStart) =>
        Dispatcher.Dispatch(new ResetReadPositionAction(TransformHash, toStart));

    /// <summary>Saves one changed option with the others.</summary>
    protected void OnOptionChanged(string key, string value)
    {
        if (!SetupEnabled)
            return;
        Options[key] = value ?? string.Empty;
        Dispatcher.Dispatch(new UpdateReaderOptionsAction(TransformHash, new Dictionary<string, string>(Options), Setup.NamespaceDeclarations));
    }
}
