using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.FieldMapUseCase;
using Pelrobex.IManWebUI.Blazor.Store.HierarchyUseCase;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;
using Pelrobex.IManWebUI.Blazor.Store.ReaderSetupUseCase;

namespace Pelrobex.IManWebUI.Blazor.Store.ReaderReloadUseCase;

/// <summary>The reader reload taken into the transform's editor entry (was missing).</summary>
public static class ReaderReloadReducers
{
    /// <summary>A reader reloaded as a whole: its hierarchy, field map and setup taken together.</summary>
    [ReducerMethod]
    public static JobDefinitionEditorState OnReaderReloaded(JobDefinitionEditorState state, ReaderReloadedAction action) =>
        Reducers.WithEntry(state, action.TransformHash, e => e with
        {
            Hierarchy = (e.Hierarchy ?? HierarchyEntry.Empty) with { IsBusy = false, Setup = action.Hierarchy, ErrorMessage = null },
            FieldMap = (e.FieldMap ?? FieldMapEntry.Empty) with { FieldMap = action.FieldMap },
            ReaderSetup = (e.ReaderSetup ?? ReaderSetupEntry.Empty) with { Setup = action.ReaderSetup },
        });
}
