/*
 * Holds the state of the aggregate transform editor: the loaded aggregate, the selected record and
 * calc record, the calc-record and field-map grid rows, and the inputs for a calc record's
 * description and condition. DispatchLoadActions dispatches a load keyed by TransformHash, and
 * ControlsEnabled stays false until _aggregateLoaded is set. Selections are kept as ids and looked
 * up again on every read against the current lists.
 */
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.IManWebUI.Blazor.Components.Grids;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;
using Pelrobex.JobDefinition.FieldMaps;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

public partial class Aggregate : TransformEditorBase
{
    /// <summary>Loads this transform's setup.</summary>
    protected override void DispatchLoadActions()
    {
        Dispatcher.Dispatch(new Pelrobex.IManWebUI.Blazor.Store.AggregateUseCase.LoadAggregateAction(TransformHash));
    }

    /// <summary>
    /// Default description and condition for a calc record.
    /// </summary>
    private const string DEFAULT_CALC_RECORD_DESCRIPTION = "New Calc Record";
    private const string DEFAULT_CALC_RECORD_CONDITION = "True";
    /// <summary>
    /// Fixed width for each grid column, keyed by grid name and column name.
    /// </summary>
    private static readonly IReadOnlyDictionary<string, string> COLUMN_WIDTHS = new Dictionary<string, string>
    {
        ["grdAggregateCalcRecords-Drag"] = "42px",
        ["grdAggregateCalcRecords-Description"] = "285px",
        ["grdAggregateCalcRecords-Condition"] = "310px",
        ["grdAggregateCalcRecords-Actions"] = "88px",
        ["grdAggregateFieldMap-Drag"] = "42px",
        ["grdAggregateFieldMap-SourceRecord"] = "255px",
        ["grdAggregateFieldMap-Field"] = "305px",
        ["grdAggregateFieldMap-DestinationRecord"] = "255px",
        ["grdAggregateFieldMap-Aggregation"] = "145px",
        ["grdAggregateFieldMap-Expression"] = "160px",
        ["grdAggregateFieldMap-Actions"] = "88px"
    };

    private AggregateDefinitionDto? _aggregate;
    private bool _aggregateLoaded;

    private string? _selectedRecordId;
    private string? _selectedCalcRecordId;

    private bool _showDeleteConfirm;

    private List<RecordOption>? _records;
    private List<AggregateCalcRecordDto> _calcRecordItems = [];
    private List<FieldMappingRow> _gridRows = [];
    private List<FieldMapColumnDto> _columns = [];
    private FieldMapCapabilities? _capabilities;

    private string _description = "";
    private string _condition = DEFAULT_CALC_RECORD_CONDITION;
    private bool _conditionExpanded;

    protected AggregateRecordDto? SelectedRecord
    {
        // Record ids are compared case-sensitively here, while calc record ids are compared
        // ignoring case; a null aggregate gives null.
        get { return _aggregate?.Records.FirstOrDefault(record => record.RecordId == _selectedRecordId); }
    }

    protected List<AggregateCalcRecordDto> CalcRecords
    {
        get { return _calcRecordItems; }
    }

    protected AggregateCalcRecordDto? SelectedCalcRecord
    {
        get
        {
            // Because this is looked up on every read, a selected id that is no longer in
            // _calcRecordItems gives null instead of a stale record.
            return _calcRecordItems.FirstOrDefault(record =>
                string.Equals(record.CalcRecordId, _selectedCalcRecordId, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// The selected record's flag; no aggregate or no selected record gives false.
    /// </summary>
    protected bool DeleteChildRecords
    {
        get
        {
            return _aggregate != null
                   && SelectedRecord?.DeleteChildRecords == true;
        }
    }

    protected bool ControlsEnabled
    {
        get { return _aggregateLoaded; }
    }
}
