// The forwarder client factory that Program puts in place of YARP's (TokenRefreshingForwarderHttpClientFactory),
// with a real OpenIddict client; an HttpListener on 127.0.0.1 plays the authorization server's token endpoint
// and the backend API, which answers with the Authorization header it was sent.
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using OpenIddict.Abstractions;
using OpenIddict.Client;
using Pelrobex.ReverseProxy.Yarp.Helpers;
using Xunit;
using Yarp.ReverseProxy.Configuration;
using Yarp.ReverseProxy.Forwarder;

namespace ReverseProxy.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own listener, service
    /// provider and token counter, and Dispose tears them down.
    /// </summary>
    public sealed class TokenRefreshingForwarderTests : IDisposable
    {
        private readonly HttpListener _listener = new();
        private readonly Uri _root;
        private readonly ServiceProvider _services;
        /// <summary>
        /// Counts the calls that reach /connect/token. The listener loop increments it with
        /// Interlocked, and the tests read it after the forward has completed.
        /// </summary>
        private int _tokenRequests;

        public TokenRefreshingForwarderTests()
        {
            // Binding port 0 lets the OS pick a free loopback port; the probe is stopped so that
            // the HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _root = new Uri($"http://127.0.0.1:{port}/");
            _listener.Prefixes.Add(_root.ToString());
            _listener.Start();
            // The serving loop runs in the background and its task is discarded; it ends when
            // Dispose closes the listener.
            _ = Task.Run(ServeAsync);

            _services = new ServiceCollection()
                .AddLogging()
                .AddOpenIddict()
                .AddClient(options =>
                {
                    // Only the refresh-token grant is used. Ephemeral keys and disabled token
                    // storage avoid any persistent key or database in the test.
                    options.AllowRefreshTokenFlow();
                    options.AddEphemeralEncryptionKey().AddEphemeralSigningKey();
                    options.DisableTokenStorage();
                    options.UseSystemNetHttp();
                    // The registration carries its server configuration inline, with the issuer
                    // and token endpoint pointing at the listener, and refresh_token among the
                    // supported grant types.
                    options.AddRegistration(new OpenIddictClientRegistration
                    {
                        Issuer = _root,
                        ClientId = "yarppkce",
                        Configuration = new OpenIddictConfiguration
                        {
                            Issuer = _root,
                            TokenEndpoint = new Uri(_root, "connect/token"),
                            GrantTypesSupported = { "refresh_token" }
                        }
                    });
                })
                .Services.BuildServiceProvider();
        }

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // Once Dispose closes the listener, GetContextAsync throws, and returning here
                // ends the loop.
                try { context = await _listener.GetContextAsync(); } catch (Exception) { return; }
                string body;
                if (context.Request.Url!.AbsolutePath == "/connect/token")
                {
                    Interlocked.Increment(ref _tokenRequests);
                    string form = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
                    // Only the form field refresh_token=old-refresh is accepted. For example,
                    // "revoked-refresh" gets a 400 invalid_grant, and "old-refresh" gets a new
                    // access and refresh token that expire in 3600 seconds.
                    bool known = form.Contains("refresh_token=old-refresh");
                    context.Response.StatusCode = known ? 200 : 400;
                    context.Response.ContentType = "application/json";
                    body = known
                        ? "{\"access_token\":\"new-access\",\"token_type\":\"Bearer\",\"expires_in\":3600,\"refresh_token\":\"new-refresh\"}"
                        : "{\"error\":\"invalid_grant\"}";
                }
                else
                {
                    // Any other path echoes the Authorization header it received, or "none" if it
                    // received none, so the response body shows what the forwarder sent.
                    body = context.Request.Headers["Authorization"] ?? "none";
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
        }

        /// <summary>A request as Program's request transform hands it on: the cookie's tokens in the request options.</summary>
        private async Task<(HttpResponseMessage Response, string SentAuthorization)> ForwardAsync(string clusterId, DateTimeOffset expires, string refreshToken)
        {
            // A new factory is made for each call, but all of them share one provider, and so one
            // OpenIddict client.
            var factory = new TokenRefreshingForwarderHttpClientFactory(_services.GetRequiredService<OpenIddictClientService>(), _services.GetRequiredService<ILoggerFactory>());
            // The cluster id decides whether a token is attached at all; see
            // AnonymousClustersGetNoToken.
            using var client = factory.CreateClient(new ForwarderHttpClientContext { ClusterId = clusterId, NewConfig = HttpClientConfig.Empty });
            var request = new HttpRequestMessage(HttpMethod.Get, new Uri(_root, "api/jobs"));
            request.Options.Set(new HttpRequestOptionsKey<string?>("backchannel_access_token"), "old-access");
            // The expiration travels as an invariant-culture string under the same option-key
            // scheme as the tokens.
            request.Options.Set(new HttpRequestOptionsKey<string?>("backchannel_access_token_expiration_date"), expires.ToString(CultureInfo.InvariantCulture));
            request.Options.Set(new HttpRequestOptionsKey<string?>("refresh_token"), refreshToken);
            var response = await client.SendAsync(request, CancellationToken.None);
            // Because of the echo in ServeAsync, the body read here is the Authorization header
            // that reached the backend.
            return (response, await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task ExpiredAccessTokenIsRefreshedAndTheNewTokensComeBackForTheCookie()
        {
            // An access token that expired a minute ago has to be refreshed before the request is
            // sent.
            var (response, sent) = await ForwardAsync("metadata-cluster", DateTimeOffset.UtcNow.AddMinutes(-1), "old-refresh");

            Assert.Equal("Bearer new-access", sent);
            // The forwarder returns this subtype only after a successful refresh; it carries the
            // new tokens so that the caller can write them back into the cookie.
            var refreshed = Assert.IsType<TokenRefreshingHttpResponseMessage>(response);
            Assert.Equal("new-access", refreshed.RefreshTokenAuthenticationResult.AccessToken);
            Assert.Equal("new-refresh", refreshed.RefreshTokenAuthenticationResult.RefreshToken);
            // With expires_in 3600, the new expiry is about an hour ahead, and so later than now.
            Assert.True(refreshed.RefreshTokenAuthenticationResult.AccessTokenExpirationDate > DateTimeOffset.UtcNow);
        }

        [Fact]
        public async Task UnexpiredAccessTokenIsForwardedWithoutRefresh()
        {
            // An access token still valid for five minutes is sent as it is, and no request
            // reaches the token endpoint.
            var (response, sent) = await ForwardAsync("metadata-cluster", DateTimeOffset.UtcNow.AddMinutes(5), "old-refresh");

            Assert.Equal("Bearer old-access", sent);
            Assert.IsNotType<TokenRefreshingHttpResponseMessage>(response);
            Assert.Equal(0, _tokenRequests);
        }

        [Fact]
        public async Task RefusedRefreshForwardsTheExpiredTokenForTheBackendToRefuse()
        {
            // The listener refuses this refresh token with a 400. The forwarder still sends the
            // expired token and returns a plain response, after exactly one token request.
            var (response, sent) = await ForwardAsync("metadata-cluster", DateTimeOffset.UtcNow.AddMinutes(-1), "revoked-refresh");

            Assert.Equal("Bearer old-access", sent);
            Assert.IsNotType<TokenRefreshingHttpResponseMessage>(response);
            Assert.Equal(1, _tokenRequests);
        }

        /// <summary>
        /// Even with a valid token in the options, requests to these two clusters go out with no
        /// Authorization header, so the backend echoes "none".
        /// </summary>
        [Theory]
        [InlineData("blazorui-cluster")]
        [InlineData("whatsNew-cluster")]
        public async Task AnonymousClustersGetNoToken(string clusterId)
        {
            var (_, sent) = await ForwardAsync(clusterId, DateTimeOffset.UtcNow.AddMinutes(5), "old-refresh");

            Assert.Equal("none", sent);
        }

        public void Dispose()
        {
            _listener.Close();
            _services.Dispose();
        }
    }
}
