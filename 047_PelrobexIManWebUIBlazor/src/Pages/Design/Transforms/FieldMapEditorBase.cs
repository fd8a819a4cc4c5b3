using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.IManWebUI.Blazor.Store.FieldMapUseCase;
using Pelrobex.JobDefinition.FieldMaps;
using Pelrobex.JobDefinition.Model;
using Syncfusion.Blazor.Inputs;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// Base class for editors that work with the shared field-mapping grid
/// (<see cref="FieldMappingGrid"/>).
/// </summary>
public abstract partial class FieldMapEditorBase : TransformEditorBase
{
    #region Fluxor projections

    /// <summary>
    /// This transform's field map entry in the editor state.
    /// </summary>
    protected FieldMapEntry? FieldMapSlot => this.EditorSlot?.FieldMap;

    /// <summary>
    /// The field map being edited. Persist with <see cref="PersistFieldMap"/> after edits.
    /// </summary>
    protected FieldMapDto? FieldMap { get; private set; }
    protected string? SelectedRecordId { get; private set; }
    protected List<RecordOption> Records { get; set; } = [];
    protected List<FieldMappingRow>? GridRows { get; private set; }
    protected List<FieldMapColumnDto> Columns { get; private set; } = [];
    protected FieldMapCapabilities Capabilities { get; set; }

    /// <summary>
    /// Default capability flags for derived editors.
    /// </summary>
    protected virtual FieldMapCapabilities DefaultCapabilities => FieldMapCapabilities.RenamableFields | FieldMapCapabilities.SelectableFields | FieldMapCapabilities.ReorderableFields;

    /// <summary>
    /// Whether rows that have no matching field may be added when a batch is saved.
    /// </summary>
    protected virtual bool AllowRowAdditions => true;

    protected FieldMappingGrid? BatchGrid { get; set; }

    /// <summary>
    /// The currently selected record's mapping DTO.
    /// </summary>
    protected virtual FieldMapRecordDto? SelectedRecord => this.FieldMap?.Records?.FirstOrDefault(r => r.RecordId == this.SelectedRecordId);

    #endregion

    #region Editor hooks

    /// <summary>Field-map editors load the transform's field map.</summary>
    protected override void DispatchLoadActions()
    {
        this.Dispatcher.Dispatch(new LoadFieldMapAction(this.TransformHash));
    }

    /// <summary>Saves the editor's pending edits; by default the field map.</summary>
    protected virtual Task SaveEditAsync()
    {
        this.PersistFieldMap();
        return Task.CompletedTask;
    }

    /// <summary>The grid columns the editor shows; by default those of the field map.</summary>
    protected virtual List<FieldMapColumnDto> PrepareColumns(List<FieldMapColumnDto> columns) => columns;

    /// <summary>Fills the form once the editor's state has loaded.</summary>
    public virtual Task InitializeFormEditor() => Task.CompletedTask;

    /// <summary>Writes the form back to the store.</summary>
    public virtual Task SaveFormEditor() => this.SaveEditAsync();

    /// <summary>
    /// Checks the attributes of an edited row before it is committed; the message of the first fault, or
    /// null when the row is valid.
    /// </summary>
    protected virtual Task<string> ValidateRecordEditAttrAsync(FieldMappingRow row) => Task.FromResult<string>(null);

    /// <summary>Loads the editor's own setup, beside the field map.</summary>
    protected virtual Task LoadSetupAsync() => Task.CompletedTask;

    /// <summary>Drops the editor state that belongs to the previously loaded setup.</summary>
    protected virtual void ResetTransientState()
    {
    }

    /// <summary>The detail object of a new node of the record graph; none by default.</summary>
    protected virtual object AddNodeDetail() => null;

    /// <summary>Saves a newly added record graph; true when something was saved.</summary>
    protected virtual Task<bool> SaveNewRecordGraphAsync() => Task.FromResult(false);

    #endregion

    #region Row-reorder handler

    /// <summary>
    /// Rebuilds the selected record's fields in the grid's new order, then persists.
    /// Fields with no matching row are kept at the end.
    /// </summary>
    /// <param name="ordered">Grid rows in their new on-screen order.</param>
    protected void OnRowsReordered(IReadOnlyList<FieldMappingRow> ordered)
    {
        // Nothing is done when no record is selected or it has no field list.
        FieldMapRecordDto? selected = this.SelectedRecord;
        if (selected?.Fields is null) return;

        List<FieldMapFieldDto> source = selected.Fields;
        List<FieldMapFieldDto> reordered = new(source.Count);
        foreach (FieldMappingRow row in ordered)
        {
            // The row's field hash names its field, exactly, case-sensitive.
            FieldMapFieldDto? match = source.FirstOrDefault(f => string.Equals(f.FieldHash, row.FieldHash, StringComparison.Ordinal));

            // Each field is added at most once, even when two rows match it. For example,
            // duplicate name and Position pairs all resolve to the first match.
            if (match is not null && !reordered.Contains(match)) reordered.Add(match);
        }
        // Fields with no row are added after the ordered ones in their old order, so reordering
        // never drops a field.
        foreach (FieldMapFieldDto leftover in source)
            if (!reordered.Contains(leftover)) reordered.Add(leftover);

        selected.Fields = reordered;

        this.PersistFieldMap();
    }

    #endregion

    #region Batch-edit modal

    /// <summary>
    /// Copies the rows committed by the batch-edit grid back into the selected record's
    /// fields, rebuilds the grid rows and persists.
    /// </summary>
    /// <param name="rows">The committed FieldMappingRow list.</param>
    protected void OnBatchSaved(IReadOnlyList<FieldMappingRow> rows)
    {
        FieldMapRecordDto? selected = this.SelectedRecord;
        if (selected is null) return;

        // A null field list is handled as empty, so every row counts as new.
        List<FieldMapFieldDto> existing = selected.Fields ?? new List<FieldMapFieldDto>();
        List<FieldMapFieldDto> updated = new(rows.Count);

        foreach (FieldMappingRow row in rows)
        {
            // Matched by the row's field hash; the first duplicate wins.
            FieldMapFieldDto? match = existing.FirstOrDefault(f => string.Equals(f.FieldHash, row.FieldHash, StringComparison.Ordinal));

            // When additions are not allowed, rows with no matching field are dropped and are not
            // saved.
            if (match is null && !this.AllowRowAdditions) continue;

            FieldMapFieldDto field = match ?? new FieldMapFieldDto();
            // The row is prepared before it is copied, so the copy sees the prepared values.
            this.PrepareRowForSave(row);
            this.CopyRowToField(row, field);
            updated.Add(field);
        }

        // Fields with no committed row are dropped, unlike in reorder.
        selected.Fields = updated;

        // Rows are rebuilt before persisting so the grid shows the new field objects.
        this.RebuildGridRows();

        this.PersistFieldMap();
    }

    #endregion

    #region Batch commit

    /// <summary>
    /// Returns true when the batch grid has unsaved edits or the field map differs from
    /// the stored entry.
    /// </summary>
    /// <returns>True when there are pending changes; otherwise false.</returns>
    protected bool HasJournalableState()
    {
        // Unsaved grid edits count as pending even when the map equals the stored entry.
        if (this.BatchGrid?.BatchDirty == true) return true;
        // False when there is no stored snapshot; != is whatever equality FieldMapDto defines.
        return this.FieldMapSlot?.FieldMap is { } snap && this.FieldMap != snap;
    }

    /// <summary>
    /// Saves any unsaved batch-grid edits.
    /// </summary>
    /// <returns>True when a batch was saved; false when there was nothing to save.</returns>
    protected async Task<bool> CommitBatchAndJournalAsync()
    {
        // Returns false without saving when there is no grid or it is not dirty.
        if (this.BatchGrid is null || !this.BatchGrid.BatchDirty) return false;
        await this.BatchGrid.SaveBatchAsync();
        return true;
    }

    #endregion
}
