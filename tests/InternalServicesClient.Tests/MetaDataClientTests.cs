/*
 * Checks MetaDataClient over ApiClient and a local handler, covering the URLs it builds, the
 * bodies it posts and what MetaDataCache keeps. Each test logs every call as "METHOD path?query
 * body" and answers by the action segment of the path through Replies. A presenter must be loaded
 * first; the client then fetches supported imports, views and field descriptions once each and
 * serves repeats from the cache. Closing by job or by hash, invalidating a connector and a failed
 * load are checked by the calls logged and by the presenter state the client reports afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Pelrobex.InternalServices.Client;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.InternalServices.MetaData.Model;
using Pelrobex.InternalServices.OAuthBff.Client;
using Xunit;

namespace InternalServicesClient.Tests
{
    public class MetaDataClientTests
    {
        private class TokenProvider : IClientAuthenticationHeaderProvider
        {
            public string AuthorizationHeader => "token-1";
        }

        /// <summary>
        /// Answers by the action of the request path; records "METHOD path?query body" for each call.
        /// </summary>
        private static (MetaDataClient, List<string>) Client(Func<string, string> replyFor, HttpStatusCode status = HttpStatusCode.OK)
        {
            // Shared with the handler's closure, so the test sees calls in the order the client
            // made them.
            var calls = new List<string>();
            var handler = new LocalHandler(async (request, _) =>
            {
                // A leading space is added only when there is content, so a GET logs as "GET
                // path?query" and a POST as "POST path json".
                string body = request.Content == null ? "" : " " + await request.Content.ReadAsStringAsync();
                calls.Add(request.Method + " " + request.RequestUri.PathAndQuery + body);
                // Splitting "/metadata-api/MetaPresenter/LoadMetaPresenter" on '/' gives "",
                // "metadata-api", "MetaPresenter", "LoadMetaPresenter", so index 3 is the action;
                // for ".../InvalidateConnector/My%20Connector.dll" it is "InvalidateConnector".
                string action = request.RequestUri.AbsolutePath.Split('/')[3];
                return new HttpResponseMessage(status) { Content = new StringContent(replyFor(action)) };
            });
            var apiClient = new ApiClient(new TokenProvider(), new LocalHttpClientFactory(handler));
            // The base address has no trailing slash, yet the expected paths keep its
            // /metadata-api segment in front of MetaPresenter.
            return (new MetaDataClient(new MetaDataUrlProvider("http://localhost:5010/metadata-api"), apiClient, new MetaDataCache()), calls);
        }

        /// <summary>
        /// Actions not named here, such as loading, closing and invalidating, get a bare status
        /// reply.
        /// </summary>
        private static string Replies(string action) => action switch
        {
            "GetSupportedImports" => "{\"PermittedImports\":[{\"Id\":\"cust\",\"Name\":\"Customers\",\"UpdateOperations\":0,\"Options\":{},\"Records\":[]}]}",
            "Views" => "{\"views\":[{\"id\":\"v1\",\"description\":\"Summary\"}]}",
            "GetFieldDescriptions" => "{\"fieldDescriptions\":{\"id\":\"v1\",\"description\":\"Described\"}}",
            _ => "{\"status\":true}"
        };

        private static Task Load(MetaDataClient client, string jobId, string hashCode) =>
            client.LoadPresenter(new LoadMetaPresenterRequest { JobId = jobId, HashCode = hashCode, SystemId = "S1" });

        [Fact]
        public async Task A_presenter_is_loaded_once_at_the_service_root_of_the_base_address()
        {
            var (client, calls) = Client(Replies);
            // Before any load the pair is unknown to the client.
            Assert.Equal(PresenterState.NotLoaded, client.MetaPresenterState("J1", "H1"));

            await Load(client, "J1", "H1");
            await Load(client, "J1", "H1");

            // Single proves the second load sent nothing; joining the first two space-separated
            // parts leaves method and path and drops the JSON body.
            Assert.Equal("POST /metadata-api/MetaPresenter/LoadMetaPresenter", calls.Single().Split(' ').Take(2).Aggregate((a, b) => a + " " + b));
            Assert.Contains("\"JobId\":\"J1\"", calls[0]);
            Assert.Equal(PresenterState.PresenterLoaded, client.MetaPresenterState("J1", "H1"));
        }

        [Fact]
        public async Task Imports_views_and_field_descriptions_are_fetched_once_then_served_from_the_cache()
        {
            var (client, calls) = Client(Replies);
            await Load(client, "J1", "H1");

            // The first SetImport makes two GETs, supported imports then views; the second makes
            // none.
            var views = await client.SetImport("J1", "H1", "cust");
            await client.SetImport("J1", "H1", "cust");
            var fields = await client.GetFieldDescriptions("J1", "H1", "cust", "v1");
            var again = await client.GetFieldDescriptions("J1", "H1", "cust", "v1");

            // Skip(1) drops the load POST; each GET appears exactly once, so the repeated
            // SetImport and GetFieldDescriptions calls were answered from the cache.
            Assert.Equal(new[]
            {
                "GET /metadata-api/MetaPresenter/GetSupportedImports?jobId=J1&hashCode=H1",
                "GET /metadata-api/MetaPresenter/Views?jobId=J1&hashCode=H1&importType=cust",
                "GET /metadata-api/MetaPresenter/GetFieldDescriptions?jobId=J1&hashCode=H1&importType=cust&viewId=v1"
            }, calls.Skip(1));
            Assert.Equal("v1", views.Single().Id);
            Assert.Equal("Described", fields.Description);
            // The cached object itself is returned, not a fresh copy.
            Assert.Same(fields, again);
            Assert.Equal(PresenterState.ImportSet, client.MetaPresenterState("J1", "H1"));
        }

        [Fact]
        public async Task Closing_by_job_posts_its_hash_codes_and_drops_only_that_jobs_presenters()
        {
            var (client, calls) = Client(Replies);
            await Load(client, "J1", "H1");
            await Load(client, "J1", "H2");
            await Load(client, "J2", "H3");

            await client.ClosePresenterByJob("J1");

            // One POST carries both of J1's hash codes in the order they were loaded; J2's H3 is
            // left out.
            Assert.Equal("POST /metadata-api/MetaPresenter/CloseMetaPresenter {\"JobId\":\"J1\",\"HashCodes\":[\"H1\",\"H2\"]}", calls.Last());
            // H2 is checked to show every hash of J1 was dropped, not just the first.
            Assert.Equal(PresenterState.NotLoaded, client.MetaPresenterState("J1", "H2"));
            Assert.Equal(PresenterState.PresenterLoaded, client.MetaPresenterState("J2", "H3"));
        }

        [Fact]
        public async Task Closing_a_hash_drops_its_reader_and_writer_presenters()
        {
            var (client, calls) = Client(Replies);
            await Load(client, "J1", "H1");
            // A writer presenter is loaded under the same job and hash as the reader.
            await client.LoadWriterPresenter(new LoadWriterPresenterRequest { JobId = "J1", HashCode = "H1", ConnectorString = "abc" });

            await client.ClosePresenter("J1", "H1");

            // After one close under that hash the pair reports NotLoaded again.
            Assert.Equal(PresenterState.NotLoaded, client.MetaPresenterState("J1", "H1"));
        }

        [Fact]
        public async Task Invalidating_a_connector_escapes_its_name_and_closes_every_cached_presenter()
        {
            var (client, calls) = Client(Replies);
            await Load(client, "J2", "H3");

            await client.InvalidateConnector("My Connector.dll");

            // calls[0] is the load; the space in the connector name must reach the path escaped as
            // %20.
            Assert.StartsWith("POST /metadata-api/MetaPresenter/InvalidateConnector/My%20Connector.dll", calls[1]);
            // The invalidate is followed by a close POST for each cached presenter, here only
            // J2/H3.
            Assert.Equal("POST /metadata-api/MetaPresenter/CloseMetaPresenter {\"JobId\":\"J2\",\"HashCodes\":[\"H3\"]}", calls[2]);
            Assert.Equal(PresenterState.NotLoaded, client.MetaPresenterState("J2", "H3"));
        }

        [Fact]
        public async Task A_failed_load_leaves_nothing_cached()
        {
            // Every call fails with a 500 and an empty body.
            var (client, calls) = Client(_ => "", HttpStatusCode.InternalServerError);

            // ApiClient reports the failed status as ApiClientException.
            await Assert.ThrowsAsync<ApiClientException>(() => Load(client, "J1", "H1"));

            Assert.Equal(PresenterState.NotLoaded, client.MetaPresenterState("J1", "H1"));
        }
    }
}
