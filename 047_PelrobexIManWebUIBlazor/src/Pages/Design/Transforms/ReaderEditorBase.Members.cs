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
    }

    protected override bool ShouldRender()
    {
        TakeSetup();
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

    /// <summary>Readies the editor for its transform: its setup is taken afresh from the store.</summary>
    protected Task ResetForReaderEditorAsync()
    {
        Setup = null;
        Options = null;
        return Task.CompletedTask;
    }

    /// <summary>Saves one changed option with the others.</summary>
    protected void OnOptionChanged(string key, string value)
    {
        if (!SetupEnabled)
            return;
        Options[key] = value ?? string.Empty;
        Dispatcher.Dispatch(new UpdateReaderOptionsAction(TransformHash, new Dictionary<string, string>(Options), Setup.NamespaceDeclarations));
    }
}
