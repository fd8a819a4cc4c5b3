using NHibernate.Linq;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Data.Repository.TransformEvents;
using Pelrobex.Data.Transform;

namespace Pelrobex.InternalServices.AuditLog.Services;

/// <summary>
/// Reads the tail of recently processed transform events out of the database of tenant <c>0</c>
/// so that a connecting client can be caught up on what it missed.
/// </summary>
public class TransformEventHistoryReader : ITransformEventHistoryReader
{
    private readonly ISessionBuilderCache _sessionBuilderCache;

    public TransformEventHistoryReader(ISessionBuilderCache sessionBuilderCache)
    {
        _sessionBuilderCache = sessionBuilderCache ?? throw new ArgumentNullException(nameof(sessionBuilderCache));
    }

    /// <inheritdoc />
    public async Task<IReadOnlyList<Pelrobex.Data.Transform.TransformEventWorkItem>> ReadRecentEventsAsync(int maxEvents, int maxAgeDays,
        CancellationToken cancellationToken = default)
    {
        // Computed once in UTC, so Timestamp is compared as UTC; a maxAgeDays of 0 keeps only
        // events from the last instant up to now.
        DateTime cutoff = DateTime.UtcNow.AddDays(-maxAgeDays);

        using NHibernate.IStatelessSession session = OpenStatelessSession();

        // Filtering by age before Take means fewer than maxEvents rows come back when the window
        // is sparse; ordering by Id rather than Timestamp picks the newest by insertion.
        List<TransformEvent> descending = await session.Query<TransformEvent>()
            .Where(e => e.Timestamp >= cutoff)
            .OrderByDescending(e => e.Id)
            .Take(maxEvents)
            .ToListAsync(cancellationToken);

        // Return oldest first so the client sees them in feed order.
        descending.Reverse();

        // Mapping happens after the session query has completed, so no lazy loading runs against
        // the disposed session.
        return descending.Select(MapToWorkItem).ToList();
    }

    /// <summary>
    /// Opens a stateless session against the database of tenant <c>0</c>.
    /// </summary>
    protected virtual NHibernate.IStatelessSession OpenStatelessSession()
    {
        // Virtual so tests can supply a session; always tenant 0's database, which holds events
        // for all tenants.
        return _sessionBuilderCache.Get(0).OpenStatelessSession();
    }

    private static Pelrobex.Data.Transform.TransformEventWorkItem MapToWorkItem(TransformEvent entity)
    {
        // Stored events carry no per-record metrics or error action, so these are set to an empty
        // list and zero.
        return new Pelrobex.Data.Transform.TransformEventWorkItem
        {
            IntegrationId = entity.IntegrationId,
            InstanceId = entity.InstanceId,
            TransformId = entity.TransformId,
            TransformType = (short)entity.TransformType,
            ErrorAction = 0,
            Timestamp = entity.Timestamp,
            Processed = entity.Processed,
            Inserted = entity.Inserted,
            Updated = entity.Updated,
            Deleted = entity.Deleted,
            Errors = entity.Errors,
            TenantId = entity.TenantId.ToString(),
            RecordMetrics = new List<RecordEventMetrics>()
        };
    }
}
