using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.IManWebUI.Blazor.Store.FieldMapUseCase;
using Pelrobex.JobDefinition.FieldMaps;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// The field map editors' other half: taking the loaded field map into the grid's rows, columns and
/// records, copying an edited row back into its field and sending the selected record to be saved.
/// </summary>
public abstract partial class FieldMapEditorBase
{
    /// <summary>The field map last taken from the store, so a new one is taken once.</summary>
    private FieldMapDto? _takenFieldMap;

    /// <summary>Takes the field map each time the store holds a new one.</summary>
    protected override async Task OnParametersSetAsync()
    {
        await base.OnParametersSetAsync();
        this.TakeFieldMap();
    }

    protected override bool ShouldRender()
    {
        this.TakeFieldMap();
        return base.ShouldRender();
    }

    private void TakeFieldMap()
    {
        FieldMapDto? loaded = this.FieldMapSlot?.FieldMap;
        if (loaded is null || ReferenceEquals(loaded, this._takenFieldMap))
            return;
        this._takenFieldMap = loaded;
        this.FieldMap = loaded;
        this.Capabilities = loaded.Capabilities == 0 ? this.DefaultCapabilities : (FieldMapCapabilities)loaded.Capabilities;
        this.Columns = this.PrepareColumns(loaded.Columns ?? new List<FieldMapColumnDto>());
        this.Records = (loaded.Records ?? new List<FieldMapRecordDto>())
            .Select(r => new RecordOption { Id = r.RecordId, Label = r.RecordId }).ToList();
        // The selected record stays selected while the map still has it; else the first is taken.
        if (this.SelectedRecordId is null || this.Records.All(r => r.Id != this.SelectedRecordId))
            this.SelectedRecordId = this.Records.FirstOrDefault()?.Id;
        this.RebuildGridRows();
    }

    /// <summary>Shows another record's fields.</summary>
    protected void OnRecordIdChanged(string recordId)
    {
        this.SelectedRecordId = recordId;
        this.RebuildGridRows();
    }

    /// <summary>The grid's rows, one per field of the selected record.</summary>
    protected void RebuildGridRows()
    {
        this.GridRows = this.SelectedRecord?.Fields?.Select(f => new FieldMappingRow
        {
            RowKey = f.FieldHash,
            FieldHash = f.FieldHash,
            CurrentFieldName = f.CurrentFieldName,
            FieldName = f.FieldName,
            FieldType = (IntManFieldTypeEnum)f.FieldType,
            Selected = f.Selected,
            Values = new Dictionary<string, string>(f.Values ?? new Dictionary<string, string>())
        }).ToList() ?? new List<FieldMappingRow>();
    }

    /// <summary>Readies an edited row before it is copied into its field; nothing by default.</summary>
    protected virtual void PrepareRowForSave(FieldMappingRow row)
    {
    }

    protected virtual void CopyRowToField(FieldMappingRow row, FieldMapFieldDto field)
    {
        field.FieldHash ??= row.FieldHash;
        field.CurrentFieldName ??= row.CurrentFieldName;
        field.FieldName = row.FieldName;
        field.FieldType = (int)row.FieldType;
        field.Selected = row.Selected;
        field.Values = new Dictionary<string, string>(row.Values);
    }

    /// <summary>A row saved in the grid: copied into its field of the selected record, then saved.</summary>
    protected void OnRowChanged(FieldMappingRow row)
    {
        FieldMapFieldDto? field = this.SelectedRecord?.Fields?.FirstOrDefault(f => f.FieldHash == row.FieldHash);
        if (field is null)
            return;
        this.PrepareRowForSave(row);
        this.CopyRowToField(row, field);
        this.RebuildGridRows();
        this.PersistFieldMap();
    }

    /// <summary>A row deleted in the grid leaves the selected record, which is then saved.</summary>
    protected void OnRowDeleted(FieldMappingRow row)
    {
        if (this.SelectedRecord?.Fields is not { } fields)
            return;
        fields.RemoveAll(f => f.FieldHash == row.FieldHash);
        this.RebuildGridRows();
        this.PersistFieldMap();
    }

    /// <summary>Saves the selected record; the whole map comes back from the service.</summary>
    protected void PersistFieldMap()
    {
        if (this.SelectedRecord is not { } record || string.IsNullOrEmpty(this.TransformHash))
            return;
        this.Dispatcher.Dispatch(new UpdateFieldMapAction(this.TransformHash, new List<FieldMapRecordDto> { record }));
    }

    /// <summary>Saves the grid's unsaved batch; true when there was one.</summary>
    protected Task<bool> FlushBatchEditsAsync() => this.CommitBatchAndJournalAsync();
}
