// Audit log query: AUDITLOG rows, written as the log committer (088 LogQueueReceive) writes them, come back
// through POST api/auditlog/query as result batches to the hub group of the query, and through GET instance/{id}.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using Pelrobex.Data.Model.AuditLogs;
using Pelrobex.InternalServices.AuditLog.Model;
using Xunit;

namespace AuditLog.Tests
{
    /// <summary>
    /// Every class in this collection shares one fixture, so one host and one product database
    /// serve them all, and AUDITLOG rows persist across tests. Distinct process ids keep each test
    /// from matching another test's rows.
    /// </summary>
    [Collection(nameof(AuditLogFixture))]
    public sealed class AuditLogQueryTests
    {
        private readonly AuditLogFixture _fixture;

        public AuditLogQueryTests(AuditLogFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task QueryStreamsTheTenantsMatchingEntriesToTheQueryGroup()
        {
            // Tenant 2's row also has process QRY1. Its absence from the results shows the query
            // is limited to the caller's tenant, tenant 1 from the fixture's DataKey claim.
            Commit(1, "QRY1", 11, "Job started");
            Commit(1, "QRY1", 11, "Customer 42 rejected");
            Commit(1, "QRY2", 12, "Customer 42 rejected");
            Commit(2, "QRY1", 13, "Other tenant");

            List<AuditLogDto> byProcess = await QueryAsync(new AuditLogQueryRequest { ProcessId = "QRY1" });
            // Results come newest first, so the later of the two QRY1 commits, which has the
            // larger id, leads.
            Assert.Equal(new[] { "Customer 42 rejected", "Job started" }, byProcess.Select(e => e.ErrorReason));
            Assert.True(byProcess[0].Id > byProcess[1].Id);

            // "Customer 42" matches the QRY1 and QRY2 rows of tenant 1. With MaxResults 1 only the
            // newest is kept, which is QRY2, the later commit.
            List<AuditLogDto> bySearch = await QueryAsync(new AuditLogQueryRequest { SearchTerm = "Customer 42", MaxResults = 1 });
            Assert.Equal("QRY2", Assert.Single(bySearch).ProcessId);
        }

        [Fact]
        public async Task InstanceEntriesNeedTheirProcess()
        {
            Commit(1, "INST1", 21, "Transform T1 started");
            Commit(1, "INST1", 21, "Transform T1 ended");
            // INST2 shares instance 21, so only the processId filter keeps it out of the result.
            Commit(1, "INST2", 21, "Another process");
            var client = _fixture.Server.CreateClient();

            // The service writes enums by name (StringEnumConverter).
            var json = new JsonSerializerOptions(JsonSerializerDefaults.Web) { Converters = { new JsonStringEnumConverter() } };
            var entries = await client.GetFromJsonAsync<AuditLogDto[]>("api/auditlog/instance/21?processId=INST1", json);
            // Unlike the query, instance entries come back oldest first: started, then ended.
            Assert.Equal(new[] { "Transform T1 started", "Transform T1 ended" }, entries.Select(e => e.ErrorReason));
            // Without processId the endpoint answers 400 instead of returning entries from every
            // process of the instance.
            Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync("api/auditlog/instance/21")).StatusCode);
        }

        /// <summary>
        /// Joins the query's hub group before posting, so no batch sent right after the POST is
        /// missed. Results arrive only over the hub; the HTTP response carries just the QueryId.
        /// </summary>
        private async Task<List<AuditLogDto>> QueryAsync(AuditLogQueryRequest request)
        {
            request.QueryId = Guid.NewGuid();
            var results = new List<AuditLogDto>();
            // RunContinuationsAsynchronously keeps the awaiting test from resuming inline on the
            // hub connection's callback.
            var complete = new TaskCompletionSource<Guid>(TaskCreationOptions.RunContinuationsAsynchronously);
            await using HubConnection connection = await _fixture.ConnectAsync("hubs/auditLog");
            // Results may arrive in several batches, and each batch is appended in the order
            // received.
            connection.On<AuditLogDto[]>("ReceiveResults", batch => results.AddRange(batch));
            connection.On<Guid>("QueryComplete", id => complete.TrySetResult(id));
            // An error faults the task, so the test fails with the server's message instead of
            // waiting out the timeout.
            connection.On<Guid, string>("QueryError", (id, error) => complete.TrySetException(new Exception(error)));
            await connection.InvokeAsync("JoinQuery", request.QueryId.ToString());

            HttpResponseMessage response = await _fixture.Server.CreateClient().PostAsJsonAsync("api/auditlog/query", request);
            Assert.Equal(request.QueryId, (await response.Content.ReadFromJsonAsync<AuditLogQueryResponse>()).QueryId);
            // WaitAsync raises TimeoutException if QueryComplete has not arrived within 30
            // seconds.
            Assert.Equal(request.QueryId, await complete.Task.WaitAsync(TimeSpan.FromSeconds(30)));
            return results;
        }

        /// <summary>The log committer's INSERT (088 LogQueueReceive).</summary>
        private void Commit(int tenantId, string processId, long instanceId, string reason)
        {
            using SqlConnection connection = _fixture.Open();
            // Parameterised insert. LOGTYPE, RESULTCODE, SOURCE and TFORMID are the same for every
            // row, so rows differ only by tenant, process, instance, reason and time.
            var insert = new SqlCommand("INSERT INTO [dbo].[AUDITLOG]([LOGTYPE],[PROCESSID],[INSTANCEID],[TIMESTAMP],[RESULTCODE],[RESULTREASON],[SOURCE],[TFORMID], [TENANTID]) VALUES(@LOGTYPE, @PROCESSID, @INSTANCEID, @TIMESTAMP, @RESULTCODE,@RESULTREASON, @SOURCE, @TFORMID, @TENANTID)", connection);
            insert.Parameters.AddWithValue("@LOGTYPE", 1);
            insert.Parameters.AddWithValue("@PROCESSID", processId);
            insert.Parameters.AddWithValue("@INSTANCEID", instanceId);
            // Local time from DateTime.Now, taken at commit.
            insert.Parameters.AddWithValue("@TIMESTAMP", DateTime.Now);
            insert.Parameters.AddWithValue("@RESULTCODE", "-1");
            insert.Parameters.AddWithValue("@RESULTREASON", reason);
            insert.Parameters.AddWithValue("@SOURCE", "TransformCoordinator");
            insert.Parameters.AddWithValue("@TFORMID", "T1");
            insert.Parameters.AddWithValue("@TENANTID", tenantId);
            insert.ExecuteNonQuery();
        }
    }
}
