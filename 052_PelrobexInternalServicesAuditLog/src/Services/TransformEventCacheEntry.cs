/*
 * Pairs a transform event with the sequence number the cache assigned to it.
 */
namespace Pelrobex.InternalServices.AuditLog.Services
{
    public class TransformEventCacheEntry
    {
        public long Sequence { get; set; }
        public TransformEventWorkItem Event { get; set; }
    }
}
