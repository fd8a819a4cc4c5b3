using System.Collections.Generic;
using System.Linq;
using Pelrobex.IManWebUI.Blazor.Store.SystemConnectorUseCase;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// The rest of SystemConnector (was missing): whether a cached option list still fits its source, the map's
/// log-key check, the selected view's fields taken into the record (attributes, seeded fields, cells), and the
/// handlers of the system, import (confirmed), operation and view (confirmed) selectors.
/// </summary>
public partial class SystemConnector
{
    /// <summary>The view options still fit the selected record's; a new source is taken and reported stale.</summary>
    private bool OptionsAreFresh(ref List<SystemConnectorOptionDto>? source, ref bool built)
    {
        List<SystemConnectorOptionDto>? current = CurrentSetupRecord?.ViewOptions;
        return IsFresh(ref source, current, ref built);
    }

    /// <summary>The lookup list still fits the current view's fields.</summary>
    private bool OptionsAreFresh(ref SystemConnectorFieldsDto? source, ref bool built)
    {
        SystemConnectorFieldsDto? current = CurrentViewFields;
        return IsFresh(ref source, current, ref built);
    }

    private static bool IsFresh<T>(ref T? source, T? current, ref bool built) where T : class
    {
        if (built && ReferenceEquals(source, current))
            return true;
        source = current;
        built = false;
        return false;
    }

    /// <summary>The map has fields and none holds more than its log key.</summary>
    private bool HasOnlyLogKeys()
    {
        List<FieldMapFieldDto> fields = FieldMap?.Records?.SelectMany(r => r.Fields).ToList() ?? [];
        return fields.Count > 0 && fields.All(f => f.Values.All(v => v.Key == "logkey" || string.IsNullOrEmpty(v.Value)));
    }

    /// <summary>The grid's cells show the fetched view's fields once they arrive for the selected record.</summary>
    private void RefreshMapToCells(string viewId)
    {
        if (viewId == SelectedRecord?.RecordId)
            RebuildGridRows();
    }

    /// <summary>The view's record attributes are written onto the selected record.</summary>
    private void StampRecordAttributes()
    {
        if (SelectedRecord is not { } record || CurrentViewFields is not { } view)
            return;
        foreach (KeyValuePair<string, string> attribute in view.RecordAttributes)
            record.RecordAttributes[attribute.Key] = attribute.Value;
    }

    /// <summary>Each field of the view not yet in the record is added (named by its id, with its attributes), then saved.</summary>
    private void SeedFieldMap()
    {
        if (SelectedRecord is not { } record || CurrentViewFields is not { } view)
            return;
        foreach (SystemConnectorFieldDto field in view.Fields.Where(f => record.Fields.All(m => m.FieldName != f.Id)))
            record.Fields.Add(new FieldMapFieldDto { FieldName = field.Id, Values = new Dictionary<string, string>(field.Attributes) });
        RebuildGridRows();
        PersistFieldMap();
    }

    private void OnSystemChanged(string systemId)
    {
        _selectedConnectorChanged = true;
        Dispatcher.Dispatch(new SetSystemConnectorSystemAction(TransformHash, systemId));
    }

    private void OnImportChanged(string importId)
    {
        _pendingImportId = importId;
        _showImportConfirm = true;
    }

    private void ConfirmImport(bool confirmed)
    {
        if (confirmed)
            Dispatcher.Dispatch(new SetSystemConnectorImportAction(TransformHash, _pendingImportId));
        _showImportConfirm = false;
        _pendingImportId = null;
    }

    private void OnOperationChanged(string operation)
    {
        if (int.TryParse(operation, out int value))
            Dispatcher.Dispatch(new UpdateSystemConnectorOperationAction(TransformHash, value));
    }

    private void OnViewChanged(string viewId)
    {
        _pendingViewId = viewId;
        _showViewConfirm = true;
    }

    private void ConfirmView(bool confirmed)
    {
        if (confirmed && CurrentSetupRecord is { } record)
            Dispatcher.Dispatch(new SetSystemConnectorViewAction(TransformHash, record.RecordHash, _pendingViewId));
        _showViewConfirm = false;
        _pendingViewId = null;
    }

    private void OnRefreshMetaData()
    {
        _selectedConnectorChanged = false;
        Dispatcher.Dispatch(new RefreshSystemConnectorMetaDataAction(TransformHash));
    }
}
