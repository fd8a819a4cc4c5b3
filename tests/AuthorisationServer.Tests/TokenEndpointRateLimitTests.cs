// AU1: the token endpoint's own limit (ten requests a minute from one address), which the rate limiter registration
// puts ahead of the whole pipeline.
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.InternalServices.Authorisation.CustomExtensions;
using Xunit;

namespace AuthorisationServer.Tests;

public sealed class TokenEndpointRateLimitTests
{
    [Fact]
    public async Task TheEleventhTokenRequestInAMinuteFromOneAddressIsRefused()
    {
        // A bare container with logging and the limiter registration only; no host or server is
        // started.
        var services = new ServiceCollection();
        services.AddLogging();
        services.AddIManRateLimiter();
        using var provider = services.BuildServiceProvider();
        var app = new ApplicationBuilder(provider);
        // Exactly one IStartupFilter must be registered; it wraps a terminal that completes
        // without writing, so a request the limiter lets through keeps the DefaultHttpContext
        // status of 200.
        Assert.Single(provider.GetServices<IStartupFilter>()).Configure(next => next.Run(context => Task.CompletedTask))(app);
        var pipeline = app.Build();

        // Each call builds a fresh context, so all that ties requests together is the limiter's
        // own state, keyed by path and remote address.
        async Task<HttpContext> Send(string path, string address)
        {
            var context = new DefaultHttpContext();
            context.Request.Path = path;
            context.Connection.RemoteIpAddress = IPAddress.Parse(address);
            await pipeline(context);
            return context;
        }

        // Ten requests from one address pass; the eleventh gets 429 and a Retry-After header.
        for (int i = 0; i < 10; i++)
        {
            Assert.Equal(200, (await Send("/connect/token", "10.0.0.1")).Response.StatusCode);
        }
        var refused = await Send("/connect/token", "10.0.0.1");
        Assert.Equal(429, refused.Response.StatusCode);
        Assert.True(refused.Response.Headers.ContainsKey("Retry-After"));

        // A second address and a second path from the first address still pass, so the count is
        // per address and covers only the token path.
        Assert.Equal(200, (await Send("/connect/token", "10.0.0.2")).Response.StatusCode);
        Assert.Equal(200, (await Send("/connect/authorize", "10.0.0.1")).Response.StatusCode);
    }
}
