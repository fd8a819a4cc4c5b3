/*
 * Turns the end of a transform run into a work item on the transform event queue. The item is
 * stamped with the tenant id given at construction and the current UTC time.
 */
using System;
using Pelrobex.Data.Transform;

namespace Pelrobex.InternalServices.AuditLog.Services
{
    public class TransformEventSignaller : ITransformEventSignaller
    {
        private readonly ITransformEventQueue _queue;
        private readonly string _tenantId;
        public TransformEventSignaller(ITransformEventQueue queue, string tenantId)
        {
            _queue = queue ?? throw new ArgumentNullException(nameof(queue));
            _tenantId = tenantId ?? throw new ArgumentNullException(nameof(tenantId));
        }

        public void OnTransformStart(string jobId, long instanceId, string transformId, short transformType)
        {
        }

        public void OnTransformEnd(string jobId, long instanceId, string transformId, short transformType, int processed, int inserted, int updated, int deleted, int errors)
        {
            // IntegrationId takes the job id, and the numeric instance id is stored as text.
            var workItem = new TransformEventWorkItem
            {
                IntegrationId = jobId,
                InstanceId = instanceId.ToString(),
                TransformId = transformId,
                TransformType = transformType,
                Timestamp = DateTime.UtcNow,
                Processed = processed,
                Inserted = inserted,
                Updated = updated,
                Deleted = deleted,
                Errors = errors,
                TenantId = _tenantId
            };

            // Blocks the calling thread until the queue accepts the item. With TransformEventQueue
            // in Wait mode, that can mean waiting for the hosted service to free space.
            _queue.QueueAsync(workItem).AsTask().GetAwaiter().GetResult();
        }
    }
}
