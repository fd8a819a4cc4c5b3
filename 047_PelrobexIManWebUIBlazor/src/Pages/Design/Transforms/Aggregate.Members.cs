/*
 * Keeps the aggregate editor in step with its store entry: whenever the entry holds a new
 * definition instance, TakeAggregate rebuilds the record options, columns, capabilities and
 * selection, then TakeCalcRecords rebuilds the selected calc record's description, condition and
 * grid rows. Handlers update local values and dispatch actions keyed by the transform hash and the
 * selected record's hash. The store's reply with a new definition is then taken on the next
 * parameter set or render.
 */
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.IManWebUI.Blazor.Store.AggregateUseCase;
using Pelrobex.JobDefinition.FieldMaps;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// The rest of Aggregate (was missing): the definition taken from its store entry, the selected record and calc
/// record, the calc record's fields as grid rows, and the handlers that send a change (each answered with the whole
/// definition).
/// </summary>
public partial class Aggregate
{
    /// <summary>
    /// Falls back to AggregateEntry.Empty, so readers never need a null check on the editor slot.
    /// </summary>
    protected AggregateEntry AggregateSlot => EditorSlot?.Aggregate ?? AggregateEntry.Empty;

    protected override async Task OnParametersSetAsync()
    {
        await base.OnParametersSetAsync();
        TakeAggregate();
    }

    protected override bool ShouldRender()
    {
        // Taking the definition here too picks up a store update that re-renders the component
        // without new parameters.
        TakeAggregate();
        return base.ShouldRender();
    }

    /// <summary>Takes each new definition the store holds, keeping the selection where it still exists.</summary>
    private void TakeAggregate()
    {
        AggregateDefinitionDto loaded = AggregateSlot.Aggregate;
        // Each definition instance is taken once; a null definition leaves the previous lists and
        // selection as they are.
        if (loaded == null || ReferenceEquals(loaded, _aggregate))
            return;
        _aggregate = loaded;
        _aggregateLoaded = true;
        _records = loaded.Records.Select(r => new RecordOption { Id = r.RecordId, Label = r.RecordId }).ToList();
        _columns = loaded.Columns ?? [];
        _capabilities = (FieldMapCapabilities)loaded.Capabilities;
        // With no records, FirstOrDefault yields null and no record is selected.
        if (SelectedRecord == null)
            _selectedRecordId = loaded.Records.FirstOrDefault()?.RecordId;
        // A calc record id held by the store entry replaces the local one; when the entry holds
        // none, the local choice stays.
        if (AggregateSlot.SelectedCalcRecordId != null)
            _selectedCalcRecordId = AggregateSlot.SelectedCalcRecordId;
        TakeCalcRecords();
    }

    private void TakeCalcRecords()
    {
        // With no selected record this list is empty, so the description falls back to "" and the
        // condition to DEFAULT_CALC_RECORD_CONDITION.
        _calcRecordItems = SelectedRecord?.CalcRecords ?? [];
        if (SelectedCalcRecord == null)
            _selectedCalcRecordId = _calcRecordItems.FirstOrDefault()?.CalcRecordId;
        _description = SelectedCalcRecord?.Description ?? "";
        _condition = SelectedCalcRecord?.Condition ?? DEFAULT_CALC_RECORD_CONDITION;
        // Values go into a new dictionary, so grid edits leave the DTO unchanged until
        // OnRowChanged copies them back.
        _gridRows = SelectedCalcRecord?.Fields.Select(f => new FieldMappingRow
        {
            RowKey = f.FieldHash,
            FieldHash = f.FieldHash,
            CurrentFieldName = f.CurrentFieldName,
            FieldName = f.FieldName,
            FieldType = (IntManFieldTypeEnum)f.FieldType,
            Selected = f.Selected,
            Values = new Dictionary<string, string>(f.Values ?? [])
        }).ToList() ?? [];
    }

    private void OnRecordChanged(string recordId)
    {
        _selectedRecordId = recordId;
        // Clearing the id lets TakeCalcRecords choose afresh among the newly selected record's
        // calc records.
        _selectedCalcRecordId = null;
        TakeCalcRecords();
    }

    private void OnCalcRecordSelected(string calcRecordId)
    {
        _selectedCalcRecordId = calcRecordId;
        TakeCalcRecords();
    }

    private void AddCalcRecord()
    {
        // Without a selected record nothing is sent; the new calc record shows only once the store
        // returns a new definition.
        if (SelectedRecord != null)
            Dispatcher.Dispatch(new CreateCalcRecordAction(TransformHash, SelectedRecord.RecordHash, DEFAULT_CALC_RECORD_DESCRIPTION, DEFAULT_CALC_RECORD_CONDITION));
    }

    private void OnDescriptionChanged(string description)
    {
        _description = description ?? "";
        SaveCalcRecord();
    }

    private void OnConditionChanged(string condition)
    {
        _condition = condition ?? "";
        SaveCalcRecord();
    }

    /// <summary>A field edited in the grid is copied into the calc record, which is saved with it.</summary>
    private void OnRowChanged(FieldMappingRow row)
    {
        // Rows are matched to fields by FieldHash; a row with no matching field is dropped without
        // a save.
        FieldMapFieldDto field = SelectedCalcRecord?.Fields.FirstOrDefault(f => f.FieldHash == row.FieldHash);
        if (field == null)
            return;
        field.FieldName = row.FieldName;
        field.FieldType = (int)row.FieldType;
        field.Selected = row.Selected;
        // A fresh copy keeps the row and the field from sharing one dictionary.
        field.Values = new Dictionary<string, string>(row.Values);
        SaveCalcRecord();
    }

    private void SaveCalcRecord()
    {
        // Sends the locally held description and condition with the calc record's full field list;
        // nothing is sent unless both a record and a calc record are selected.
        if (SelectedRecord != null && SelectedCalcRecord is { } calc)
            Dispatcher.Dispatch(new UpdateCalcRecordAction(TransformHash, SelectedRecord.RecordHash, calc.CalcRecordId, _description, _condition, calc.Fields));
    }

    private void ConfirmDeleteCalcRecord(bool confirmed)
    {
        if (confirmed && SelectedRecord != null && SelectedCalcRecord is { } calc)
            Dispatcher.Dispatch(new DeleteCalcRecordAction(TransformHash, SelectedRecord.RecordHash, calc.CalcRecordId));
        // The dialog closes whether or not the delete was confirmed.
        _showDeleteConfirm = false;
    }

    private void OnDeleteChildRecordsChanged(bool deleteChildRecords)
    {
        if (SelectedRecord != null)
            Dispatcher.Dispatch(new SetDeleteDetailsAction(TransformHash, SelectedRecord.RecordHash, deleteChildRecords));
    }
}
