using Pelrobex.Data.Transform.HttpListener.Interchange.Dto;
using Pelrobex.Data.Transform.HttpListener.Interfaces;
using Pelrobex.Data.Transform.HttpListener.Routing;
using Pelrobex.Data.Transform.HttpListener.Throttling;
using Pelrobex.Data.Transform.HttpListener.Transform;
using Pelrobex.Data.Transform.IOC;

namespace Pelrobex.Data.Transform.HttpListener.Control
{
    /// <summary>
    /// Applies a control command to the listener: a changed endpoint or web user reloads the
    /// endpoints, their routes and the throttling rules; a changed job definition is dropped from
    /// the caches so that the next request loads it again.
    /// </summary>
    internal class ControlCommandDispatcher
    {
        private readonly IHttpListenerEndpointService _listenerService;
        private readonly HttpListenerEndpointDataSource _routeCollectionService;
        private readonly ITransformCoordinatorProcessorFactory _transformCoordinatorProcessorFactory;
        private readonly ISessionProvider _sessionProvider;
        private readonly IThrottlePolicyProvider _throttlePolicyProvider;

        public ControlCommandDispatcher(IHttpListenerEndpointService listenerService,
            HttpListenerEndpointDataSource routeCollectionService, ITransformCoordinatorProcessorFactory transformCoordinatorProcessorFactory, ISessionProvider sessionProvider,
            IThrottlePolicyProvider throttlePolicyProvider)
        {
            _listenerService = listenerService;
            _routeCollectionService = routeCollectionService;
            _transformCoordinatorProcessorFactory = transformCoordinatorProcessorFactory;
            _sessionProvider = sessionProvider;
            _throttlePolicyProvider = throttlePolicyProvider;
        }

        /// <summary>
        /// Runs on the control queue's thread; the delegate it is handed through returns nothing.
        /// </summary>
        public void DispatchCommandAsync(ControlCommand command)
        {
            if (command.CommandType == ControlCommandType.JobDefinitionUpdate)
            {
                _transformCoordinatorProcessorFactory.Remove(command.EntityId);
                (_sessionProvider as CacheableSessionProvider)?.InvalidateCache(command.EntityId);
                return;
            }

            _listenerService.Rebuild();
            _routeCollectionService.Refresh();
            _throttlePolicyProvider.Rebuild();
        }
    }
}
