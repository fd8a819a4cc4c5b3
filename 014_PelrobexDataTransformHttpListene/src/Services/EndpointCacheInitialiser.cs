using Pelrobex.Data.Transform.HttpListener.Interfaces;
using Pelrobex.Data.Transform.HttpListener.Throttling;
using System.Threading.Tasks;

namespace Pelrobex.Data.Transform.HttpListener.Services
{
    /// <summary>
    /// Builds the endpoint and throttling caches once, at host startup, so the very first request is
    /// matched against the full set of routes instead of racing the lazy cache creation.
    /// </summary>
    public class EndpointCacheInitialiser : Microsoft.Extensions.Hosting.IHostedService
    {
        private readonly IHttpListenerEndpointService _listenerService;
        private readonly IThrottlePolicyProvider _throttlePolicyProvider;

        public EndpointCacheInitialiser(IHttpListenerEndpointService listenerService, IThrottlePolicyProvider throttlePolicyProvider)
        {
            _listenerService = listenerService;
            _throttlePolicyProvider = throttlePolicyProvider;
        }

        public async Task StartAsync(CancellationToken cancellationToken)
        {
            // The endpoints must be rebuilt first, because Generate reads the endpoint list they
            // produce.
            await _listenerService.RebuildAsync();
            // Replaces the snapshot built in the constructor, which may have read endpoints that
            // were not yet loaded.
            _throttlePolicyProvider.Rebuild();
        }

        public Task StopAsync(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }


    }
}
