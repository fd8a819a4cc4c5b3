using Pelrobex.Data.Transform.HttpListener.Interfaces;
using Pelrobex.Data.Transform.HttpListener.Transform;
using Pelrobex.Data.Transform.IOC;

namespace Pelrobex.Data.Transform.HttpListener.Control
{
    /// <summary>
    /// Only stores its dependencies; they are supplied through the constructor and kept for the
    /// lifetime of the instance.
    /// </summary>
    internal class ControlCommandDispatcher
    {
        private readonly IHttpListenerEndpointService _listenerService;
        private readonly IRouteCollectionService _routeCollectionService;
        private readonly ITransformCoordinatorProcessorFactory _transformCoordinatorProcessorFactory;
        private readonly ISessionProvider _sessionProvider;

        public ControlCommandDispatcher(IHttpListenerEndpointService listenerService,
            IRouteCollectionService routeCollectionService, ITransformCoordinatorProcessorFactory transformCoordinatorProcessorFactory, ISessionProvider sessionProvider)
        {
            _listenerService = listenerService;
            _routeCollectionService = routeCollectionService;
            _transformCoordinatorProcessorFactory = transformCoordinatorProcessorFactory;
            _sessionProvider = sessionProvider;
        }
    }
}
