/*
 * Contract for caching transform work items and reading back the entries recorded since a given
 * sequence number.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;

namespace Pelrobex.InternalServices.AuditLog.Services
{
    public interface ITransformEventCache
    {
        void Add(TransformEventWorkItem item);
        List<TransformEventCacheEntry> GetEventsSince(long lastSequence);
        long CurrentSequence { get; }
    }

    
}
