/*
 * Tests ApiClient against a LocalHandler that answers each request with a given reply or exception
 * and keeps the requests it received, so no network is involved. Client builds the client and
 * handler pair from one answer delegate. The tests then inspect what was sent and what came back
 * or was thrown. They cover the bearer header, case-insensitive JSON binding, the text and status
 * of ApiClientException for error replies and transport failures, null for a 204, and the split
 * between timeouts and the caller's own cancellation.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.InternalServices.Client;
using Xunit;

namespace InternalServicesClient.Tests
{
    public class ApiClientTests
    {
        /// <summary>
        /// Gives the bare token, and the client adds the "Bearer " prefix itself.
        /// </summary>
        private class TokenProvider : IClientAuthenticationHeaderProvider
        {
            public string AuthorizationHeader => "token-1";
        }

        /// <summary>
        /// The PascalCase properties are filled from the camelCase JSON in the replies.
        /// </summary>
        public class Job
        {
            public string JobId { get; set; }
            public int Count { get; set; }
        }

        private static (ApiClient, LocalHandler) Client(Func<HttpRequestMessage, CancellationToken, Task<HttpResponseMessage>> answer)
        {
            var handler = new LocalHandler(answer);
            return (new ApiClient(new TokenProvider(), new LocalHttpClientFactory(handler)), handler);
        }

        /// <summary>
        /// Wraps a status and a string body in a completed task, the shape that LocalHandler's
        /// answer delegate returns.
        /// </summary>
        private static Task<HttpResponseMessage> Reply(HttpStatusCode status, string body) =>
            Task.FromResult(new HttpResponseMessage(status) { Content = new StringContent(body) });

        [Fact]
        public async Task Get_sends_the_bearer_token_and_reads_the_reply_whatever_its_casing()
        {
            var (client, handler) = Client((_, _) => Reply(HttpStatusCode.OK, "{\"jobId\":\"J1\",\"count\":3}"));

            Job job = await client.Get<Job>("http://localhost/entityPersistence/jobs/J1");

            Assert.Equal("J1", job.JobId);
            Assert.Equal(3, job.Count);
            Assert.Equal("Bearer token-1", handler.Requests[0].Headers.Authorization.ToString());
            Assert.Equal(HttpMethod.Get, handler.Requests[0].Method);
        }

        /// <summary>
        /// A body with Type, Message and StatusCode is rendered from those fields. Any other JSON
        /// is quoted raw with ApiException and the status name. An empty body falls back to the
        /// reason phrase, which is "Not Found" for a 404.
        /// </summary>
        [Theory]
        [InlineData("{\"Type\":\"KeyNotFoundException\",\"Message\":\"no job J1\",\"StatusCode\":404}", "KeyNotFoundException: no job J1 404")]
        [InlineData("{\"type\":\"X\",\"detail\":\"other shape\"}", "ApiException: {\"type\":\"X\",\"detail\":\"other shape\"} NotFound")]
        [InlineData("", "ApiException: Not Found NotFound")]
        public async Task An_error_reply_becomes_an_ApiClientException_with_its_status(string body, string expected)
        {
            var (client, _) = Client((_, _) => Reply(HttpStatusCode.NotFound, body));

            var ex = await Assert.ThrowsAsync<ApiClientException>(() => client.Delete<Job>("http://localhost/jobs/J1"));

            Assert.Equal(HttpStatusCode.NotFound, ex.StatusCode);
            // Whatever the body, the message names the method and the URL that failed.
            Assert.Contains("DELETE http://localhost/jobs/J1", ex.Message);
            Assert.EndsWith(expected, ex.Message);
        }

        [Fact]
        public async Task A_delete_answered_with_no_content_returns_no_result()
        {
            // A 204 has no content to read, so Delete returns the default null instead of failing.
            var (client, _) = Client((_, _) => Task.FromResult(new HttpResponseMessage(HttpStatusCode.NoContent)));

            Assert.Null(await client.Delete<Job>("http://localhost/jobs/J1"));
        }

        [Fact]
        public async Task A_network_failure_becomes_an_ApiClientException_holding_it()
        {
            // The delegate throws synchronously, before any reply exists, so the wrapped exception
            // carries no status.
            var (client, _) = Client((_, _) => throw new HttpRequestException("connection refused"));

            var ex = await Assert.ThrowsAsync<ApiClientException>(() => client.Post<Job, Job>("http://localhost/jobs", new Job()));

            Assert.IsType<HttpRequestException>(ex.InnerException);
            Assert.Null(ex.StatusCode);
        }

        [Fact]
        public async Task A_cancellation_the_caller_did_not_ask_for_is_a_timeout_and_its_own_passes_through()
        {
            // Here the cancellation's token is not one the caller supplied, so the client reports
            // it as a timeout.
            var (client, _) = Client((_, token) => Task.FromException<HttpResponseMessage>(new TaskCanceledException("timed out", null, token)));

            await Assert.ThrowsAsync<ApiClientTimeoutException>(() => client.Get<Job>("http://localhost/jobs"));

            using var cancelled = new CancellationTokenSource();
            cancelled.Cancel();
            // A token cancelled before the call passes through as an OperationCanceledException or
            // a subtype of it, which ThrowsAnyAsync accepts, but never as the timeout exception.
            var ex = await Assert.ThrowsAnyAsync<OperationCanceledException>(() => client.Get<Job>("http://localhost/jobs", cancellationToken: cancelled.Token));
            Assert.IsNotType<ApiClientTimeoutException>(ex);
        }
    }
}
