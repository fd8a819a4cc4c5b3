/*
 * Builds a TransformEventDto from a relayed work item and a caller-supplied sequence number,
 * copying scalar fields, casting the two enums by number, and copying per-record metrics into new
 * model objects.
 */
using Pelrobex.Data.Transform;
using Pelrobex.InternalServices.AuditLog.Model;

namespace Pelrobex.InternalServices.AuditLog.Hubs;

/// <summary>
/// Maps the relayed <see cref="TransformEventWorkItem"/> wire payload onto the audit log service's
/// own <see cref="TransformEventDto"/>, preserving the per-event record metrics and the
/// run-completion outcome.
/// </summary>
public static class TransformEventDtoMapper
{
    /// <summary>
    /// The sequence comes from the caller, not the work item.
    /// </summary>
    public static TransformEventDto ToDto(TransformEventWorkItem workItem, long sequence)
    {
        // EventKind and RunOutcome are cast by underlying number, so both enum pairs must keep
        // matching values; an unmatched number passes through unchecked.
        return new TransformEventDto
        {
            Sequence = sequence,
            EventKind = (Model.TransformEventKind)workItem.EventKind,
            RunOutcome = (Model.RunOutcome)workItem.RunOutcome,
            IntegrationId = workItem.IntegrationId,
            InstanceId = workItem.InstanceId,
            TransformId = workItem.TransformId,
            TransformType = workItem.TransformType,
            ErrorAction = workItem.ErrorAction,
            Timestamp = workItem.Timestamp,
            Processed = workItem.Processed,
            Inserted = workItem.Inserted,
            Updated = workItem.Updated,
            Deleted = workItem.Deleted,
            Errors = workItem.Errors,
            RecordMetrics = MapRecordMetrics(workItem)
        };
    }

    private static List<RecordLevelMetrics> MapRecordMetrics(TransformEventWorkItem workItem)
    {
        // A null source list yields an empty list, so the DTO's RecordMetrics is never null.
        if (workItem.RecordMetrics is null)
        {
            return new List<RecordLevelMetrics>();
        }

        // Entries keep their source order and are materialized immediately by ToList.
        return workItem.RecordMetrics.Select(metrics => new RecordLevelMetrics
        {
            RecordId = metrics.RecordId,
            Processed = metrics.Processed,
            Inserted = metrics.Inserted,
            Updated = metrics.Updated,
            Deleted = metrics.Deleted,
            Errors = metrics.Errors
        }).ToList();
    }
}
