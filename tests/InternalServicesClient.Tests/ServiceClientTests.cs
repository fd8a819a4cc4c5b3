/*
 * Checks how two clients built on ApiClient turn their base addresses into request URLs, using a
 * local handler that returns fixed JSON. The merge handler keeps the base address's path and adds
 * OAuthMediator before the given route; the data service client drops the base path and posts to
 * DataService at the host root. Both tests also check the reply is deserialized into the typed
 * response.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Pelrobex.InternalServices.Client;
using Pelrobex.InternalServices.DataService.Client;
using Pelrobex.InternalServices.DataService.Model;
using Pelrobex.InternalServices.OAuthBff.Client;
using Xunit;

namespace InternalServicesClient.Tests
{
    public class ServiceClientTests
    {
        private class TokenProvider : IClientAuthenticationHeaderProvider
        {
            public string AuthorizationHeader => "token-1";
        }

        /// <summary>
        /// Stands for both the sent and the returned entity; the reply below uses the lowercase key
        /// "name", and the test expects it to fill Name.
        /// </summary>
        public class Connection
        {
            public string Name { get; set; }
        }

        /// <summary>
        /// Every request gets a 200 with the given JSON; the handler is returned so the test can
        /// read the URI and method sent.
        /// </summary>
        private static (ApiClient, LocalHandler) Api(string reply)
        {
            var handler = new LocalHandler((_, _) =>
                Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(reply) }));
            return (new ApiClient(new TokenProvider(), new LocalHttpClientFactory(handler)), handler);
        }

        [Fact]
        public async Task A_merge_is_posted_under_the_mediator_path_of_the_bff_address()
        {
            var (api, handler) = Api("{\"entity\":{\"name\":\"merged\"}}");
            var mergeHandler = new OAuthMergeHandler(new OAuthBffUrlProvider("http://localhost:5020/oauthbff-api/"), api);

            var response = await mergeHandler.MergeEntities<Connection, Connection>("SystemConnection/Merge", new Connection { Name = "mine" });

            // The base ends in a slash, so "oauthbff-api/" is kept and "OAuthMediator/" is put
            // before the route given to MergeEntities.
            Assert.Equal("http://localhost:5020/oauthbff-api/OAuthMediator/SystemConnection/Merge", handler.Requests[0].RequestUri.ToString());
            Assert.Equal(HttpMethod.Post, handler.Requests[0].Method);
            Assert.Equal("merged", response.Entity.Name);
        }

        [Fact]
        public async Task A_transform_is_executed_at_the_data_service_root_of_the_base_address()
        {
            var (api, handler) = Api("{\"status\":true,\"message\":\"queued\"}");
            var urlProvider = new DataServiceUrlProvider("http://localhost:5030/dataservice-api");
            // The client is async-disposable, hence await using; the hub factory is built on the
            // same URL provider, and the null argument is passed as it stands.
            await using var client = new DataServiceClient(urlProvider, api, null, new HubConnectionFactory(urlProvider), new DataServiceSubscribers());

            var response = await client.ExecuteTransform(new DataServiceRequest { JobId = "J1", TransformHash = "T1" });

            // Unlike the merge case, "/dataservice-api" is not in the URI: the call goes to
            // DataService at the host root.
            Assert.Equal("http://localhost:5030/DataService/ExecuteTransform", handler.Requests[0].RequestUri.ToString());
            Assert.True(response.Status);
            Assert.Equal("queued", response.Message);
        }
    }
}
