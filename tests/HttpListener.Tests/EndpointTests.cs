// An endpoint stored in HTTPLISTENERENDPOINTS answers a request by running its job inline, and the
// listener's authentication rule for endpoints that do not allow anonymous callers.
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace HttpListener.Tests
{
    [Collection(nameof(ListenerFixture))]
    public sealed class EndpointTests
    {
        private readonly ListenerFixture _fixture;

        public EndpointTests(ListenerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task EndpointRunsItsJobOnTheRequestBody()
        {
            HttpResponseMessage response = await _fixture.Client.PostAsync("/go", new StringContent("https://example.org/next"));

            // The redirect writer's default status, to the address the listener reader read from the body.
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            Assert.Equal("https://example.org/next", response.Headers.Location?.AbsoluteUri);
            Assert.True(response.Headers.Contains("X-Correlation-Id"));
        }

        [Fact]
        public async Task EndpointRedirectsToARelativeAddressAsTheJobGivesIt()
        {
            // Unlicensed, the listener admits two requests a second in all: this request takes a second of its own.
            await Task.Delay(1100);
            HttpResponseMessage response = await _fixture.Client.PostAsync("/go", new StringContent("/orders/next"));
            await Task.Delay(1100);

            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            Assert.Equal("/orders/next", response.Headers.Location?.OriginalString);
        }

        [Fact]
        public async Task EndpointWithoutAnonymousAccessChallengesACallerWithoutCredentials()
        {
            HttpResponseMessage response = await _fixture.Client.PostAsync("/secure", new StringContent("https://example.org/next"));

            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            // Both schemes are offered, as the request named none.
            Assert.Equal(new[] { "Basic", "Bearer" }, response.Headers.WwwAuthenticate.Select(header => header.Scheme));
        }
    }
}
