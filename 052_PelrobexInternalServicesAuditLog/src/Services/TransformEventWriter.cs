/*
 * Inserts one row per work item into the TRANSFORMEVENT table of the tenant's database. The tenant
 * id string is parsed to an integer, which selects the session builder and is also stored in the
 * row. The insert runs as parameterised SQL in its own session and transaction.
 */
using System;
using System.Threading.Tasks;
using NHibernate;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.InternalServices.AuditLog.Services
{
    public class TransformEventWriter : ITransformEventWriter
    {
        private readonly ISessionBuilderCache _sessionBuilderCache;

        public TransformEventWriter(ISessionBuilderCache sessionBuilderCache)
        {
            _sessionBuilderCache = sessionBuilderCache ?? throw new ArgumentNullException(nameof(sessionBuilderCache));
        }

        public async Task WriteAsync(TransformEventWorkItem workItem)
        {
            if (workItem == null)
                throw new ArgumentNullException(nameof(workItem));

            // The tenant id is parsed before any session opens, so a bad value throws
            // InvalidOperationException without touching the database.
            int tenantId = ParseTenantId(workItem.TenantId);
            Pelrobex.Data.Repository.OM.ISessionBuilder builder = _sessionBuilderCache.Get(tenantId);

            // The session and transaction are disposed at the end of the block; if the insert
            // throws, CommitAsync never runs, so nothing is committed.
            using (ISession session = builder.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                // TIMESTAMP is bracketed because it is a reserved word in SQL Server. All values
                // are bound as named parameters, and TENANTID receives the parsed integer, not the
                // original string.
                await session.CreateSQLQuery(@"
                    INSERT INTO TRANSFORMEVENT (INTEGRATIONID, INSTANCEID, TRANSFORMID, TRANSFORMTYPE, [TIMESTAMP], PROCESSED, INSERTED, UPDATED, DELETED, ERRORS, TENANTID)
                    VALUES (:integrationId, :instanceId, :transformId, :transformType, :timestamp, :processed, :inserted, :updated, :deleted, :errors, :tenantId)")
                    .SetParameter("integrationId", workItem.IntegrationId)
                    .SetParameter("instanceId", workItem.InstanceId)
                    .SetParameter("transformId", workItem.TransformId)
                    .SetParameter("transformType", workItem.TransformType)
                    .SetParameter("timestamp", workItem.Timestamp)
                    .SetParameter("processed", workItem.Processed)
                    .SetParameter("inserted", workItem.Inserted)
                    .SetParameter("updated", workItem.Updated)
                    .SetParameter("deleted", workItem.Deleted)
                    .SetParameter("errors", workItem.Errors)
                    .SetParameter("tenantId", tenantId)
                    .ExecuteUpdateAsync();

                await transaction.CommitAsync();
            }
        }

        private static int ParseTenantId(string tenantId)
        {
            // Tenant tag is "{integer}." - strip trailing dot before parsing
            string trimmed = tenantId.TrimEnd('.');

            // TrimEnd removes every trailing dot, so "42." and "42.." both give 42, while "4.2"
            // keeps its inner dot and fails the parse.
            if (!int.TryParse(trimmed, out int result))
                throw new InvalidOperationException($"Invalid tenant ID format: '{tenantId}'. Expected integer.");

            return result;
        }
    }
}
