/*
 * In-memory store of recent transform events, each tagged with a sequence number; CurrentSequence
 * is the latest number handed out.
 */
using System.Collections.Generic;

namespace Pelrobex.InternalServices.AuditLog.Services
{
    public interface ITransformEventCache
    {
        long CurrentSequence { get; }
        void Add(TransformEventWorkItem item);
        List<TransformEventCacheEntry> GetEventsSince(long lastSequence);
    }
}
