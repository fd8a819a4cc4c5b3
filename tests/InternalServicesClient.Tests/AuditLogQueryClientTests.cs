/*
 * Checks the audit-log query client against an in-process handler that answers every request with
 * one fixed status and body and records what was sent. Starting a query must post to the query
 * endpoint and carry the caller's query id in the JSON body. Cancelling must send a DELETE to that
 * id's path, treat a 404 as done and let a 500 surface as an exception.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Pelrobex.InternalServices.AuditLog.Client;
using Pelrobex.InternalServices.AuditLog.Model;
using Xunit;

namespace InternalServicesClient.Tests
{
    public class AuditLogQueryClientTests
    {
        private class Url : IAuditLogUrlProvider
        {
            public string BaseUrl => "http://localhost/auditLog/";
        }

        /// <summary>
        /// Builds a client whose every request gets the same status and body, and returns the
        /// handler so a test can read its Requests list; the null and "authorizedClient" arguments
        /// are passed as they stand.
        /// </summary>
        private static (AuditLogQueryClient, LocalHandler) Client(HttpStatusCode status, string body)
        {
            var handler = new LocalHandler((_, _) => Task.FromResult(new HttpResponseMessage(status) { Content = new StringContent(body) }));
            var client = new AuditLogQueryClient(new LocalHttpClientFactory(handler), new Url(), null, new AuditLogQuerySubscribers(), "authorizedClient");
            return (client, handler);
        }

        [Fact]
        public async Task StartQuery_posts_the_request_under_the_callers_query_id()
        {
            var queryId = Guid.NewGuid();
            var (client, handler) = Client(HttpStatusCode.OK, $"{{\"queryId\":\"{queryId}\"}}");

            var response = await client.StartQueryAsync(new AuditLogQueryRequest { ProcessId = "JOB1" }, queryId);

            Assert.Equal(queryId, response.QueryId);
            var request = handler.Requests[0];
            Assert.Equal(HttpMethod.Post, request.Method);
            // The base address ends in a slash, so the expected URI is that address with
            // api/auditlog/query appended and no doubled or missing separator.
            Assert.Equal("http://localhost/auditLog/api/auditlog/query", request.RequestUri.ToString());
            // Reads the posted body back into a request object to show the client sent the id it
            // was given rather than one of its own.
            var sent = JsonSerializer.Deserialize<AuditLogQueryRequest>(await request.Content.ReadAsStringAsync());
            Assert.Equal(queryId, sent.QueryId);
            Assert.Equal("JOB1", sent.ProcessId);
        }

        [Fact]
        public async Task CancelQuery_accepts_a_query_already_gone_but_not_a_failure()
        {
            var queryId = Guid.NewGuid();
            // A 404 with an empty body means the query is already gone, so the cancel call below
            // must complete without throwing.
            var (gone, handler) = Client(HttpStatusCode.NotFound, "");

            await gone.CancelQueryAsync(queryId);
            Assert.Equal(HttpMethod.Delete, handler.Requests[0].Method);
            Assert.EndsWith($"/api/auditlog/query/{queryId}", handler.Requests[0].RequestUri.ToString());

            var (failing, _) = Client(HttpStatusCode.InternalServerError, "");
            // A 500 on the same call is a real failure and must surface as HttpRequestException.
            await Assert.ThrowsAsync<HttpRequestException>(() => failing.CancelQueryAsync(queryId));
        }
    }
}
