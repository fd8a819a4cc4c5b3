/*
 * Exposes the audit log HTTP endpoints for the current tenant. A search request does not run
 * inline. StartQuery registers a cancellation token under the query id, packs the filters, tenant
 * and token into a work item, queues it and returns the id at once. CancelQuery signals that token
 * through the same registry, which is what links the two calls. Lookups by instance id run
 * directly through the query executor and need a process id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.Data.Model.AuditLogs;
using Pelrobex.InternalServices.AuditLog.Model;
using Pelrobex.InternalServices.AuditLog.Services;
using Pelrobex.Tenancy.Model;

namespace Pelrobex.InternalServices.AuditLog.Controllers
{
    [ApiController]
    [Route("api/auditlog")]
    public class AuditLogController : ControllerBase
    {
        private readonly IAuditLogQueryQueue _queryQueue;
        private readonly IAuditLogQueryCancellationRegistry _cancellationRegistry;
        private readonly IAuditLogQueryExecutor _queryExecutor;
        private readonly ITenantInfo _tenantInfo;

        public AuditLogController(
            IAuditLogQueryQueue queryQueue,
            IAuditLogQueryCancellationRegistry cancellationRegistry,
            IAuditLogQueryExecutor queryExecutor,
            ITenantInfo tenantInfo)
        {
            _queryQueue = queryQueue;
            _cancellationRegistry = cancellationRegistry;
            _queryExecutor = queryExecutor;
            _tenantInfo = tenantInfo;
        }

        [HttpPost("query")]
        public async Task<ActionResult<AuditLogQueryResponse>> StartQuery([FromBody] AuditLogQueryRequest request)
        {
            // A QueryId supplied by the caller is kept, so the caller knows the id before the
            // response arrives; otherwise a new Guid is created.
            Guid queryId = request.QueryId ?? Guid.NewGuid();
            // The token is registered before queueing, so it already exists when the work item is
            // dequeued and when a DELETE for this id arrives.
            System.Threading.CancellationToken ct = _cancellationRegistry.Register(queryId);

            // BatchSize is not set here, so the work item keeps its default of 100.
            AuditLogQueryWorkItem workItem = new AuditLogQueryWorkItem
            {
                QueryId = queryId,
                TenantId = _tenantInfo.Id.ToString(),
                StartDate = request.StartDate,
                EndDate = request.EndDate,
                ProcessId = request.ProcessId,
                SearchTerm = request.SearchTerm,
                MaxResults = request.MaxResults,
                CancellationToken = ct
            };

            // This waits only for the queue to accept the item, not for the query to run.
            await _queryQueue.QueueQueryAsync(workItem);

            return Ok(new AuditLogQueryResponse
            {
                QueryId = queryId
            });
        }

        [HttpDelete("query/{queryId:guid}")]
        public IActionResult CancelQuery(Guid queryId)
        {
            // The TryCancel result is ignored, so an unknown or already finished id still gets 204
            // No Content.
            _cancellationRegistry.TryCancel(queryId);
            return NoContent();
        }

        [HttpGet("instance/{instanceId:long}")]
        public async Task<ActionResult<IEnumerable<AuditLogDto>>> GetByInstanceId(long instanceId, [FromQuery] string processId)
        {
            // INSTANCEID is only unique per PROCESS, so processId is mandatory.
            if (string.IsNullOrWhiteSpace(processId))
                return BadRequest("processId is required — instance ids are only unique per process.");

            // The tenant comes from the current request's tenant, passed as a string.
            IEnumerable<AuditLogDto> results = await _queryExecutor.GetByInstanceIdAsync(_tenantInfo.Id.ToString(), processId, instanceId);
            return Ok(results);
        }
    }
}
