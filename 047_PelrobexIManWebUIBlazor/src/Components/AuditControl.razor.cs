/*
 * Keeps a cached list of merge-field records for the transform editor, rebuilt from a
 * TransformFieldsDto and an optional list of counter names. RebuildMergedRecords maps the fields
 * through MergeFieldRecordMapper. It then prepends each counter as a Counter-typed field to every
 * record. Both inputs are cached, so a repeat call with the same instances does nothing.
 */
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;
using Pelrobex.IManWebUI.Blazor.Store.TransformFieldsUseCase;
using Pelrobex.JobDefinition.Model;
using Syncfusion.Blazor.Lists;

namespace Pelrobex.IManWebUI.Blazor.Components;

public class AuditControl: FluxorComponent
{
    [Inject] private IStateSelection<JobDefinitionEditorState, TransformEditorEntry> State { get; set; }
    [Inject] private IDispatcher Dispatcher { get; set; }
    [Parameter] public string TransformHash { get; set; }
    [Parameter] public bool Enabled { get; set; }
    
    // Tracks which TransformFieldsDto instance we last built from — rebuild only on change
    private TransformFieldsDto _mergedFields;
    private IReadOnlyList<string> _mergedCounters;
    protected IReadOnlyList<ReportGroupModel> ReportGroups => 
        _audit?.ReportGroups;

    private List<MergeFieldRecord> _mergedRecords;
    private AuditDefinitionDto     _audit;

    private TransformFieldsConsumer _fieldsConsumer;

    private const string COUNTER_DATA_TYPE = "Counter";

    private void RebuildMergedRecords(TransformFieldsDto fields, IReadOnlyList<string> counters)
    {
        // Identity, not content, decides: a new list holding the same counter names still forces a
        // rebuild.
        if (ReferenceEquals(fields, _mergedFields) && ReferenceEquals(counters, _mergedCounters))
            return;

        _mergedFields   = fields; 
        _mergedCounters = counters;
        _mergedRecords  = MergeFieldRecordMapper.Map(fields);

        // With no counters, the mapped records stay as they are, and null is cached as the last
        // counter input.
        if (counters is null) return;

        // Inject counter MergeField entries at the top of each group.
        // Counters are global — no FieldGroup membership to check.
        foreach (var rec in _mergedRecords)
        {
            // Counts only inserted counters, so skipped ones leave no gap: counters [A, B] on
            // fields [A, X] yield [B, A, X].
            var insertIndex = 0;
            foreach (var counterName in counters)
            {
                if (rec.Fields.Any(f => f.Name == counterName)) continue;  // already present
                rec.Fields.Insert(insertIndex++, new MergeField
                {
                    Name     = counterName,
                    DataType = COUNTER_DATA_TYPE
                });
            }
        }
    }
}
