using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.IManWebUI.Blazor.Localization;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.IManWebUI.Blazor.Store;
using Pelrobex.IManWebUI.Blazor.Store.HierarchyUseCase;
using Pelrobex.IManWebUI.Blazor.Store.ReaderSchemaUseCase;
using Pelrobex.IManWebUI.Blazor.Store.ReaderSetupUseCase;
using Pelrobex.IManWebUI.Blazor.Store.TransformUseCase;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.IOControllers;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.PathValidator;
using Pelrobex.JobDefinition.Model.ReaderSetup;
using Pelrobex.JobDefinition.Transformers;
using Syncfusion.Blazor.Navigations;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// Shared base for the reader transform editors: setup and schema slot
/// wiring and the schema toolbar.
/// </summary>
public abstract partial class ReaderEditorBase : FieldMapEditorBase
{
    private ReaderSetupDto setup;
    private Dictionary<string, string> options;
    private HierarchySetupDto hierarchySetup;
    private ReaderHierarchySection hierarchySection;
    private SchemaReviewDialog schemaDialog;
    /// <summary>
    /// Set when a refresh waits on a persist, so the refresh runs once that persist completes.
    /// </summary>
    private bool _refreshAfterPersist;
    private bool _reloadAfterRecordAdd;
    /// <summary>
    /// Raised once an empty reader setup has been sent for initialization.
    /// </summary>
    private bool _previewAfterAutoInit;

    /// <summary>Derived readers put their default options into <see cref="Options"/>; none by default.</summary>
    protected virtual void SeedReaderOptions()
    {
    }

    /// <summary>Readers load their setup beside the field map.</summary>
    protected override void DispatchLoadActions()
    {
        base.DispatchLoadActions();
        Dispatcher.Dispatch(new LoadReaderSetupAction(TransformHash));
        if (IsHierarchical)
            Dispatcher.Dispatch(new LoadHierarchySetupAction(TransformHash));
    }

    protected ReaderSetupEntry ReaderSetupSlot => EditorSlot?.ReaderSetup ?? ReaderSetupEntry.Empty;

    /// <summary>
    /// Toolbar items are held as fields so SchemaToolbarState and the item list share the same
    /// instances.
    /// </summary>
    private readonly ItemModel _schemaRefreshItem = new()
    {
        Text = "Local File Refresh",
        Id = "SchemaRefresh",
        IconCss = "e-plus",
    };

    private readonly ItemModel _schemaReviewItem = new()
    {
        Text = "Configuring Records",
        Id = "SchemaReview",
        IconCss = "fa fa-gear",
    };
    private List<ItemModel> _schemaToolbarItems;
    private SchemaToolbarState _schemaToolbarState;
    private ReaderSchemaEntry _schemaToolbarSource;
    private bool _schemaToolbarEnabled;

    protected ReaderSchemaEntry ReaderSchemaSlot => EditorSlot?.ReaderSchema ?? ReaderSchemaEntry.Empty;

    protected ReaderHierarchySection HierarchySection
    {
        get => hierarchySection;
        set => hierarchySection = value;
    }
    protected HierarchyEntry HierarchySlot => EditorSlot?.Hierarchy ?? HierarchyEntry.Empty;
    protected bool HierarchyBusy => HierarchySlot.IsBusy;
    protected SchemaReviewDialog SchemaDialog
    {
        get => schemaDialog;
        set => schemaDialog = value;
    }
    /// <summary>
    /// Built lazily and cached, so later changes to the items are seen by the toolbar without a
    /// rebuild.
    /// </summary>
    protected List<ItemModel> SchemaToolbarItems => _schemaToolbarItems ??= BuildSchemaToolbarItems();
    protected string SchemaBusyText => Loc["schema_busy"];

    private SchemaToolbarState SchemaToolbar => _schemaToolbarState
        ??= new SchemaToolbarState(_schemaRefreshItem, _schemaReviewItem);

    protected ReaderSetupDto Setup
    {
        get => setup;
        private set => setup = value;
    }

    protected Dictionary<string, string> Options
    {
        get => options;
        private set => options = value;
    }

    protected HierarchySetupDto HierarchySetup
    {
        get => hierarchySetup;
        private set => hierarchySetup = value;
    }

    /// <summary>
    /// Editing is allowed only when the setup slot, the loaded transform and the selection all
    /// refer to the same transform hash; this guards against showing another transform's setup.
    /// </summary>
    protected bool SetupEnabled => HasSelectedTransform
        && ReaderSetupSlot.Setup is not null
        && ReaderSetupSlot.Setup.TransformHash == TransformHash
        && LoadedTransformHash == TransformHash
        && Status == EditingStatus.Editing;

    protected virtual bool IsHierarchical => true;

    protected virtual bool DeleteCascades => true;

    /// <summary>
    /// Persist a controller property overlay, mutating the setup's
    /// in-memory controller as well.
    /// </summary>
    protected void OnControllerPropertiesChanged(Dictionary<string, string> properties)
    {
        // Without a controller there is nothing to change and nothing is dispatched.
        if (Setup?.IOController is not { } controller)
        {
            return;
        }

        foreach (var property in properties)
        {
            controller.Properties[property.Key] = property.Value;
        }

        Dispatcher.Dispatch(new UpdateReaderIOControllerAction(TransformHash, controller.Type, properties, null));
    }

    /// <summary>
    /// Whether an empty reader setup is initialized automatically.
    /// </summary>
    protected virtual bool SupportsFooterAutoDetect => true;

    /// <summary>
    /// A genuinely empty setup: no records and no child relationships.
    /// </summary>
    private bool DefinitionIsEmpty =>
        Setup?.Records.Count == 0;

    protected override async Task SaveEditAsync()
    {
        // Batch edits must be flushed into pending state before the persist, or they would be left
        // out.
        await FlushBatchEditsAsync();
        await PersistPendingEditsAsync();
    }

    protected async Task OnSchemaToolbarClickedAsync(ClickEventArgs args)
    {
        // Clicks are ignored while any schema operation is running, which prevents overlapping
        // refreshes.
        if (ReaderSchemaSlot.Operation != ReaderSchemaOperation.None)
        {
            return;
        }

        switch (args?.Item?.Id)
        {
            case "SchemaRefresh":
                // The review is armed before the refresh starts so that changes arriving from it
                // open the dialog.
                SchemaDialog?.OpenReviewWhenChangesArrive();
                await RequestSchemaRefreshAsync();
                break;
            case "SchemaReview":
                SchemaDialog?.Open();
                break;
        }
    }

    /// <summary>
    /// Flush pending edits, then either persist them and refresh once the
    /// persist completes, or request the schema refresh directly.
    /// </summary>
    protected async Task RequestSchemaRefreshAsync()
    {
        await FlushBatchEditsAsync();

        // A refresh against unsaved edits would lose them, so the persist runs first and the
        // refresh is deferred.
        if (PersistPending)
        {
            _refreshAfterPersist = true;
            await PersistPendingEditsAsync();
        }
        else
        {
            Dispatcher.Dispatch(new RefreshSchemaAction(TransformHash));
        }
    }

    /// <summary>
    /// Requests a schema refresh for an empty setup; returns <c>false</c>
    /// when that initialization was started.
    /// </summary>
    private async Task<bool> AutoInitializeIfEmptyAsync()
    {
        // A true result means the caller should continue normally; false means initialization was
        // started instead.
        if (!SupportsFooterAutoDetect || !DefinitionIsEmpty)
        {
            return true;
        }

        await RequestSchemaRefreshAsync();
        // Set after the request, so a preview follows once the initialization completes.
        _previewAfterAutoInit = true;

        return false;
    }
}
