/*
 * Runs audit log queries scoped to the current tenant through an NHibernate stateless session.
 * BuildQuery applies the tenant filter, the optional date, process and search filters, and
 * descending Id order. ExecuteQueryAsync rebuilds that query on each pass and pages by keyset,
 * asking for rows below the last Id sent. It hands each page to the caller's callback until the
 * result cap, a short page or cancellation ends the loop. GetByInstanceIdAsync is a separate,
 * unpaged lookup of one instance's rows in ascending Id order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NHibernate;
using NHibernate.Linq;
using Pelrobex.Data.Model.AuditLogs;
using Pelrobex.Data.Repository.AuditLogs;
using Pelrobex.InternalServices.AuditLog.Model;
using Pelrobex.Tenancy.Model;

namespace Pelrobex.InternalServices.AuditLog.Services
{
    public class AuditLogQueryService : IAuditLogQueryService
    {
        /// <summary>
        /// Rows fetched per round trip; this is also the most rows passed to one callback call.
        /// </summary>
        private const int BATCH_SIZE = 200;
        /// <summary>
        /// Upper bound on rows from one ExecuteQueryAsync call, whatever MaxResults asks for.
        /// </summary>
        private const int HARD_RESULT_LIMIT = 8000;
        private readonly IStatelessSession _session;
        private readonly ITenantInfo _tenantInfo;

        public AuditLogQueryService(IStatelessSession session, ITenantInfo tenantInfo)
        {
            _session = session ?? throw new ArgumentNullException(nameof(session));
            _tenantInfo = tenantInfo ?? throw new ArgumentNullException(nameof(tenantInfo));
        }

        public async Task ExecuteQueryAsync(
            AuditLogQueryParameters parameters,
            Func<IReadOnlyList<AuditLogDto>, Task> onBatchReceived,
            CancellationToken cancellationToken = default)
        {
            if (parameters == null)
                throw new ArgumentNullException(nameof(parameters));
            if (onBatchReceived == null)
                throw new ArgumentNullException(nameof(onBatchReceived));

            // Examples: MaxResults 500 gives 500, 20000 gives 8000, and null, 0 or a negative
            // value gives 8000.
            int effectiveMax = parameters.MaxResults is > 0
                ? Math.Min(parameters.MaxResults.Value, HARD_RESULT_LIMIT)
                : HARD_RESULT_LIMIT;

            int totalSent = 0;
            // Id of the last row sent; null means the first page, which starts from the highest
            // Id.
            long? lastId = null;

            while (true)
            {
                // Checked once per page, so cancellation takes effect between batches; ToListAsync
                // also receives the token.
                cancellationToken.ThrowIfCancellationRequested();

                IQueryable<Pelrobex.Data.Repository.AuditLogs.AuditLog> baseQuery = BuildQuery(_session.Query<Pelrobex.Data.Repository.AuditLogs.AuditLog>(), parameters);

                // Keyset paging: because BuildQuery orders by descending Id, each page continues
                // below the smallest Id already sent, with no offset.
                if (lastId.HasValue)
                    baseQuery = baseQuery.Where(a => a.Id < lastId.Value);

                // The Take shrinks on the last page so the cap is not passed. Example with a cap
                // of 450: takes of 200, 200, then 50.
                List<Pelrobex.Data.Repository.AuditLogs.AuditLog> results = await baseQuery
                    .Take(Math.Min(BATCH_SIZE, effectiveMax - totalSent))
                    .ToListAsync(cancellationToken);

                if (results.Count == 0)
                    break;

                List<AuditLogDto> batch = results.Select(MapToDto).ToList();
                // The callback is awaited before the next page is read, so a slow consumer slows
                // the query instead of pages piling up.
                await onBatchReceived(batch);
                totalSent += batch.Count;

                // A page shorter than BATCH_SIZE means no more rows match. In the 450 example, the
                // final 50-row page ends the loop through the cap check instead.
                if (totalSent >= effectiveMax || results.Count < BATCH_SIZE)
                    break;

                // The batch is in descending Id order, so its last element holds the smallest Id.
                lastId = batch[batch.Count - 1].Id;
            }
        }

        public async Task<IEnumerable<AuditLogDto>> GetByInstanceIdAsync(
            string processId,
            long instanceId,
            CancellationToken cancellationToken = default)
        {
            // INSTANCEID is only unique per PROCESS, not globally. String.Empty must
            // not be silently mapped to a no-op filter.
            if (string.IsNullOrWhiteSpace(processId))
                throw new ArgumentException("Process ID is required — instance ids are only unique per process.", nameof(processId));

            // Filters on tenant, process and instance together, and sets no row limit.
            List<Pelrobex.Data.Repository.AuditLogs.AuditLog> results = await _session.Query<Pelrobex.Data.Repository.AuditLogs.AuditLog>()
                .Where(a => a.TenantId == _tenantInfo.Id
                         && a.ProcessId == processId
                         && a.InstanceId == instanceId)
                .OrderBy(a => a.Id)
                .ToListAsync(cancellationToken);

            // The mapping runs only when the caller enumerates the result, over the list already
            // loaded.
            return results.Select(MapToDto);
        }

        public IQueryable<Pelrobex.Data.Repository.AuditLogs.AuditLog> BuildQuery(IQueryable<Pelrobex.Data.Repository.AuditLogs.AuditLog> source, AuditLogQueryParameters parameters)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (parameters == null)
                throw new ArgumentNullException(nameof(parameters));

            // The tenant filter comes first and is always applied, whatever the parameters say.
            IQueryable<Pelrobex.Data.Repository.AuditLogs.AuditLog> query = source
                .Where(a => a.TenantId == _tenantInfo.Id);

            // Both date bounds are inclusive, and either may be omitted.
            if (parameters.StartDate.HasValue)
                query = query.Where(a => a.ProcessDate >= parameters.StartDate.Value);

            if (parameters.EndDate.HasValue)
                query = query.Where(a => a.ProcessDate <= parameters.EndDate.Value);

            // A null, empty or whitespace-only value skips this filter; otherwise the trimmed
            // value must equal ProcessId exactly.
            if (!string.IsNullOrWhiteSpace(parameters.ProcessId))
            {
                string processId = parameters.ProcessId.Trim();
                query = query.Where(a => a.ProcessId == processId);
            }

            if (!string.IsNullOrWhiteSpace(parameters.SearchTerm))
            {
                // The lambda captures this trimmed copy, so the trimmed text is what goes into the
                // query.
                string searchTerm = parameters.SearchTerm.Trim();
                // A row matches when any of the three text columns contains the term; null columns
                // are checked first so they never match.
                query = query.Where(a =>
                    (a.ErrorReason != null && a.ErrorReason.Contains(searchTerm)) ||
                    (a.Source != null && a.Source.Contains(searchTerm)) ||
                    (a.ResultCode != null && a.ResultCode.Contains(searchTerm)));
            }

            // ExecuteQueryAsync's Id < lastId paging depends on this descending order.
            query = query.OrderByDescending(a => a.Id);

            return query;
        }

        private static AuditLogDto MapToDto(Pelrobex.Data.Repository.AuditLogs.AuditLog entity)
        {
            return new AuditLogDto
            {
                Id = entity.Id,
                InstanceId = entity.InstanceId,
                LogType = entity.LogType,
                ErrorReason = entity.ErrorReason,
                ProcessId = entity.ProcessId,
                ResultCode = entity.ResultCode,
                Source = entity.Source,
                TransformId = entity.TransformId,
                ProcessDate = entity.ProcessDate
            };
        }
    }
}
